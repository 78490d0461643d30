/*
 * Boss upgrade cutscene, entered from BossStatSimpleFight when blood drops below the upgrade
 * threshold. Entry freezes the boss, stops the player and pets shooting and clears all bullets.
 * Execute then runs two timed phases: after 1 s a crazy animation with a start effect and camera
 * shake, and 4 s later a switch to BossStatUpgradeFight with a lasting effect attached. Exit lets
 * the player and pets shoot again.
 */
using GameEvent;
using GameEnitity;
using UnityEngine;
using System.Collections.Generic;

public class BossStateUpgrading : AIStatBase
{
    /// <summary>
    /// Cutscene phase: 0 waits to start the crazy animation, 1 waits for the handover. It lives on
    /// the shared instance, so Enter must reset it.
    /// </summary>
    private int state = 0;

    private static BossStateUpgrading m_state = null;
    public static BossStateUpgrading instance
    {
        get
        {
            if (m_state == null)
            {
                m_state = new BossStateUpgrading();
            }
            return BossStateUpgrading.m_state;
        }
    }
    public override void Enter(BaseEnitity enitity)
    {
        enitity.GetData().aiDeltaTime = 0;
        state = 0;
        
        EnemyBoss boss = enitity as EnemyBoss;
        boss.Play(EnitityAnim.ANIM_RUN, true);
        boss.Stop();
        Animator ani = enitity.GetData().m_GameObjectTran.FindChild(EnitityCommon.CREATURE_ROOT).GetComponent<Animator>();
        // Stops the parent Animator clip; BossStatUpgradeFight.Enter sets its speed back to 1.
        ani.speed = 0;
        Player player = AppUtility.Singleton<EnitityMgr>.GetInstance().GetPlayer();
        player.PlayerStop();
        List<BaseEnitity> petList = AppUtility.Singleton<EnitityMgr>.GetInstance().GetPetList();
        for (int i = 0; i < petList.Count;i++ )
        {
            Pet pet = petList[i] as Pet;
            pet.StopShoot();
        }

        AppUtility.Singleton<EnitityMgr>.GetInstance().DestroyAllBullet();

        
        
    }

    public override void Execute(float t, BaseEnitity enitity)
    {
        enitity.GetData().aiDeltaTime += t;
        
        if (state == 0)
        {
            if (enitity.GetData().aiDeltaTime > 1.0f)
            {
             // The timer restarts so phase 1 measures its 4 s from here; the whole state lasts
             // just over 5 s.
             enitity.GetData().aiDeltaTime = 0;
             state = 1;
             EnemyBoss boss = enitity as EnemyBoss;
             boss.Play(EnitityAnim.ANIM_CRAZY, true);

             GameObject effectObject = AppUtility.Singleton<Pool>.GetInstance().GetPoolObject("Effect_Boss_240040_01");
             // The name matters: phase 1 finds this effect by the path CREATURE_ROOT +
             // "/UpgradeEffectStart" in order to close it.
             effectObject.name = "UpgradeEffectStart";
             effectObject.transform.parent = boss.GetData().m_GameObjectTran.FindChild(EnitityCommon.CREATURE_ROOT);
             effectObject.transform.localPosition = Vector3.zero;
             Common.common.instance.totalTime = -1;
             Common.common.instance.sharkCamera = true;
            }
        }
        else if (state == 1)
        {
            if (enitity.GetData().aiDeltaTime > 4.0f)
            {
                
                Transform effect = enitity.GetData().m_GameObjectTran.FindChild(EnitityCommon.CREATURE_ROOT + "/UpgradeEffectStart");
                AppUtility.Singleton<Pool>.GetInstance().ClosePoolObject(effect);
                EnemyBoss boss = enitity as EnemyBoss;
                boss.Play(EnitityAnim.ANIM_RUN, true);
                // The state change happens before the lasting effect is attached, so the rest of
                // this call runs after the machine has already entered BossStatUpgradeFight.
                boss.mBossStatMachine.ChangeState(BossStatUpgradeFight.instance,boss);

                GameObject effectObject = AppUtility.Singleton<Pool>.GetInstance().GetPoolObject("Effect_Boss_240040_02");
                // BossStatUpgradeFight.Exit finds and closes the effect by this name.
                effectObject.name = "UpgradeEffecting";
                effectObject.transform.parent = boss.GetData().m_GameObjectTran.FindChild(EnitityCommon.CREATURE_ROOT);
                effectObject.transform.localPosition = Vector3.zero;
            }
        }
    }

    public override void Exit(BaseEnitity enitity)
    {
        Player player = AppUtility.Singleton<EnitityMgr>.GetInstance().GetPlayer();
        player.PlayerShoot();
        List<BaseEnitity> petList = AppUtility.Singleton<EnitityMgr>.GetInstance().GetPetList();
        for (int i = 0; i < petList.Count;i++ )
        {
            Pet pet = petList[i] as Pet;
            pet.Shoot();
        }

        base.Exit(enitity);
    }
}
