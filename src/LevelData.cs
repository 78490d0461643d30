/*
 * Holds the runtime state for a level and for the infinity mode: their wave lists, scene ids and a
 * countdown whose setter also updates the fight screen. LevelWaveData groups the WaveEnemyDto rows
 * of one wave, and EnemyData and EnemyCreateData each carry the spawn settings of one enemy.
 */
using UnityEngine;
using Model;
using System.Collections.Generic;
using AppUtility;

public class LevelData
{
    public int id;
	public LevelType levelType;
    public int sceneId;
    public int bossSceneId;
    public List<LevelWaveData> waveList;
    public float countdown;
    /// <summary>
    /// Writing through this property stores the value and shows it on the fight UI when that UI is
    /// found and its mUITrans is set; writing the countdown field directly skips the UI.
    /// </summary>
    public float mCountdown
    {
        get
        {
            return countdown;
        }
        set
        {
            countdown = value;
            FightUI ui = AppUtility.Singleton<GameUIMgr>.GetInstance().GetUI(UINameID.UI_NAME_FIGHT) as FightUI;
            if (ui != null && ui.mUITrans != null)
            {
                ui.SetTime(countdown);
            }
        }
    }
    //是否限时
    public Model.taskType taskType;
    /// <summary>
    /// Initializes a new instance of the <see cref="LevelData" /> class.
    /// </summary>
    public LevelData()
    {
        waveList = new List<LevelWaveData>();
    }
}

public class InfinityData
{
    private List<LevelWaveData> m_waveList;
    public List<LevelWaveData> waveList
    {
        get
        {
            return m_waveList;
        }
        set
        {
            m_waveList = value;
        }
    }
    /// <summary>
    /// Here the field is mCountdown and the property is countdown, the reverse of LevelData; only
    /// the property setter refreshes the fight UI.
    /// </summary>
    public float mCountdown;
    public float countdown
    {
        get
        {
            return mCountdown;
        }
        set
        {
            mCountdown = value;
            FightUI ui = AppUtility.Singleton<GameUIMgr>.GetInstance().GetUI(UINameID.UI_NAME_FIGHT) as FightUI;
            if (ui != null && ui.mUITrans != null)
            {
                ui.SetTime(mCountdown);
            }
        }
    }
    public LevelType type;
    public List<int> scenceIds;
    /// <summary>
    /// Initializes a new instance of the <see cref="InfinityData" /> class.
    /// </summary>
    public InfinityData()
    {
        waveList = new List<LevelWaveData>();
        // Starts with two fixed scene ids.
        scenceIds = new List<int>() { 901001, 902001 };
    }
}

public class LevelWaveData
{
    public int index;
    public List<Model.WaveEnemyDto> enemyList;
    /// <summary>
    /// Initializes a new instance of the <see cref="LevelWaveData" /> class.
    /// </summary>
    public LevelWaveData()
    {
        enemyList = new List<Model.WaveEnemyDto>();
    }
}

public class EnemyData : ScriptableObject
{
    public int index;
    public float positionX;
    public float positionY;
    public EnemyType enemyType;
    public float offerTime;
    public int moudleId;
    public int count;
    public float deltaTime;
    public string notes;
    /// <summary>
    /// Initializes a new instance of the <see cref="EnemyData" /> class.
    /// </summary>
    public EnemyData()
    {
        // New instances default to ENEMY_STAY with a count of 1; the other numbers start at 0 and
        // notes at null.
        enemyType = EnemyType.ENEMY_STAY;
        count = 1;
    }
}

public class EnemyCreateData
{
    public int id;
    public Vector3 pos;
    public EnemyType type;
    public float createTime;
    public int moudleId;
    public int animId;
}
