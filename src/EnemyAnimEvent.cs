/*
 * Links Spine animation events to enemy actions; it sits beside a SkeletonAnimation and turns
 * animation events and animation ends into game actions. The owning enemy is found by parsing the
 * grandparent object's name as its entity id. An "attack" event fires the shoot id stored earlier
 * by the fight states. Ends of attack and go-in chain into run; ends of ATTACK1 and the two skills
 * chain into their stay loops, fire the shoot id and pause the parent Animator, which the fight
 * states resume on a shoot-end message.
 */
using UnityEngine;
using Spine;

public class EnemyAnimEvent : MonoBehaviour
{
    /// <summary>
    /// Name of the animation this script last set on track 0; EnemyEndEvent compares it with the
    /// animation that just ended.
    /// </summary>
    string lastAnimationName;
	void Start () 
    {
        SkeletonAnimation skeletonAnimation = GetComponent<SkeletonAnimation>();
        // Both handlers are attached in Start and not removed in this class.
        skeletonAnimation.state.Event += EnemyEvent;
        skeletonAnimation.state.End += EnemyEndEvent;
	}

    public void EnemyEvent(Spine.AnimationState state, int trackIndex, Spine.Event e)
    {
        try
        {
            int id;
            // A failed parse leaves id at 0; the catch below logs any error, including a
            // missing enemy.
            int.TryParse(transform.parent.parent.name, out id);
            GameEnitity.EnemyNormal enemy = AppUtility.Singleton<GameEnitity.EnitityMgr>.GetInstance().GetEnemy(id);
            // Only the "attack" event acts. Bosses and normal enemies both shoot their stored
            // m_shootId, the boss through its EnemyBoss Shoot.
            if (e.ToString() == "attack")
            {
                if (enemy.GetData().m_Type == GameEnitity.EnitityType.ENITITY_BOSS)
                {
                    GameEnitity.EnemyBoss boss = enemy as GameEnitity.EnemyBoss;
                    boss.Shoot(boss.mEnemyData.m_shootId);
                }
                else
                {
                    enemy.Shoot(enemy.mEnemyData.m_shootId);
                }
            }
            
        }
        catch (System.Exception ex)
        {
            Debug.LogError(ex);
        }

    }
    public void EnemyEndEvent(Spine.AnimationState state, int trackIndex)
    {
        SkeletonAnimation skeletonAnimation = GetComponent<SkeletonAnimation>();
        // Each branch stores the ended name and then at once overwrites it with the follow-up
        // animation's name, so lastAnimationName ends as the follow-up name.
        if (skeletonAnimation.AnimationName == EnitityCommon.AnimArr[(int)EnitityAnim.ANIM_ATTACK]&&lastAnimationName!= EnitityCommon.AnimArr[(int)EnitityAnim.ANIM_ATTACK])
        {
            lastAnimationName = EnitityCommon.AnimArr[(int)EnitityAnim.ANIM_ATTACK];
            state.SetAnimation(0, EnitityCommon.AnimArr[(int)EnitityAnim.ANIM_RUN], true);
            lastAnimationName = EnitityCommon.AnimArr[(int)EnitityAnim.ANIM_RUN];
            return;
        }
        if (skeletonAnimation.AnimationName == EnitityCommon.AnimArr[(int)EnitityAnim.ANIM_GO_IN] && lastAnimationName != EnitityCommon.AnimArr[(int)EnitityAnim.ANIM_GO_IN])
        {
            lastAnimationName = EnitityCommon.AnimArr[(int)EnitityAnim.ANIM_GO_IN];
            state.SetAnimation(0, EnitityCommon.AnimArr[(int)EnitityAnim.ANIM_RUN], true);
            lastAnimationName = EnitityCommon.AnimArr[(int)EnitityAnim.ANIM_RUN];
            // "state1" is restarted on the parent Animator here as well as in BossStateGoIn's
            // message handler.
            Animator animator = transform.parent.GetComponent<Animator>();
            animator.Play("state1");
            int id = int.Parse(transform.parent.parent.name);
            GameEnitity.EnemyNormal enemy = AppUtility.Singleton<GameEnitity.EnitityMgr>.GetInstance().GetEnemy(id);
            if (enemy != null&&enemy.GetData().m_Type == GameEnitity.EnitityType.ENITITY_BOSS)
            {
                EnitityMessageEnemyGoInEnd message = new EnitityMessageEnemyGoInEnd();
                GameEnitity.EnemyBoss boss = enemy as GameEnitity.EnemyBoss;
                // The go-in end message is delivered by calling OnMessage on the boss's current
                // state directly; BossStateGoIn reacts by moving the boss into the fight.
                boss.mBossStatMachine.mState.OnMessage(message, boss);
            }
            return;
        }
        if (skeletonAnimation.AnimationName == EnitityCommon.AnimArr[(int)EnitityAnim.ANIM_ATTACK1] && lastAnimationName != EnitityCommon.AnimArr[(int)EnitityAnim.ANIM_ATTACK1])
        {
            lastAnimationName = EnitityCommon.AnimArr[(int)EnitityAnim.ANIM_ATTACK1];
            state.SetAnimation(0, EnitityCommon.AnimArr[(int)EnitityAnim.ANIM_ATTACK_STAY], true);
            lastAnimationName = EnitityCommon.AnimArr[(int)EnitityAnim.ANIM_ATTACK_STAY];
            skeletonAnimation.loop = true;
            int id = int.Parse(transform.parent.parent.name);
            GameEnitity.EnemyNormal enemy = AppUtility.Singleton<GameEnitity.EnitityMgr>.GetInstance().GetEnemy(id);
            GameEnitity.EnemyBoss boss = enemy as GameEnitity.EnemyBoss;
            if (boss != null)
            {
                // ATTACK1 shoots when its animation ends rather than on an "attack" event, using
                // the id the skill message chose.
                boss.Shoot(boss.mEnemyData.m_shootId);
            }
            else
            {
                enemy.Shoot(enemy.mEnemyData.m_shootId);
            }
            Animator animator = transform.parent.GetComponent<Animator>();
            // Speed 0 marks the pause that the fight states' shoot-end handling looks for before
            // restarting the clip and the run animation.
            animator.speed = 0f;
        }
        else if (skeletonAnimation.AnimationName == EnitityCommon.AnimArr[(int)EnitityAnim.ANIM_SKILL01] && lastAnimationName != EnitityCommon.AnimArr[(int)EnitityAnim.ANIM_SKILL01])
        {
            lastAnimationName = EnitityCommon.AnimArr[(int)EnitityAnim.ANIM_SKILL01];
            state.SetAnimation(0, EnitityCommon.AnimArr[(int)EnitityAnim.ANIM_SKILL01_STAY], true);
            lastAnimationName = EnitityCommon.AnimArr[(int)EnitityAnim.ANIM_SKILL01_STAY];
            int id = int.Parse(transform.parent.parent.name);
            GameEnitity.EnemyNormal enemy = AppUtility.Singleton<GameEnitity.EnitityMgr>.GetInstance().GetEnemy(id);
            GameEnitity.EnemyBoss boss = enemy as GameEnitity.EnemyBoss;
            if (boss != null)
            {
                // The skills also shoot at the end of their animation, followed by the same
                // Animator pause.
                boss.Shoot(boss.mEnemyData.m_shootId);
            }
            else
            {
                enemy.Shoot(enemy.mEnemyData.m_shootId);
            }
            Animator animator = transform.parent.GetComponent<Animator>();
            animator.speed = 0f;
        }
        else if (skeletonAnimation.AnimationName == EnitityCommon.AnimArr[(int)EnitityAnim.ANIM_SKILL02] && lastAnimationName != EnitityCommon.AnimArr[(int)EnitityAnim.ANIM_SKILL02])
        {
            lastAnimationName = EnitityCommon.AnimArr[(int)EnitityAnim.ANIM_SKILL02];
            state.SetAnimation(0, EnitityCommon.AnimArr[(int)EnitityAnim.ANIM_SKILL02_STAY], true);
            lastAnimationName = EnitityCommon.AnimArr[(int)EnitityAnim.ANIM_SKILL02_STAY];
            int id = int.Parse(transform.parent.parent.name);
            GameEnitity.EnemyNormal enemy = AppUtility.Singleton<GameEnitity.EnitityMgr>.GetInstance().GetEnemy(id);
            GameEnitity.EnemyBoss boss = enemy as GameEnitity.EnemyBoss;
            if (boss != null)
            {
                boss.Shoot(boss.mEnemyData.m_shootId);
            }
            else
            {
                enemy.Shoot(enemy.mEnemyData.m_shootId);
            }
            Animator animator = transform.parent.GetComponent<Animator>();
            animator.speed = 0f;
        }
    }
}
