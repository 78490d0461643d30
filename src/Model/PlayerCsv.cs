/*
 * Loads player rows into PlayerDto objects keyed by playerId; each Serialize parses the inherited
 * stringData as JSON, and parseData fills the name, unlock and pay fields.
 */
namespace Model
{
    using System.Collections.Generic;
    using AppUtility;
    using Common;

    public class PlayerDto : BassStruct
    {
        public int playerId;

        public string name;
        public string specail;
        public string descripe;
        public int unlockId;
        public int unlockLv;
        public int unlockType;
        public int pay;
        public int itemid;
        public int rampageId;


        public PlayerDto(Dictionary<string, object> dic)
        {
            if (dic != null)
            {
                parseData(dic);
            }
        }
    }

    public class PlayerCsv : csvReader
    {
        public Dictionary<int, PlayerDto> m_dataList;

        public override void Init(string data, CsvType type)
        {
            // Created before base.Init; Serialize adds to it without a null check.
            m_dataList = new Dictionary<int, PlayerDto>();
            base.Init(data, type);
        }

        protected override void Serialize(string[] lineData, CsvType type)
        {
            base.Serialize(lineData, type);
            var data = (Dictionary<string, object>)AppUtility.Json.Deserialize(stringData);
            PlayerDto dto = new PlayerDto(data);
            // A repeated playerId is logged by its value first; the Add that follows then throws,
            // because a dictionary key can appear only once.
            if (m_dataList.ContainsKey(dto.playerId))
            {
                EngineDebug.GetInstance().Error(dto.playerId.ToString());
            }
            m_dataList.Add(dto.playerId, dto);
        }
    }
}
