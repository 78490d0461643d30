/*
 * Four level-flow states, each a lazily created singleton. LevelReadyAnimate goes straight on to
 * the fight. LevelStopForAnimate stops player and pet shooting and blocks upgrades. LevelKillBoss
 * waits 2 s before LevelResult, which opens the result UI.
 */
using UnityEngine;
using System.Collections.Generic;
using GameEvent;
using GameEnitity;

public class LevelReadyAnimate : LevelStat.LevelStatBase
{
    private static LevelReadyAnimate m_state = null;
    public static LevelReadyAnimate instance
    {
        get
        {
            if (m_state == null)
                m_state = new LevelReadyAnimate();
            return LevelReadyAnimate.m_state;
        }
    }
    public override void Enter()
    {
        base.Enter();
        // No animation is waited for: Enter finishes the ready phase at once.
        AnimateEnd();
    }
    public void AnimateEnd()
    {
        // The wave counter is reset only when the level has creation data; with an empty
        // dictionary curWaveNum keeps its old value.
        if (AppUtility.Singleton<LevelMgr>.GetInstance().dicCreateData.Count != 0)
        {
            AppUtility.Singleton<LevelMgr>.GetInstance().curWaveNum = 0;
        }
        AppUtility.Singleton<LevelMgr>.GetInstance().starUpadeNextWave = true;
        // This switches state from inside Enter; the code after it still runs while the machine
        // already holds LevelFightStat.
        AppUtility.Singleton<LevelMgr>.GetInstance().mLevelMachine.ChangeState(LevelFightStat.instance);

        if (AppUtility.Singleton<LevelMgr>.GetInstance().leveldata.levelType == LevelType.LEVEL_RUN||
            AppUtility.Singleton<LevelMgr>.GetInstance().leveldata.levelType == LevelType.LEVEL_EXIST)
        {
            EnemyBoss enemyBoss = AppUtility.Singleton<EnitityMgr>.GetInstance().GetEnemy(AppUtility.Singleton<LevelMgr>.GetInstance().BossId) as EnemyBoss;
            BossEnitityData bossData = enemyBoss.mEnemyData;
        }
    }
    
    public override LevelStateType GetStateType()
    {
        return LevelStateType.LEVEL_READY_ANIMATION;
    }
}
public class LevelStopForAnimate : LevelStat.LevelStatBase
{
    private static LevelStopForAnimate m_state = null;
    public static LevelStopForAnimate instance
    {
        get
        {
            if (m_state == null)
                m_state = new LevelStopForAnimate();
            return LevelStopForAnimate.m_state;
        }
    }
    public override void Enter()
    {
        base.Enter();
        // BossStateGoIn sets canUpgrade again when a boss entrance ends.
        AppUtility.Singleton<LevelMgr>.GetInstance().canUpgrade = false;
        AppUtility.Singleton<EnitityMgr>.GetInstance().GetPlayer().PlayerStop();
        List<BaseEnitity> petList = AppUtility.Singleton<EnitityMgr>.GetInstance().GetPetList();
        for (int i = 0; i < petList.Count; i++)
        {
            Pet pet = petList[i] as Pet;
            pet.StopShoot();
        }
    }
    public override LevelStateType GetStateType()
    {
        return LevelStateType.LEVEL_STOP_TIME;
    }
}

public class LevelKillBoss : LevelStat.LevelStatBase
{
    /// <summary>
    /// Seconds since Enter. It is kept on the shared instance, so it is reset each time the state
    /// is entered.
    /// </summary>
    private float time;
    private static LevelKillBoss m_state = null;
    public static LevelKillBoss instance
    {
        get
        {
            if (m_state == null)
            {
                m_state = new LevelKillBoss();
            }
            return LevelKillBoss.m_state;
        }
    }

    public override void Enter()
    {
        time = 0;
        base.Enter();   
    }

    public override void Execute(float t)
    {
        time += t;
        
        base.Execute(t);
        // Example: at about 0.0167 s per frame, the switch comes on roughly the 120th Execute
        // call; base.Execute still runs first on that call.
        if (time >= 2.0f)
        {
            
           AppUtility.Singleton<LevelMgr>.GetInstance().mLevelMachine.ChangeState(LevelResult.instance);
        }
    }

    public override LevelStateType GetStateType()
    {
        return LevelStateType.LEVEL_KILL_BOSS;
    }
}

public class LevelResult : LevelStat.LevelStatBase
{
    private static LevelResult m_state = null;
    public static LevelResult instance
    {
        get
        {
            if (m_state == null)
            {
                m_state = new LevelResult();
            }
            return LevelResult.m_state;
        }
    }

    public override void Enter()
    {
        base.Enter();
        // The result state only opens the UI; no Execute override here moves on from it.
        AppUtility.Singleton<GameUIMgr>.GetInstance().LoadUI(UINameID.UI_NAME_RESULT, false, false);
    }

    public override LevelStateType GetStateType()
    {
        return LevelStateType.LEVEL_RESULT;
    }
}
