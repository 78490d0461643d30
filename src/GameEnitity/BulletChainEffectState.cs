/*
 * Makes a bullet hop between enemies. Enter reads the hop count from the first '#'-separated
 * parameter field and picks the nearest enemy. Execute strikes the current target every 0.5
 * seconds, shows a pooled effect on it, and moves to the next nearest enemy. The bullet is
 * destroyed when the hops run out or no target remains. aiDeltaTime, m_curAttackTargetId and
 * m_skillAttackCount on the bullet's data carry the state between calls.
 */
using System;
using UnityEngine;
using GameEnitity;
using Model;

namespace GameEnitity
{
    public class BulletChainEffectState : AIStatBase {

        static BulletChainEffectState m_state = null;

        public static BulletChainEffectState Instance {
            get {
                if (m_state == null) {
                    m_state = new BulletChainEffectState ();
                }
                return m_state;
            }
        }

        public BulletChainEffectState () {
            
        }

        public override void Enter (BaseEnitity baseEnitity) {
            Bullet bullet = baseEnitity as Bullet;
            BulletDto data = AppUtility.Singleton<FileMgr>.GetInstance ().GetBulletData (bullet.GetData ().m_MoudleId);
            string[] parameter = data.parameter.Split ('#');
            bullet.mBulletData.m_skillAttackCount = int.Parse (parameter [0]);

            //寻找下一个敌人
            BaseEnitity enemy = AppUtility.Singleton<EnitityMgr>.GetInstance ().GetNearestEnemy (bullet.GetData ().m_GameObjectTran.position, bullet.mBulletData.m_curAttackTargetId);
            if (enemy != null) {
                bullet.mBulletData.m_curAttackTargetId = enemy.GetData ().m_Id;
                bullet.mBulletData.aiDeltaTime = 0;
            } else {
                AppUtility.Singleton<EnitityMgr>.GetInstance ().DestroyEnitity (EnitityType.ENITITY_BULLET, bullet.mBulletData.m_Id);
            }
        }

        public override void Execute (float t, BaseEnitity baseEnitity) {
            Bullet bullet = baseEnitity as Bullet;

            //击打间隔
            baseEnitity.GetData().aiDeltaTime += t;
            // The check is strictly greater than 0.5 and the timer is reset to zero, so time
            // beyond 0.5 is dropped at each hop.
            if (baseEnitity.GetData ().aiDeltaTime > 0.5f) {

                baseEnitity.GetData().aiDeltaTime = 0;
                EnemyNormal curEnemy = AppUtility.Singleton<EnitityMgr>.GetInstance ().GetEnemy (bullet.mBulletData.m_curAttackTargetId);
                //是否还有当前敌人存在
                if (curEnemy != null) {
                    Vector3 position = curEnemy.GetData ().m_GameObjectTran.FindChild (EnitityCommon.CREATURE_ROOT).position;
                    int curAttackTargetId = curEnemy.GetData ().m_Id;

                    //创建特效
                    BulletDto data = AppUtility.Singleton<FileMgr>.GetInstance ().GetBulletData (bullet.mBulletData.m_MoudleId);
                    ResourceDto resource = AppUtility.Singleton<FileMgr>.GetInstance ().GetResourceData (data.effectId);
                    GameObject effect = AppUtility.Singleton<Pool>.GetInstance ().GetPoolObject (resource.name);
                    effect.transform.position = position;
                    // Plays "play" once on the effect's first child when that child has a
                    // SkeletonAnimation. GetChild(0) needs the pooled effect to have at least one
                    // child.
                    SkeletonAnimation skeletonAnimation = effect.transform.GetChild (0).gameObject.GetComponent<SkeletonAnimation> ();
                    if (skeletonAnimation != null) {
                        skeletonAnimation.state.SetAnimation (0, "play", false);
                    }
                    effect.name = "sj" + bullet.mBulletData.m_Id.ToString ();

                    // Lowered before the hit message is sent, so the bullet handed to the enemy
                    // already holds the reduced value. After three hits it has fallen by 0.6 in
                    // total.
                    bullet.mBulletData.m_effectAttackPer -= 0.2f;
                    
                    //开始被击打
                    EnitityMessageEnemyBeHit enemyBeHit = new EnitityMessageEnemyBeHit ();
                    enemyBeHit.bullet = bullet;
                    curEnemy.Message (enemyBeHit);

                    //寻找下一个敌人
                    bullet.mBulletData.m_skillAttackCount--;
                    if (bullet.mBulletData.m_skillAttackCount > 0) {
                        BaseEnitity enemy = AppUtility.Singleton<EnitityMgr>.GetInstance ().GetNearestEnemy (position, curAttackTargetId);
                        if (enemy != null) {
                            bullet.mBulletData.m_curAttackTargetId = enemy.GetData ().m_Id;
                        } else {
                            AppUtility.Singleton<EnitityMgr>.GetInstance ().DestroyEnitity (EnitityType.ENITITY_BULLET, bullet.mBulletData.m_Id);
                        }
                    } else {
                       AppUtility.Singleton<EnitityMgr>.GetInstance ().DestroyEnitity (EnitityType.ENITITY_BULLET, bullet.mBulletData.m_Id);
                    }
                } else {
                    // The target died or left before this hop: the chain ends.
                    AppUtility.Singleton<EnitityMgr>.GetInstance ().DestroyEnitity (EnitityType.ENITITY_BULLET, bullet.mBulletData.m_Id);
                }
            }
        }

        public override void Exit(BaseEnitity baseEnitity) {
            
        }

        public override void Action(float t, BaseEnitity baseEnitity) {
            
        }

        public override void OnMessage(GameEvent.EventMessageBase message, BaseEnitity enitity) {

        }

        public override AIStateType GetStateType() {
            return AIStateType.AI_STATE_SKILL;
        }
    }
}
