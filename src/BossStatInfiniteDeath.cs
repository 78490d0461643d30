/*
 * Boss death state for infinite levels. On entry it holds the boss on its looping run animation,
 * clears enemy bullets and resets the timer. Once more than 0.5 s has built up, it switches the
 * level machine to InfinityKillBoss and then destroys the boss entity.
 */
using GameEvent;
using GameEnitity;
using UnityEngine;
public class BossStatInfiniteDeath : AIStatBase
{    
    private static BossStatInfiniteDeath m_state = null;
    public static BossStatInfiniteDeath instance
    {
        get
        {
            if (m_state == null)
            {
                m_state = new BossStatInfiniteDeath();
            }
            return BossStatInfiniteDeath.m_state;
        }
    }
    public override void Enter(BaseEnitity enitity)
    {
        EnemyBoss boss = enitity as EnemyBoss;
        boss.Play(EnitityAnim.ANIM_RUN, true);
        boss.Stop();
        AppUtility.Singleton<EnitityMgr>.GetInstance().DestroyAllEnemyBullet();
        // Only enemy bullets are cleared here; player and partner bullets and the speed factors
        // stay as they are, unlike BossStatDeath.
        enitity.GetData().aiDeltaTime = 0;
    }

    public override void Execute(float t, BaseEnitity enitity)
    {
        enitity.GetData().aiDeltaTime += t;
        if (enitity.GetData().aiDeltaTime > 0.5f)
        {
            AppUtility.Singleton<LevelMgr>.GetInstance().mLevelMachine.ChangeState(InfinityKillBoss.instance);
            AppUtility.Singleton<EnitityMgr>.GetInstance().DestroyEnitity(EnitityType.ENITITY_BOSS, enitity.GetData().m_Id);
        }
    }

    public override void Exit(BaseEnitity enitity)
    {
        base.Exit(enitity);
    }

    public override AIStateType GetStateType()
    {
        return AIStateType.AI_STATE_DEATH;
    }
}
