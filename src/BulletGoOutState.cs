/*
 * Removes an enemy bullet once it has crossed the left edge. Execute adds frame time to
 * aiDeltaTime, and each time the total exceeds ENITITY_AI_THINK_TIME it resets the timer and runs
 * Action, which checks the x of the CREATURE_ROOT child.
 */
using UnityEngine;


public class BulletGoOutState:AIStatBase
{
	private static BulletGoOutState m_state;
	public BulletGoOutState()
	{
		
	}
	public static BulletGoOutState Instance{
		get{
			if(m_state == null)
			{
				m_state = new BulletGoOutState();
			}
			return m_state;
		}
	}
	
	public override void Enter(GameEnitity.BaseEnitity baseEnitity)
	{
		baseEnitity.GetData().aiDeltaTime = 0;
	}
	
	public override void Execute (float t,GameEnitity.BaseEnitity baseEnitity)
	{
		baseEnitity.GetData().aiDeltaTime += t;
		
		if(baseEnitity.GetData().aiDeltaTime > EnitityCommon.ENITITY_AI_THINK_TIME)
		{
			baseEnitity.GetData().aiDeltaTime = 0;
			Action(t,baseEnitity);
		}
	}
	
	public override void Action (float t, GameEnitity.BaseEnitity baseEnitity)
	{
		// Any x below zero counts as gone; the entity is destroyed through EnitityMgr as an enemy,
		// by its m_Id.
		if(baseEnitity.GetData().m_GameObjectTran.FindChild(EnitityCommon.CREATURE_ROOT).position.x < 0)
		{
			AppUtility.Singleton<GameEnitity.EnitityMgr>.GetInstance().DestroyEnitity(GameEnitity.EnitityType.ENITITY_ENEMY,baseEnitity.GetData().m_Id);
		}
	}
}
