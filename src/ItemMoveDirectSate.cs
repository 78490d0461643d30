/*
 * Slides an item left at moveSpeed per unit of t while spinning it. It switches the item to
 * ItemGetSate when it comes near the player and destroys it once its x goes below zero.
 */
using UnityEngine;
using AppUtility;

public class ItemMoveDirectSate:ItemStatBase {

	private float moveSpeed;
	public override void Enter (GameEnitity.BaseEnitity baseEnitity)
	{
		base.Enter (baseEnitity);
		moveSpeed = 1000.0f;
	}

	public override void Execute (float t, GameEnitity.BaseEnitity baseEnitity)
	{
		if (baseEnitity == null) {
			return;
		}
		base.Execute (t, baseEnitity);
		float yPos = baseEnitity.GetData ().m_GameObjectTran.position.y - AppUtility.Singleton<GameEnitity.EnitityMgr>.GetInstance ().GetPlayer ().GetData ().m_GameObjectTran.position.y;
		float xPos = baseEnitity.GetData ().m_GameObjectTran.position.x - AppUtility.Singleton<GameEnitity.EnitityMgr>.GetInstance ().GetPlayer ().GetData ().m_GameObjectTran.position.x;
		// The nearness test is a box: within 300 units above or below the player and within 500
		// units to either side. The rest of this call still runs after the state change.
		if (Mathf.Abs (yPos) < 300 && Mathf.Abs (xPos) < 500)
		{
			ItemGetSate igetstat = new ItemGetSate();
			(baseEnitity as GameEnitity.Item).mitemMachine.ChangeMachineState(igetstat);
		}
		if ((baseEnitity as GameEnitity.Item).m_ItemData.m_GameObjectTran.position.x < 0)
		{
			AppUtility.Singleton<GameEnitity.EnitityMgr>.GetInstance().DestroyEnitity(GameEnitity.EnitityType.ENITITY_ITEM,  (baseEnitity as GameEnitity.Item).mItemData.m_Id); 
		}
	
		if ((baseEnitity as GameEnitity.Item).m_ItemData != null) {
			(baseEnitity as GameEnitity.Item).m_ItemData.m_GameObjectTran.position -= Vector3.right * moveSpeed * t;
			// Spins the item about its local forward axis at 10 per unit of t.
			baseEnitity.GetData ().m_GameObjectTran.RotateAroundLocal (Vector3.forward, 10 * t);
		}
	}

	public override void Exit (GameEnitity.BaseEnitity baseEnitity)
	{
		base.Exit (baseEnitity);
	}
	public override ItemMachineType GetStateType ()
	{
		return  ItemMachineType.ITEM_MOVE_DIRECT;
	}
}
