/*
 * Shoots one bullet per spawn interval along m_vec, turned by the emitter's rotation, up to
 * m_count per burst. After a burst it loops once m_loopTime has passed, or stops; if m_endCall is
 * set, stopping sends a shoot-end message to the owner. Bullets become EnitityMgr entities unless
 * SimBullet is set. In that case they are instantiated under a "SpawnPool" object and moved by
 * Update itself. With following on, enemy emitters turn toward the player and other owners'
 * bullets home on the nearest enemy.
 */
using UnityEngine;
using GameEnitity;

//直线发射器
namespace GameEnitity
{
	public class LineEmitter : BaseEmitter
	{
		//方向角度
		public Vector3 m_vec = new Vector3 ();
		//改变方向伸缩方向增量 -1则使用当前方向为默认,否则使用这个增量,性能较低,慎用(也可以通过一下方法把一个向量转换为世界坐标系的
		// .transform.rotation * vec)方法也是用之前(正弦速度的时候会需要)方向改变
		public Vector3 m_velocityVec;
		public Vector3 m_velocityDelta;

		void Start ()
		{
			base.Init ();
		}

		void Update() {
			// m_shoot is a one-shot request: Shoot runs once and the flag is cleared in the same
			// frame.
			if (m_shoot) {
				Shoot ();
				m_shoot = false;
			}

			if(SimBullet != null) {
				for (int i = bulletList.Count - 1; i >= 0; i--) {
					Bullet bullet = bulletList [i];

					if(bullet.mBulletData == null) {
						bulletList.Remove (bullet);
						continue;
					}

					//减去相机初始位置
					if(!m_Simulate)
					{
						// Outside m_Simulate, a bullet more than 100 units to the right of the
						// emitter is destroyed and dropped. The loop runs backwards so removals do
						// not skip entries.
						if (bullet.mBulletData.m_GameObjectTran.position.x - transform.position.x > 100)
						{
							bullet.SetNullDestroy();
							bulletList.Remove(bullet);
							continue;
						}
					}

					//进行更新移动
					bullet.UpdateMove(Time.deltaTime);
				}
			}

			if(m_isActivity) {
				if (m_curCount < m_count) {
					//子弹生成频率,如果频率为0则一直生成
					m_curDeltaTime += Time.deltaTime;
					if (m_curDeltaTime >= m_deltaTime) {
						BulletEnitityData bulletData = new BulletEnitityData ();
						bulletData.m_ownnerId = m_ownnerId;
						bulletData.m_position = transform.position;
						bulletData.speed = m_speed;

#region 朝向目标
						if (SimBullet == null && m_isFollow && !m_isFollowEnd) {
							// The owner id's ten-thousands digit selects the type: 30512 * 0.0001
							// = 3.0512, which truncates to 3.
							EnitityType type = (EnitityType)(int)(bulletData.m_ownnerId * 0.0001);		//获取发射者的类型
							if(type == EnitityType.ENITITY_BOSS || type == EnitityType.ENITITY_ENEMY) {		//如果是敌人的话则跟随玩家
								Player player = AppUtility.Singleton<EnitityMgr>.GetInstance ().GetPlayer ();

								//炮台发射器特判
								if (transform.parent.name.Contains ("pao")) {
									// Resetting the local rotation first keeps each aim from
									// adding onto the previous turn.
									transform.localRotation = Quaternion.identity;
									Vector3 vec = player.mPlayerData.m_GameObjectTran.position - transform.position;
									Quaternion quat = Quaternion.FromToRotation (Vector3.left, vec);
									transform.rotation = quat * transform.rotation;
								} else {
									transform.parent.localRotation = Quaternion.identity;
									Vector3 vec = player.mPlayerData.m_GameObjectTran.position - transform.parent.position;
									Quaternion quat = Quaternion.FromToRotation (Vector3.left, vec);
									transform.parent.rotation = quat * transform.parent.rotation;
								}
								bulletData.m_vec = transform.rotation * m_vec;
							} else {//如果是玩家或者宠物的话则是跟随最近的敌人
								// Homing bullets get a follow target and the BoxCollider centre as
								// offset, but no m_vec here. With no enemy present they fly along
								// world right.
								BaseEnitity enemy = AppUtility.Singleton<EnitityMgr>.GetInstance ().GetNearestEnemy (transform.position, -1);
								if (enemy != null) {
									//添加跟随目标
									bulletData.m_followTarget = enemy.GetData ().m_GameObjectTran.FindChild (EnitityCommon.CREATURE_ROOT);
									bulletData.m_offerVec = bulletData.m_followTarget.GetComponent<BoxCollider> ().center;
								} else {
									bulletData.m_vec = Vector3.right;
								}
							}
						} else {
							bulletData.m_vec = transform.rotation * m_vec;
						}
#endregion

						//传入了视同向量 需要去正上方
						bulletData.m_velocityVec = transform.rotation * m_velocityVec;
						bulletData.m_velocityDelta = transform.rotation * m_velocityDelta;
						bulletData.modelName = m_modelPath;
						//添加资源管理
						bulletData.m_MoudleId = m_bulletId;
						bulletData.m_attack = GetAttack();

						if(SimBullet == null) {
							AppUtility.Singleton<EnitityMgr>.GetInstance ().CreateEnitity (EnitityType.ENITITY_BULLET, bulletData);
						} else {
							Bullet bullet = new Bullet ();
							bullet.mBulletData = bulletData;

							GameObject obj = Instantiate (SimBullet) as GameObject;

							// SpawnPool is created on first use and then looked up by name on
							// every spawn.
							if (GameObject.Find ("SpawnPool") == null) {
								new GameObject ("SpawnPool");
							}
							obj.transform.parent = GameObject.Find ("SpawnPool").transform;

							bullet.mBulletData.m_GameObjectTran = obj.transform;
							bullet.mBulletData.m_GameObjectTran.localPosition = bullet.mBulletData.m_position;

							//原prefixs大小
							bullet.mBulletData.m_GameObjectTran.localScale = obj.transform.localScale;


							//设置子弹方向
							Vector3 cross = Vector3.Cross (Vector3.right, bulletData.m_vec);
							//得到角度
							float angle = Vector3.Angle (Vector3.right, bulletData.m_vec);

							if (cross.z < 0)
								angle = -angle;

							//设置方向
							bullet.mBulletData.m_GameObjectTran.rotation = Quaternion.Euler (new Vector3 (0, 0, angle));

							bulletList.Add (bullet);
						}
						m_curDeltaTime = 0;
						m_curCount++;
					}
					
				} else {
					m_isFollowEnd = false;
					if (m_isLoop) {
						m_curLoopTime += Time.deltaTime;
						if (m_curLoopTime >= m_loopTime) {
							m_curCount = 0;
							m_curLoopTime = 0;
							m_curDeltaTime = 0;
						}
					} else {
						// Only a non-looping emitter notifies its owner, and only while EnitityMgr
						// still returns an entity for m_ownnerId.
						BaseEnitity emitterEnitity = AppUtility.Singleton<EnitityMgr>.GetInstance ().GetEnitity (m_ownnerId);
						if (emitterEnitity != null && m_endCall) {
							//通知自己的发射终止
							EnitityMessageShootEnd message = new EnitityMessageShootEnd ();
							emitterEnitity.Message (message);
						}

						m_isActivity = false;
						m_curCount = 0;
						m_curLoopTime = 0;
						m_curDeltaTime = 0;
					}
				}

			}
		}
	}
}
