/*
 * Flings a freshly opened box item out in a random direction and slows it on each tick, then hands
 * the item to ItemMoveDirectSate. The chosen direction is also stored on the item data so later
 * states can read it.
 */
using UnityEngine;
using AppUtility;


public class BoxOpenSate : ItemStatBase
{

	private float openSpeed;
	private float EndSpeed;
	private Vector3 MoveDir;
	public override void Enter (GameEnitity.BaseEnitity baseEnitity)
	{
		base.Enter (baseEnitity);
		openSpeed = 2.0f;
		float[] candir  = {-1f,-0.75f,-0.5f,-0.25f, 0,0.25f,0.5f,0.75f, 1};
		// Each axis picks one of nine steps from -1 to 1. If both axes pick 0, the normalized
		// vector is zero, which is why the fallback below exists.
		MoveDir = new Vector3 (candir [Random.Range (0, 9)], candir [Random.Range (0, 9)], 0);
		MoveDir = MoveDir.normalized;
		if (MoveDir == Vector3.zero) {
			MoveDir = new Vector3 (1,1,0);
		}
		(baseEnitity as GameEnitity.Item).m_ItemData.m_MoveDir = MoveDir;

		EndSpeed = 0.5f;
	}

	public override void Execute (float t, GameEnitity.BaseEnitity baseEnitity)
	{
		base.Execute (t, baseEnitity);
		baseEnitity.GetData ().m_GameObjectTran.localPosition += openSpeed * MoveDir;
		// The step is per call and is not scaled by t. Going from 2.0 down to 0.5 takes about 75
		// calls.
		openSpeed -= 0.02f;
		if (openSpeed <= EndSpeed) {
			ItemMoveDirectSate idirect = new ItemMoveDirectSate ();
			(baseEnitity as GameEnitity.Item).mitemMachine.ChangeMachineState (idirect);
		}
	}

	public override void Exit (GameEnitity.BaseEnitity baseEnitity)
	{
		base.Exit (baseEnitity);
	}
	public override ItemMachineType GetStateType ()
	{
		return ItemMachineType.ITEM_OPEN;
	}
}
