/*
 * Boss death state. On entry it stops the player and every pet from shooting and zeroes the enemy
 * and partner bullet speed factors. After more than half a second of updates it clears all bullets
 * and removes the boss from the entity manager. Timing is kept in the entity's aiDeltaTime, so the
 * one shared instance can serve any boss.
 */
using GameEvent;
using GameEnitity;
using UnityEngine;
using System.Collections.Generic;

public class BossStatDeath : AIStatBase
{    
    private static BossStatDeath m_state = null;
    public static BossStatDeath instance
    {
        get
        {
            if (m_state == null)
            {
                m_state = new BossStatDeath();
            }
            return BossStatDeath.m_state;
        }
    }
    public override void Enter(BaseEnitity enitity)
    {
        enitity.GetData().aiDeltaTime = 0;
        AppUtility.Singleton<EnitityMgr>.GetInstance().mEffectData.enemyBulletSpeedPer = 0.0f;
        AppUtility.Singleton<EnitityMgr>.GetInstance().mEffectData.partnerBulletSpeedPer = 0.0f;
        Player player = AppUtility.Singleton<EnitityMgr>.GetInstance().GetPlayer();
        player.PlayerStop();
        List<BaseEnitity> petList = AppUtility.Singleton<EnitityMgr>.GetInstance().GetPetList();
        for (int i = 0; i < petList.Count;i++ )
        {
            Pet pet = petList[i] as Pet;
            pet.StopShoot();
        }
    }

    public override void Execute(float t, BaseEnitity enitity)
    {
        enitity.GetData().aiDeltaTime += t;
        if (enitity.GetData().aiDeltaTime > 0.5f)
        {
            // Parking the timer at float.MinValue keeps later calls from passing 0.5 again. Adding
            // a frame time such as 0.016 to about -3.4e38 leaves it unchanged, so the teardown
            // below runs once.
            enitity.GetData().aiDeltaTime = float.MinValue;
            AppUtility.Singleton<EnitityMgr>.GetInstance().mEffectData.enemyBulletSpeedPer = 0.0f;
            AppUtility.Singleton<EnitityMgr>.GetInstance().mEffectData.enemyMoveSpeedPer = 0.0f;
            AppUtility.Singleton<EnitityMgr>.GetInstance().mEffectData.partnerBulletSpeedPer = 0.0f;
            AppUtility.Singleton<EnitityMgr>.GetInstance().DestroyAllBullet();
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
