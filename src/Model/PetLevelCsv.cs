/*
 * Loads pet level rows into PetLevelDto objects keyed by id, scaling addPoint as each row is
 * built.
 */
namespace Model
{
    using System.Collections.Generic;
    using AppUtility;

    public class PetLevelDto : BassStruct
    {
        public int id;
        public int attack;
        public int skillID;
        public int money;
        public float addPoint;
        public int needItemID;
        public int needItemCount;

        public PetLevelDto(Dictionary<string, object> dic)
        {
            if (dic != null)
            {
                parseData(dic);
            }
            // The table value is scaled by 0.01, so 150 becomes 1.5; this also runs with a null
            // dic, where the value stays 0.
            addPoint = addPoint * 0.01f;
        }
    }

    public class PetLevelCsv : csvReader
    {
        public Dictionary<int, PetLevelDto> m_dataList;

        public override void Init(string data, CsvType type)
        {
            // Created before base.Init; Serialize adds to it without a null check.
            m_dataList = new Dictionary<int, PetLevelDto>();
            base.Init(data, type);
        }

        protected override void Serialize(string[] lineData, CsvType type)
        {
            base.Serialize(lineData, type);
            var data = (Dictionary<string, object>)AppUtility.Json.Deserialize(stringData);
            PetLevelDto dto = new PetLevelDto(data);
            // A repeated id makes Add throw.
            m_dataList.Add(dto.id, dto);
        }
    }
}
