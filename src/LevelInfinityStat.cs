/*
 * States that carry an infinity level from loading into play and on to the result screen, each
 * exposed as one lazily created shared instance. InfinityStartAnimate passes to
 * InfinityStartIntoScence, which creates the player and fighting pets and waits for
 * LevelMgr.loadStarAnim, then InfinityReadyAnimate, then InfinityFightSate. InfinityKillBoss
 * returns straight to the fight state, InfinityStopForAnimate halts the player and pet shooting,
 * and InfinityResult opens the result UI. Because instances are reused, per-run fields are reset
 * in Enter.
 */
using System.Collections.Generic;
using UnityEngine;
using Model;
using GameEnitity;

public class InfinityStartAnimate : LevelStat.LevelStatBase
{
    static InfinityStartAnimate m_state = null;
    /// <summary>
    /// Set in Enter and cleared on the first Execute that sees a player; nothing else reads it.
    /// </summary>
    bool canUpdate;

    public InfinityStartAnimate() {}

    public static InfinityStartAnimate instance
    {
        get
        {
            if (m_state == null)
            {
                m_state = new InfinityStartAnimate();
            }
            return m_state;
        }
    }

    public override void Enter()
    {
        canUpdate = true;
        base.Enter();
    }

    public void ShowStarAnimate()
    {
        AppUtility.Singleton<LevelMgr>.GetInstance().mLevelMachine.ChangeState(InfinityStartIntoScence.instance);
    }

    /// <summary>
    /// ShowStarAnimate is called on every Execute, so this state lasts a single update whether or
    /// not a player exists yet.
    /// </summary>
    public override void Execute(float t)
    {
        base.Execute(t);
        if (AppUtility.Singleton<EnitityMgr>.GetInstance().GetPlayer() != null && canUpdate)
        {
            canUpdate = false;

        }
        ShowStarAnimate();
    }

    public override LevelStateType GetStateType()
    {
        return LevelStateType.LEVEL_STAR_ANIMATION;
    }
}

public class InfinityStartIntoScence : LevelStat.LevelStatBase
{
    static InfinityStartIntoScence m_state = null;
    bool canUpdate;
    float time;


    public InfinityStartIntoScence() {}

    public static InfinityStartIntoScence instance
    {
        get
        {
            if (m_state == null)
            {
                m_state = new InfinityStartIntoScence();
            }
            return m_state;
        }
    }

    public override void Enter()
    {
        // canUpdate is true by the end of Enter, so the Execute check rests only on the player and
        // loadStarAnim.
        canUpdate = false;
        base.Enter();
        AppUtility.Singleton<AppUtility.GlobolFun>.GetInstance().SetScencBgSpeed(3);
        canUpdate = true;
        time = 0;
        //创建玩家

        PlayerEnitityData data = new PlayerEnitityData();

        PlayerData playerdata = new PlayerData();
        // The last playerList entry whose moudleID matches curPlayerMoudleId is used; with no
        // match, playerdata stays a new PlayerData and its default level feeds the key below.
        for (int i = 0; i < AppUtility.Singleton<GameDataCenter>.GetInstance().gUserData.playerList.Count; i++)
        {
            if (AppUtility.Singleton<GameDataCenter>.GetInstance().gUserData.playerList[i].moudleID == AppUtility.Singleton<GameDataCenter>.GetInstance().gUserData.curPlayerMoudleId)
            {
                playerdata = AppUtility.Singleton<GameDataCenter>.GetInstance().gUserData.playerList[i];
            }
        }
        // The level key is curPlayerMoudleId * 100 + level; module 5 at level 7 gives 507.
        PlayerLVDto playerLvDto = AppUtility.Singleton<FileMgr>.GetInstance().GetPlayerLvDtoData(AppUtility.Singleton<GameDataCenter>.GetInstance().gUserData.curPlayerMoudleId * 100 + playerdata.level);
        data.m_blood = playerLvDto.life;
        data.m_attack = playerLvDto.attack;
        data.mCrazyTime = 0;
        AppUtility.Singleton<EnitityMgr>.GetInstance().CreateEnitity(EnitityType.ENITITY_PLAYER, data);

        List<PetData> petlist = AppUtility.Singleton<GameDataCenter>.GetInstance().gUserData.petList;
        for (int i = 0; i < petlist.Count; i++)
        {
            // Only pets flagged isFight are created, each with its module, level and position
            // index.
            if (petlist[i].isFight)
            {
                PetEnitityData petdata = new PetEnitityData();
                petdata.m_MoudleId = petlist[i].moudleID;
                petdata.level = petlist[i].level;
                petdata.posIndex = petlist[i].pos;
                AppUtility.Singleton<EnitityMgr>.GetInstance().CreateEnitity(EnitityType.ENITITY_PET, petdata);
            }
        }
    }

    public override void Execute(float t)
    {
        // After more than 4 seconds the Effect_ReadyGo object is taken from the pool and placed at
        // (480, 320); resetting time to -100 means another 104 seconds must pass before it fires
        // again.
        if (time > 4)
        {
            time = -100;
            GameObject ob = AppUtility.Singleton<Pool>.GetInstance().GetPoolObject("Effect_ReadyGo");
            ob.transform.position = new Vector3(480, 320, 0);
        }
        else
        {
            time = time + t;
        }
        // The state change waits for both a created player and LevelMgr.loadStarAnim,
        // independently of the effect timer.
        if (canUpdate && AppUtility.Singleton<EnitityMgr>.GetInstance().GetPlayer() != null)
        {
            //开始进入播放关卡开始动画
            if (AppUtility.Singleton<LevelMgr>.GetInstance().loadStarAnim)
            {
                AppUtility.Singleton<LevelMgr>.GetInstance().mLevelMachine.ChangeState(InfinityReadyAnimate.instance);
            }
        }
    }

}

public class InfinityReadyAnimate : LevelStat.LevelStatBase
{

    static InfinityReadyAnimate m_state = null;

    public InfinityReadyAnimate() {}

    public static InfinityReadyAnimate instance
    {
        get
        {
            if (m_state == null)
            {
                m_state = new InfinityReadyAnimate();
            }
            return m_state;
        }
    }

    public override void Enter()
    {
        base.Enter();
        // Enter switches state at once, so this state is left inside its own Enter.
        AnimateEnd();
    }

    public void AnimateEnd()
    {
       
        // curWaveNum is reset to 0 only when wave spawn data exists; otherwise it keeps its
        // previous value.
        if (AppUtility.Singleton<LevelMgr>.GetInstance().dicCreateData.Count != 0)
        {
            AppUtility.Singleton<LevelMgr>.GetInstance().curWaveNum = 0;
        }
        AppUtility.Singleton<LevelMgr>.GetInstance().starUpadeNextWave = true;
        AppUtility.Singleton<LevelMgr>.GetInstance().mLevelMachine.ChangeState(InfinityFightSate.instance);
    }

    public override LevelStateType GetStateType()
    {
        return LevelStateType.LEVEL_READY_ANIMATION;
    }

  
}

public class InfinityStopForAnimate : LevelStat.LevelStatBase
{

    static InfinityStopForAnimate m_state = null;

    public InfinityStopForAnimate() {}

    public static InfinityStopForAnimate instance
    {
        get
        {
            if (m_state == null)
            {
                m_state = new InfinityStopForAnimate();
            }
            return m_state;
        }
    }

    public override void Enter()
    {
        base.Enter();
        // Blocks upgrades, stops the player and stops shooting on each entry of GetPetList, each
        // cast to Pet.
        AppUtility.Singleton<LevelMgr>.GetInstance().canUpgrade = false;
        AppUtility.Singleton<EnitityMgr>.GetInstance().GetPlayer().PlayerStop();
        List<BaseEnitity> list = AppUtility.Singleton<EnitityMgr>.GetInstance().GetPetList();
        for (int i = 0; i < list.Count; i++)
        {
            Pet pet = list[i] as Pet;
            pet.StopShoot();
        }
    }

    public override LevelStateType GetStateType()
    {
        return LevelStateType.LEVEL_STOP_TIME;
    }
}

public class InfinityKillBoss : LevelStat.LevelStatBase
{
    static InfinityKillBoss m_state = null;
    float time;

    public InfinityKillBoss() {}

    public static InfinityKillBoss instance
    {
        get
        {
            if (m_state == null)
            {
                m_state = new InfinityKillBoss();
            }
            return m_state;
        }
    }

    public override void Enter()
    {
        base.Enter();
        // Like InfinityReadyAnimate, it flags the next wave and returns to InfinityFightSate
        // inside Enter, so the machine never holds this state for an Update.
        AppUtility.Singleton<LevelMgr>.GetInstance().starUpadeNextWave = true;
        AppUtility.Singleton<LevelMgr>.GetInstance().mLevelMachine.ChangeState(InfinityFightSate.instance);

    }

    public override void Execute(float t)
    {
        base.Execute(t);

    }

    public override LevelStateType GetStateType()
    {
        return LevelStateType.LEVEL_KILL_BOSS;
    }
}

public class InfinityResult : LevelStat.LevelStatBase
{

    static InfinityResult m_state = null;

    public InfinityResult() {}

    public static InfinityResult instance
    {
        get
        {
            if (m_state == null)
            {
                m_state = new InfinityResult();
            }
            return m_state;
        }
    }

    public override void Enter()
    {
        base.Enter();
        // Only opens the result UI; it does not change state itself.
        AppUtility.Singleton<GameUIMgr>.GetInstance().LoadUI(UINameID.UI_NAME_RESULT, false, false);
    }

    public override LevelStateType GetStateType()
    {
        return LevelStateType.LEVEL_RESULT;
    }
}
