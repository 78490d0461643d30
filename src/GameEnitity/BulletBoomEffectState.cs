/*
 * Makes a bullet burst when it enters this state. It spawns as many fragment bullets as the first
 * '#'-separated field of its BulletDto parameter gives, then destroys itself. Execute, Exit,
 * Action and OnMessage are empty, so all the work happens in Enter. A single shared instance is
 * created lazily through Instance.
 */
using System;
using UnityEngine;
using GameEnitity;
using Model;

namespace GameEnitity
{
    public class BulletBoomEffectState : AIStatBase {

        static BulletBoomEffectState m_state = null;

        public static BulletBoomEffectState Instance {
            get {
                if (m_state == null) {
                    m_state = new BulletBoomEffectState ();
                }
                return m_state;
            }
        }

        public BulletBoomEffectState () {
            
        }

        public override void Enter (BaseEnitity baseEnitity) {
            Bullet bullet = baseEnitity as Bullet;
            BulletDto data = AppUtility.Singleton<FileMgr>.GetInstance ().GetBulletData (bullet.GetData ().m_MoudleId);
            //爆炸数量#爆炸伤害系数
            string[] parameter = data.parameter.Split ('#');
            int boomCount = int.Parse (parameter [0]);


            // Looked up once before the loop so every fragment gets the same target id. If that
            // enemy no longer exists, the fragments keep the default m_curAttackTargetId.
            BaseEnitity enemy = AppUtility.Singleton<EnitityMgr>.GetInstance ().GetEnemy (bullet.mBulletData.m_curAttackTargetId);
            //创建爆炸子弹
            for (int i = 0; i < boomCount; i++) {
                BulletEnitityData bulletData = new BulletEnitityData ();
                bulletData.m_ownnerId = bullet.mBulletData.m_ownnerId;
                bulletData.m_position = bullet.mBulletData.m_GameObjectTran.position;
                bulletData.speed = bullet.mBulletData.speed;
                // Each component is drawn independently from −1 to 1 and the vector is not
                // normalized, so its length varies from 0 to about 1.41.
                bulletData.m_vec.x = UnityEngine.Random.Range(-1.0f, 1.0f); //随机方向
                bulletData.m_vec.y = UnityEngine.Random.Range(-1.0f, 1.0f);
                bulletData.m_velocityVec = bullet.mBulletData.m_velocityVec;
                bulletData.m_velocityDelta = bullet.mBulletData.m_velocityDelta;
                bulletData.modelName = bullet.mBulletData.modelName;
                bulletData.m_MoudleId = bullet.mBulletData.m_MoudleId;
                // Fragments deal 60% of the parent's attack and live 0.3 seconds; a parent attack
                // of 10 gives each fragment 6.
                bulletData.m_attack = bullet.mBulletData.m_attack * 0.6f;
                bulletData.m_bulletType = BulletType.BULLET_TYPE_BOOM;
                bulletData.m_skillAttackCount = bullet.mBulletData.m_skillAttackCount;
                bulletData.liveTime = 0.3f;
                if (enemy != null) {
                    bulletData.m_curAttackTargetId = enemy.GetData ().m_Id;
                }
                AppUtility.Singleton<EnitityMgr>.GetInstance ().CreateEnitity (EnitityType.ENITITY_BULLET, bulletData);

            }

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
