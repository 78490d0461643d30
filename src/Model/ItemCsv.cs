/*
 * Loads item rows into ItemDto objects keyed by id. Init creates the map before base.Init, and
 * Serialize adds to it with no null check, so it relies on Init having run. Each row is parsed as
 * JSON from the inherited stringData and filled by parseData.
 */
namespace Model
{
    using System.Collections.Generic;
    using AppUtility;

    public class ItemDto : BassStruct
    {
        public int id;
        public int resId;
        public int type;
        public int attack;
        public int blood;
        public int addition;
        public int buff;
        public string name;

        public ItemDto(Dictionary<string, object> dic)
        {
            if (dic != null)
            {
                parseData(dic);
            }
        }
    }

    public class ItemCsv : csvReader
    {
        public Dictionary<int, ItemDto> m_dataList;

        public override void Init(string data, CsvType type)
        {
            m_dataList = new Dictionary<int, ItemDto>();
            base.Init(data, type);
        }

        protected override void Serialize(string[] lineData, CsvType type)
        {
            base.Serialize(lineData, type);
            var data = (Dictionary<string, object>)AppUtility.Json.Deserialize(stringData);
            ItemDto dto = new ItemDto(data);
            // A repeated id makes Add throw.
            m_dataList.Add(dto.id, dto);
        }
    }
}
