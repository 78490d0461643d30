/*
 * Loads guide rows into GuideDto objects keyed by id: Init makes an empty map, and each Serialize
 * parses the inherited stringData as JSON into one row.
 */
namespace Model
{
    using System.Collections.Generic;

    /// <summary>
    /// 引导数据
    /// </summary>
    public class GuideCsv : csvReader
    {
        public Dictionary<int, GuideDto> m_dataList;

        public override void Init(string data, CsvType type)
        {
            m_dataList = new Dictionary<int, GuideDto>();
            base.Init(data, type);
        }

        protected override void Serialize(string[] lineData, CsvType type)
        {
            base.Serialize(lineData, type);
            var data = (Dictionary<string, object>)AppUtility.Json.Deserialize(stringData);
            GuideDto dto = new GuideDto(data);
            // A repeated id makes Add throw.
            m_dataList.Add(dto.id, dto);
        }
    }
}
