/*
 * Bounces an item around the play area at 200 units per unit of t, starting from the m_MoveDir
 * stored on its data. It grants the buff when the player comes close. Execute moves the item and,
 * at intervals of accumulated time, calls Action, which checks the distance to the player and the
 * level state.
 */
using AppUtility;
using GameEnitity;
using Model;
using UnityEngine;

public class ItemMoveRandom : ItemStatBase
{
    private Item item;
    private float time;
    /// <summary>
    /// Holds the last value of (int)(100 * time) at which Action ran, so Action runs only once for
    /// each odd value.
    /// </summary>
    private int lastActiontime;
    private Vector3 moveDir;

    public override void Enter(BaseEnitity baseEnitity)
    {
        base.Enter(baseEnitity);
        this.item = (Item) baseEnitity;
        this.time = 0f;
        this.lastActiontime = 0;
        this.moveDir = this.item.m_ItemData.m_MoveDir;
    }

    public override void Execute(float t, BaseEnitity baseEnitity)
    {
        this.time += t;
        this.item = (Item) baseEnitity;
        base.Execute(t, baseEnitity);
        if (this.item == null)
        {
            return;
        }
        Vector3 position = this.item.m_ItemData.m_GameObjectTran.position;
        // The bounce decides on the position one step ahead, so the direction flips before the
        // item crosses x 10 or 950, or y 10 or 630.
        Vector3 nextPosition = position + this.moveDir * t * 200f;
        if (this.item.m_ItemData != null)
        {
            if (nextPosition.x < 10f)
            {
                // Forces x positive. A zero component becomes 1, so an item moving straight up or
                // down still leaves the edge.
                this.moveDir = new Vector3((Mathf.Abs(this.moveDir.x) == 0f) ? 1f : Mathf.Abs(this.moveDir.x), this.moveDir.y, this.moveDir.z);
            }
            else if (nextPosition.x > 950f)
            {
                this.moveDir = new Vector3((-Mathf.Abs(this.moveDir.x) == 0f) ? -1f : -Mathf.Abs(this.moveDir.x), this.moveDir.y, this.moveDir.z);
            }
        }
        if (this.item.m_ItemData != null)
        {
            if (nextPosition.y < 10f)
            {
                // At the bottom edge the item is also put back at y 10. This two-argument Vector3
                // sets z to 0.
                this.item.m_ItemData.m_GameObjectTran.position = new Vector3(this.item.m_ItemData.m_GameObjectTran.position.x, 10f);
                this.moveDir = new Vector3(this.moveDir.x, (this.moveDir.y == 0f) ? 1f : Mathf.Abs(this.moveDir.y), this.moveDir.z);
            }
            else if (nextPosition.y > 630f)
            {
                this.moveDir = new Vector3(this.moveDir.x, (this.moveDir.y == 0f) ? -1f : -Mathf.Abs(this.moveDir.y), this.moveDir.z);
            }
        }
        this.item.m_ItemData.m_GameObjectTran.position += this.moveDir * t * 200f;
        // Action runs on odd hundredths of elapsed time, once per value. For example, time 0.013
        // gives 1 and runs it, 0.021 gives 2 and skips it, and 0.035 gives 3 and runs it again.
        if ((((int) (100f * this.time)) % 2) == 1)
        {
            if (((int) (100f * this.time)) != this.lastActiontime)
            {
                this.Action(baseEnitity);
                this.lastActiontime = (int) (100f * this.time);
            }
        }
    }

    public override void Action(BaseEnitity baseEnitity)
    {
        base.Action(baseEnitity);
        Item item = (Item) baseEnitity;
        float distance = Vector3.Distance(item.m_ItemData.m_GameObjectTran.position, Singleton<EnitityMgr>.GetInstance().GetPlayer().mPlayerData.m_GameObjectTran.position);
        // No buff is given within 70 units while the level is in LEVEL_STOP_TIME or
        // LEVEL_KILL_BOSS.
        if (distance <= 70f && Singleton<LevelMgr>.GetInstance().mLevelMachine.GetState() != LevelStateType.LEVEL_STOP_TIME && Singleton<LevelMgr>.GetInstance().mLevelMachine.GetState() != LevelStateType.LEVEL_KILL_BOSS)
        {
            item.GetBuff();
        }
    }

    public override void Exit(BaseEnitity baseEnitity)
    {
        base.Exit(baseEnitity);
    }

    public override ItemMachineType GetStateType()
    {
        return ItemMachineType.ITEM_MOVE_RANDOM;
    }
}
