/*
 * Normal boss fight state, driven only by messages. Shoot and skill messages pick an animation and
 * store the shoot id that EnemyAnimEvent later fires. Hit and collision messages subtract from the
 * boss's blood. A shoot-end message resumes a paused Animator. A hit that leaves the boss alive
 * but below its upgrade threshold hands it to BossStateUpgrading.
 */
using GameEvent;
using GameEnitity;
using UnityEngine;

public class BossStatSimpleFight : AIStatBase
{
    private static BossStatSimpleFight m_state = null;
    public static BossStatSimpleFight instance
    {
        get
        {
            if (m_state == null)
            {
                m_state = new BossStatSimpleFight();
            }
            return BossStatSimpleFight.m_state;
        }
    }

    /// <summary>
    /// Empty; BossStateGoIn starts the "state1" Animator clip right after it switches the boss to
    /// this state.
    /// </summary>
    public override void Enter(BaseEnitity enitity)
    {
        
    }

    public override void Execute(float t, BaseEnitity enitity)
    {
    }

    public override void OnMessage(EventMessageBase message, BaseEnitity enitity)
    {
        EnemyBoss boss = enitity as EnemyBoss;
        switch ((EnitityMessageAction)message.eventMessageAction)
        {
            case EnitityMessageAction.ENITITY_MESSAGE_ACT_ENEMY_SHOOT:
                {
                    EnitityMessageEnemyShoot messageEnemyShoot = message as EnitityMessageEnemyShoot;
                    boss.Play(EnitityAnim.ANIM_ATTACK, false);
                    // The id is not fired here; EnemyAnimEvent shoots it when the attack animation
                    // raises its "attack" event.
                    boss.mEnemyData.m_shootId = messageEnemyShoot.shootId;
                }
                break;
            case EnitityMessageAction.ENITITY_MESSAGE_ACT_ENEMY_SKILL:
                {
                     EnitityMessageEnemySkill ems = message as EnitityMessageEnemySkill;
                    // parameter is "animName#id#id..."; one id after the name is picked at random.
                    // Random.Range with ints excludes the max, so for "x#11#12" index is 1 or 2. With
                    // no "#" the range is (1,1), which returns 1; the shoot id is then kept.
                    string[] str = ems.parameter.Split('#');
                    ems.animName = str[0];
                    int index = UnityEngine.Random.Range(1, str.Length);
                    if (index < str.Length)
                    {
                        boss.mEnemyData.m_shootId = int.Parse(str[index]);
                    }
                    // The chosen name is matched against the animation table. ATTACK1 only plays
                    // its animation, while the two skills also attach a muzzle effect. A name
                    // matching none of them plays nothing, though the shoot id may already have
                    // changed above.
                    if (ems.animName == EnitityCommon.AnimArr[(int)EnitityAnim.ANIM_ATTACK1])
                    {
                        boss.Play(EnitityAnim.ANIM_ATTACK1, false);
                    }
                    else if (ems.animName == EnitityCommon.AnimArr[(int)EnitityAnim.ANIM_SKILL01])
                    {
                        boss.Play(EnitityAnim.ANIM_SKILL01, false);
                        // Both skill branches take the same pooled effect; only the animation they
                        // play differs.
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
                    // Nothing in this state acts on blood at or below zero; only the upgrade check
                    // below reads it.
                    boss.mBlood -= messageEnemyHit.bullet.mAttack;

                    // Upgrade starts only while the boss is alive, below m_upgradeBlood, and not
                    // already reported in the upgrade state. Example: with m_upgradeBlood 500 and
                    // blood 600, a hit with attack 150 leaves 450 and switches; a hit with attack
                    // 700 leaves -100 and does not.
                    if (boss.mBlood > 0 && boss.mBlood < boss.mEnemyData.m_upgradeBlood&&boss.mBossStatMachine.GetState()!=AIStateType.AI_STATE_UPGRADE)
                    {
                        boss.mBossStatMachine.ChangeState(BossStateUpgrading.instance, boss);
                    }
                }
                break;
            case EnitityMessageAction.ENITITY_MESSAGE_ACT_ENEMY_COLLIDER_PLAYER:
                {
                    EnitityMessageEnemeyColliderPlayer messageColliderPlayer = message as EnitityMessageEnemeyColliderPlayer;
                    // Touching the player costs the boss the message's blood value, with no
                    // upgrade check.
                    boss.mBlood -= messageColliderPlayer.blood;
                }
                break;
            case EnitityMessageAction.ENITITY_MESSAGE_SHOOT_END:
                {
                    // EnemyAnimEvent sets this Animator's speed to 0 when an ATTACK1 or skill
                    // animation ends. Speed 0 therefore marks that pause, and the clip resumes at
                    // the current enemy move speed factor with the boss back on its looping run.
                    Animator ani = boss.GetData().m_GameObjectTran.FindChild(EnitityCommon.CREATURE_ROOT).GetComponent<Animator>();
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
        return AIStateType.AI_STATE_MOVE;
    }
}
