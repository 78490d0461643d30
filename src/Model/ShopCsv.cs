/*
 * Loads shop rows into ShopDto objects keyed by id. After parseData, the constructor rebuilds
 * gettype and getcount from their raw columns as '#'-separated numbers. The parameterless
 * constructor leaves both lists null.
 */
namespace Model
{
    using System.Collections.Generic;
    using AppUtility;
    using Common;

    public class ShopDto : BassStruct
    {
        public int id;
        public int page;
        public int costtype;
        public int costcount;
        public List<int> gettype;
        public List<int> getcount;
        public int externalcount;
        public string describe;
        public string iconname;

        public int SdkProduceID;
        public string SdkProduceName;
        public string SdkProduceDes;

        public ShopDto()
        {

        }

        public ShopDto(Dictionary<string, object> dic)
        {
            if (dic != null)
            {
                parseData(dic);
            }
            gettype = new List<int>();
            getcount = new List<int>();
            int result;
            string str;
            // A cell holding one number comes as an int rather than text, so it is turned into
            // text first. Both columns must be present and non-null, since they are looked up by
            // key and GetType is called on them.
            if (dic["gettype"].GetType() == typeof(int))
            {
                str = ((int)dic["gettype"]).ToString();
            }
            else
            {
                str = dic["gettype"] as string;
            }
            // For example, "1#2" gives [1, 2] and a single int 3 gives [3]. Empty pieces are not
            // skipped, so "1##2" gives [1, 0, 2].
            string[] strs = str.Split(new char[] { '#' });
            foreach (var str1 in strs)
            {
                int.TryParse(str1, out result);
                gettype.Add(result);
            }

            // getcount is parsed the same way into its own list, element by element in column
            // order.
            if (dic["getcount"].GetType() == typeof(int))
            {
                str = ((int)dic["getcount"]).ToString();
            }
            else
            {
                str = dic["getcount"] as string;
            }
            strs = str.Split(new char[] { '#' });
            foreach (var str1 in strs)
            {
                int.TryParse(str1, out result);
                getcount.Add(result);
            }
        }
    }

    public class ShopCsv : csvReader
    {
        public Dictionary<int, ShopDto> m_dataList;

        public override void Init(string data, CsvType type)
        {
            m_dataList = new Dictionary<int, ShopDto>();
            base.Init(data, type);
        }

        protected override void Serialize(string[] lineData, CsvType type)
        {
            base.Serialize(lineData, type);
            var data = (Dictionary<string, object>)AppUtility.Json.Deserialize(stringData);
            ShopDto dto = new ShopDto(data);
            // A repeated id is logged, then Add throws.
            if (m_dataList.ContainsKey(dto.id))
            {
                EngineDebug.GetInstance().Error(dto.id.ToString());
            }
            m_dataList.Add(dto.id, dto);
        }
    }
}
