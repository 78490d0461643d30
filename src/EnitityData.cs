/*
 * Plain data records for each kind of entity, shared by emitters, the entity manager and message
 * handlers. BaseEnitityData carries transforms, the pool type, a runtime id and a module id. The
 * subclasses add combat fields for players, pets, enemies and bosses, movement fields for items,
 * and per-stage motion for bullets. On BulletEnitityData, velocity, acceleration, speed and
 * angular speed are properties that resolve against m_bulletStage. When the matching list has
 * entries they use the current stage's entry, clamped to the last one; otherwise they use a single
 * private field.
 */
using UnityEngine;
using System.Collections.Generic;
using GameEnitity;
using Model;

public class BaseEnitityData
{
    public Transform m_GameObjectTran;
    public Transform m_AnimTran;
    public SkeletonAnimation m_SkeletonAnim;
    public GameEnitity.EnitityType m_Type;
    public Pool.PoolType m_poolType;
    /// <summary>
    /// m_Id is the id entities are looked up by, as GetEnitity(m_ownnerId) does. m_MoudleId holds
    /// the configured id: emitters store their bullet id here, and boss spawning stores its enemy
    /// module id.
    /// </summary>
    public int m_Id;
    public int m_MoudleId;
    public string modelName;
	public float aiDeltaTime;
}

public class FightBuffData
{
    public int skillID;
    public float lastTime;
    public float deltaTime;
}



public class PlayerEnitityData : BaseEnitityData
{
    public float m_UpgradeLevel = 0.0f;
    public float m_maxBlood;
    public float m_blood;
    public float m_attack;
    public float m_skillAttackTime = 0;
    /// <summary>
    /// This property and the public m_crazyTime field read and write the same value.
    /// </summary>
    public float mCrazyTime
    {
        get
        {
            return m_crazyTime;
        }
        set
        {
            m_crazyTime = value;
        }
    }
    /// <summary>
    /// Each inner list is an emitter list of the kind SettingBullet fills.
    /// </summary>
    public List<List<BaseEmitter>> emitter = new List<List<BaseEmitter>>();
    public float m_crystal = 0;
    public float m_addPoint = 0;
    public int m_curLevel;
    public int m_maxLevel;
    public float m_beProtectTime = 0;

    public float m_crazyTime = 0;
    public float m_effectBlood = 0;
    public float m_effectAttack = 0;
    public float m_effectAttackPercent = 0.0f;
    public float m_effectCrazyTime = 0.0f;
    public List<FightBuffData> buffList = new List<FightBuffData>();
}

public class PetEnitityData : BaseEnitityData
{
    public int level;
    public float attack;
    public int skillID;
    public int posIndex;
	public float m_addPoint = 0;
    public Transform followPoint;
    public List<List<BaseEmitter>> emitter = new List<List<BaseEmitter>>();
    public Vector3 moveVec;
    public Vector3 moveDeltaVec;
    public float moveTime;
    public Transform skillStartEffect;
}

public class EnemyEnitityData : BaseEnitityData
{
    public EnemyType m_enemyType;
    public Vector3 m_position;
    public float m_maxBlood;
    public float m_blood;
    public float m_upgradeBlood;
    public float m_attack;
    public int m_animId;
    public List<int> m_emitterIdArr = new List<int>();
    public List<List<BaseEmitter>> m_emitterArr = new List<List<BaseEmitter>>();
    public int m_shootId;
}

/// <summary>
/// A boss extends enemy data, so SettingBullet's cast of a boss to EnemyEnitityData in infinite
/// levels reads the same m_attack.
/// </summary>
public class BossEnitityData : EnemyEnitityData
{
    public AIStateType state;
    public  StateMachine bossMachine;
}

public class BulletEnitityData : BaseEnitityData
{
    public Vector3 m_position;
    public Quaternion m_rotation;
    public Transform m_parent;
    public Transform m_followTarget;
    public Vector3 m_offerVec;
    public Vector3 m_vec;
    public GameEnitity.EnitityType m_ownnerType;
    public int m_ownnerId;
    public bool isTwoVec;
    /// <summary>
    /// timeChange counts seconds spent in the current stage. SimplePathEmitter resets it to 0 on
    /// each stage change.
    /// </summary>
    public float timeChange;
    /// <summary>
    /// The private scalars back the stage properties whenever their list is empty.
    /// </summary>
    private Vector3 velocityVec;
    public List<Vector3> velocityVecs = new List<Vector3>();
    private Vector3 velocityDelta;
    public List<Vector3> velocityDeltas = new List<Vector3>();
    public float liveTime = -1f;
    public List<float> timeChanges = new List<float>();
    private float m_speed;
    public List<float> m_speeds = new List<float>();
    private float m_angleSpeed;
    public List<float> m_angleSpeeds = new List<float>();
    public float m_attack;
    public int m_bulletStage;
    public BulletType m_bulletType;
    public float m_effectAttackPer = 1f;
    public int m_skillAttackCount;
    public int m_curAttackTargetId;
    public List<int> m_strikeEnemeyList = new List<int>();

    /// <summary>
    /// Stage lookup example: with three entries in velocityVecs and m_bulletStage 5, both get and
    /// set use entry 2. With an empty list, the private velocityVec is used instead. A negative
    /// stage is not clamped and throws on a non-empty list.
    /// </summary>
    public Vector3 m_velocityVec
    {
        get
        {
            if (velocityVecs.Count > 0)
            {
                if (m_bulletStage < velocityVecs.Count)
                {
                    return velocityVecs[m_bulletStage];
                }
                else
                {
                    return velocityVecs[velocityVecs.Count - 1];
                }
            }
            else
            {
                return velocityVec;
            }
        }
        set
        {
            if (velocityVecs.Count > 0)
            {
                if (m_bulletStage < velocityVecs.Count)
                {
                    velocityVecs[m_bulletStage] = value;
                }
                else
                {
                    velocityVecs[velocityVecs.Count - 1] = value;
                }
            }
            else
            {
                velocityVec = value;
            }
        }
    }
    /// <summary>
    /// Follows the same stage rule as m_velocityVec. SimplePathEmitter sets this while the list is
    /// empty, so the value lands in the private velocityDelta.
    /// </summary>
    public Vector3 m_velocityDelta
    {
        get
        {
            if (velocityDeltas.Count > 0)
            {
                if (m_bulletStage < velocityDeltas.Count)
                {
                    return velocityDeltas[m_bulletStage];
                }
                else
                {
                    return velocityDeltas[velocityDeltas.Count - 1];
                }
            }
            else
            {
                return velocityDelta;
            }
        }
        set
        {
            if (velocityDeltas.Count > 0)
            {
                if (m_bulletStage < velocityDeltas.Count)
                {
                    velocityDeltas[m_bulletStage] = value;
                }
                else
                {
                    velocityDeltas[velocityDeltas.Count - 1] = value;
                }
            }
            else
            {
                velocityDelta = value;
            }
        }
    }

    /// <summary>
    /// SimplePathEmitter adds one speed per PathStage, so speed follows the bullet's stage index.
    /// StrikeEmitter assigns speed while m_speeds is empty, so its value is stored in m_speed.
    /// While the list has entries, the setter overwrites only the current stage's entry.
    /// </summary>
    public float speed
    {
        get
        {
            if (m_speeds.Count > 0)
            {
                if (m_bulletStage < m_speeds.Count)
                {
                    return m_speeds[m_bulletStage];
                }
                else
                {
                    return m_speeds[m_speeds.Count - 1];
                }
            }
            else
            {
                return m_speed;
            }
        }
        set
        {
            if (m_speeds.Count > 0)
            {
                if (m_bulletStage < m_speeds.Count)
                {
                    m_speeds[m_bulletStage] = value;
                }
                else
                {
                    m_speeds[m_speeds.Count - 1] = value;
                }
            }
            else
            {
                m_speed = value;
            }
        }
    }

    public float angleSpeed
    {
         // The getter clamps to the last entry, the same way speed does.
         get
        {
            if (m_angleSpeeds.Count > 0)
            {
                if (m_bulletStage < m_angleSpeeds.Count)
                {
                    return m_angleSpeeds[m_bulletStage];
                }
                else
                {
                    return m_angleSpeeds[m_angleSpeeds.Count - 1];
                }
            }
            else
            {
                return m_angleSpeed;
            }
        }
        // Like speed, while m_angleSpeeds has entries the current stage's value is overwritten.
        set
        {
            if (m_angleSpeeds.Count > 0)
            {
                m_angleSpeeds[System.Math.Min(m_bulletStage, m_angleSpeeds.Count - 1)] = value;
            }
            else
            {
                m_angleSpeed = value;
            }
        }
    }
}

public class ItemEnitityData : BaseEnitityData
{
    public Vector3 m_position;
    public Vector3 m_MoveDir;
    public float speed;
	public bool isToPlayer;
	public float range;
	public int itemId;
	public int count;
    public bool directX = true;
    public bool directY = true;
    public ItemType type;
    public GameEnitity.EnitityType owner;
}
