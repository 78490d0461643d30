/*
 * Level state for the endless fight. On entry it may start player and pet fire. On each tick it
 * counts the elapsed time up in the infinity data and releases the current wave's pending spawns
 * as their delays run out, and Action shows that time. Spawning only runs while LevelMgr's
 * starUpadeNextWave flag is set. Once the wave's list is empty, it sets thisWaveAllEnitity and
 * clears the flag.
 */
using System.Collections.Generic;
using AppUtility;
using GameEnitity;
using LevelStat;

public class InfinityFightSate : LevelStatBase
{
    /// <summary>
    /// Lazily created shared instance, held in m_state, so the level machine reuses one object.
    /// </summary>
    public static InfinityFightSate instance
    {
        get
        {
            return m_state ?? (m_state = new InfinityFightSate());
        }
    }

    public override void Enter()
    {
        base.Enter();

        // Shooting and upgrades only start if the player is already in the move state; the timers
        // are reset either way.
        if (Singleton<EnitityMgr>.GetInstance().GetPlayer().mStateMachine.GetState() == AIStateType.AI_STATE_MOVE)
        {
            Singleton<EnitityMgr>.GetInstance().GetPlayer().PlayerShoot();
            List<BaseEnitity> petList = Singleton<EnitityMgr>.GetInstance().GetPetList();
            for (int i = 0; i < petList.Count; i++)
            {
                Pet pet = petList[i] as Pet;
                pet.Shoot();
            }

            Singleton<LevelMgr>.GetInstance().canUpgrade = true;
        }
        curTime = 0f;
        perTime = 0;
    }

    public override void Execute(float t)
    {
        base.Execute(t);

        curTime += t;


        // This clock counts up, unlike the LEVEL_DEATH and LEVEL_EXIST countdowns in
        // LevelFightStat.
        Singleton<LevelMgr>.GetInstance().infinitydata.countdown += t;




        if (!Singleton<LevelMgr>.GetInstance().starUpadeNextWave)
        {
            return;
        }

        // Walks backward so that RemoveAt(i) does not shift entries not yet visited. An entry is
        // checked before its delay is reduced, so it spawns on the call after its delay reaches
        // zero. For example, createTime 0.03 with t 0.02 goes to 0.01, then to -0.01, then spawns
        // on the third call.
        for (int i = Singleton<LevelMgr>.GetInstance().dicCreateData[Singleton<LevelMgr>.GetInstance().curWaveNum].Count - 1; i >= 0; i--)
        {
            if (Singleton<LevelMgr>.GetInstance().dicCreateData[Singleton<LevelMgr>.GetInstance().curWaveNum][i].createTime <= 0f)
            {
                EnemyEnitityData data = new EnemyEnitityData();
                Model.EnemyDto emdata = Singleton<Model.FileMgr>.GetInstance().GetEnemyData(Singleton<LevelMgr>.GetInstance().dicCreateData[Singleton<LevelMgr>.GetInstance().curWaveNum][i].moudleId);
                Model.ResourceDto resdata = Singleton<Model.FileMgr>.GetInstance().GetResourceData(emdata.resId);
                // A due boss entry creates no enemy here. It raises the alarm and moves the level
                // to InfinityStopForAnimate, is then removed from the list, and the loop goes on
                // over the remaining entries in the same call.
                if (Singleton<LevelMgr>.GetInstance().dicCreateData[Singleton<LevelMgr>.GetInstance().curWaveNum][i].type == EnemyType.ENEMY_BOSS)
                {
                    Model.ResourceDto alarmRes = Singleton<Model.FileMgr>.GetInstance().GetResourceData(250030);
                    UnityEngine.GameObject alarm = Singleton<Pool>.GetInstance().GetPoolObject(alarmRes.name);
                    alarm.transform.parent = GameUICommon.UI_LAYER_4000;
                    alarm.transform.localPosition = new UnityEngine.Vector3(480, 320, 0);
                    alarm.transform.localScale = UnityEngine.Vector3.one;
                    alarm.transform.FindChild("creature").GetComponent<SkeletonAnimation>().state.SetAnimation(0, "animation", false);
                    Singleton<GlobolFun>.GetInstance().SetSound("Oops");


                    /////警报
                    Singleton<LevelMgr>.GetInstance().mLevelMachine.ChangeState(InfinityStopForAnimate.instance);
                }
                else
                {
                    data.m_MoudleId = Singleton<LevelMgr>.GetInstance().dicCreateData[Singleton<LevelMgr>.GetInstance().curWaveNum][i].moudleId;

                    data.m_position = Singleton<LevelMgr>.GetInstance().dicCreateData[Singleton<LevelMgr>.GetInstance().curWaveNum][i].pos;

                    data.modelName = resdata.name;

                    data.m_enemyType = Singleton<LevelMgr>.GetInstance().dicCreateData[Singleton<LevelMgr>.GetInstance().curWaveNum][i].type;
                    data.m_animId = Singleton<LevelMgr>.GetInstance().dicCreateData[Singleton<LevelMgr>.GetInstance().curWaveNum][i].animId;
                    Singleton<EnitityMgr>.GetInstance().CreateEnitity(EnitityType.ENITITY_ENEMY, data);
                }
                Singleton<LevelMgr>.GetInstance().dicCreateData[Singleton<LevelMgr>.GetInstance().curWaveNum].RemoveAt(i);
            }
            else
            {
                Singleton<LevelMgr>.GetInstance().dicCreateData[Singleton<LevelMgr>.GetInstance().curWaveNum][i].createTime -= t;
            }

        }
        if (Singleton<LevelMgr>.GetInstance().dicCreateData[Singleton<LevelMgr>.GetInstance().curWaveNum].Count == 0)
        {
            Singleton<LevelMgr>.GetInstance().thisWaveAllEnitity = true;
            Singleton<LevelMgr>.GetInstance().starUpadeNextWave = false;
        }
    }

    public override void Action()
    {
        base.Action();
        // Shows the counted-up infinity time through GlobolFun; Execute in this state does not
        // call Action itself.
        Singleton<GlobolFun>.GetInstance().SetTime(Singleton<LevelMgr>.GetInstance().infinitydata.countdown);
    }

    public override LevelStateType GetStateType()
    {
        // Returns the same type value as LevelFightStat, so checks on the state type cannot tell
        // the two apart.
        return LevelStateType.LEVEL_SIMPLE_FIGHT;
    }

    private static InfinityFightSate m_state;
    private float curTime;
    private int perTime;
}
