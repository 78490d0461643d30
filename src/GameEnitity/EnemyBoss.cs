/*
 * Boss enemy built on the normal enemy. It takes its stats from its enemy table entry, or on
 * infinite levels from a quadratic in the running boss count. It mounts bullet emitters under
 * numbered child transforms and drives its behavior through its own boss state machine.
 * CreateEnitity must run before Update, Message or any hit, because it sets up the transforms,
 * emitter lists and state machine that the other members read. Every health write goes through
 * mBlood. The first drop to zero or below plays the death effect, issues drops, and either ends
 * the level or advances the infinite run.
 */
using System; using Model;
using System.Collections.Generic;
using UnityEngine;
using AppUtility;
using GameEvent;
using Spine.Unity;

namespace GameEnitity
{
    public class EnemyBoss :EnemyNormal
    {
        /// <summary>
        /// This is separate from the EnemyNormal field of the same name; the boss members and
        /// GetData all use this one.
        /// </summary>
        BossEnitityData m_EnemyData;
        /// <summary>
        /// Null before CreateEnitity and after DestroyEnitity, and in those windows Update does
        /// nothing.
        /// </summary>
        StateMachine m_BossStatMachine;

        public EnemyBoss() : base() { }        

        public BossEnitityData mEnemyData
        {
            get { return m_EnemyData; }
            set { m_EnemyData = value; }
        }

        /// <summary>
        /// Reads the enemy type from the boss data object rather than from the base class field.
        /// </summary>
        public override EnemyType mEnemyType
        {
            get { return m_EnemyData.m_enemyType; }
        }

        /// <summary>
        /// Every write runs the side effects below, including subtracting zero, not only on death.
        /// Each hit sends a hit-boss task message, refreshes the wave bar and awards crystals.
        /// </summary>
        public override float mBlood
        {
            get
            {
                return m_EnemyData.m_blood;
            }
            set
            {
                m_EnemyData.m_blood = value;
                TaskMessageHitBoss taskMessageType = new TaskMessageHitBoss();
                Singleton<TaskMgr>.GetInstance().OnMessage(taskMessageType);
                // The fight UI is looked up on every write. The wave bar shows max and current
                // health and is only refreshed while the UI has a transform.
                FightUI fightUI = Singleton<GameUIMgr>.GetInstance().GetUI(UINameID.UI_NAME_FIGHT) as FightUI;
                if (fightUI.mUITrans != null)
                {
                    fightUI.SetWaveData(m_EnemyData.m_maxBlood, m_EnemyData.m_blood);                    
                }

                Singleton<EnitityMgr>.GetInstance().GetPlayer().mCrystal += EnitityCommon.EnemyPointArr[(int)mEnemyData.m_enemyType];

                // The death-state check keeps hits that arrive after death from firing a second
                // death.
                if (mBlood <= 0 && 
                    mBossStatMachine.GetState() != AIStateType.AI_STATE_DEATH)
                {
                    // The death sequence pulls a pooled death effect by the table's deathEffectId,
                    // places it on the animation transform, and plays its "play" track once
                    // without looping.
                    EnemyDto enemyData = FileMgr.GetInstance().GetEnemyData(mEnemyData.m_MoudleId);
                    ResourceDto resourceData = FileMgr.GetInstance().GetResourceData(enemyData.deathEffectId);                    
                    GameObject boom = Singleton<Pool>.GetInstance().GetPoolObject(resourceData.name);
                    boom.transform.position = mEnemyData.m_AnimTran.position;
                    SkeletonAnimation skeletonAnimation = boom.transform.GetChild(0).GetComponent<SkeletonAnimation>();
                    skeletonAnimation.state.SetAnimation(0, "play", false);

                    // The kill is counted for tasks before any level or boss state changes.
                    Singleton<TaskMgr>.GetInstance().AddKillEnimy(1);

                    enemyData = FileMgr.GetInstance().GetEnemyData(mEnemyData.m_MoudleId);
                    // A dropId of zero means no drop. Otherwise the entity manager is asked to
                    // spawn it at the body position, with this boss's entity type as owner.
                    if (enemyData.dropId != 0)
                    {
                        EnitityMessageEnemyDropItem enemyDropMessage = new EnitityMessageEnemyDropItem();
                        enemyDropMessage.dropId = enemyData.dropId;
                        enemyDropMessage.pos = mEnemyData.m_GameObjectTran.position;
                        enemyDropMessage.owner = mEnemyData.m_Type;
                        Singleton<EnitityMgr>.GetInstance().OnMessage(enemyDropMessage);
                    }

                    // Outside infinite levels the boss kill ends the level. The level machine
                    // moves to its kill-boss state, the boss enters its death state (which the
                    // check above reads to block a repeat), and the win flag is set.
                    if (Singleton<LevelMgr>.GetInstance().curLevelType != LevelType.LEVEL_INFINITE)
                    {
                        Singleton<LevelMgr>.GetInstance().mLevelMachine.ChangeState(LevelKillBoss.instance);
                        mBossStatMachine.ChangeState(BossStatDeath.instance, this);
                        Singleton<LevelMgr>.GetInstance().isWin = true;
                    }
                    else
                    {
                        // Infinite levels keep at most four reward entries. Once four are held no
                        // lottery runs, but the boss still enters its infinite death state below.
                        if (Singleton<LevelMgr>.GetInstance().m_infinityItemIds.Count < 4)
                        {
                            // The first roll is 1 to 100 inclusive, because Random.Range's int max
                            // is exclusive. It is compared with the current lottery rate as a
                            // percentage, so with a rate of 20, rolls 1 to 20 win.
                            int randomNumber = UnityEngine.Random.Range(1, 101);
                            if (randomNumber <= Singleton<LevelMgr>.GetInstance().m_infinityLotteryRate)
                            {
                                // The second roll, 1 to 1000, picks an entry by cumulative weight:
                                // each entry's rate is compared and then subtracted. With rates
                                // 300 and 700 and a roll of 450, the first fails (450 > 300), the
                                // roll drops to 150, and the second wins. If the rates total less
                                // than the roll, no entry is chosen and the rate is left
                                // unchanged.
                                randomNumber = UnityEngine.Random.Range(1, 1001);
                                var lotteryListDict = FileMgr.GetInstance().GetLotteryByGroupId(3);
                                foreach (var lotteryIter in lotteryListDict[1])
                                {
                                    if (randomNumber <= lotteryIter.rate)
                                    {
                                        // The reward is stored as "ItemID#Count". A win resets the
                                        // chance to 20 and spawns a drop with a fixed id at the
                                        // boss position.
                                        Singleton<LevelMgr>.GetInstance().m_infinityItemIds.Add(lotteryIter.ItemID + "#" + lotteryIter.Count);
                                        Singleton<LevelMgr>.GetInstance().m_infinityLotteryRate = 20;

                                        EnitityMessageEnemyDropItem enemyDropMessage = new EnitityMessageEnemyDropItem();
                                        enemyDropMessage.dropId = 5400040;
                                        enemyDropMessage.pos = mEnemyData.m_GameObjectTran.position;
                                        enemyDropMessage.owner = mEnemyData.m_Type;
                                        Singleton<EnitityMgr>.GetInstance().OnMessage(enemyDropMessage);

                                        // The box counter is set to the new number of stored
                                        // entries.
                                        if (fightUI != null && fightUI.mUITrans != null)
                                        {
                                            fightUI.SetBoxCount(Singleton<LevelMgr>.GetInstance().m_infinityItemIds.Count);
                                        }
                                        break;
                                    }

                                    randomNumber -= lotteryIter.rate;
                                }
                            }
                            else
                            {
                                // A lost first roll raises the chance by 20 for the next boss, so
                                // from 20 it goes to 40, then 60. At 100 or more, every first roll
                                // wins.
                                Singleton<LevelMgr>.GetInstance().m_infinityLotteryRate += 20;
                            }
                        }


                        // This runs whether or not a reward was drawn.
                        mBossStatMachine.ChangeState(BossStatInfiniteDeath.instance, this);
                    }                                            
                }
            }
        }      

        public StateMachine mBossStatMachine
        {
            get
            {
                return m_BossStatMachine;
            }

            set
            {
                m_BossStatMachine = value;
            }
        }

        /// <summary>
        /// Builds the boss from mEnemyData and does nothing when that is null. The body must be
        /// pooled and passed through FinshLoadObjectCalkBack before emitters are mounted, because
        /// mounting searches children of m_GameObjectTran.
        /// </summary>
        public override void CreateEnitity()
        {
            if (mEnemyData != null)
            {
                TelsaRen.LoadCreatureData loadCreatureData = new TelsaRen.LoadCreatureData();
                loadCreatureData.pos = mEnemyData.m_position;
                GameObject parentGameObject = Singleton<Pool>.GetInstance().GetPoolObject(mEnemyData.modelName);
                parentGameObject.name = mEnemyData.m_Id.ToString();

                //赋值bossid
                Singleton<LevelMgr>.GetInstance().BossId = mEnemyData.m_Id;

                //更新boss数值依赖于boss次数
                EnemyDto enemyData = FileMgr.GetInstance().GetEnemyData(mEnemyData.m_MoudleId);
                // bossNum is incremented before use, so the first boss uses number 1. For number
                // 1: health = 12157 − 27658 + 90925 × 0.54 = 33598.5, and attack = (124 + 16.6 +
                // 1954) × 0.54 ≈ 1131.1. Number 2 gives health 46048.5. The table's health and
                // attack are not read in this branch.
                if (Singleton<LevelMgr>.GetInstance().curLevelType == LevelType.LEVEL_INFINITE)
                {
                    //无尽boss增加++
                    Singleton<LevelMgr>.GetInstance().bossNum++;

                    int number = Singleton<LevelMgr>.GetInstance().bossNum;

                    mEnemyData.m_blood = 12157f * number * number - 27658f * number + 90925f * (0.5f + number * 0.04f);
                    mEnemyData.m_maxBlood = 12157f * number * number - 27658f * number + 90925f * (0.5f + number * 0.04f);
                    mEnemyData.m_attack = (124f * number * number + 16.6f * number + 1954f) * (0.5f + number * 0.04f);
                    // Both branches set the upgrade threshold to half the starting health, for
                    // example 33598.5 gives 16799.25.
                    mEnemyData.m_upgradeBlood = mEnemyData.m_blood * 0.5f;
                }
                else
                {
                    mEnemyData.m_blood = enemyData.boold;
                    mEnemyData.m_maxBlood = enemyData.boold;
                    mEnemyData.m_attack = enemyData.attack;
                    mEnemyData.m_upgradeBlood = mEnemyData.m_blood * 0.5f;
                }

                // Sets the transforms, skeleton and run animation and tells EnitityMgr that
                // loading finished. This happens before the boss state machine exists.
                FinshLoadObjectCalkBack(parentGameObject, loadCreatureData);

                Singleton<TaskMgr>.GetInstance().AddTotalEnemyCount(1);
                //创建子弹发射器
                for (int i = 0; i < enemyData.bulletList.Count; i++)
                {
                    // One emitter is created per bulletList entry and mounted on the child named
                    // CREATURE_PAO plus its index, so entry 0 goes under CREATURE_PAO + "0".
                    ResourceDto resourceData = FileMgr.GetInstance().GetResourceData(enemyData.bulletList[i].emitterId);
                    parentGameObject = Pool.GetInstance().GetPoolObject(resourceData.name);
                    // Setting parent keeps the world pose. The prefab's local rotation is
                    // therefore saved and restored to keep its orientation relative to the mount,
                    // and local position is zeroed so it sits on the mount.
                    Quaternion quaternion = parentGameObject.transform.localRotation;
                    parentGameObject.transform.parent = mEnemyData.m_GameObjectTran.FindChild(EnitityCommon.CREATURE_PAO + i.ToString());
                    parentGameObject.transform.localPosition = Vector3.zero;
                    parentGameObject.transform.localRotation = quaternion;
                    // The index is stored as the emitter id, so m_emitterIdArr[i] == i.
                    // SettingBullet fills the group list, which is stored at that same index for
                    // Shoot and DestroyEnitity.
                    mEnemyData.m_emitterIdArr.Add(i);
                    List<BaseEmitter> emitterList = new List<BaseEmitter>();
                    EnitityCommon.SettingBullet(parentGameObject, enemyData.bulletList[i], ref emitterList, null, mEnemyData);
                    mEnemyData.m_emitterArr.Add(emitterList);
                }


                // The Animator on CREATURE_ROOT is added if missing and turned 180 degrees about
                // Y. It gets the controller LevelMgr holds under the animation resource's name,
                // starts state 0, and runs at the enemy move speed factor from the effect data.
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


                // Created last, so Update and Message only act from here, starting in
                // BossStateGoIn. The same machine is also stored in the data object.
                mBossStatMachine = new StateMachine();
                mBossStatMachine.SetCurrentState(BossStateGoIn.instance, this);
                m_EnemyData.bossMachine = mBossStatMachine;
            }
        }

        /// <summary>
        /// Returns emitters and body to the pool, then clears the machine and the data. Reusing
        /// this object needs new data assigned and another CreateEnitity.
        /// </summary>
        public override void DestroyEnitity()
        {
            for (int i = 0; i < mEnemyData.m_emitterArr.Count; i++)
            {
                // The first emitter of each group decides what is pooled. If it has no parent or
                // sits directly under a mount whose name contains "pao", the emitter itself is
                // detached and closed. Otherwise its parent is the pooled container, detached from
                // the mount and closed. Every group needs at least one emitter, since element 0 is
                // read.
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
            mBossStatMachine = null;
            mEnemyData = null;
        }

        /// <summary>
        /// Finishes setting up a loaded body; a null object leaves everything unset. The body is
        /// placed at the load position in local space. Its CREATURE_CREATURE child supplies the
        /// animation transform and the SkeletonAnimation that Play and the death effect use.
        /// </summary>
        public void FinshLoadObjectCalkBack(UnityEngine.Object ob, TelsaRen.LoadCreatureData data)
        {
            if (ob != null)
            {
                GameObject go = ob as GameObject;
                mEnemyData.m_GameObjectTran = go.transform;
                mEnemyData.m_GameObjectTran.localPosition = data.pos;
                mEnemyData.m_AnimTran = mEnemyData.m_GameObjectTran.FindChild(EnitityCommon.CREATURE_CREATURE);
                mEnemyData.m_SkeletonAnim = mEnemyData.m_AnimTran.GetComponent<SkeletonAnimation>();
                Play(EnitityAnim.ANIM_RUN);
                Singleton<EnitityMgr>.GetInstance().LoadEnemyFinish(this);
            }
        }

        /// <summary>
        /// Ticks the boss machine each frame once CreateEnitity has created it.
        /// </summary>
        public override void Update(float deltaTime)
        {
            if (mBossStatMachine != null)
            {
                mBossStatMachine.Update(deltaTime, this);
            }
        }

        /// <summary>
        /// Every message goes to the current boss state's OnMessage instead of the EnemyNormal
        /// switch, so the machine must exist.
        /// </summary>
        public override void Message(EventMessageBase message)
        {
            mBossStatMachine.mState.OnMessage(message, this);
        }

        /// <summary>
        /// Clears track 0 and resets the skeleton to its setup pose before the new animation
        /// starts, so bones keyed by the old animation do not keep their pose. The animation loops
        /// unless isLoop is false.
        /// </summary>
        public override void Play(EnitityAnim type, bool isLoop = true)
        {
            mEnemyData.m_SkeletonAnim.state.ClearTrack(0);
            mEnemyData.m_SkeletonAnim.skeleton.SetToSetupPose();
            string animName = EnitityCommon.AnimArr[(int)type];
            mEnemyData.m_SkeletonAnim.state.SetAnimation(0, animName, isLoop);
        }

        public override BaseEnitityData GetData()
        {
            return mEnemyData;
        }

        /// <summary>
        /// Fires every emitter in the group whose stored id matches. Since ids equal indices, an id
        /// outside 0 to count−1 fires nothing.
        /// </summary>
        public override void Shoot(int id)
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

        /// <summary>
        /// Stops every emitter in every group. The loop bound comes from the id list, which is
        /// filled in step with the emitter list.
        /// </summary>
        public void Stop()
        {
            for (int i = 0; i < mEnemyData.m_emitterIdArr.Count; i++)
            {
                foreach (BaseEmitter baseEmitter in mEnemyData.m_emitterArr[i])
                {
                    baseEmitter.Stop();
                }
            }
        }

        public void BeHit()
        {

        }
    }
}
