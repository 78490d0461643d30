/*
 * Brings a pet back after its skill. Enter plays the run animation, restarts its emitters, shows
 * the object again at half scale and hands the pet straight to PetFollowState. It then refreshes
 * the pet slot in the fight UI when that UI is loaded; Execute does nothing.
 */
using Model;

namespace GameEnitity
{
	public class PetReliveState:AIStatBase
	{
		private static PetReliveState m_state;
		public PetReliveState()
		{
			
		}
		public static PetReliveState Instance{
			get{
				if(m_state == null)
				{
					m_state = new PetReliveState();
				}
				return m_state;
			}
		}
		
		public override void Enter (BaseEnitity enitity)
		{
			Pet pet = enitity as Pet;
	
			pet.Play(EnitityAnim.ANIM_RUN);

			pet.Shoot();
			
			enitity.GetData().m_GameObjectTran.gameObject.SetActive(true);
			enitity.GetData().m_GameObjectTran.localScale = new UnityEngine.Vector3(0.5f,0.5f,1); 
			pet.m_aiMachine.ChangeState(PetFollowState.Instance,pet);
			
			FightUI fight = AppUtility.Singleton<GameUIMgr>.GetInstance().GetUI(UINameID.UI_NAME_FIGHT) as FightUI;
			if(fight.m_UITrans != null)
			{
				fight.SetPet(pet.mPetData.m_Id,pet.mPetData.posIndex);
			}
			
		}
		
		public override void Execute (float t,BaseEnitity enitity)
		{	
		}
		
		public override AIStateType GetStateType ()
		{
			return AIStateType.AI_STATE_RELIVE;
		}
	}	
}
