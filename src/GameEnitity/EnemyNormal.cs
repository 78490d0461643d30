/*
 * Regular enemy. It pools its body and sizes health and attack from the enemy table, scaled by the
 * loop count on infinite levels. It mounts bullet emitters under numbered mounts and picks an AI
 * state machine by enemy type. Messages are handled here directly: shoot and skill messages start
 * attack animations and set the shoot id, and a shoot-end message resumes a paused animator. Hit
 * and collision messages subtract from mBlood, whose setter runs the death sequence and asks
 * EnitityMgr to destroy the entity by id.
 */
using System; using Model;
using System.Collections.Generic;
using UnityEngine;
using AppUtility;
using GameEvent;
using Spine.Unity;
using Spine;

namespace GameEnitity
{
    public class EnemyNormal : BaseEnitity
    {
        /// <summary>
        /// Null until assigned and again after DestroyEnitity; CreateEnitity does nothing while it
        /// is null.
        /// </summary>
        EnemyEnitityData m_EnemyData;

        public EnemyNormal() : base() { }

        public virtual EnemyEnitityData mEnemyData
        {
            get { return m_EnemyData; }
            set { m_EnemyData = value; }
        }
        /// <summary>
        /// Created in CreateEnitity; the AI states reach it through mNormalMachine to switch state.
        /// </summary>
        StateMachine m_normalMachine;

        public StateMachine mNormalMachine
        {
            get
            {
                return m_normalMachine;
            }

            set
            {
                m_normalMachine = value;
            }
        }

        public virtual EnemyType mEnemyType
        {
            get { return m_EnemyData.m_enemyType; }
        }

        /// <summary>
        /// Side effects run once health drops to zero or below. Any further hit that keeps it
        /// there runs the death again, unless DestroyEnitity detaches it first.
        /// </summary>
        public virtual float mBlood
        {
            get
            {
                return m_EnemyData.m_blood;
            }
            set
            {
                // The check is zero or below, so an exact 0 counts: subtracting 5 from 5 triggers
                // death.
                m_EnemyData.m_blood = value;
                if (mEnemyData.m_blood <= 0)
                {
                    // Death runs in this order: sound, pooled death effect at unit scale on the
                    // animation transform, kill counted, kill-enemy task message, crystals by
                    // enemy type, optional drop, then destruction.
                    GlobolFun.GetInstance().SetSound("BOMB2");
                    EnemyDto enemyData = FileMgr.GetInstance().GetEnemyData(mEnemyData.m_MoudleId);
                    ResourceDto resourceData = FileMgr.GetInstance().GetResourceData(enemyData.deathEffectId);
                    GameObject boom = Singleton<Pool>.GetInstance().GetPoolObject(resourceData.name);
                    boom.transform.position = mEnemyData.m_AnimTran.position;
                    boom.transform.localScale = Vector3.one;
                    SkeletonAnimation skeletonAnimation = boom.transform.GetChild(0).GetComponent<SkeletonAnimation>();
                    skeletonAnimation.state.SetAnimation(0, "play", false);

                    Singleton<TaskMgr>.GetInstance().AddKillEnimy(1);
                    TaskMessageKillEnemy taskMessageType = new TaskMessageKillEnemy();
                    Singleton<TaskMgr>.GetInstance().OnMessage(taskMessageType);

                    // EnemyPointArr is indexed by the enemy type's numeric value, so it needs an
                    // entry for each type that can die.
                    Singleton<EnitityMgr>.GetInstance().GetPlayer().mCrystal += EnitityCommon.EnemyPointArr[(int)mEnemyData.m_enemyType];


                    enemyData = FileMgr.GetInstance().GetEnemyData(mEnemyData.m_MoudleId);
                    if (enemyData.dropId != 0)
                    {
                        EnitityMessageEnemyDropItem enemyDropMessage = new EnitityMessageEnemyDropItem();
                        enemyDropMessage.dropId = enemyData.dropId;
                        // The drop spawns at the CREATURE_ROOT child's world position.
                        enemyDropMessage.pos = mEnemyData.m_GameObjectTran.FindChild(EnitityCommon.CREATURE_ROOT).position;
                        enemyDropMessage.owner = mEnemyData.m_Type;
                        Singleton<EnitityMgr>.GetInstance().OnMessage(enemyDropMessage);
                    }


                    // Destruction goes through the manager by entity id, after every read of
                    // mEnemyData above.
                    Singleton<EnitityMgr>.GetInstance().DestroyEnitity(EnitityType.ENITITY_ENEMY, mEnemyData.m_Id);
                }
            }
        }

        /// <summary>
        /// Builds the enemy from mEnemyData and does nothing when that is null. The body transform,
        /// animation child and skeleton are set and the run animation started before stats and
        /// emitters, because emitter mounting searches m_GameObjectTran.
        /// </summary>
        public override void CreateEnitity()
        {
            if (mEnemyData != null)
            {
                GameObject parentGameObject = Singleton<Pool>.GetInstance().GetPoolObject(mEnemyData.modelName);
                parentGameObject.name = mEnemyData.m_Id.ToString();


                mEnemyData.m_GameObjectTran = parentGameObject.transform;
                mEnemyData.m_GameObjectTran.localPosition = mEnemyData.m_position;                
                mEnemyData.m_AnimTran = mEnemyData.m_GameObjectTran.FindChild(EnitityCommon.CREATURE_CREATURE);
                mEnemyData.m_SkeletonAnim = mEnemyData.m_AnimTran.GetComponent<SkeletonAnimation>();
                Play(EnitityAnim.ANIM_RUN);


                EnemyDto enemyData = FileMgr.GetInstance().GetEnemyData(mEnemyData.m_MoudleId);
                // Infinite levels scale table values by (1 + infinityLoopcount). A table health of
                // 100 at loop count 2 gives 300 for health and max health, and an upgrade
                // threshold of half that, 150.
                if (Singleton<LevelMgr>.GetInstance().curLevelType == LevelType.LEVEL_INFINITE)
                {
                    mEnemyData.m_blood = enemyData.boold + enemyData.boold * Singleton<LevelMgr>.GetInstance().infinityLoopcount;
                    mEnemyData.m_maxBlood = enemyData.boold + enemyData.boold * Singleton<LevelMgr>.GetInstance().infinityLoopcount;
                    mEnemyData.m_attack = enemyData.attack + enemyData.attack * Singleton<LevelMgr>.GetInstance().infinityLoopcount;
                    mEnemyData.m_upgradeBlood = mEnemyData.m_blood * 0.5f;
                }
                else
                {
                    // Only health and attack are set here; m_maxBlood and m_upgradeBlood keep
                    // whatever the data object already held.
                    mEnemyData.m_blood = enemyData.boold;
                    mEnemyData.m_attack = enemyData.attack;
                }

                Singleton<TaskMgr>.GetInstance().AddTotalEnemyCount(1);
                //创建子弹发射器
                for (int i = 0; i < enemyData.bulletList.Count; i++)
                {
                    ResourceDto resourceData = FileMgr.GetInstance().GetResourceData(enemyData.bulletList[i].emitterId);
                    parentGameObject = Pool.GetInstance().GetPoolObject(resourceData.name);
                    Quaternion quaternion = parentGameObject.transform.localRotation;
                    parentGameObject.transform.parent = mEnemyData.m_GameObjectTran.FindChild(EnitityCommon.CREATURE_PAO + i.ToString());
                    parentGameObject.transform.localPosition = Vector3.zero;
                    parentGameObject.transform.localRotation = quaternion;
                    mEnemyData.m_emitterIdArr.Add(i);
                    List<BaseEmitter> emitterList = new List<BaseEmitter>();
                    EnitityCommon.SettingBullet(parentGameObject, enemyData.bulletList[i], ref emitterList, null, mEnemyData);
                    mEnemyData.m_emitterArr.Add(emitterList);
                }


                // The Animator on CREATURE_ROOT is added if missing and turned 180 degrees about
                // Y. It gets the controller LevelMgr holds under the animation resource name and
                // runs at the enemy move speed factor.
                ResourceDto animData = FileMgr.GetInstance().GetResourceData(mEnemyData.m_animId);
                Transform animTransform = mEnemyData.m_GameObjectTran.FindChild(EnitityCommon.CREATURE_ROOT);
                Animator animator = animTransform.GetComponent<Animator>();
                if (animator == null)
                {
                    animator = animTransform.gameObject.AddComponent<Animator>();
                }
                animTransform.transform.localRotation = Quaternion.Euler(new Vector3(0, 180, 0));
                animator.enabled = true;
                animator.runtimeAnimatorController = Singleton<LevelMgr>.GetInstance().mAnimatorResList[animData.name];
                animator.Play(0);
                animator.speed = Singleton<EnitityMgr>.GetInstance().mEffectData.enemyMoveSpeedPer;


                // The starting AI state depends on enemy type, and any other type gets a machine
                // with no state set. The manager is told that loading finished only after the
                // machine exists.
                m_normalMachine = new StateMachine();
                if (mEnemyData.m_enemyType == EnemyType.ENEMY_STAY)
                {
                    m_normalMachine.SetCurrentState(NormalSimpleStat.Instance, this);
                }
                else if (mEnemyData.m_enemyType == EnemyType.ENEMY_PATROL)
                {
                    m_normalMachine.SetCurrentState(PotralGoInState.Instance, this);
                }
                else if (mEnemyData.m_enemyType == EnemyType.ENEMY_BULLET)
                {
                    m_normalMachine.SetCurrentState(BulletGoIn.Instance, this);
                }
                else if (mEnemyData.m_enemyType == EnemyType.ENEMY_ELITE)
                {
                    m_normalMachine.SetCurrentState(EliteSimpleStat.Instance, this);
                }
                Singleton<EnitityMgr>.GetInstance().LoadEnemyFinish(this);
            }
        }

        /// <summary>
        /// Uses the same release rule as EnemyBoss. Each group's first emitter is pooled itself
        /// when unparented or directly under a "pao" mount; otherwise its parent container is
        /// detached and pooled. Every group needs at least one emitter.
        /// </summary>
        public override void DestroyEnitity()
        {
            for (int i = 0; i < mEnemyData.m_emitterArr.Count; i++)
            {
                if (mEnemyData.m_emitterArr[i][0].transform.parent == null ||
                    mEnemyData.m_emitterArr[i][0].transform.parent.name.Contains("pao"))
                {
                    mEnemyData.m_emitterArr[i][0].transform.parent = null;
                    Singleton<Pool>.GetInstance().ClosePoolObject(mEnemyData.m_emitterArr[i][0].transform);

                }
                else
                {
                    mEnemyData.m_emitterArr[i][0].transform.parent.parent = null;
                    Singleton<Pool>.GetInstance().ClosePoolObject(mEnemyData.m_emitterArr[i][0].transform.parent);
                }
            }
            mEnemyData.m_emitterArr.Clear();
            Singleton<Pool>.GetInstance().ClosePoolObject(mEnemyData.m_GameObjectTran);
            mEnemyData = null;
        }

        public override void Update(float deltaTime)
        {
            if (m_normalMachine != null)
            {
                m_normalMachine.Update(deltaTime, this);
            }
        }

        public override void Message(EventMessageBase message)
        {
            // The action code is cast to EnitityMessageAction, and actions not listed fall to
            // default and are ignored.
            switch ((EnitityMessageAction)message.eventMessageAction)
            {
                case EnitityMessageAction.ENITITY_MESSAGE_ACT_ENEMY_SHOOT:
                    // Plays the attack animation once and records the shoot id; no emitter is
                    // fired in this handler.
                    EnitityMessageEnemyShoot eventMessageEnemyShootData = message as EnitityMessageEnemyShoot;
                    Play(EnitityAnim.ANIM_ATTACK, false);
                    mEnemyData.m_shootId = eventMessageEnemyShootData.shootId;
                    break;
                case EnitityMessageAction.ENITITY_MESSAGE_ACT_ENEMY_SKILL:
                    {
                        EnitityMessageEnemySkill enitityMessageEnemySkill = message as EnitityMessageEnemySkill;
                        // The parameter format is "animName#shootId#shootId...". An index is drawn
                        // from 1 to Length-1; with no id after the name Random.Range returns 1 and
                        // the shoot id is kept.
                        string[] paras = enitityMessageEnemySkill.parameter.Split('#');
                        enitityMessageEnemySkill.animName = paras[0];
                        if (enitityMessageEnemySkill.animName == EnitityCommon.AnimArr[(int)EnitityAnim.ANIM_ATTACK1])
                        {
                            Play(EnitityAnim.ANIM_ATTACK1, false);
                        }
                        else if (enitityMessageEnemySkill.animName == EnitityCommon.AnimArr[(int)EnitityAnim.ANIM_SKILL01])
                        {
                            Play(EnitityAnim.ANIM_SKILL01, false);
                        }
                        else if (enitityMessageEnemySkill.animName == EnitityCommon.AnimArr[(int)EnitityAnim.ANIM_SKILL02])
                        {
                            Play(EnitityAnim.ANIM_SKILL02, false);
                        }

                        int idx = UnityEngine.Random.Range(1, paras.Length);
                        if (idx < paras.Length)
                        {
                            // A non-numeric id in the parameter makes int.Parse throw.
                            mEnemyData.m_shootId = int.Parse(paras[idx]);
                        }
                    }
                    break;
                case EnitityMessageAction.ENITITY_MESSAGE_SHOOT_END:
                    {
                        // The root Animator is restored to the move speed factor and the run
                        // animation resumed only when it is paused at speed 0; otherwise the
                        // message has no effect.
                        Animator animator = GetData().m_GameObjectTran.FindChild(EnitityCommon.CREATURE_ROOT).GetComponent<Animator>();
                        if (animator.speed == 0)
                        {
                            animator.speed = Singleton<EnitityMgr>.GetInstance().mEffectData.enemyMoveSpeedPer;
                            Play(EnitityAnim.ANIM_RUN);
                        }
                    }
                    break;
                case EnitityMessageAction.ENITITY_MESSAGE_ACT_ENEMY_BE_HIT:
                    {
                        EnitityMessageEnemyBeHit beHit = message as EnitityMessageEnemyBeHit;
                        // The damage goes through mBlood so the death check runs, with the
                        // bullet's attack as the amount.
                        mBlood -= beHit.bullet.mAttack;
                    }
                    break;
                case EnitityMessageAction.ENITITY_MESSAGE_ACT_ENEMY_COLLIDER_PLAYER:
                    {
                        EnitityMessageEnemeyColliderPlayer enemeyColliderPlayer = message as EnitityMessageEnemeyColliderPlayer;
                        // Collision damage is the message's blood value, also applied through the
                        // death-checking setter.
                        mBlood -= enemeyColliderPlayer.blood;
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Unlike EnemyBoss.Play, this replaces track 0 without clearing it or resetting the
        /// skeleton pose.
        /// </summary>
        public override void Play(EnitityAnim type, bool isLoop = true)
        {
            string animName = EnitityCommon.AnimArr[(int)type];
            mEnemyData.m_SkeletonAnim.state.SetAnimation(0, animName, isLoop);
        }

        public override BaseEnitityData GetData()
        {
            return mEnemyData;
        }

        /// <summary>
        /// Fires every emitter in the group whose stored id matches; ids equal mount indices.
        /// </summary>
        public virtual void Shoot(int id)
        {
            for (int i = 0; i < mEnemyData.m_emitterIdArr.Count; i++)
            {
                if (mEnemyData.m_emitterIdArr[i] == id)
                {
                    foreach (BaseEmitter baseEmitter in mEnemyData.m_emitterArr[i])
                    {
                        baseEmitter.Shoot();
                    }
                }
            }
        }

        public void BeHit()
        {

        }
    }
}
