using UnityEngine;
using GameEvent;
using Model;
using GameEnitity;

/// <summary>
/// Entity messages are all in the entity model and are told apart by eventMessageAction. Each
/// action value must stay unique.
/// </summary>
public class EnitityMessageBulletCollider : EventMessageBase
{
    public int m_BulletId;
    public int m_DestId;

    public EnitityMessageBulletCollider()
    {
        eventMessageModel = EventMessageModel.eEventMessageModel_Enitity;
        eventMessageAction = 0;
    }
}

public class EnitityMessageBulletExitCollider : EventMessageBase
{
    public int m_BulletId;
    public int m_DestId;

    public EnitityMessageBulletExitCollider()
    {
        eventMessageModel = EventMessageModel.eEventMessageModel_Enitity;
        eventMessageAction = 1;
    }
}

public class EnitityMessageBulletColliderPlayer : EventMessageBase
{
    public int m_BulletId;

    public EnitityMessageBulletColliderPlayer()
    {
        eventMessageModel = EventMessageModel.eEventMessageModel_Enitity;
        eventMessageAction = 2;
    }
}




public class EnitityMessageEnemeyColliderPlayer : EventMessageBase
{
    public float blood;
    public EnemyType type;
    public EnitityMessageEnemeyColliderPlayer()
    {
        eventMessageModel = EventMessageModel.eEventMessageModel_Enitity;
        eventMessageAction = 3;
    }
}

public class EnitityMessageEnemyShoot : EventMessageBase
{
    public int enemyId;
    public int shootId;

    public EnitityMessageEnemyShoot()
    {
        eventMessageModel = EventMessageModel.eEventMessageModel_Enitity;
        eventMessageAction = 4;
    }
}

public class EnitityMessageEnemyGoInEnd : EventMessageBase
{
    public EnitityMessageEnemyGoInEnd()
    {
        eventMessageModel = EventMessageModel.eEventMessageModel_Enitity;
        // Action 14 is out of order relative to the others, but it is still unique.
        eventMessageAction = 14;
    }
}

public class EnitityMessageEnemySkill : EventMessageBase
{
    public int enemyId;
    public string animName;
    public string parameter;
    public EnitityMessageEnemySkill()
    {
        eventMessageModel = EventMessageModel.eEventMessageModel_Enitity;
        eventMessageAction = 5;
    }
}

public class EnitityMessageEnemyBeHit : EventMessageBase
{
    public Bullet bullet;
    public EnitityMessageEnemyBeHit()
    {
        eventMessageModel = EventMessageModel.eEventMessageModel_Enitity;
        eventMessageAction = 6;
    }
}

/// <summary>
/// Sent to the owner when a non-looping emitter finishes its volleys.
/// </summary>
public class EnitityMessageShootEnd : EventMessageBase
{
    public int emitterId;
    public EnitityMessageShootEnd()
    {
        eventMessageModel = EventMessageModel.eEventMessageModel_Enitity;
        eventMessageAction = 13;
    }
}

public class EnitityMessageEnemyDropItem : EventMessageBase
{
    public int dropId;
	public Vector3 pos;
    public EnitityType owner;
    public EnitityMessageEnemyDropItem()
    {
        eventMessageModel = EventMessageModel.eEventMessageModel_Enitity;
        eventMessageAction = 7;
    }
}

public class EnitityMessagePlayerGetCrystal : EventMessageBase
{
    public int crystals;
    public EnitityMessagePlayerGetCrystal()
    {
        eventMessageModel = EventMessageModel.eEventMessageModel_Enitity;
        eventMessageAction = 8;
    }
}

public class EnitityMessageSkillStart : EventMessageBase
{
    public EnitityMessageSkillStart()
    {
        eventMessageModel = EventMessageModel.eEventMessageModel_Enitity;
        eventMessageAction = 10;
    }
}

public class EnitityMessageSkillAttack : EventMessageBase
{
    public EnitityMessageSkillAttack()
    {
        eventMessageModel = EventMessageModel.eEventMessageModel_Enitity;
        eventMessageAction = 11;
    }
}

public class EnitityMessageSkillEnd : EventMessageBase
{
    public EnitityMessageSkillEnd()
    {
        eventMessageModel = EventMessageModel.eEventMessageModel_Enitity;
        eventMessageAction = 12;
    }
}
