/*
 * Emitter for one persistent strike bullet that stays attached to the emitter and is switched on
 * and off instead of being fired repeatedly. Start builds the bullet data once. Without SimBullet
 * the entity manager creates the bullet, and an inactive emitter stops at once. With SimBullet, a
 * copy of the prefab is instantiated under a SpawnPool object and kept in strikeBullet. After
 * that, Shoot and Stop toggle the bullet object's active state.
 */
using UnityEngine;
using GameEnitity;
using Model;

namespace GameEnitity
{
    /// <summary>
    /// 发射器
    /// </summary>
    public class StrikeEmitter : BaseEmitter
    {
        public Transform strikeBullet;

        void Start()
        {
            // The bullet is placed at the emitter's world position and parented to the emitter.
            // Speed is assigned while m_speeds is empty, so it is stored in the single m_speed
            // value.
            BulletEnitityData bulletData = new BulletEnitityData();
            bulletData.m_ownnerId = m_ownnerId;
            bulletData.m_position = this.transform.position;
            bulletData.m_rotation = this.transform.rotation;
            bulletData.modelName = m_modelPath;
            bulletData.m_MoudleId = m_bulletId;
            bulletData.m_attack = GetAttack();
            bulletData.m_bulletType = BulletType.BULLET_TYPE_STRIKE;
            bulletData.m_parent = this.transform;
            bulletData.speed = m_speed;
            if (SimBullet == null)
            {
                AppUtility.Singleton<EnitityMgr>.GetInstance().CreateEnitity(EnitityType.ENITITY_BULLET, bulletData);
                if (m_isActivity == false)
                {
                    Stop();
                }
            }
            else
            {
                Bullet bullet = new Bullet();
                bullet.mBulletData = bulletData;
                GameObject bulletObj = Instantiate(SimBullet) as GameObject;
                // SpawnPool is created on first use and then found by name again on every call.
                if (GameObject.Find("SpawnPool") == null)
                {
                    new GameObject("SpawnPool");
                }
                strikeBullet = bulletObj.transform;
                bulletObj.transform.parent = GameObject.Find("SpawnPool").transform;
                bullet.mBulletData.m_GameObjectTran = bulletObj.transform;
                bullet.mBulletData.m_GameObjectTran.localPosition = bullet.mBulletData.m_position;
                bulletList.Add(bullet);
            }

         
           
        }

        public override void DestroyAllBullet()
        {
            // Walks backwards and only deactivates, so bulletList keeps its entries.
            for (int index = bulletList.Count - 1; index >= 0; index--)
            {
                if (bulletList[index].mBulletData.m_GameObjectTran != null)
                {
                    bulletList[index].mBulletData.m_GameObjectTran.gameObject.SetActive(false);
                }
            }
        }


        public override void Shoot()
        {
            m_isActivity = true;
            if (strikeBullet != null)
            {
                if (SimBullet == null)
                {
                    // The bullet object's name is parsed as its bullet id, so a non-numeric name
                    // throws. If the manager no longer knows that id, the old object is detached
                    // and a new bullet is requested with the same settings Start used.
                    Bullet bullet = AppUtility.Singleton<EnitityMgr>.GetInstance().GetBullet(int.Parse(strikeBullet.name));
                    if (bullet == null)
                    {
                        strikeBullet.transform.parent = null;
                        strikeBullet = null;
                        BulletEnitityData bulletData = new BulletEnitityData();
                        bulletData.m_ownnerId = m_ownnerId;
                        bulletData.m_position = this.transform.position;
                        bulletData.m_rotation = this.transform.rotation;
                        bulletData.modelName = m_modelPath;
                        bulletData.m_MoudleId = m_bulletId;
                        bulletData.m_attack = GetAttack();
                        bulletData.m_bulletType = BulletType.BULLET_TYPE_STRIKE;
                        bulletData.m_parent = this.transform;
                        bulletData.speed = m_speed;
                        AppUtility.Singleton<EnitityMgr>.GetInstance().CreateEnitity(EnitityType.ENITITY_BULLET, bulletData);
                    }
                    else
                    {
                        strikeBullet.gameObject.SetActive(true);
                    }
                }
                else
                {
                    strikeBullet.gameObject.SetActive(true);
                }

             
            }
             
        }

        /// <summary>
        /// Only hides the bullet. strikeBullet is kept so that Shoot can show it again.
        /// </summary>
        public override void Stop()
        {
            m_isActivity = false;
            if (strikeBullet != null)
            {
                strikeBullet.gameObject.SetActive(false);
            }
             
        }
    }
}
