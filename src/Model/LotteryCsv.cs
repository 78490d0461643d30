/*
 * Loads lottery rows into LotteryDto objects keyed by id; each Serialize parses the inherited
 * stringData as JSON, and parseData fills group, type, item, count and rate.
 */
namespace Model
{
    using System.Collections.Generic;
    using AppUtility;

    public class LotteryDto : BassStruct
    {
        public int id;
        public int group;
        public int lotteryType;
        public int ItemID;
        public int Count;
        public int rate;

        public LotteryDto(Dictionary<string, object> dic)
        {
            if (dic != null)
            {
                parseData(dic);
            }
        }

    }

    public class LotteryCsv : csvReader
    {
        public Dictionary<int, LotteryDto> m_dataList;

        public override void Init(string data, CsvType type)
        {
            m_dataList = new Dictionary<int, LotteryDto>();
            base.Init(data, type);
        }

        protected override void Serialize(string[] lineData, CsvType type)
        {
            base.Serialize(lineData, type);
            var data = (Dictionary<string, object>)AppUtility.Json.Deserialize(stringData);
            LotteryDto dto = new LotteryDto(data);
            // A repeated id makes Add throw; rows that share a group stay separate entries, keyed
            // only by id.
            m_dataList.Add(dto.id, dto);
        }
    }
}
