/*
 * Plays the same three-phase dash as PlayerSprint, but as a last run before losing.
 * PlayerNormalState switches to it when a player in an infinite level who holds item 5600030 takes
 * a fatal hit. Phase 1 also counts waves across a wrap of the level's wave number, and it strikes
 * bosses in the move or upgrade state wherever they are. When the player is back at x 200, the run
 * ends in the death sequence: the death effect plays, the player goes to PlayerDeathState, the
 * level is marked lost and switched to LevelKillBoss, and the fight UI shows its end screen. Enter
 * resets the phase fields of the shared instance.
 */
using UnityEngine;
using Model;

namespace GameEnitity
{
    public class PlayerSprintOut : AIStatBase
    {
        /// <summary>
        /// Wave number at entry, the base for counting six waves in phase 1.
        /// </summary>
        private int startWaveNum;
        /// <summary>
        /// 0 means running out, 1 means clearing waves and 2 means returning, then dying.
        /// </summary>
        private int sprintState = 0;
        private static PlayerSprintOut m_state;
        public PlayerSprintOut()
        {

        }

        public static PlayerSprintOut Instance
        {
            get
            {
                if (m_state == null)
                {
                    m_state = new PlayerSprintOut();
                }
                return m_state;
            }
        }

        /// <summary>
        /// Uses the same setup as PlayerSprint.Enter: it resets the pulse timer, attaches a
        /// "sprint" effect, stops movement, pet fire and enemy fire, speeds the background to 10
        /// and shows the start screen.
        /// </summary>
        public override void Enter(BaseEnitity enitity)
        {
            enitity.GetData().aiDeltaTime = 0;
            sprintState = 0;

            GameObject m_skill = AppUtility.Singleton<Pool>.GetInstance().GetPoolObject("Effect_Skill_200010");
            m_skill.transform.parent = enitity.GetData().m_GameObjectTran;
            m_skill.transform.localPosition = Vector3.zero;
            m_skill.name = "sprint";

            Player player = (Player)enitity;
            player.mIsCanMove = false;
            player.PlayerStop();
            player.PlayAnim(PlayerAnim.ANIM_RUN, true);

            //close pet shoot
            System.Collections.Generic.List<BaseEnitity> mPetList = AppUtility.Singleton<EnitityMgr>.GetInstance().GetPetList();
            for (int i = 0; i < mPetList.Count; i++)
            {
                Pet pet = mPetList[i] as Pet;
                pet.StopShoot();
            }
            startWaveNum = AppUtility.Singleton<LevelMgr>.GetInstance().curWaveNum;

            AppUtility.Singleton<EnitityMgr>.GetInstance().mEffectData.enemyCanShoot = false;


            AppUtility.Singleton<AppUtility.GlobolFun>.GetInstance().SetScencBgSpeed(10);

            UIBass m_FightUIBass = AppUtility.Singleton<GameUIMgr>.GetInstance().GetUI(UINameID.UI_NAME_FIGHT);
            if (m_FightUIBass.mUITrans != null)
            {
                FightUI m_FightUI = m_FightUIBass as FightUI;
                m_FightUI.SetScreen(FightUIScreenType.FIGHT_UI_SCREEN_START);
            }
        }

        public override void OnMessage(GameEvent.EventMessageBase message, BaseEnitity enitity)
        {

        }
        public override void Execute(float t, BaseEnitity enitity)
        {
            if (sprintState == 0)
            {
                // Runs right at 500 units per second until x reaches 500.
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
                int sprintWaveCount = AppUtility.Singleton<LevelMgr>.GetInstance().curWaveNum - startWaveNum;

                // When curWaveNum has wrapped below the start, the count runs on through the end
                // of the wave list. Example: maxWaveCount 10, start 8 and current 2 give 10 - 8 +
                // 2 = 4 waves.
                if (sprintWaveCount < 0)
                {
                    sprintWaveCount = AppUtility.Singleton<LevelMgr>.GetInstance().maxWaveCount - startWaveNum + AppUtility.Singleton<LevelMgr>.GetInstance().curWaveNum;
                }

                if (sprintWaveCount < 6)
                {
                    enitity.GetData().aiDeltaTime += t;

                    // Each pulse, after more than 0.2 seconds has built up, takes 9999999 blood
                    // from the enemies selected below, and the timer resets to zero.
                    if (enitity.GetData().aiDeltaTime > 0.2f)
                    {
                        enitity.GetData().aiDeltaTime = 0;

                        System.Collections.Generic.List<BaseEnitity> m_enemyList = AppUtility.Singleton<EnitityMgr>.GetInstance().GetEnemyList();
                        for (int i = 0; i < m_enemyList.Count; i++)
                        {                                                
                            EnemyNormal normal = m_enemyList[i] as EnemyNormal;
                            // Bosses are hit while moving or upgrading, with no position check;
                            // other enemies need their root left of x 900 and strictly between y
                            // 20 and 680.
                            if (normal.GetData().m_Type == EnitityType.ENITITY_BOSS)
                            {
                                EnemyBoss boss = normal as EnemyBoss;
                                if (boss.mBossStatMachine.GetState() == AIStateType.AI_STATE_MOVE || boss.mBossStatMachine.GetState() == AIStateType.AI_STATE_UPGRADE)
                                {
                                    normal.mBlood -= 9999999;
                                }

                            }
                            else
                            {
                                Transform rootTran = m_enemyList[i].GetData().m_GameObjectTran.FindChild(EnitityCommon.CREATURE_ROOT);
                                if (rootTran.position.x < 900)
                                {
                                    if (rootTran.position.y > 20 && rootTran.position.y < 680)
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
                    // The background speed goes back to 3 when the return run begins.
                    AppUtility.Singleton<AppUtility.GlobolFun>.GetInstance().ResetScencBgSpeed(3);
                }
            }
            else if (sprintState == 2)
            {
                if (enitity.GetData().m_GameObjectTran.position.x > 200)
                {
                    enitity.GetData().m_GameObjectTran.position -= Vector3.right * t * 500;
                }
                else
                {
                    // Ends the run by closing the "sprint" effect and playing the same death
                    // sequence as PlayerNormalState, so control goes to PlayerDeathState rather
                    // than back to PlayerNormalState.
                    Pool.GetInstance().ClosePoolObject(enitity.GetData().m_GameObjectTran.FindChild("sprint"));

                    Player player = (Player)enitity;

                    GameObject m_DeathEffect = Pool.GetInstance().GetPoolObject("Effect_Dead_220512");
                    m_DeathEffect.transform.position = player.mPlayerData.m_AnimTran.position;
                    SkeletonAnimation m_DeathAnima = m_DeathEffect.transform.GetChild(0).GetComponent<SkeletonAnimation>();
                    m_DeathAnima.state.SetAnimation(0, "play", false);

                    player.mStateMachine.ChangeState(PlayerDeathState.Instance, player);

                    LevelMgr.GetInstance().isWin = false;
                    LevelMgr.GetInstance().mLevelMachine.ChangeState(LevelKillBoss.instance);

                    // The end screen is shown after the level has been switched to LevelKillBoss,
                    // and only if the fight UI's transform is loaded.
                    UIBass m_FightUIBass = AppUtility.Singleton<GameUIMgr>.GetInstance().GetUI(UINameID.UI_NAME_FIGHT);
                    if (m_FightUIBass.mUITrans != null)
                    {
                        FightUI m_FightUI = m_FightUIBass as FightUI;
                        m_FightUI.SetScreen(FightUIScreenType.FIGHT_UI_SCREEN_END);
                    }
                }
            }
        }

        /// <summary>
        /// Reports the same AI_STATE_SPRINT as PlayerSprint.
        /// </summary>
        public override AIStateType GetStateType()
        {
            return AIStateType.AI_STATE_SPRINT;
        }
    }
}
