/*
 * A level state that, on every Execute tick, hands the level machine straight on to
 * LevelStartIntoScence. canUpdate is set on Enter and cleared once a player entity exists.
 */
using UnityEngine;
using LevelStat;
using AppUtility;
using GameEnitity;
using Model;
public class LevelStartAnimate : LevelStatBase
{
	private static LevelStartAnimate m_state = null;
	bool canUpdate = false;
	public static LevelStartAnimate instance
	{
		get {
			if (m_state == null)
			{
				m_state = new LevelStartAnimate();
			}
			return m_state;
		}
		
	}
	public override void Enter()
	{
		canUpdate = true;
		base.Enter();
	}
	public void ShowStarAnimate()
	{
		Singleton<LevelMgr>.GetInstance().mLevelMachine.ChangeState(LevelStartIntoScence.instance);
	}
	public override void Execute(float t)
	{
		// ChangeState runs before the player check, so the first tick already leaves this state.
		ShowStarAnimate();
		if (Singleton<EnitityMgr>.GetInstance().GetPlayer() != null &&canUpdate )
		{
			canUpdate = false;
		}
	}
	public override LevelStateType GetStateType ()
	{
		return LevelStateType.LEVEL_STAR_ANIMATION;
	}
}
