/*
 * Starts a pet's skill sequence. Enter switches the player into PlayerPetUseSkillState, places the
 * pet at a fixed screen spot at full scale and plays the skill animation. It also spawns any start
 * effect, resets the pet cooldown and plays a sound. The state then waits until a PetBeginAttack
 * message moves the pet to PetSkillAttack.
 */
using GameEvent;
using Model;
using UnityEngine;

namespace GameEnitity
{
	public class PetSkillStartState:AIStatBase
	{
		private static PetSkillStartState m_state;
		public PetSkillStartState()
		{
			
		}
		public static PetSkillStartState Instance{
			get{
				if(m_state == null)
				{
					m_state = new PetSkillStartState();
				}
				return m_state;
			}
		}
		
		public override void Enter (BaseEnitity enitity)
		{
			Player player = AppUtility.Singleton<EnitityMgr>.GetInstance().GetPlayer();
			player.mStateMachine.ChangeState(PlayerPetUseSkillState.Instance,player);
			
			Pet pet = enitity as Pet;
			pet.mPetData.aiDeltaTime = 0;
			pet.mPetData.m_GameObjectTran.position = new UnityEngine.Vector3(10,300,0);
			pet.mPetData.m_GameObjectTran.localScale = UnityEngine.Vector3.one;
			pet.Play(EnitityAnim.ANIM_SKILL);
			
			
			SkillDto skill = AppUtility.Singleton<FileMgr>.GetInstance().GetSkillData(pet.mPetData.skillID);
			// A startResId of 0 means no start effect; otherwise the pooled object is placed at
			// the pet's spot and its transform is stored in skillStartEffect.
			if(skill.startResId != 0)
			{
				ResourceDto resource = AppUtility.Singleton<FileMgr>.GetInstance().GetResourceData(skill.startResId);
				UnityEngine.GameObject resObject = AppUtility.Singleton<Pool>.GetInstance().
					GetPoolObject(resource.name);
				resObject.transform.position = new UnityEngine.Vector3(10,300,0);
				pet.mPetData.skillStartEffect = resObject.transform;
			}
			
			// The cooldown lives on LevelMgr rather than on the pet, so it is shared.
			AppUtility.Singleton<LevelMgr>.GetInstance().mPetTotalCoolDown = EnitityCommon.COMMON_CD_TIME;
			//播方宠物专场音效
						
			AppUtility.Singleton<AppUtility.GlobolFun>.GetInstance().SetSound("petgo");
		}
		
		public override void Execute (float t,BaseEnitity enitity)
		{	
		}
		
		public override void Exit (BaseEnitity enitity)
		{
		}
		
		public override void OnMessage (EventMessageBase message,BaseEnitity enitity)
		{
			if(message.eventMessageModel == EventMessageModel.eEventMessageModel_Enitity
			   && message.eventMessageAction == EventMessageAction.eEventMessageAction_PetBeginAttack)
			{
				Pet pet = enitity as Pet;
				pet.mAIMachine.ChangeState(PetSkillAttack.Instance,pet);
			}
			
		}
		
		public override AIStateType GetStateType ()
		{
			return AIStateType.AI_STATE_SKILL_START;	
		}
	}
}
