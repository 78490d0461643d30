/*
 * Turns Spine animation events on a pet's skeleton into entity messages: skillstart, skillattack
 * and skillend each become a matching message sent to the pet found by id.
 */
using GameEnitity;
using UnityEngine;



public class PetAnimEvent : MonoBehaviour
{
	
	void Start()
	{
		SkeletonAnimation skeletonAnimation = transform.GetComponent<SkeletonAnimation>();
		skeletonAnimation.state.Event += PetEvent;
		
		// Disabling the component leaves the event handler subscribed; only its per-frame
		// callbacks stop.
		this.enabled = false;
	}
	
	public void PetEvent(Spine.AnimationState state, int trackIndex, Spine.Event e )
	{
		try
		{
			//转换
			int petId = 0;
			// The pet id is the name of the transform two levels up; if that name does not parse,
			// petId stays 0.
			int.TryParse(this.transform.parent.parent.name,out petId);
			GameEnitity.Pet pet = AppUtility.Singleton<GameEnitity.EnitityMgr>.GetInstance().GetPet(petId);
			
			if(e.ToString() == "skillstart")
			{
				//开始放技能的动作
				EnitityMessageSkillStart message = new EnitityMessageSkillStart();
				pet.Message(message);
			}
			else if(e.ToString() == "skillattack")
			{
				EnitityMessageSkillAttack message = new EnitityMessageSkillAttack();
				pet.Message(message);
			}
			else if(e.ToString() == "skillend")
			{
				//技能放完了 
				EnitityMessageSkillEnd message = new EnitityMessageSkillEnd();
				pet.Message(message);
			}
			
		}
		catch (System.Exception ex)
		{
			// Any exception raised while routing is logged here instead of leaving the handler.
			Debug.LogError(ex);
		}
		
		
	}
	
	
}
