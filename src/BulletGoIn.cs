/*
 * Holds an enemy bullet back for about a second before releasing it. Enter hides its object and
 * clears its aiDeltaTime timer, and Execute adds frame time to that timer. Once the timer passes
 * 1.0, Action shows the object again and moves the entity's normal machine to BulletGoOutState.
 */
using UnityEngine;

public class BulletGoIn : AIStatBase
{
	private static BulletGoIn m_state;
	public BulletGoIn()
	{
		
	}
	public static BulletGoIn Instance{
		get{
			if(m_state == null)
			{
				m_state = new BulletGoIn();
			}
			return m_state;
		}
	}
	
	public override void Enter(GameEnitity.BaseEnitity baseEnitity)
	{
		baseEnitity.GetData().aiDeltaTime = 0;
		baseEnitity.GetData().m_GameObjectTran.gameObject.SetActive(false);
	}
	
	public override void Execute (float t,GameEnitity.BaseEnitity baseEnitity)
	{
		baseEnitity.GetData().aiDeltaTime += t;
		
		if(baseEnitity.GetData().aiDeltaTime > 1.0f)
		{
			baseEnitity.GetData().aiDeltaTime = 0;
			Action(t,baseEnitity);
		}
	}
	
	public override void Action (float t, GameEnitity.BaseEnitity baseEnitity)
	{
		baseEnitity.GetData().m_GameObjectTran.gameObject.SetActive(true);
		// Only an EnemyNormal exposes mNormalMachine, so the entity must be one.
		GameEnitity.EnemyNormal normal = baseEnitity as GameEnitity.EnemyNormal;
		normal.mNormalMachine.ChangeState(BulletGoOutState.Instance,baseEnitity);
	}
}
