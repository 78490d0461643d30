/*
 * Provides a small state machine for items. ItemMachine holds one ItemStatBase state and forwards
 * each Update to its Execute, and a state moves on by calling ChangeMachineState on the item's
 * machine. ItemOpenSate is the first motion of a spawned item: a short burst in a random
 * direction, which then hands over to a direct or random movement state.
 */
using GameEnitity;
using GameDrop;
using UnityEngine;

/// <summary>
/// Every hook is empty, so a state overrides only what it needs. GetStateType reports ITEM_NULL
/// unless overridden.
/// </summary>
public class ItemStatBase
{
    BaseEnitity target;
    ItemMachineType itemMachineType;

    public ItemStatBase()
    { }

    public virtual void Enter(BaseEnitity baseEnitity)
    { }
    public virtual void Action(BaseEnitity baseEnitity)
    { }
    public virtual void Execute(float t, BaseEnitity baseEnitity)
    { }

    public virtual void Exit(BaseEnitity baseEnitity)
    { }

    public virtual ItemMachineType GetStateType()
    {
        return ItemMachineType.ITEM_NULL;
    }
}

public class ItemMachine
{
    private ItemStatBase machineStat { get; set; }
    public BaseEnitity baseEnitity;

    public ItemMachine(BaseEnitity enitity)
    {
        baseEnitity = enitity;
    }

    /// <summary>
    /// Enters the new state without calling Exit on any previous one, so it suits only the first
    /// state.
    /// </summary>
    public void SetMachineState(ItemStatBase itemstat)
    {
        machineStat = itemstat;
        machineStat.Enter(baseEnitity);
    }

    /// <summary>
    /// Exits the old state, then enters the new one; either may be null.
    /// </summary>
    public void ChangeMachineState(ItemStatBase itemstat)
    {
        if (machineStat != null)
        {
            machineStat.Exit(baseEnitity);
        }
        machineStat = itemstat;
        if (machineStat != null)
        {
            machineStat.Enter(baseEnitity);
        }
    }


    public void Update(float t)
    {
        if (machineStat != null && baseEnitity != null)
        {
            machineStat.Execute(t, baseEnitity);
        }
    }

    /// <summary>
    /// Requires a state to have been set.
    /// </summary>
    public ItemMachineType GetMachineStat()
    {
        return machineStat.GetStateType();
    }
}



//种子刚产生时
public class ItemOpenSate : ItemStatBase
{
    float openSpeed;//初始化加速

    float EndSpeed;//加速终止，开始移动
    Vector3 MoveDir;//默认移动方向

    public ItemOpenSate()
    { }

    /// <summary>
    /// Boss-owned items get a launch speed of 4, 6, 8 or 10, since Random.Range with int bounds
    /// excludes 4 and gives an index of 0..3; all others use 4. Each axis is drawn from nine steps
    /// between -1 and 1 and then normalized. A (0,0) draw normalizes to zero and is replaced by
    /// (1,1,0), which is left unnormalized. The direction is copied to the item data.
    /// </summary>
    public override void Enter(BaseEnitity baseEnitity)
    {
        base.Enter(baseEnitity);
        if (((Item)baseEnitity).m_ItemData.owner == EnitityType.ENITITY_BOSS)
        {
            int[] speeds = new int[] { 4, 6, 8, 10 };
            openSpeed = speeds[Random.Range(0, 4)];
        }
        else
        {
            openSpeed = 4;
        }
        float[] moveX = new float[] { -1, -0.75f, -0.5f, -0.25f, 0, 0.25f, 0.5f, 0.75f, 1 };
        float[] moveY = new float[] { -1, -0.75f, -0.5f, -0.25f, 0, 0.25f, 0.5f, 0.75f, 1 };
        MoveDir = new Vector3(moveX[Random.Range(0, 9)], moveY[Random.Range(0, 9)], 0);
        MoveDir = MoveDir.normalized;
        if (MoveDir == Vector3.zero)
        {
            MoveDir = new Vector3(1, 1, 0);
        }
        ((Item)baseEnitity).m_ItemData.m_MoveDir = MoveDir;
        EndSpeed = openSpeed - 0.5f;
    }

    /// <summary>
    /// Moves by openSpeed × MoveDir and slows by 0.02 on each call, ignoring t, so EnitityMgr's
    /// item time scaling has no effect in this phase. After about 25 calls (0.5 / 0.02), speed
    /// reaches EndSpeed. The item then switches to ItemMoveDirectSate when isToPlayer is set, or to
    /// ItemMoveRandom otherwise.
    /// </summary>
    public override void Execute(float t, BaseEnitity baseEnitity)
    {
        base.Execute(t, baseEnitity);
        baseEnitity.GetData().m_GameObjectTran.localPosition += openSpeed * MoveDir;
        openSpeed -= 0.02f;
        if (openSpeed <= EndSpeed)
        {
            if (((Item)baseEnitity).m_ItemData.isToPlayer)
            {
                ItemMoveDirectSate _ItemMoveDirectSate = new ItemMoveDirectSate();
                ((Item)baseEnitity).mitemMachine.ChangeMachineState(_ItemMoveDirectSate);
            }
            else
            {
                ItemMoveRandom _ItemMoveRandom = new ItemMoveRandom();
                ((Item)baseEnitity).mitemMachine.ChangeMachineState(_ItemMoveRandom);
            }
        }
    }
    public override void Exit(BaseEnitity baseEnitity)
    {
        base.Exit(baseEnitity);

    }
    public override ItemMachineType GetStateType()
    {
        return ItemMachineType.ITEM_OPEN;
    }
}
