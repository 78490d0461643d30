/*
 * Drives the player during ordinary play through one lazily created shared state object that, each
 * tick, applies user control, counts down timers kept on the Player and its data, and reacts to
 * damage messages. Execute runs the skill-effect timer first, then stops early while
 * LevelMgr.canUpgrade is false, and otherwise runs the rampage, buff and shield timers. OnMessage
 * handles two damage sources the same way: it ignores the hit during the shield window, subtracts
 * blood and notifies TaskMgr, then either starts a 2-second shield or ends the run. A pooled child
 * named "Defand" links the two methods, since OnMessage attaches it and Execute closes it when the
 * shield timer expires.
 */
using UnityEngine;
using Common;
using Model;
using AppUtility;
using GameEvent;

namespace GameEnitity
{
    /// <summary>
    /// Holds no per-entity data, so the one shared Instance can drive any number of players;
    /// everything it changes lives on the Player passed in.
    /// </summary>
    public class PlayerNormalState : AIStatBase
    {
        private static PlayerNormalState m_state;
        public PlayerNormalState()
        {

        }

        /// <summary>
        /// Created on first read and reused by every later transition into this state.
        /// </summary>
        public static PlayerNormalState Instance
        {
            get
            {
                if (m_state == null)
                {
                    m_state = new PlayerNormalState();
                }
                return m_state;
            }
        }

        /// <summary>
        /// Entering the state restarts the looping forward-attack animation; the cast expects the
        /// entity to be a Player.
        /// </summary>
        public override void Enter(BaseEnitity enitity)
        {
            Player player = enitity as Player;
            player.PlayAnim(PlayerAnim.ANIM_ATTACK_FORWARD, true);
        }

        public override void Exit(BaseEnitity enitity)
        {
            base.Exit(enitity);
        }

        /// <summary>
        /// t is the tick's elapsed time supplied by the state machine; every countdown below except
        /// the skill one subtracts it.
        /// </summary>
        public override void Execute(float t, BaseEnitity enitity)
        {
                Player player = enitity as Player;
                // mIsCanMove is cleared by the sprint states, so user input is ignored until they
                // hand control back.
                if (player.mIsCanMove)
                {
                    player.UpdateUserControl(t);
                }

                // playerSkillTime is set to 2 when a skill ends. This counts it down with Unity's
                // frame delta, Time.deltaTime, rather than t. When it reaches zero, every child
                // named "Skill" is returned to the pool, including inactive ones because of the
                // true argument. Example: 2 seconds at 0.02 per frame takes 100 frames.
                if (player.playerSkillTime > 0)
                {
                    player.playerSkillTime -= Time.deltaTime;
                    if (player.playerSkillTime <= 0)
                    {
                        // Clamped to zero so the > 0 check above keeps the cleanup from running
                        // again on the next tick.
                        player.playerSkillTime = 0;
                        Transform[] mPlayerSkillLists = player.mPlayerData.m_GameObjectTran.GetComponentsInChildren<Transform>(true);
                        for (int j = 0; j < mPlayerSkillLists.Length; j++)
                        {
                            // Matches by exact name; the skill states rename their pooled effects
                            // to "Skill" so this loop finds them all.
                            if (mPlayerSkillLists[j].name == "Skill")
                            {
                                Pool.GetInstance().ClosePoolObject(mPlayerSkillLists[j]);
                            }
                        }
                    }
                }


                // While canUpgrade is false the rampage, buff and shield timers stand still.
                // PlayerUseSkillState clears the flag on entry and PlayerUseSkillAttackState sets
                // it back at skill end. The skill-effect countdown above sits before this return,
                // so it keeps running.
                if (!LevelMgr.GetInstance().canUpgrade)
                {
                    return;
                }

                // mCrazyTime runs down by t, and the first tick that takes it to zero or below
                // calls RestRampage. Because the value is left non-positive, the outer check keeps
                // the call from firing twice.
                if (player.mPlayerData.mCrazyTime > 0)
                {
                    player.mPlayerData.mCrazyTime -= t;
                    if (player.mPlayerData.mCrazyTime <= 0)
                    {
                        player.RestRampage();
                    }
                }

                if (player.mBuffList.Count > 0)
                {
                    // Buff timing is handed to the player and is only called when the list has
                    // entries.
                    player.UpdateBuff(t);
                }

                // m_beProtectTime is the post-hit invulnerability window started in OnMessage;
                // both damage cases return early while it is above zero.
                if (player.mPlayerData.m_beProtectTime > 0)
                {
                    player.mPlayerData.m_beProtectTime -= t;
                    // The shield object closes on the first tick that takes the timer to zero or
                    // below.
                    if (player.mPlayerData.m_beProtectTime <= 0)
                    {
                        // Looks up the child by the "Defand" name OnMessage gives the shield
                        // object; a null result means it is already gone, and nothing is closed.
                        Transform m_defTran = player.mPlayerData.m_GameObjectTran.FindChild("Defand");
                        if (m_defTran != null)
                        {
                            Pool.GetInstance().ClosePoolObject(m_defTran);
                        }
                    }
                }
        }

        /// <summary>
        /// Only two actions are handled, a bullet hit and a body collision. Both subtract blood and
        /// play the hurt sound, then either start the shield or end the run. Any other action
        /// passes through the switch with no effect.
        /// </summary>
        public override void OnMessage(EventMessageBase message, BaseEnitity enitity)
        {
            Player player = (Player) enitity;
            switch ((EnitityMessageAction)message.eventMessageAction)
            {
                case EnitityMessageAction.ENITITY_MESSAGE_ACT_ENEMY_BE_HIT:
                    {
                        // A hit landing inside the shield window is discarded whole: there is no
                        // damage, no sound and no task message.
                        if (player.mPlayerData.m_beProtectTime > 0)
                        {
                            return;
                        }

                        EnitityMessageEnemyBeHit hit = message as EnitityMessageEnemyBeHit;
                        // Damage is the bullet's own attack value, taken straight from its data.
                        player.mBlood -= hit.bullet.mBulletData.m_attack;
                        AppUtility.GlobolFun.GetInstance().SetSound("hurt");
                        Guide guide = GameUIMgr.GetInstance().GetUI(UINameID.UI_NAME_GUIDE) as Guide;
                        // During the early guide steps (guideStep 9 or lower, with the guide UI
                        // loaded), a fatal hit stops here. Blood stays at or below zero, but no
                        // task message is sent and the death branch is never reached.
                        if (player.mBlood <= 0 && guide != null && guide.m_UITrans != null && GameDataCenter.GetInstance().gUserData.guideStep <= 9)
                        {
                            return;
                        }

                        // Both hit-count task messages are sent for every hit that gets past the
                        // shield and guide checks; TaskMgr decides what they count toward.
                        TaskMessageHitLessThen taskMssage = new TaskMessageHitLessThen();
                        TaskMessageHitMoreThen taskMssage2 = new TaskMessageHitMoreThen();
                        TaskMgr.GetInstance().OnMessage(taskMssage);
                        TaskMgr.GetInstance().OnMessage(taskMssage2);
                        // Death handling is skipped when the player's machine already reports the
                        // death state.
                        if (player.mBlood <= 0 && player.mStateMachine.GetState() != AIStateType.AI_STATE_DEATH)
                        {
                            AppUtility.GlobolFun.GetInstance().SetSound("EXPLO1");

                            // In the infinite level type, holding at least one of item 5600030
                            // turns death into the PlayerSprintOut run. One item is deducted, and
                            // the sprint plays out before PlayerSprintOut itself ends the game.
                            // With none left, or in any other level type, the death sequence runs
                            // at once.
                            if (LevelMgr.GetInstance().curLevelType == LevelType.LEVEL_INFINITE)
                            {
                                GameItemData item = GameDataCenter.GetInstance().gUserData.GetItemByItemId(5600030);
                                if (item != null && item.count > 0)
                                {
                                    player.mStateMachine.ChangeState(PlayerSprintOut.Instance, player);
                                    GameDataCenter.GetInstance().gUserData.CutItemCount(5600030, 1);
                                }
                                else
                                {
                                    // In the death sequence, a pooled effect is placed at the
                                    // animation transform and its first child's Spine animation
                                    // "play" is started once on track 0. The player then moves to
                                    // PlayerDeathState, and the level is marked lost and switched
                                    // to LevelKillBoss.
                                    GameObject m_DeathEffect = Pool.GetInstance().GetPoolObject("Effect_Dead_220512");
                                    m_DeathEffect.transform.position = player.mPlayerData.m_AnimTran.position;
                                    player.PlayAnim(PlayerAnim.ANIM_DEATH, false);
                                    SkeletonAnimation m_DeathAnima = m_DeathEffect.transform.GetChild(0).GetComponent<SkeletonAnimation>();
                                    m_DeathAnima.state.SetAnimation(0, "play", false);
                                    player.mStateMachine.ChangeState(PlayerDeathState.Instance, player);
                                    LevelMgr.GetInstance().isWin = false;
                                    LevelMgr.GetInstance().mLevelMachine.ChangeState(LevelKillBoss.instance);
                                }
                            }
                            else
                            {
                                GameObject m_DeathEffect = Pool.GetInstance().GetPoolObject("Effect_Dead_220512");
                                m_DeathEffect.transform.position = player.mPlayerData.m_AnimTran.position;
                                player.PlayAnim(PlayerAnim.ANIM_DEATH, false);
                                SkeletonAnimation m_DeathAnima = m_DeathEffect.transform.GetChild(0).GetComponent<SkeletonAnimation>();
                                m_DeathAnima.state.SetAnimation(0, "play", false);
                                player.mStateMachine.ChangeState(PlayerDeathState.Instance, player);
                                LevelMgr.GetInstance().isWin = false;
                                LevelMgr.GetInstance().mLevelMachine.ChangeState(LevelKillBoss.instance);


                            }

                        }
                        else
                        {
                            // A survivable hit plays the hurt animation and opens a 2-second
                            // shield; Execute counts it down and closes the "Defand" child when it
                            // expires.
                            player.PlayAnim(PlayerAnim.ANIM_HITED, false);
                            player.mPlayerData.m_beProtectTime = 2;
                            GameObject m_defAnimator = Pool.GetInstance().GetPoolObject("Defand");
                            m_defAnimator.transform.parent = player.mPlayerData.m_GameObjectTran;
                            m_defAnimator.transform.localPosition = Vector3.zero;
                            // The name is set after taking the object from the pool so Execute's
                            // FindChild("Defand") lookup finds it.
                            m_defAnimator.name = "Defand";
                            FightUI m_Fight = GameUIMgr.GetInstance().GetUI(UINameID.UI_NAME_FIGHT) as FightUI;
                            // The fight UI can exist without its transform loaded, so the buff
                            // display (slot 2, with the shield duration) is only updated when both
                            // are present.
                            if (m_Fight != null && m_Fight.mUITrans != null)
                            {
                                m_Fight.SetBuff(2, player.mPlayerData.m_beProtectTime);
                            }
                            // Raises the shared camera-shake flag for this bullet hit.
                            Common.common.instance.sharkCamera = true;
                        }
                    }
                    break;
                // Handles body contact with an enemy or its missile in the same way as the bullet
                // case, except that the damage comes from the message's blood field.
                case EnitityMessageAction.ENITITY_MESSAGE_ACT_ENEMY_COLLIDER_PLAYER:
                    {
                        if (player.mPlayerData.m_beProtectTime > 0)
                        {
                            return;
                        }
                        EnitityMessageEnemeyColliderPlayer collision = message as EnitityMessageEnemeyColliderPlayer;
                        player.mBlood -= collision.blood;
                        AppUtility.GlobolFun.GetInstance().SetSound("hurt");
                        Guide guide = GameUIMgr.GetInstance().GetUI(UINameID.UI_NAME_GUIDE) as Guide;
                        if (player.mBlood <= 0 && guide != null && guide.m_UITrans != null && GameDataCenter.GetInstance().gUserData.guideStep <= 9)
                        {
                            return;
                        }
                        // Missile contacts (type ENEMY_BULLET) also send TaskMessageBehitMissile,
                        // and every counted contact sends TaskMessageHitEnemy.
                        if (collision.type == EnemyType.ENEMY_BULLET)
                        {
                            TaskMessageBehitMissile taskMssage = new TaskMessageBehitMissile();
                            TaskMgr.GetInstance().OnMessage(taskMssage);
                        }

                        TaskMessageHitEnemy taskMssage2 = new TaskMessageHitEnemy();
                        TaskMgr.GetInstance().OnMessage(taskMssage2);

                        if (player.mBlood <= 0 && player.mStateMachine.GetState() != AIStateType.AI_STATE_DEATH)
                        {
                            AppUtility.GlobolFun.GetInstance().SetSound("EXPLO1");

                            if (LevelMgr.GetInstance().curLevelType == LevelType.LEVEL_INFINITE)
                            {
                                GameItemData item = GameDataCenter.GetInstance().gUserData.GetItemByItemId(5600030);
                                if (item != null && item.count > 0)
                                {
                                    player.mStateMachine.ChangeState(PlayerSprintOut.Instance, player);
                                    GameDataCenter.GetInstance().gUserData.CutItemCount(5600030, 1);
                                }
                                else
                                {
                                    // Same death sequence as the bullet case, except that the
                                    // player's own death animation is not played here.
                                    GameObject m_DeathEffect = Pool.GetInstance().GetPoolObject("Effect_Dead_220512");
                                    m_DeathEffect.transform.position = player.mPlayerData.m_AnimTran.position;
                                    SkeletonAnimation m_DeathAnima = m_DeathEffect.transform.GetChild(0).GetComponent<SkeletonAnimation>();
                                    m_DeathAnima.state.SetAnimation(0, "play", false);
                                    player.mStateMachine.ChangeState(PlayerDeathState.Instance, player);
                                    LevelMgr.GetInstance().isWin = false;
                                    LevelMgr.GetInstance().mLevelMachine.ChangeState(LevelKillBoss.instance);
                                }
                            }
                            else
                            {
                                GameObject m_DeathEffect = Pool.GetInstance().GetPoolObject("Effect_Dead_220512");
                                m_DeathEffect.transform.position = player.mPlayerData.m_AnimTran.position;
                                SkeletonAnimation m_DeathAnima = m_DeathEffect.transform.GetChild(0).GetComponent<SkeletonAnimation>();
                                m_DeathAnima.state.SetAnimation(0, "play", false);
                                player.mStateMachine.ChangeState(PlayerDeathState.Instance, player);
                                LevelMgr.GetInstance().isWin = false;
                                LevelMgr.GetInstance().mLevelMachine.ChangeState(LevelKillBoss.instance);
                            }

                        }
                        else
                        {
                            player.PlayAnim(PlayerAnim.ANIM_HITED, false);
                            player.mPlayerData.m_beProtectTime = 2;
                            GameObject m_defAnimator = Pool.GetInstance().GetPoolObject("Defand");
                            m_defAnimator.transform.parent = player.mPlayerData.m_GameObjectTran;
                            m_defAnimator.transform.localPosition = Vector3.zero;
                            m_defAnimator.name = "Defand";
                            FightUI m_Fight = GameUIMgr.GetInstance().GetUI(UINameID.UI_NAME_FIGHT) as FightUI;
                            if (m_Fight != null && m_Fight.mUITrans != null)
                            {
                                m_Fight.SetBuff(2, player.mPlayerData.m_beProtectTime);
                            }


                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// The normal state reports itself as AI_STATE_MOVE to anything that queries the player's
        /// machine.
        /// </summary>
        public override AIStateType GetStateType()
        {
            return AIStateType.AI_STATE_MOVE;
        }
    }
}
