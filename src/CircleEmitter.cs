/*
 * Fires symmetric volleys of bullets for an owning entity. Start derives a vertical step from
 * m_lineCount. Each time the spawn timer reaches m_deltaTime, Update creates m_lineCount pairs of
 * bullet entities through EnitityMgr: one bullet toward the emitter's +x side and a mirror toward
 * its −x side. After m_count volleys the emitter either waits m_loopTime and starts again, or
 * switches itself off. SimUpdate repeats the volley logic but keeps Bullet objects in bulletList
 * and moves them itself.
 */
using UnityEngine;
using GameEnitity;

//环形发射器
public class CircleEmitter : BaseEmitter {
	//伸缩
	private float deltaVec = 0;
	//改变方向伸缩方向增量 -1则使用当前方向为默认,否则使用这个增量,性能较低,慎用(也可以通过一下方法把一个向量转换为世界坐标系的
	// .transform.rotation * vec)方法也是用之前(正弦速度的时候会需要)方向改变
	public Vector3 m_velocityVec;
	public Vector3 m_velocityDelta;


	private float heightVec = 0;
	public int m_lineCount = 0;
	void Start () {
		// 6.28 spreads the lines over roughly 2π, and heightVec comes out as half that span. With
		// m_lineCount 4, deltaVec is 1.57 and heightVec is 3.14, so the y values are 3.14, 1.57, 0
		// and −1.57. m_lineCount must be set before Start runs.
		deltaVec = 6.28f / m_lineCount;
		heightVec = m_lineCount * 0.5f * deltaVec;
	}

	void Update () {
		if(m_isActivity) {
			if (m_curCount < m_count) {
				//子弹生成频率,如果频率为0则一直生成
				m_curDeltaTime += Time.deltaTime;
				if (m_curDeltaTime >= m_deltaTime) {
					for (int i = 0; i < m_lineCount; i++) {
						BulletEnitityData bulletData = new BulletEnitityData ();
						bulletData.m_attack = 1;
						bulletData.m_ownnerId = m_ownnerId;
						bulletData.m_position = transform.position;
						bulletData.speed = m_speed;
						// The y value is a component of the unnormalized vector (1, y, 0), not an
						// angle, so the lines are not evenly spaced in angle. The emitter's
						// rotation turns the vector into world space.
						bulletData.m_vec = transform.rotation * new Vector3 (1, heightVec - i * deltaVec, 0);
						//传入了视同向量 需要去正上方
						bulletData.m_velocityVec = m_velocityVec;
						bulletData.m_velocityDelta = m_velocityDelta;
						bulletData.modelName = m_modelPath;
						//添加资源管理
						bulletData.m_MoudleId = m_bulletId;
						bulletData.m_attack = GetAttack();
						AppUtility.Singleton<EnitityMgr>.GetInstance ().CreateEnitity (EnitityType.ENITITY_BULLET, bulletData);

						// The mirror bullet goes the other way with negated velocity terms, for the
						// same owner.
						BulletEnitityData bulletData1 = new BulletEnitityData ();
						bulletData1.m_ownnerId = m_ownnerId;
						bulletData1.m_position = transform.position;
						bulletData1.speed = m_speed;
						bulletData1.m_vec = transform.rotation * new Vector3 (-1, heightVec - i * deltaVec, 0);
						bulletData1.m_velocityVec = -m_velocityVec;
						bulletData1.m_velocityDelta = -m_velocityDelta;
						bulletData1.modelName = m_modelPath;
						bulletData1.m_MoudleId = m_bulletId;
						bulletData1.m_attack = GetAttack();
						AppUtility.Singleton<EnitityMgr>.GetInstance ().CreateEnitity (EnitityType.ENITITY_BULLET, bulletData1);
						m_curDeltaTime = 0;
					}
					m_curCount++;
				}
				
			} else {
				// Once m_count volleys are done, all three counters are cleared, either after the
				// loop wait or at once when deactivating. A later activation therefore starts from
				// zero.
				if(m_isLoop) {
					m_curLoopTime += Time.deltaTime;
					if(m_curLoopTime >= m_loopTime) {
						m_curCount = 0;
						m_curLoopTime = 0;
						m_curDeltaTime = 0;
					}	
				} else {
					m_isActivity = false;
					m_curCount = 0;
					m_curLoopTime = 0;
					m_curDeltaTime = 0;
				}
			}
		}
	}

	#region 仿真发射器
	void SimUpdate() {
		// Walks backwards so RemoveAt does not skip the entry after a removed bullet.
		for (int i = bulletList.Count - 1; i >= 0; i--) {
			if (bulletList [i].mBulletData == null) {
				bulletList.RemoveAt (i);
				continue;
			}
			bulletList [i].UpdateMove (Time.deltaTime);
		}

		if(m_isActivity) {
			if (m_curCount < m_count) {
				//子弹生成频率,如果频率为0则一直生成
				m_curDeltaTime += Time.deltaTime;
				if (m_curDeltaTime >= m_deltaTime) {
					for (int i = 0; i < m_lineCount; i++) {
						BulletEnitityData bulletData = new BulletEnitityData ();
						bulletData.m_attack = 1;
						bulletData.m_ownnerId = m_ownnerId;
						bulletData.m_position = transform.position;
						bulletData.speed = m_speed;
						// Only the +x bullet is created here; Update also creates the mirrored
						// one.
						bulletData.m_vec = transform.rotation * new Vector3 (1, heightVec - i * deltaVec, 0);
						//传入了视同向量 需要去正上方
						bulletData.m_velocityVec = m_velocityVec;
						bulletData.m_velocityDelta = m_velocityDelta;
						bulletData.modelName = m_modelPath;
						//添加资源管理
						bulletData.m_MoudleId = m_bulletId;
						bulletData.m_attack = GetAttack ();

						Bullet bullet = new Bullet ();
						bullet.mBulletData = bulletData;

						GameObject obj = Instantiate (SimBullet) as GameObject;
						bullet.mBulletData.m_GameObjectTran = obj.transform;

						bullet.mBulletData.m_GameObjectTran.localPosition = bullet.mBulletData.m_position;

						//设置子弹方向
						Vector3 cross = Vector3.Cross (Vector3.right, bulletData.m_vec);
						//得到角度
						float angle = Vector3.Angle (Vector3.right, bulletData.m_vec);

						// Vector3.Angle is unsigned (0 to 180), so the z sign of the cross product
						// picks the turn direction. For m_vec (1, −1, 0) the cross is (0, 0, −1),
						// which gives −45 degrees, so the sprite's right axis lies along m_vec.
						if (cross.z < 0)
							angle = -angle;

						//设置方向
						bullet.mBulletData.m_GameObjectTran.rotation = Quaternion.Euler (new Vector3 (0, 0, angle));


						bulletList.Add (bullet);
						m_curDeltaTime = 0;
					}
					m_curCount++;
				}
				
			} else {
				if(m_isLoop) {
					m_curLoopTime += Time.deltaTime;
					if(m_curLoopTime >= m_loopTime) {
						m_curCount = 0;
						m_curLoopTime = 0;
						m_curDeltaTime = 0;
					}	
				} else {
					m_isActivity = false;
					m_curCount = 0;
					m_curLoopTime = 0;
					m_curDeltaTime = 0;
				}
			}
		}
	}
	#endregion

}
