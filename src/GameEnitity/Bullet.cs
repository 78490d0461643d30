/*
 * Wraps one pooled projectile GameObject and its BulletEnitityData, and drives it through a
 * StateMachine whose first state depends on the bullet type. CreateEnitity must run first: it
 * takes the object from the Pool, places and rotates it, builds the state machine and then reports
 * the bullet to EnitityMgr. Each Update lets the current state move the bullet, then steps a stage
 * timer through timeChanges. Collision messages go to the current state, and DestroyEnitity
 * returns the object to the pool and clears both the data and the machine.
 */
using UnityEngine;
using GameEnitity;
using AppUtility;
using Model;
using Spine;
using Spine.Unity;

namespace GameEnitity
{
    public class Bullet : BaseEnitity
    {
        private BulletEnitityData m_BulletEnitityData;
        private StateMachine m_StateMachine;
        public BulletEnitityData mBulletData
        {
            get
            {
                return m_BulletEnitityData;
            }
            set
            {
                m_BulletEnitityData = value;
            }
        }

        public StateMachine mStateMachine
        {
            get
            {
                return m_StateMachine;
            }
            set
            {
                m_StateMachine = value;
            }
        }

        /// <summary>
        /// Damage is the raw attack scaled by the data's effect percentage, with no clamping here;
        /// for example m_attack 100 and m_effectAttackPer 0.5 give 50.
        /// </summary>
        public float mAttack
        {
            get
            {
                float rate = mBulletData.m_effectAttackPer;
                return mBulletData.m_attack * rate;
            }
        }

        /// <summary>
        /// Does nothing when no data has been assigned, so mBulletData must be set before this
        /// call.
        /// </summary>
        public override void CreateEnitity()
        {
            if (mBulletData != null)
            {
                // The pooled object is renamed to the bullet id and put on layer 1 before its
                // position and rotation are copied from the data.
                GameObject go = Singleton<Pool>.GetInstance().GetPoolObject(mBulletData.modelName);
                go.name = mBulletData.m_Id.ToString();
                go.layer = 1;
                mBulletData.m_GameObjectTran = go.transform;
                mBulletData.m_GameObjectTran.position = mBulletData.m_position;
                mBulletData.m_GameObjectTran.localRotation = mBulletData.m_rotation;
                // The owner type is the owner id divided by 10000 and truncated, so an owner id of
                // 20005 gives 2.0005, then 2, then EnitityType value 2.
                mBulletData.m_ownnerType = (EnitityType)(int)(mBulletData.m_ownnerId * 0.0001);

                // A reflect bullet starts bouncing and a strike bullet starts hitting in place;
                // every other type uses normal movement. A strike bullet is also parented to
                // m_parent and registered as the strikeBullet of the StrikeEmitter there, so
                // m_parent must carry that component.
                mStateMachine = new StateMachine();
                if (m_BulletEnitityData.m_bulletType == BulletType.BULLET_TYPE_REFLECT)
                {
                    mStateMachine.SetCurrentState(BulletReflectMoveState.Instance, this);
                }
                else if (mBulletData.m_bulletType == BulletType.BULLET_TYPE_STRIKE)
                {
                    go.transform.parent = mBulletData.m_parent;
                    mBulletData.m_parent.GetComponent<StrikeEmitter>().strikeBullet = go.transform;

                    mStateMachine.SetCurrentState(BulletStrikeMoveState.Instance, this);
                }
                else
                {
                    mStateMachine.SetCurrentState(BulletNormalMoveState.Instance, this);
                }

                // The manager is told only after the state machine exists, so it never receives a
                // bullet without a state.
                Singleton<EnitityMgr>.GetInstance().LoadBulletFinish(this);
            }
        }

        /// <summary>
        /// Requires data to be present. Once the state machine is cleared, later Update calls do
        /// nothing and Message has no state to forward to.
        /// </summary>
        public override void DestroyEnitity()
        {            
            Singleton<Pool>.GetInstance().ClosePoolObject(mBulletData.m_GameObjectTran);
            mBulletData = null;
            mStateMachine = null;
        }

        /// <summary>
        /// The state runs first and may destroy the bullet, which is why the data is checked again
        /// before the stage timer is touched.
        /// </summary>
        public override void Update(float deltaTime)
        {
            if (mStateMachine != null)
            {
                mStateMachine.Update(deltaTime, this);

                // The stage timer adds Unity's Time.deltaTime, not the deltaTime argument. Once it
                // passes timeChanges[m_bulletStage], the stage moves on, or wraps to 0 at the last
                // entry, and the timer resets. For example, with [1, 2] the bullet goes to stage 1
                // after more than 1 s, then back to 0 after more than 2 s more.
                if (mBulletData != null && mBulletData.timeChanges.Count > 0)
                {
                    if (mBulletData.timeChange > mBulletData.timeChanges[mBulletData.m_bulletStage])
                    {
                        if (mBulletData.m_bulletStage < mBulletData.timeChanges.Count - 1)
                        {
                            Vector3 v = new Vector3(mBulletData.m_velocityVec.x, mBulletData.m_velocityVec.y, mBulletData.m_velocityVec.z);
                            mBulletData.m_bulletStage++;
                            if (mBulletData.isTwoVec)
                            {
                                if (mBulletData.m_velocityVec.z == -1)
                                {
                                    mBulletData.m_velocityVec = v;
                                }
                                else
                                {
                                    mBulletData.m_vec = mBulletData.m_velocityVec;
                                }
                            }
                        }
                        else
                        {
                            mBulletData.m_bulletStage = 0;
                        }

                        mBulletData.timeChange = 0;

                    }
                    else
                    {
                        mBulletData.timeChange += Time.deltaTime;
                    }
                }
            }
        }

        /// <summary>
        /// Moves a bullet directly, without a state. Outside the NULL and LEVEL game states it
        /// returns when the data is gone, and it clears the data when the transform is gone. In
        /// those two states the checks are skipped.
        /// </summary>
        public void UpdateMove(float deltaTime)
        {
            if (Common.common.gGameState != Common.GameState.GAME_STATE_NULL && Common.common.gGameState != Common.GameState.GAME_STATE_LEVEL)
            {
                if (m_BulletEnitityData == null)
                {
                    return;
                }
                if (m_BulletEnitityData.m_GameObjectTran == null)
                {
                    m_BulletEnitityData = null;
                    return;
                }

            }
            
            if (mBulletData != null&&mBulletData.timeChanges.Count>0)
            {
                if(mBulletData.timeChange> mBulletData.timeChanges[mBulletData.m_bulletStage])
                {
                    if(mBulletData.m_bulletStage< mBulletData.timeChanges.Count - 1)
                    {
                        Vector3 v = new Vector3(mBulletData.m_velocityVec.x, mBulletData.m_velocityVec.y, mBulletData.m_velocityVec.z);
                        mBulletData.m_bulletStage++;
                        if(mBulletData.isTwoVec)
                        {
                            if (mBulletData.m_velocityVec.z == -1)
                            {
                                mBulletData.m_velocityVec = v;
                            }
                            else
                            {
                                mBulletData.m_vec = mBulletData.m_velocityVec;
                            }
                        }
                    }
                    else
                    {
                        mBulletData.m_bulletStage = 0;
                    }

                    mBulletData.timeChange = 0;

                }
                else
                {
                    mBulletData.timeChange += Time.deltaTime;
                }
            }
            // Motion is the accumulated m_velocityVec, changed by m_velocityDelta each step, plus
            // the fixed part m_vec. Facing comes from the signed angle to +x, whose sign follows
            // vec.y.
            mBulletData.m_velocityVec += mBulletData.m_velocityDelta * deltaTime;
            Vector3 vec= mBulletData.m_velocityVec + mBulletData.m_vec;

            Vector3 cross = Vector3.Cross(Vector3.right, vec);
            float angle = Vector3.Angle(Vector3.right, vec);

            if (cross.z < 0)
            {
                angle = -angle;
            }

            mBulletData.m_GameObjectTran.rotation = Quaternion.Euler(new Vector3(0, 0, angle));

            mBulletData.m_GameObjectTran.position += mBulletData.speed * vec * deltaTime;
            // Any bullet that leaves the box from x -50 to 1125 and y -50 to 720 is handed to
            // EnitityMgr for destruction; x = 1130 is one example.
            if (mBulletData.m_GameObjectTran.position.x > 1125
                || mBulletData.m_GameObjectTran.position.x < -50
                || mBulletData.m_GameObjectTran.position.y > 720
                || mBulletData.m_GameObjectTran.position.y < -50)
            {
                Singleton<EnitityMgr>.GetInstance().DestroyEnitity(EnitityType.ENITITY_BULLET, mBulletData.m_Id);
            }

            //如果子弹存活事件不等于-1,计算子弹存活时间
            if (mBulletData.liveTime != -1)
            {
                // A liveTime of -1 means the bullet lives until something else removes it.
                // Otherwise liveTime counts down, and once it goes below zero the GameObject is
                // destroyed outright rather than returned to the pool.
                mBulletData.liveTime -= Time.deltaTime;
                if (mBulletData.liveTime < 0)
                {
                    Object.Destroy(mBulletData.m_GameObjectTran.gameObject);
                    mBulletData = null;
                }
            }
        }

        /// <summary>
        /// 销毁子弹
        /// </summary>
        public void SetNullDestroy()
        {
            // The missing-transform case must be checked first, so that the second test never
            // reads gameObject from a transform that no longer exists. Either branch leaves
            // mBulletData null.
            if (mBulletData != null && mBulletData.m_GameObjectTran == null)
            {
                mBulletData = null;
            }
            if (mBulletData != null && mBulletData.m_GameObjectTran.gameObject != null)
            {
                Object.Destroy(mBulletData.m_GameObjectTran.gameObject);
                mBulletData=null;
            }
        }

        /// <summary>
        /// Relies on CreateEnitity having built the state machine; the current state decides what a
        /// collision does.
        /// </summary>
        public override void Message(GameEvent.EventMessageBase message)
        {
            //状态转换
            mStateMachine.mState.OnMessage(message, this);
        }

        /// <summary>
        /// Bullets have no animations, so the call is accepted and ignored.
        /// </summary>
        public override void Play(EnitityAnim type, bool isLoop = true)
        {
            
        }
        /// <summary>
        /// Returns null once the bullet has been destroyed or has expired, and callers in the
        /// states check for that.
        /// </summary>
        public override BaseEnitityData GetData()
        {
            return mBulletData;
        }
    }
}
