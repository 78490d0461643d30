/*
 * Hides a pet that has used its skill. Enter stops every emitter and deactivates the object, and
 * Execute does nothing, so the pet stays hidden until another state is set; PetReliveState is the
 * state that shows it again.
 */
using UnityEngine;

namespace GameEnitity
{
	public class PetDeathState:AIStatBase
	{
		private static PetDeathState m_state;
		public PetDeathState()
		{
			
		}
		public static PetDeathState Instance{
			get{
				if(m_state == null)
				{
					m_state = new PetDeathState();
				}
				return m_state;
			}
		}
		
		public override void Enter (BaseEnitity enitity)
		{
			Pet pet = enitity as Pet;
			pet.StopShoot();
			enitity.GetData().m_GameObjectTran.gameObject.SetActive(false);
		}
		
		public override void Execute (float t,BaseEnitity enitity)
		{	
		}
		
		public override AIStateType GetStateType ()
		{
			return AIStateType.AI_STATE_DEATH;	
		}
	}	
}
