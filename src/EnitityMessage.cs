/*
 * Defines the event payloads that entities send to each other. Every constructor tags its message
 * with the entity event model and its own EnitityMessageAction, so a receiver can dispatch on that
 * pair and then read the typed fields. Whoever creates a message fills the public fields after
 * construction.
 */
using UnityEngine;
using GameEvent;
using Model;
using GameEnitity;

/// <summary>
/// Sent when a bullet touches a target. m_BulletId and m_DestId identify the bullet and the entity
/// it touched; the exit message below mirrors this for leaving contact.
/// </summary>
public class EnitityMessageBulletCollider : EventMessageBase
{
    public int m_BulletId;
    public int m_DestId;

    public EnitityMessageBulletCollider()
    {
        eventMessageModel = EventMessageModel.eEventMessageModel_Enitity;
        eventMessageAction = (int)EnitityMessageAction.ENITITY_MESSAGE_ACT_BULLET_COLLIDER;
    }
}

public class EnitityMessageBulletExitCollider : EventMessageBase
{
    public int m_BulletId;
    public int m_DestId;

    public EnitityMessageBulletExitCollider()
    {
        eventMessageModel = EventMessageModel.eEventMessageModel_Enitity;
        eventMessageAction = (int)EnitityMessageAction.ENITITY_MESSAGE_ACT_BULLET_EXIT_COLLIDER;
    }
}

/// <summary>
/// Carries only the bullet id, since the other party is always the player.
/// </summary>
public class EnitityMessageBulletColliderPlayer : EventMessageBase
{
    public int m_BulletId;

    public EnitityMessageBulletColliderPlayer()
    {
        eventMessageModel = EventMessageModel.eEventMessageModel_Enitity;
        eventMessageAction = (int)EnitityMessageAction.ENITITY_MESSAGE_ACT_BULLET_COLLIDER_PLAYER;
    }
}




/// <summary>
/// Carries a blood value together with the colliding enemy's type.
/// </summary>
public class EnitityMessageEnemeyColliderPlayer : EventMessageBase
{
    public float blood;
    public EnemyType type;
    public EnitityMessageEnemeyColliderPlayer()
    {
        eventMessageModel = EventMessageModel.eEventMessageModel_Enitity;
        eventMessageAction = (int)EnitityMessageAction.ENITITY_MESSAGE_ACT_ENEMY_COLLIDER_PLAYER;
    }
}

/// <summary>
/// Names the enemy that should shoot and which shot id to use.
/// </summary>
public class EnitityMessageEnemyShoot : EventMessageBase
{
    public int enemyId;
    public int shootId;

    public EnitityMessageEnemyShoot()
    {
        eventMessageModel = EventMessageModel.eEventMessageModel_Enitity;
        eventMessageAction = (int)EnitityMessageAction.ENITITY_MESSAGE_ACT_ENEMY_SHOOT;
    }
}

public class EnitityMessageEnemyGoInEnd : EventMessageBase
{
    public EnitityMessageEnemyGoInEnd()
    {
        eventMessageModel = EventMessageModel.eEventMessageModel_Enitity;
        eventMessageAction = (int)EnitityMessageAction.ENITITY_MESSAGE_GO_IN_END;
    }
}

/// <summary>
/// Names an enemy plus an animation name and a free-form parameter string for the skill handler.
/// </summary>
public class EnitityMessageEnemySkill : EventMessageBase
{
    public int enemyId;
    public string animName;
    public string parameter;
    public EnitityMessageEnemySkill()
    {
        eventMessageModel = EventMessageModel.eEventMessageModel_Enitity;
        eventMessageAction = (int)EnitityMessageAction.ENITITY_MESSAGE_ACT_ENEMY_SKILL;
    }
}

/// <summary>
/// Carries the Bullet object itself rather than an id, so the handler reads its data directly.
/// </summary>
public class EnitityMessageEnemyBeHit : EventMessageBase
{
    public Bullet bullet;
    public EnitityMessageEnemyBeHit()
    {
        eventMessageModel = EventMessageModel.eEventMessageModel_Enitity;
        eventMessageAction = (int)EnitityMessageAction.ENITITY_MESSAGE_ACT_ENEMY_BE_HIT;
    }
}

/// <summary>
/// SimplePathEmitter sends this to its owner when a non-looping burst finishes and m_endCall is
/// set. emitterId is left at its default there.
/// </summary>
public class EnitityMessageShootEnd : EventMessageBase
{
    public int emitterId;
    public EnitityMessageShootEnd()
    {
        eventMessageModel = EventMessageModel.eEventMessageModel_Enitity;
        eventMessageAction = (int)EnitityMessageAction.ENITITY_MESSAGE_SHOOT_END;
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
        eventMessageAction = (int)EnitityMessageAction.ENITITY_MESSAGE_DROP_ITEM;
    }
}

public class EnitityMessagePlayerGetCrystal : EventMessageBase
{
    public int crystals;
    public EnitityMessagePlayerGetCrystal()
    {
        eventMessageModel = EventMessageModel.eEventMessageModel_Enitity;
        eventMessageAction = (int)EnitityMessageAction.ENITITY_MESSAGE_GET_CRYSTAL;
    }
}

/// <summary>
/// The skill start, attack and end messages carry no payload; receivers tell them apart only by
/// their action.
/// </summary>
public class EnitityMessageSkillStart : EventMessageBase
{
    public EnitityMessageSkillStart()
    {
        eventMessageModel = EventMessageModel.eEventMessageModel_Enitity;
        eventMessageAction = (int)EnitityMessageAction.ENITITY_MESSAGE_SKILL_START;
    }
}

public class EnitityMessageSkillAttack : EventMessageBase
{
    public EnitityMessageSkillAttack()
    {
        eventMessageModel = EventMessageModel.eEventMessageModel_Enitity;
        eventMessageAction = (int)EnitityMessageAction.ENITITY_MESSAGE_SKILL_ATTACK;
    }
}

public class EnitityMessageSkillEnd : EventMessageBase
{
    public EnitityMessageSkillEnd()
    {
        eventMessageModel = EventMessageModel.eEventMessageModel_Enitity;
        eventMessageAction = (int)EnitityMessageAction.ENITITY_MESSAGE_SKILL_END;
    }
}
