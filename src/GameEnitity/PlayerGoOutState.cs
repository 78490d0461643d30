/*
 * Exit state that clears all bullets, items and enemies on entry, then slides the entity right at
 * 1000 units per second. Once the entity passes x = 1400 and the result UI is loaded, the state
 * shows the looping win animation, tells the UI to start its animation and leaves the state
 * machine with no state.
 */
using UnityEngine;
using AppUtility;
using Model;

namespace GameEnitity
{
	class PlayerGoOutState : AIStatBase
	{
		
		private static PlayerGoOutState m_state;
		public PlayerGoOutState()
		{
			
		}
		public static PlayerGoOutState Instance
		{
			get
			{
				if (m_state == null)
				{
					m_state = new PlayerGoOutState();
				}
				return m_state;
			}
		}
		
		public override void Enter(BaseEnitity enitity)
		{
			Singleton<EnitityMgr>.GetInstance().DestroyAllBullet();
			Singleton<EnitityMgr>.GetInstance().DestroyAllItem();
			Singleton<EnitityMgr>.GetInstance().DestroyAllEnemy();
			
			
		}
		
		public override void Execute(float t, BaseEnitity enitity)
		{
			enitity.GetData().m_GameObjectTran.position += Vector3.right * t * 1000;
			if(enitity.GetData().m_GameObjectTran.position.x > 1400)
			{
				ResultUI ui = Singleton<GameUIMgr>.GetInstance().GetUI(UINameID.UI_NAME_RESULT) as ResultUI;
				// If the result UI is not ready yet, the entity keeps moving and this check
				// repeats every frame.
				if (ui != null && ui.m_UITrans != null)
				{
					ui.m_WinTrans.gameObject.SetActive(true);
					ui.m_winAnim.gameObject.SetActive(true);
					ui.m_winAnim.state.SetAnimation(0,"winstay",true);
					ui.m_winAnim.transform.parent = ui.m_WinTrans;
					ui.m_winAnim.transform.localPosition = new Vector3(0f,218.5f,0f);
					ui.m_winAnim.transform.localScale = Vector3.one;
					ui.startAnim = true;
					Player player = enitity as Player;
				    player.mStateMachine.ChangeState(null, player);
				}
			}
		}
		
		public override AIStateType GetStateType()
		{
			return AIStateType.AI_STATE_GO_OUT;
		}
		
	}
}
