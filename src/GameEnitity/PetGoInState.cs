/*
 * Makes a newly loaded pet wait, then fade in and switch to PetFollowState. An Attacked message
 * ends the wait: it hides the animation, moves the pet to its follow point and updates the fight
 * UI. Execute then raises alpha by frame time for two seconds before forcing full alpha and
 * changing state.
 */
namespace GameEnitity
{
	public class PetGoInState:AIStatBase
	{
		private static PetGoInState m_state;
		public PetGoInState()
		{
			
		}
		public static PetGoInState Instance{
			get{
				if(m_state == null)
				{
					m_state = new PetGoInState();
				}
				return m_state;
			}
		}
		
		public override void Enter (BaseEnitity enitity)
		{
			// The negative value is a wait flag, not a time: Execute matches neither branch until
			// OnMessage sets it to 0.
			enitity.GetData().aiDeltaTime = -100;
			Pet pet = enitity as Pet;
			pet.mPetData.m_SkeletonAnim.mIsColor = false;
			
		}
		
		public override void OnMessage(GameEvent.EventMessageBase message,BaseEnitity enitity)
		{
			if(message.eventMessageModel == GameEvent.EventMessageModel.eEventMessageModel_Enitity
			   && message.eventMessageAction == GameEvent.EventMessageAction.eEventMessageAction_Attacked)
			{
			enitity.GetData().aiDeltaTime = 0;
					
			UnityEngine.Color colorold = enitity.GetData().m_AnimTran.renderer.material.color;
			colorold.a = 0.0f;
			enitity.GetData().m_AnimTran.renderer.material.color = colorold;
			
			Pet pet = enitity as Pet;
			pet.GetData().m_GameObjectTran.position = pet.mFollowPos.position;
					
			if(AppUtility.Singleton<GameUIMgr>.GetInstance().curUI == UINameID.UI_NAME_FIGHT)
			{
				FightUI fight = AppUtility.Singleton<GameUIMgr>.GetInstance().GetUI(UINameID.UI_NAME_FIGHT) as FightUI;
				if(fight.mUITrans != null)
				{
					fight.SetPet(pet.mPetData.m_Id,pet.mPetData.posIndex);
				}
			}
				
			}
			
		}
		
		public override void Execute (float t,BaseEnitity enitity)
		{	
			if(enitity.GetData().aiDeltaTime >= 0 && enitity.GetData().aiDeltaTime < 2.0f)
			{
				enitity.GetData().aiDeltaTime += t;
				UnityEngine.Color color = enitity.GetData().m_AnimTran.renderer.material.color;
				// Alpha rises by t per tick, so it reaches 1 after about one second of the
				// two-second window.
				color.a += t;
				enitity.GetData().m_AnimTran.renderer.material.color = color;
			}
			else if(enitity.GetData().aiDeltaTime > 2.0f)
			{
				UnityEngine.Color colorold = enitity.GetData().m_AnimTran.renderer.material.color;
				colorold.a = 1.0f;
				enitity.GetData().m_AnimTran.renderer.material.color = colorold;
				Pet pet = enitity as Pet;
				pet.ChangeState(PetFollowState.Instance);
			}
		}
		
		public override AIStateType GetStateType ()
		{
			return AIStateType.AI_STATE_GO_IN;
		}
	}

}
