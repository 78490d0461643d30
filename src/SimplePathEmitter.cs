/*
 * Fires fans of bullets whose speed changes through timed stages. Start spreads m_lineCount lines
 * over a half circle, or over a full circle when m_isCircle is set. Update first handles a pending
 * m_shoot request, then moves locally simulated bullets through PathStageList. While active, it
 * also emits one volley every m_deltaTime until m_count volleys are out. After that it either
 * waits m_loopTime and starts again, or notifies the owner and goes idle.
 */
using System.Collections.Generic;
using UnityEngine;
using GameEnitity;
using AppUtility;
using Model;

public class SimplePathEmitter : BaseEmitter
{

	/// <summary>
	/// deltaVec is the spacing between lines, and heightVec is the y offset of the first line. Both
	/// are added to the y part of each bullet's direction.
	/// </summary>
	private float deltaVec = 0;
	private float animCurveTime = 0;
	[SerializeField]
	public Vector3 m_velocityVec;
	[SerializeField]
	public AnimationCurve m_velocityVecCurve_Y;
    public Type EmiterType;
    private float heightVec;
    public int m_lineCount;
    public PathStage[] PathStageList;
    public enum Type
    {
        EMITTER_LIME,
        EMITTER_TWO_STAGE
    }
    [System.Serializable]
    public class PathStage
    {
        public float Speed;
        public float changeStageTime;
        public float deltaTime;
    }

	// Use this for initialization
	void Start () {
		Init();
        // With m_lineCount 4 and no circle, deltaVec = 3.14 / 4 = 0.785 and heightVec = 1.57 -
        // 0.3925 = 1.1775. The line offsets are then 1.18, 0.39, -0.39 and -1.18, symmetric about
        // zero. A circle gives 1.57, 0, -1.57 and -3.14.
        deltaVec = m_isCircle ? (6.28f / m_lineCount) : (3.14f / m_lineCount);
        heightVec = m_isCircle ? 3.14f - deltaVec : 1.57f - deltaVec * 0.5f;
	}
	
	// Update is called once per frame
	void Update () {
        if (m_shoot)
        {
            Shoot();
            m_shoot = false;
        }

        if (SimBullet != null)
        {
            for (int index = bulletList.Count - 1; index >= 0;index-- )
            {
                Bullet bullet = bulletList[index];
                if (bullet.mBulletData == null)
                {
                    // Bullets whose data was cleared elsewhere are dropped. Iterating backwards
                    // means a removal does not skip the next entry.
                    bulletList.Remove(bullet);
                    continue;
                }
                if (m_Simulate == false)
                {
                    // Outside simulation, a bullet more than 100 units to the right of the emitter
                    // is destroyed and dropped.
                    if (bullet.mBulletData.m_GameObjectTran.position.x - transform.position.x > 100)
                    {
                        bullet.SetNullDestroy();
                        bulletList.Remove(bullet);
                        continue;
                    }
                }

                // Stages cycle: after the last PathStage a bullet goes back to stage 0, and
                // timeChange restarts at 0. No time is added on the frame the stage changes.
                // PathStageList must have at least one entry.
                if (bullet.mBulletData.timeChange > PathStageList[bullet.mBulletData.m_bulletStage].changeStageTime)
                {
                    
                    if (bullet.mBulletData.m_bulletStage < PathStageList.Length - 1 )
                    {
                        bullet.mBulletData.m_bulletStage++;
                    }
                    else
                    {
                        bullet.mBulletData.m_bulletStage = 0;
                    }

                    bullet.mBulletData.timeChange = 0;
                }
                else
                {
                    bullet.mBulletData.timeChange += Time.deltaTime;
                }
                bullet.UpdateMove(Time.deltaTime);
            }
           
        }

        if (m_isActivity)
        {
            if (m_curCount < m_count)
            {
                m_curDeltaTime += Time.deltaTime;
                // One volley is fired each time the accumulated time reaches m_deltaTime; the
                // accumulated time is then reset to 0.
                if (m_curDeltaTime >= m_deltaTime)
                {

                    for (int index = 0; index < m_lineCount; index++)
                    {
						BulletEnitityData bulletData = new BulletEnitityData ();
						bulletData.m_attack = 1.0f;
						bulletData.m_ownnerId = m_ownnerId;
						bulletData.m_position = this.transform.position;    
		                // One speed is copied per stage, so the bullet's speed property follows
		                // its stage index.
		                for (int funcIndex = 0; funcIndex < PathStageList.Length; funcIndex++)
		                {
		                    bulletData.m_speeds.Add(PathStageList[funcIndex].Speed);
		                }
						bulletData.isTwoVec = false;
						bulletData.m_velocityVec = m_velocityVec;
						// animCurveTime advances once per line, not once per volley, so each line
						// samples the y curve at a later time.
						animCurveTime += m_deltaTime;
                        // Rotates the configured x, plus the curve's y and this line's offset,
                        // into the emitter's facing.
                        bulletData.m_vec = this.transform.rotation * new Vector3(m_velocityVec.x, m_velocityVecCurve_Y.Evaluate(animCurveTime) + heightVec - (float)index * deltaVec, 0);
                        bulletData.m_velocityVec.Normalize();
                        bulletData.m_velocityVec = this.transform.rotation * bulletData.m_velocityVec;
                        bulletData.m_velocityDelta = Vector3.zero;
						bulletData.modelName = m_modelPath;
						bulletData.m_MoudleId = m_bulletId;
						bulletData.m_attack = GetAttack();

                        for (int funcIndex = 0; funcIndex < PathStageList.Length;funcIndex++ )
		                {
		                    bulletData.timeChanges.Add(PathStageList[funcIndex].changeStageTime );
		                }
                        if (SimBullet == null)
                        {
                            AppUtility.Singleton<GameEnitity.EnitityMgr>.GetInstance().CreateEnitity(GameEnitity.EnitityType.ENITITY_BULLET, bulletData);
                        }
                        else
                        {
                            Bullet bullet = new Bullet();
                            bullet.mBulletData = bulletData;
                            GameObject bulletObj = Instantiate(SimBullet) as GameObject;
                            if (GameObject.Find("SpawnPool") == null)
                            {
                                new GameObject("SpawnPool");
                            }
                            bulletObj.transform.parent = GameObject.Find("SpawnPool").transform;
							bullet.mBulletData.m_GameObjectTran = bulletObj.transform;
							bullet.mBulletData.m_GameObjectTran.localPosition = bullet.mBulletData.m_position;
                            // The angle from the x axis to m_vec becomes negative when the cross
                            // product points down z. That signed angle sets the bullet's z
                            // rotation so it faces along its direction.
                            Vector3 up2D = Vector3.Cross(Vector3.right,bulletData.m_vec);
                            float angle = Vector3.Angle(Vector3.right, bulletData.m_vec);
                            if (up2D.z < 0)
                            {
                                angle = -angle;
                            }
							bullet.mBulletData.m_GameObjectTran.rotation=Quaternion.Euler(new Vector3(0,0,angle));
                            bulletList.Add(bullet);
                         
                        }
						m_curDeltaTime = 0.0f;
					}
                    m_curCount++;
                }
            }
			else if(m_isLoop){
				// A looping emitter waits m_loopTime after its last volley, then resets its
				// counters and fires again.
				m_curLoopTime += Time.deltaTime;
				if(m_curLoopTime >= m_loopTime){
					m_curCount = 0;
					m_curLoopTime = 0;
					m_curDeltaTime = 0;
				}
			}
			else{
                // A non-looping emitter notifies its owner if the owner still exists and m_endCall
                // is set, then resets and stops.
                BaseEnitity enitity = EnitityMgr.GetInstance().GetEnitity(m_ownnerId);
                if (enitity != null && m_endCall)
                {
                    EnitityMessageShootEnd endMsg = new EnitityMessageShootEnd();
                    enitity.Message(endMsg);
                } 
                 
                 m_isActivity = false;
				 m_curCount = 0;
				 m_curLoopTime = 0;
				 m_curDeltaTime = 0;
			}
        }
	}
}
