/*
 * Boss fight state after the upgrade. Entering restarts the Animator on its "state2" clip at full
 * speed. Leaving returns to the pool the "UpgradeEffecting" effect that BossStateUpgrading
 * attached. Messages are handled as in BossStatSimpleFight, except that hits only lower blood and
 * never start another upgrade.
 */
using GameEvent;
using GameEnitity;
using UnityEngine;
public class BossStatUpgradeFight : AIStatBase
{
    private static BossStatUpgradeFight m_state = null;
    public static BossStatUpgradeFight instance
    {
        get
        {
            if (m_state == null)
            {
                m_state = new BossStatUpgradeFight();
            }
            return BossStatUpgradeFight.m_state;
        }
    }

    public override void Enter(BaseEnitity enitity)
    {
        Animator animator = enitity.GetData().m_GameObjectTran.FindChild(EnitityCommon.CREATURE_ROOT).GetComponent<Animator>();
        animator.Play("state2");
        // Speed is set to a fixed 1.0, not the enemy move speed factor used with "state1". The
        // factor only takes over after a skill pause is lifted by a shoot-end message.
        animator.speed = 1.0f;
    }

    public override void Execute(float t, BaseEnitity enitity)
    {
        base.Execute(t, enitity);
    }
    public override void Exit(BaseEnitity enitity)
    {
        base.Exit(enitity);
        // The effect is found by its path under the creature root, so this relies on
        // BossStateUpgrading naming it "UpgradeEffecting" and parenting it there.
        Transform effect = enitity.GetData().m_GameObjectTran.FindChild(EnitityCommon.CREATURE_ROOT + "/UpgradeEffecting");
        AppUtility.Singleton<Pool>.GetInstance().ClosePoolObject(effect);
    }

    public override void OnMessage(GameEvent.EventMessageBase message, BaseEnitity enitity)
    {
        EnemyBoss boss = enitity as EnemyBoss;
        switch ((EnitityMessageAction)message.eventMessageAction)
        {
            case EnitityMessageAction.ENITITY_MESSAGE_ACT_ENEMY_SHOOT:
                {
                    EnitityMessageEnemyShoot messageEnemyShoot = message as EnitityMessageEnemyShoot;
                    boss.Play(EnitityAnim.ANIM_ATTACK, false);
                    // Stored for EnemyAnimEvent, which fires this id when the attack animation
                    // raises its "attack" event.
                    boss.mEnemyData.m_shootId = messageEnemyShoot.shootId;
                    
                }
                break;
            case EnitityMessageAction.ENITITY_MESSAGE_ACT_ENEMY_SKILL:
                {
                    EnitityMessageEnemySkill ems = message as EnitityMessageEnemySkill;
                    // Same "animName#id#id..." format as in the normal fight: a random id after
                    // the name is used, and a parameter without "#" keeps the shoot id.
                    string[] str = ems.parameter.Split('#');
                    ems.animName = str[0];
                    int index = UnityEngine.Random.Range(1, str.Length);
                    if (index < str.Length)
                    {
                        boss.mEnemyData.m_shootId = int.Parse(str[index]);
                    }
                    // Only the ATTACK1, SKILL01 and SKILL02 names play something, and only the
                    // skills attach the pooled muzzle effect. Any other name leaves just the
                    // possibly updated shoot id.
                    if (ems.animName == EnitityCommon.AnimArr[(int)EnitityAnim.ANIM_ATTACK1])
                    {
                        boss.Play(EnitityAnim.ANIM_ATTACK1, false);
                    }
                    else if (ems.animName == EnitityCommon.AnimArr[(int)EnitityAnim.ANIM_SKILL01])
                    {
                        boss.Play(EnitityAnim.ANIM_SKILL01, false);
                        GameObject effectObject = AppUtility.Singleton<Pool>.GetInstance().GetPoolObject("Effect_Boss_240120");
                        // The effect is attached under the muzzle child whose name ends with the
                        // chosen index.
                        effectObject.transform.parent = boss.mEnemyData.m_GameObjectTran.FindChild(EnitityCommon.CREATURE_PAO + index);
                        effectObject.transform.localPosition = Vector3.zero;
                        EffectEvent effectEvent = effectObject.GetComponent<EffectEvent>();
                        effectEvent.SetCloseEffectTime(10);
                    }
                    else if (ems.animName == EnitityCommon.AnimArr[(int)EnitityAnim.ANIM_SKILL02])
                    {
                        boss.Play(EnitityAnim.ANIM_SKILL02, false);
                        GameObject effectObject = AppUtility.Singleton<Pool>.GetInstance().GetPoolObject("Effect_Boss_240120");
                        effectObject.transform.parent = boss.mEnemyData.m_GameObjectTran.FindChild(EnitityCommon.CREATURE_PAO + index);
                        effectObject.transform.localPosition = Vector3.zero;
                        EffectEvent effectEvent = effectObject.GetComponent<EffectEvent>();
                        effectEvent.SetCloseEffectTime(10);
                    }
                }
                break;
            case EnitityMessageAction.ENITITY_MESSAGE_ACT_ENEMY_BE_HIT:
                {
                    EnitityMessageEnemyBeHit messageEnemyHit = message as EnitityMessageEnemyBeHit;
                    // Unlike the normal fight, a hit only subtracts the bullet's attack; there is
                    // no threshold check, and nothing here acts on blood reaching zero.
                    boss.mBlood -= messageEnemyHit.bullet.mAttack;
                }
                break;
            case EnitityMessageAction.ENITITY_MESSAGE_ACT_ENEMY_COLLIDER_PLAYER:
                {
                    EnitityMessageEnemeyColliderPlayer messageColliderPlayer = message as EnitityMessageEnemeyColliderPlayer;
                    boss.mBlood -= messageColliderPlayer.blood;
                }
                break;
            case EnitityMessageAction.ENITITY_MESSAGE_SHOOT_END:
                {
                    Animator ani = boss.GetData().m_GameObjectTran.FindChild(EnitityCommon.CREATURE_ROOT).GetComponent<Animator>();
                    // Speed 0 is the pause EnemyAnimEvent applies after an ATTACK1 or skill
                    // animation. Resuming uses the enemy move speed factor, not the 1.0 set in
                    // Enter.
                    if (ani.speed == 0)
                    {
                        ani.speed = AppUtility.Singleton<EnitityMgr>.GetInstance().mEffectData.enemyMoveSpeedPer;
                        boss.Play(EnitityAnim.ANIM_RUN, true);
                    }
                }
                break;
        }
    }
    public override AIStateType GetStateType()
    {
        return AIStateType.AI_STATE_UPGRADE;
    }
}
