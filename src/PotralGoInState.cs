/*
 * Entry state for patrol enemies. It checks the root position every ENITITY_AI_THINK_TIME seconds
 * and hands over to PotralGoOutState once the root is inside the area 0 to 1120 by 0 to 680.
 */
using System; using Model;
using UnityEngine;
using AppUtility;
using GameEnitity;
using GameEvent;
using Spine;

public class PotralGoInState : AIStatBase
{
    static PotralGoInState m_state;

    public PotralGoInState()
    {

    }

    public static PotralGoInState Instance
    {
        get
        {
            if (m_state == null)
            {
                m_state = new PotralGoInState();
            }

            return m_state;
        }
    }

    public override void Enter(BaseEnitity baseEnitity)
    {
        baseEnitity.GetData().aiDeltaTime = 0f;
    }

    public override void Execute(float t, BaseEnitity baseEnitity)
    {
        baseEnitity.GetData().aiDeltaTime += t;
        // The timer resets on each check, so checks run at fixed intervals rather than every
        // frame. Because the test is strictly greater, a timer exactly equal to the interval waits
        // one more frame.
        if (baseEnitity.GetData().aiDeltaTime > EnitityCommon.ENITITY_AI_THINK_TIME)
        {
            baseEnitity.GetData().aiDeltaTime = 0;
            Action(t, baseEnitity);
        }
    }

    public override void Action(float t, BaseEnitity baseEnitity)
    {
        Vector3 ObjPos = baseEnitity.GetData().m_GameObjectTran.FindChild(EnitityCommon.CREATURE_ROOT).position;
        // All four bounds are strict, so a root exactly on an edge still counts as outside.
        if (ObjPos.x > 0 &&
            ObjPos.x < 1120 &&
            ObjPos.y > 0 &&
            ObjPos.y < 680)
        {
            EnemyNormal enemy = baseEnitity as EnemyNormal;
            enemy.mNormalMachine.ChangeState(PotralGoOutState.Instance, baseEnitity);
        }
    }
}
