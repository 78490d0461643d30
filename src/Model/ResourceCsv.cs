/*
 * Loads resource rows into ResourceDto objects keyed by id, parsing the inherited stringData of
 * each line as JSON.
 */
namespace Model
{
using System.Collections.Generic;
using AppUtility;
using Common;

/// <summary>
/// Description : 资源类型对应表
/// </summary>
public class ResourceCsv : csvReader
{
    public Dictionary<int, ResourceDto> m_dataList;

    public override void Init(string data, CsvType type)
    {
        m_dataList = new Dictionary<int, ResourceDto>();
        base.Init(data, type);
    }

    protected override void Serialize(string[] lineData, CsvType type)
    {
        base.Serialize(lineData, type);
        var data = (Dictionary<string, object>)AppUtility.Json.Deserialize(stringData);
        ResourceDto dto = new ResourceDto(data);
        // A repeated id is logged by its value, then Add throws on the duplicate key.
        if (m_dataList.ContainsKey(dto.id))
        {
            EngineDebug.GetInstance().Error(dto.id.ToString());
        }
        m_dataList.Add(dto.id, dto);
    }
}
}
