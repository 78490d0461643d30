/*
 * Splits a bullet when it enters this state. The BulletDto parameter "split count#bounce count"
 * sets how many reflect-type copies spawn at the bullet's position and the m_skillAttackCount each
 * copy inherits. The original is then destroyed. Execute, Exit, Action and OnMessage are empty.
 */
using System;
using UnityEngine;
using GameEnitity;
using Model;

namespace GameEnitity
{
    public class BulletReflectEffectState : AIStatBase {

        static BulletReflectEffectState m_state = null;

        public static BulletReflectEffectState Instance {
            get {
                if (m_state == null) {
                    m_state = new BulletReflectEffectState ();
                }
                return m_state;
            }
        }

        public BulletReflectEffectState () {
            
        }

        /// <summary>
        /// Shared by all bullets and kept between calls, so successive copies alternate up and
        /// down. An odd split count makes the next Enter start with the opposite sign.
        /// </summary>
        static float ySign = 1;

        public override void Enter (BaseEnitity baseEnitity) {
            Bullet bullet = baseEnitity as Bullet;
            BulletDto data = AppUtility.Singleton<FileMgr>.GetInstance ().GetBulletData (bullet.GetData ().m_MoudleId);
            //分裂数量#反弹次数
            string[] parameter = data.parameter.Split ('#');
            int createCount = int.Parse (parameter [0]);
            bullet.mBulletData.m_skillAttackCount = int.Parse (parameter [1]);

            //寻找下一个敌人
            BaseEnitity enemy = AppUtility.Singleton<EnitityMgr>.GetInstance ().GetNearestEnemy (bullet.GetData ().m_GameObjectTran.position, bullet.mBulletData.m_curAttackTargetId);
            // If no enemy is found, the current target id stays as it was and the copies are still
            // created.
            if (enemy != null) {
                bullet.mBulletData.m_curAttackTargetId = enemy.GetData ().m_Id;
                bullet.mBulletData.aiDeltaTime = 0;
            }

            //创建新的子弹
            for (int i = 0; i < createCount; i++) {
                BulletEnitityData bulletData = new BulletEnitityData ();
                bulletData.m_ownnerId = bullet.mBulletData.m_ownnerId;
                bulletData.m_position = bullet.mBulletData.m_GameObjectTran.position;
                // Copies use a fixed speed of 500, not the parent's speed. With a parent m_vec.x
                // of 1 and a drawn y of 2, the normalized direction is about (0.447, 0.894); the
                // next copy gets a negative y.
                bulletData.speed = 500;
                bulletData.m_vec.x = bullet.mBulletData.m_vec.x;
                bulletData.m_vec.y = UnityEngine.Random.Range (1.5f, 2.5f) * ySign;
                ySign = -ySign;
                bulletData.m_vec.Normalize ();
                bulletData.m_velocityVec = bullet.mBulletData.m_velocityVec;
                bulletData.m_velocityDelta = bullet.mBulletData.m_velocityDelta;
                bulletData.modelName = bullet.mBulletData.modelName;
                bulletData.m_MoudleId = bullet.mBulletData.m_MoudleId;
                bulletData.m_attack = bullet.mBulletData.m_attack;
                bulletData.m_bulletType = BulletType.BULLET_TYPE_REFLECT;
                bulletData.m_skillAttackCount = bullet.mBulletData.m_skillAttackCount;
                bulletData.m_curAttackTargetId = bullet.mBulletData.m_curAttackTargetId;
                AppUtility.Singleton<EnitityMgr>.GetInstance ().CreateEnitity (EnitityType.ENITITY_BULLET, bulletData);

            }

            // Destroyed only after the loop, because each copy reads this bullet's transform
            // position and data.
            AppUtility.Singleton<EnitityMgr>.GetInstance ().DestroyEnitity (EnitityType.ENITITY_BULLET, bullet.mBulletData.m_Id);
        }

        public override void Execute (float t, BaseEnitity baseEnitity) {
            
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
