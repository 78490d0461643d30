/*
 * Builds a list of waves from enemy rows, as LevelWaveCsv does: each Serialize parses a
 * WaveEnemyDto and files it under the wave whose list position equals its index.
 */
namespace Model
{
    using System.Collections.Generic;
    using AppUtility;

    public class InfimityCsv : csvReader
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
            // Rows must come in index order from 0 with no gaps: indexes 0, 0, 1 make wave 0 with
            // two enemies and then wave 1.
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
