/*
 * Defines the enemy row WaveEnemyDto and loads a table of them into waves. Serialize parses each
 * row and appends it to the wave whose list position equals its index, creating the next wave when
 * the index reaches the list's count. WaveEnemyDto can also be copied from an InfinityBossDto or
 * made empty.
 */
namespace Model
{
    using System.Collections.Generic;
    using AppUtility;
    using System.Runtime.Serialization;

    /// <summary>
    /// Under DataContract serialization only index is written, since it alone has DataMember.
    /// </summary>
    [System.Serializable]
    [DataContract]
    public class WaveEnemyDto : BassStruct
    {
        [DataMember]
        public int index;
        public float positionX;
        public float positionY;
        public int enemyType;
        public float offerTime;
        public int moudleId;
        public int count;
        public float deltaTime;
        public int animId;

        /// <summary>
        /// Copies each field from dto; a null dto leaves them all at zero.
        /// </summary>
        public WaveEnemyDto(InfinityBossDto dto)
        {
            if (dto != null)
            {
                index = dto.index;
                positionX = dto.positionX;
                positionY = dto.positionY;
                enemyType = dto.enemyType;
                offerTime = dto.offerTime;
                moudleId = dto.moudleId;
                count = dto.count;
                deltaTime = dto.deltaTime;
                animId = dto.animId;
            }
        }

        public WaveEnemyDto(Dictionary<string, object> dic)
        {
            if (dic != null)
            {
                parseData(dic);
            }
        }

        public WaveEnemyDto()
        {
        }
    }

    public class LevelWaveCsv : csvReader
    {
        public List<LevelWaveData> m_dataList;

        public override void Init(string data, CsvType type)
        {
            m_dataList = new List<LevelWaveData>();
            base.Init(data, type);
        }

        protected override void Serialize(string[] lineData, CsvType type)
        {
            base.Serialize(lineData, type);
            var data = (Dictionary<string, object>)AppUtility.Json.Deserialize(stringData);
            WaveEnemyDto dto = new WaveEnemyDto(data);
            // Position must match index, so rows must arrive sorted from 0 with no gaps. Indexes
            // 0, 0, 1 give wave 0 with two enemies and wave 1 with one, while 0, 2 puts wave 2 at
            // position 1.
            if (dto.index < m_dataList.Count)
            {
                m_dataList[dto.index].enemyList.Add(dto);
            }
            else
            {
                LevelWaveData levelWaveData = new LevelWaveData();
                levelWaveData.index = dto.index;
                levelWaveData.enemyList.Add(dto);
                m_dataList.Add(levelWaveData);
            }
        }
    }
}
