/*
 * Keeps a pet trailing its follow point. Once aiDeltaTime passes 0.5 seconds, the pet moves a
 * tenth of the remaining distance each tick. When it is within 0.1, it snaps to the point and the
 * timer restarts, so it rests at least half a second before chasing again.
 */
using UnityEngine;

namespace GameEnitity
{
	public class PetFollowState:AIStatBase
	{
		private static PetFollowState m_state;
		public PetFollowState()
		{
			
		}
		public static PetFollowState Instance{
			get{
				if(m_state == null)
				{
					m_state = new PetFollowState();
				}
				return m_state;
			}
		}
		
		public override void Enter (BaseEnitity enitity)
		{
		}
		
		public override void Execute (float t,BaseEnitity enitity)
		{	
			Pet pet = enitity as Pet;
			
			if(pet.mFollowPos != null)
			{
				PetEnitityData petdat = pet.mPetData;
				petdat.aiDeltaTime += t;
				// For example, from 10 units away the next steps move 1.0, then 0.9, then 0.81,
				// and so on until the gap is under 0.1.
				if(petdat.aiDeltaTime > 0.5)
				{
					Vector3 dis = pet.mFollowPos.position - petdat.m_GameObjectTran.position;
					if(dis.magnitude < 0.1f)
					{
						petdat.m_GameObjectTran.position = pet.mFollowPos.position;
						petdat.aiDeltaTime = 0;
					}
					else
					{
						petdat.m_GameObjectTran.position = petdat.m_GameObjectTran.position +  dis*0.1f;
					}
				}
			}
			
		}
		
		public override AIStateType GetStateType ()
		{
			return AIStateType.AI_STATE_FOLLOW_TARGET;	
		}
	}
}
