/*
 * Loads a table into InfinityBossDto rows keyed by their index column. Init makes a new map. Each
 * Serialize call then parses the inherited stringData as JSON into one row and adds it. The row's
 * fields match WaveEnemyDto, which has a constructor that copies them.
 */
using System.Collections.Generic;
using AppUtility;
using Model;

public class InfinityBossDto : BassStruct
{
    public int index;
    public float positionX;
    public float positionY;
    public int enemyType;
    public float offerTime;
    public int moudleId;
    public int count;
    public float deltaTime;
    public int animId;

    public InfinityBossDto(Dictionary<string, object> dic)
    {
        if (dic != null)
        {
            parseData(dic);
        }
    }
}

public class InfinityBossCsv : csvReader
{
    public Dictionary<int, InfinityBossDto> m_dataList;

    public override void Init(string data, CsvType type)
    {
        m_dataList = new Dictionary<int, InfinityBossDto>();
        base.Init(data, type);
    }

    protected override void Serialize(string[] lineData, CsvType type)
    {
        base.Serialize(lineData, type);
        var data = (Dictionary<string, object>)AppUtility.Json.Deserialize(stringData);
        InfinityBossDto dto = new InfinityBossDto(data);
        // A repeated index makes Dictionary.Add throw.
        m_dataList.Add(dto.index, dto);
    }
}
