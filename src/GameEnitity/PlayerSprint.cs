/*
 * Runs a timed dash for the player in three phases kept in sprintState: run right to x 500, clear
 * enemies near the front for six waves, then run back to x 200 and hand control to
 * PlayerNormalState. Enter records the starting wave and switches off player movement, pet fire
 * and enemy fire. It also speeds up the background and shows the fight UI's start screen, and the
 * later phases undo these settings. The phase data lives in fields of the single shared instance,
 * so Enter resets it on every entry.
 */
using UnityEngine;
using Model;

namespace GameEnitity
{
    public class PlayerSprint:AIStatBase
    {
        /// <summary>
        /// Wave number at entry; phase 1 ends once six waves have passed since then.
        /// </summary>
        private int startWaveNum;
        /// <summary>
        /// 0 means running out, 1 means clearing waves and 2 means returning; any other value makes
        /// Execute do nothing.
        /// </summary>
        private int sprintState = 0;
        private static PlayerSprint m_state;
        public PlayerSprint()
        {

        }

        public static PlayerSprint Instance
        {
            get
            {
                if (m_state == null)
                {
                    m_state = new PlayerSprint();
                }
                return m_state;
            }
        }

        public override void Enter(BaseEnitity enitity)
        {
            // aiDeltaTime doubles as the 0.2-second pulse timer for phase 1.
            enitity.GetData().aiDeltaTime = 0;
            sprintState = 0;

            GameObject m_skill = AppUtility.Singleton<Pool>.GetInstance().GetPoolObject("Effect_Skill_200010");
            m_skill.transform.parent = enitity.GetData().m_GameObjectTran;
            m_skill.transform.localPosition = Vector3.zero;
            // Renamed so that phase 2 can find and close it with FindChild("sprint").
            m_skill.name = "sprint";

            Player player = (Player)enitity;
            player.mIsCanMove = false;
            player.PlayerStop();
            player.PlayAnim(PlayerAnim.ANIM_RUN, true);

            //close pet shoot
            System.Collections.Generic.List<BaseEnitity> mPetList = AppUtility.Singleton<EnitityMgr>.GetInstance().GetPetList();
            // Each pet's fire is stopped for the dash and restarted in phase 2.
            for (int i = 0; i < mPetList.Count; i++)
            {
                Pet pet = mPetList[i] as Pet;
                pet.StopShoot();
            }

            startWaveNum = AppUtility.Singleton<LevelMgr>.GetInstance().curWaveNum;

            AppUtility.Singleton<EnitityMgr>.GetInstance().mEffectData.enemyCanShoot = false;

            UIBass m_FightUIBass = AppUtility.Singleton<GameUIMgr>.GetInstance().GetUI(UINameID.UI_NAME_FIGHT);
            // The start screen is only set when the fight UI's transform is loaded.
            if (m_FightUIBass.mUITrans != null)
            {
                FightUI m_FightUI = m_FightUIBass as FightUI;
                m_FightUI.SetScreen(FightUIScreenType.FIGHT_UI_SCREEN_START);
            }

            AppUtility.Singleton<AppUtility.GlobolFun>.GetInstance().SetScencBgSpeed(10);
        }

        public override void OnMessage(GameEvent.EventMessageBase message, BaseEnitity enitity)
        {
         
        }
        public override void Execute(float t, BaseEnitity enitity)
        {
           if(sprintState == 0)
           {
               // Moves at 500 units per second. At t = 0.02 that is 10 units a tick, so from x =
               // 200 it takes about 30 ticks to reach 500, after which the next tick switches
               // phase.
               if (enitity.GetData().m_GameObjectTran.position.x < 500)
               {
                   enitity.GetData().m_GameObjectTran.position += Vector3.right * t * 500;
               }
               else
               {
                   sprintState = 1;
               }
           }
           else if (sprintState == 1)
           {
               // Example: entering at wave 3, clearing continues through curWaveNum 8 and stops at
               // 9, when the count reaches 6.
               int sprintWaveCount = AppUtility.Singleton<LevelMgr>.GetInstance().curWaveNum - startWaveNum;

               if (sprintWaveCount < 6)
               {
                   enitity.GetData().aiDeltaTime += t;

                   // A pulse fires each time more than 0.2 seconds has built up; the timer resets
                   // to zero instead of carrying the remainder.
                   if (enitity.GetData().aiDeltaTime > 0.2f)
                   {
                       enitity.GetData().aiDeltaTime = 0;

                       System.Collections.Generic.List<BaseEnitity> m_enemyList = AppUtility.Singleton<EnitityMgr>.GetInstance().GetEnemyList();
                       for (int i = 0; i < m_enemyList.Count; i++)
                       {

                           Transform rootTran = m_enemyList[i].GetData().m_GameObjectTran.FindChild(EnitityCommon.CREATURE_ROOT);
                           // Only enemies whose root is left of x 900 and strictly between y 20
                           // and 680 are hit, and each pulse subtracts 9999999 blood.
                           if (rootTran.position.x < 900)
                           {
                               if (rootTran.position.y > 20 && rootTran.position.y < 680)
                               {
                                   EnemyNormal normal = m_enemyList[i] as EnemyNormal;
                                   // Bosses take the hit only while their own machine is in
                                   // AI_STATE_MOVE.
                                   if (normal.GetData().m_Type == EnitityType.ENITITY_BOSS)
                                   {
                                       EnemyBoss boss = normal as EnemyBoss;
                                       if (boss.mBossStatMachine.GetState() == AIStateType.AI_STATE_MOVE)
                                       {
                                           normal.mBlood -= 9999999;
                                       }

                                   }
                                   else
                                   {
                                       normal.mBlood -= 9999999;
                                   }
                               }
                           }
                       }
                   }
               }
               else
               {
                   sprintState = 2;
                   // The background speed, set to 10 in Enter, is given 3 again as the return run
                   // starts.
                   AppUtility.Singleton<AppUtility.GlobolFun>.GetInstance().ResetScencBgSpeed(3);
               }
           }
           else if (sprintState == 2)
           {
               // Runs left at the same 500 units per second until x is 200 or less.
               if (enitity.GetData().m_GameObjectTran.position.x > 200)
               {
                   enitity.GetData().m_GameObjectTran.position -= Vector3.right * t * 500;
               }
               else
               {
                   // Closes the "sprint" effect attached in Enter before control returns.
                   Pool.GetInstance().ClosePoolObject(enitity.GetData().m_GameObjectTran.FindChild("sprint"));

                   Player player = (Player)enitity;
                   player.mIsCanMove = true;

                   AppUtility.Singleton<EnitityMgr>.GetInstance().mEffectData.enemyCanShoot = true;
                   player.PlayerShoot();

                   System.Collections.Generic.List<BaseEnitity> mPetList = AppUtility.Singleton<EnitityMgr>.GetInstance().GetPetList();
                   for (int i = 0; i < mPetList.Count; i++)
                   {
                       Pet pet = mPetList[i] as Pet;
                       pet.Shoot();
                   }

                   UIBass m_FightUIBass = AppUtility.Singleton<GameUIMgr>.GetInstance().GetUI(UINameID.UI_NAME_FIGHT);
                   if (m_FightUIBass.mUITrans != null)
                   {
                       FightUI m_FightUI = m_FightUIBass as FightUI;
                       m_FightUI.SetScreen(FightUIScreenType.FIGHT_UI_SCREEN_END);
                   }

                   // Handing over last re-runs PlayerNormalState.Enter, which restarts the
                   // forward-attack animation.
                   player.mStateMachine.ChangeState(PlayerNormalState.Instance, player);
               }
           }
        }

        /// <summary>
        /// Shares AI_STATE_SPRINT with PlayerSprintOut.
        /// </summary>
        public override AIStateType  GetStateType()
        {
	        return AIStateType.AI_STATE_SPRINT;
        }
    }
}
