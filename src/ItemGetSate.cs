/*
 * Pulls a collected item toward the player at 1500 units per unit of t and calls BeGotPoint once
 * the item is within 30 units.
 */
using UnityEngine;
using AppUtility;


public class ItemGetSate : ItemStatBase
{

	Transform trans;
	Transform playertrans;


	public override void Enter (GameEnitity.BaseEnitity baseEnitity)
	{
		base.Enter (baseEnitity);


	}
	
	public override void Execute (float t, GameEnitity.BaseEnitity baseEnitity)
	{
		base.Execute (t, baseEnitity);

		// Both transforms are read again on every call, so the target follows the player as it
		// moves.
		trans = (baseEnitity as GameEnitity.Item).m_ItemData.m_GameObjectTran;
		playertrans = AppUtility.Singleton<GameEnitity.EnitityMgr>.GetInstance ().GetPlayer ().GetData ().m_GameObjectTran;
		trans.position = Vector3.MoveTowards (trans.position, playertrans.position, 1500 * t);
		if (Vector3.Distance (trans.position, playertrans.position) < 30f) {
			GameEnitity.Item item = baseEnitity as GameEnitity.Item;
			item.BeGotPoint ();

            
		}
	
	}
	
	public override void Exit (GameEnitity.BaseEnitity baseEnitity)
	{
		base.Exit (baseEnitity);
	}
	
	public override ItemMachineType GetStateType ()
	{
		return ItemMachineType.ITEM_GET;
	}
}
