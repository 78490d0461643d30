/*
 * Removes an enemy entity once it leaves the play area. Every ENITITY_AI_THINK_TIME of accumulated
 * frame time, Action reads the world position of the CREATURE_ROOT child. If that position is
 * outside the box, the entity is destroyed through EnitityMgr.
 */
using UnityEngine;

public class PotralGoOutState:AIStatBase
{
	private static PotralGoOutState m_state;
	public PotralGoOutState()
	{
		
	}
	public static PotralGoOutState Instance{
		get{
			if(m_state == null)
			{
				m_state = new PotralGoOutState();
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
		Vector3 pos = baseEnitity.GetData().m_GameObjectTran.FindChild(EnitityCommon.CREATURE_ROOT).position;
		// The bounds are x -20..1140 and y -20..680: a root at (1150, 300) is destroyed, while one
		// at (1140, 680) stays.
		if(pos.x < -20.0f || pos.x > 1140.0f ||pos.y < -20 || pos.y > 680)
		{
			AppUtility.Singleton<GameEnitity.EnitityMgr>.GetInstance().DestroyEnitity(GameEnitity.EnitityType.ENITITY_ENEMY,baseEnitity.GetData().m_Id);
		}
	}
}
