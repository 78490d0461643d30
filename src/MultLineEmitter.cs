/*
 * Fires a fan of m_lineCount bullets spread evenly over m_angle degrees whenever the spawn timer
 * reaches m_deltaTime, up to m_count volleys per burst. Each bullet's velocity vectors are turned
 * by its own fan rotation. An optional speed and direction change after m_ChangeTime is packed
 * into the bullet's change lists. Between volleys the emitter, or its parent unless the parent is
 * named "pao", can aim at the player or spin. That rotation is reset to identity when the burst
 * ends, and the emitter then loops or stops as in LineEmitter.
 */
using UnityEngine;
using GameEnitity;


public class MultLineEmitter : BaseEmitter {
	public float m_ChangeSpeed = 0;
	public float m_ChangeTime = -1;

	//伸缩
	private float deltaVec = 0;
	//扇形的角度大小
	public float m_angle = 1;
	//改变方向伸缩方向增量 -1则使用当前方向为默认,否则使用这个增量,性能较低,慎用(也可以通过一下方法把一个向量转换为世界坐标系的
	// .transform.rotation * vec)方法也是用之前(正弦速度的时候会需要)方向改变
	public Vector3 m_velocityVec;
	public Vector3 m_changeVelocityVec;
	public Vector3 m_velocityDelta;
	public Vector3 m_changeVelocityDelta;


	private float heightVec = 0;
	public int m_lineCount = 0;
	void Start () {
		base.Init ();
		if (m_lineCount < 2) {
			m_lineCount = 2;
		}
		// The minimum of two lines keeps the division by m_lineCount − 1 valid. With m_angle 60
		// and 5 lines, deltaVec is 15 and heightVec is 30, giving offsets of 30, 15, 0, −15 and
		// −30 degrees. The default m_angle of 1 gives a one-degree fan.
		deltaVec = m_angle / (m_lineCount - 1);
		heightVec = m_angle * 0.5f;
	}

	void Update () {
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
					//朝向目标
					if (SimBullet == null && m_isFollow && !m_isFollowEnd) {
						EnitityType type = (EnitityType)(int)(m_ownnerId * 0.0001);		//获取发射者的类型
						if (type == EnitityType.ENITITY_BOSS || type == EnitityType.ENITITY_ENEMY) {		//如果是敌人的话则跟随玩家
							Player player = AppUtility.Singleton<EnitityMgr>.GetInstance ().GetPlayer ();

							//炮台发射器特判
							if (transform.parent.name.Contains ("pao")) {
								// The aim is multiplied onto the current rotation without
								// resetting it first. The reset happens only when the burst ends.
								Vector3 vec = player.mPlayerData.m_GameObjectTran.position - transform.position;
								Quaternion quat = Quaternion.FromToRotation (Vector3.left, vec);
								transform.rotation = quat * transform.rotation;
							} else {
								Vector3 vec = player.mPlayerData.m_GameObjectTran.position - transform.parent.position;
								Quaternion quat = Quaternion.FromToRotation (Vector3.left, vec);
								transform.parent.rotation = quat * transform.parent.rotation;
							}
						}
					}

					//要旋转发射器
					if (m_rotateSpeed != 0) {
						if (transform.parent.name.Contains ("pao")) {
							transform.Rotate (new Vector3 (0, 0, 1) * Time.deltaTime * m_rotateSpeed);
						} else {
							transform.parent.Rotate (new Vector3 (0, 0, 1) * Time.deltaTime * m_rotateSpeed);
						}
					}

					for (int i = 0; i < m_lineCount; i++) {
						BulletEnitityData bulletData = new BulletEnitityData ();
						bulletData.isTwoVec = true;
						bulletData.m_attack = m_attack;
						bulletData.m_ownnerId = m_ownnerId;
						bulletData.m_position = transform.position;
						// The fan offset is applied in world space on top of the emitter's
						// rotation. m_vec and m_velocityVec end up as the same normalized
						// direction.
						bulletData.m_rotation = Quaternion.Euler (0, 0, heightVec - i * deltaVec) * transform.rotation;
						bulletData.speed = m_speed;
						//传入了视同向量 需要去正上方
						bulletData.m_velocityVec = bulletData.m_rotation * m_velocityVec;
						bulletData.m_velocityVec.Normalize ();
						bulletData.m_vec = bulletData.m_velocityVec;
						bulletData.m_velocityDelta = bulletData.m_rotation * m_velocityDelta;

						if (m_liveTime != -1) {
							bulletData.liveTime = m_liveTime;
						}

						// A value of -1 turns the change off. Otherwise each list gets two
						// entries, for before and after the change: times m_ChangeTime and 1000,
						// speeds m_speed then m_ChangeSpeed, and matching velocity vectors and
						// deltas.
						if (m_ChangeTime != -1) {
							bulletData.timeChanges.Add (m_ChangeTime);
							bulletData.timeChanges.Add (1000f);
							bulletData.m_speeds.Add (m_speed);
							bulletData.m_speeds.Add (m_ChangeSpeed);
							bulletData.velocityVecs.Add (bulletData.m_velocityVec);

							// A z of −1 means m_changeVelocityVec is used as given, unrotated and
							// unnormalized. Any other z makes it turn by this bullet's fan
							// rotation and be normalized.
							if (m_changeVelocityVec.z == -1) {
								bulletData.velocityVecs.Add (m_changeVelocityVec);
							} else {
								Vector3 vecOther = bulletData.m_rotation * m_changeVelocityVec;
								bulletData.velocityVecs.Add (vecOther.normalized);
							}
							bulletData.velocityDeltas.Add (bulletData.m_velocityDelta);
							Vector3 otherDelta = bulletData.m_rotation * m_changeVelocityDelta;
							bulletData.velocityDeltas.Add (otherDelta);
						}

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

							if (GameObject.Find ("SpawnPool") == null) {
								new GameObject ("SpawnPool");
							}
							obj.transform.parent = GameObject.Find ("SpawnPool").transform;

							bullet.mBulletData.m_GameObjectTran = obj.transform;
							bullet.mBulletData.m_GameObjectTran.localPosition = bullet.mBulletData.m_position;
							// SimBullet copies are oriented by the fan offset alone, without the
							// emitter's rotation.
							bullet.mBulletData.m_GameObjectTran.rotation = Quaternion.Euler (new Vector3 (0, 0, heightVec - i * deltaVec));

							bulletList.Add (bullet);
						}
						m_curDeltaTime = 0;
					}
					// Counts volleys, not bullets: m_count 3 with 5 lines gives 15 bullets per
					// burst.
					m_curCount++;
				}
				
			} else {
				m_isFollowEnd = false;

				//炮台发射器特判
				if (transform.parent.name.Contains ("pao")) {
					transform.localRotation = Quaternion.identity;
				} else {
					transform.parent.localRotation = Quaternion.identity;
				}

				if(m_isLoop) {
					m_curLoopTime += Time.deltaTime;
					if(m_curLoopTime >= m_loopTime) {
						m_curCount = 0;
						m_curLoopTime = 0;
						m_curDeltaTime = 0;
					}	
				} else {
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
