/*
 * Loads skill rows into SkillDto objects keyed by id, scaling three timing fields as each row is
 * built.
 */
namespace Model
{
    using System.Collections.Generic;
    using AppUtility;
    using Common;

    public class SkillDto : BassStruct
    {
        public int id;
        public int iconResId;
        public int startResId;
        public int rangeResId;
        public int processResId;
        public int hitResId;
        public int buffResId;
        public float coolDown;
        public float lastTime;
        public float deltaTime;
        public string effectFun;
        public string parameter;
        public string describe;

        public SkillDto(Dictionary<string, object> dic)
        {
            if (dic != null)
            {
                parseData(dic);
                // coolDown, lastTime and deltaTime are multiplied by 0.001, so a table value of
                // 1500 becomes 1.5; this runs only when dic is not null.
                coolDown = coolDown * 0.001f;
                lastTime = lastTime * 0.001f;
                deltaTime = deltaTime * 0.001f;
            }
        }
    }

    public class SkillCsv : csvReader
    {
        public Dictionary<int, SkillDto> m_dataList;

        public override void Init(string data, CsvType type)
        {
            // Created before base.Init; Serialize adds to it without a null check.
            m_dataList = new Dictionary<int, SkillDto>();
            base.Init(data, type);
        }

        protected override void Serialize(string[] lineData, CsvType type)
        {
            base.Serialize(lineData, type);
            var data = (Dictionary<string, object>)AppUtility.Json.Deserialize(stringData);
            SkillDto dto = new SkillDto(data);
            // A repeated id is logged by its value, then Add throws on the duplicate key.
            if (m_dataList.ContainsKey(dto.id))
            {
                EngineDebug.GetInstance().Error(dto.id.ToString());
            }
            m_dataList.Add(dto.id, dto);
        }
    }
}
