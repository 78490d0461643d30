/*
 * Boss entrance state. It disables the boss's hit box and spawns an entrance effect. If the
 * skeleton has a non-empty "out" animation, it plays the go-in animation with the Animator paused;
 * otherwise the boss runs. When EnemyAnimEvent reports the end of go-in, this state unlocks
 * upgrades, moves the level machine into its fight state and the boss into BossStatSimpleFight.
 * Exit turns the hit box back on.
 */
using GameEvent;
using GameEnitity;
using UnityEngine;

public class BossStateGoIn : AIStatBase
{    
    private static BossStateGoIn m_state = null;
    public static BossStateGoIn instance
    {
        get
        {
            if (m_state == null)
            {
                m_state = new BossStateGoIn();
            }
            return BossStateGoIn.m_state;
        }
    }
    public override void Enter(BaseEnitity enitity)
    {
        int goInIndex = -1;
        EnemyBoss boss = enitity as EnemyBoss;
        // The collider stays off for the whole entrance, so the boss cannot be hit until Exit
        // re-enables it.
        BoxCollider bCollider = boss.GetData().m_GameObjectTran.FindChild(EnitityCommon.CREATURE_ROOT).GetComponent<BoxCollider>();
        bCollider.enabled = false;
        Spine.SkeletonData skeletonData = enitity.GetData().m_SkeletonAnim.skeletonDataAsset.GetSkeletonData(true);
        // The loop does not stop at a match, so goInIndex ends on the last "out" animation with
        // non-zero duration; -1 means there is none and the boss just runs.
        for (int i = 0; i < skeletonData.animations.Count; i++)
        {
            if (skeletonData.animations[i].name == "out" && skeletonData.animations[i].Duration != 0f)
            {
                Animator animator = boss.GetData().m_GameObjectTran.FindChild(EnitityCommon.CREATURE_ROOT).GetComponent<Animator>();
                // Freezes the parent Animator clip while the Spine go-in animation plays; the
                // go-in end handling restarts it on "state1".
                animator.speed = 0f;
                boss.Play(EnitityAnim.ANIM_GO_IN, false);
                goInIndex = i;
            }
        }
        if (goInIndex == -1)
        {
            boss.Play(EnitityAnim.ANIM_RUN, true);
        }
        // -1 works as a sentinel: Execute only advances the timer when the value differs from -1.
        // Enter always sets it, so Execute does nothing in this state unless other code changes
        // the value.
        boss.mEnemyData.aiDeltaTime = -1;

        GameObject goin = AppUtility.Singleton<Pool>.GetInstance().GetPoolObject("Effect_Boss_240110");
        // The entrance effect is placed at a fixed world position, not attached to the boss.
        goin.transform.position = new Vector3(800, 50, 0);
        EffectEvent effectEvent = goin.transform.GetComponent<EffectEvent>();
        effectEvent.SetCloseEffectTime(10);
    }

    public override void Exit(BaseEnitity enitity)
    {
        base.Exit(enitity);
        BoxCollider bCollider = enitity.GetData().m_GameObjectTran.FindChild(EnitityCommon.CREATURE_ROOT).GetComponent<BoxCollider>();
        bCollider.enabled = true;
    }

    public override void Execute(float t, BaseEnitity enitity)
    {
        EnemyBoss boss = enitity as EnemyBoss;
        if (boss.mEnemyData.aiDeltaTime != -1.0f)
        {
            boss.mEnemyData.aiDeltaTime += t;
            if (boss.mEnemyData.aiDeltaTime >= 2.0f)
            {
                boss.Play(EnitityAnim.ANIM_RUN, true);
            }
        }
    }

    public override void OnMessage(EventMessageBase message, BaseEnitity enitity)
    {
        if (message.eventMessageModel == EventMessageModel.eEventMessageModel_Enitity &&message.eventMessageAction == (int)EnitityMessageAction.ENITITY_MESSAGE_GO_IN_END)
        {
            // LevelStopForAnimate clears canUpgrade; it is set again here once the entrance has
            // finished.
            AppUtility.Singleton<LevelMgr>.GetInstance().canUpgrade = true;
            if (AppUtility.Singleton<LevelMgr>.GetInstance().curLevelType == LevelType.LEVEL_INFINITE)
            {
                AppUtility.Singleton<LevelMgr>.GetInstance().mLevelMachine.ChangeState(InfinityFightSate.instance);
            }
            else
            {
                AppUtility.Singleton<LevelMgr>.GetInstance().mLevelMachine.ChangeState(LevelFightStat.instance);
            }
            EnemyBoss boss = enitity as EnemyBoss;

            boss.mBossStatMachine.ChangeState(BossStatSimpleFight.instance,boss);
            Animator animator = boss.GetData().m_GameObjectTran.FindChild(EnitityCommon.CREATURE_ROOT).GetComponent<Animator>();
            // The Animator is restarted after the boss state has changed, on "state1" at the
            // current enemy move speed factor.
            animator.Play("state1");
            animator.speed = AppUtility.Singleton<EnitityMgr>.GetInstance().mEffectData.enemyMoveSpeedPer;
        }
    }

    public override AIStateType GetStateType()
    {
        return AIStateType.AI_STATE_GO_IN;
    }
}
