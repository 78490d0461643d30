/*
 * Shared singleton AI states for regular enemies. A staying enemy waits 8 seconds in
 * NormalSimpleStat, then CrazyStat plays the root Animator's "state2" for 2 seconds.
 * NormalCrashStat then moves the body along its own right axis until it leaves the screen bounds,
 * and destroys it. EliteSimpleStat does nothing. Each state is one instance shared by every enemy,
 * so per-enemy timing lives in the entity data's aiDeltaTime, which each Enter resets.
 */
using System; using Model;
using UnityEngine;
using AppUtility;
using GameEnitity;
using GameEvent;
using Spine;

public class NormalSimpleStat : AIStatBase
{
    static NormalSimpleStat m_state;

    public NormalSimpleStat()
    {

    }

    public static NormalSimpleStat Instance
    {
        get
        {
            if (m_state == null)
            {
                m_state = new NormalSimpleStat();
            }

            return m_state;
        }
    }

    public override void Enter(BaseEnitity baseEnitity)
    {
        baseEnitity.GetData().aiDeltaTime = 8;
    }

    public override void Execute(float t, BaseEnitity baseEnitity)
    {
        // Counts down by the frame time; at zero or below the enemy switches to CrazyStat, which
        // requires it to be an EnemyNormal.
        baseEnitity.GetData().aiDeltaTime -= t;
        if (baseEnitity.GetData().aiDeltaTime <= 0)
        {
            (baseEnitity as EnemyNormal).mNormalMachine.ChangeState(CrazyStat.Instance, baseEnitity);
        }
    }

    public override void Exit(BaseEnitity baseEnitity)
    {
    }

    public override void Action(float t, BaseEnitity baseEnitity)
    {
        
    }
}

public class CrazyStat : AIStatBase
{
    static CrazyStat m_state;

    public CrazyStat()
    {

    }

    public static CrazyStat Instance
    {
        get
        {
            if (m_state == null)
            {
                m_state = new CrazyStat();
            }

            return m_state;
        }
    }

    public override void Enter(BaseEnitity baseEnitity)
    {
        // A two-second countdown runs while the "state2" clip plays on the root Animator.
        baseEnitity.GetData().aiDeltaTime = 2;
        Animator animator = baseEnitity.GetData().m_GameObjectTran.FindChild(EnitityCommon.CREATURE_ROOT).GetComponent<Animator>();
        animator.Play("state2");
    }

    public override void Execute(float t, BaseEnitity baseEnitity)
    {
        baseEnitity.GetData().aiDeltaTime -= t;
        if (baseEnitity.GetData().aiDeltaTime <= 0)
        {
            (baseEnitity as EnemyNormal).mNormalMachine.ChangeState(NormalCrashStat.Instance, baseEnitity);
        }
    }

    public override void Exit(BaseEnitity baseEnitity)
    {
    }

    public override void Action(float t, BaseEnitity baseEnitity)
    {
    }
}

public class EliteSimpleStat : AIStatBase
{
    static EliteSimpleStat m_state;

    public EliteSimpleStat()
    {

    }

    public static EliteSimpleStat Instance
    {
        get
        {
            if (m_state == null)
            {
                m_state = new EliteSimpleStat();
            }

            return m_state;
        }
    }

    public override void Enter(BaseEnitity baseEnitity)
    {
    }

    public override void Execute(float t, BaseEnitity baseEnitity)
    {

    }

    public override void Exit(BaseEnitity baseEnitity)
    {

    }

    public override void Action(float t, BaseEnitity baseEnitity)
    {

    }
}

public class NormalCrashStat : AIStatBase
{
    static NormalCrashStat m_state;

    public NormalCrashStat()
    {

    }

    public static NormalCrashStat Instance
    {
        get
        {
            if (m_state == null)
            {
                m_state = new NormalCrashStat();
            }

            return m_state;
        }
    }

    /// <summary>
    /// Hands the animated root's pose to the body. The Animator is disabled so it stops moving the
    /// root, and the root's world position is copied to the body. The root is then reset to zero
    /// offset and identity rotation, and its old local rotation is folded into the body's. The
    /// visible position stays the same while the body now carries it.
    /// </summary>
    public override void Enter(BaseEnitity baseEnitity)
    {
        EnemyNormal enemyNormal = baseEnitity as EnemyNormal;
        Transform parent = enemyNormal.mEnemyData.m_GameObjectTran;
        if (parent.FindChild(EnitityCommon.CREATURE_ROOT).GetComponent<Animator>() != null)
        {
            parent.FindChild(EnitityCommon.CREATURE_ROOT).GetComponent<Animator>().enabled = false;            
        }
        Vector3 v = parent.FindChild(EnitityCommon.CREATURE_ROOT).position;
        Quaternion q = parent.FindChild(EnitityCommon.CREATURE_ROOT).localRotation;
        parent.FindChild(EnitityCommon.CREATURE_ROOT).localPosition = Vector3.zero;
        parent.FindChild(EnitityCommon.CREATURE_ROOT).localRotation = Quaternion.identity;
        parent.position = v;
        parent.localRotation *= q;

        enemyNormal.mEnemyData.m_GameObjectTran = parent;
        // In this state aiDeltaTime counts up from 0 as the time spent crashing.
        enemyNormal.mEnemyData.aiDeltaTime = 0;
        enemyNormal.Play(EnitityAnim.ANIM_RUN);
    }

    public override void Execute(float t, BaseEnitity baseEnitity)
    {
        baseEnitity.GetData().aiDeltaTime += t;
        base.Execute(t, baseEnitity);
        // Translate works in local space by default, so the body moves 600 units per second along
        // its rotated x axis; a 0.5 s frame moves it 300 units.
        baseEnitity.GetData().m_GameObjectTran.Translate(
            Vector3.right *
            600f * t);
        // Once the body is outside x −20 to 1140 or y −20 to 720, it is destroyed through the
        // manager by id.
        if (baseEnitity.GetData().m_GameObjectTran.position.y > 720f ||
            baseEnitity.GetData().m_GameObjectTran.position.y < -20f ||
            baseEnitity.GetData().m_GameObjectTran.position.x < -20f ||
            baseEnitity.GetData().m_GameObjectTran.position.x > 1140f)
        {
            Action(t, baseEnitity);
        }
    }

    public override void Action(float t, BaseEnitity baseEnitity)
    {
        Singleton<EnitityMgr>.GetInstance().DestroyEnitity(EnitityType.ENITITY_ENEMY, (baseEnitity as EnemyNormal).GetData().m_Id);
    }

    public override void Exit(BaseEnitity baseEnitity)
    {
        base.Exit(baseEnitity);
    }
}
