/*
 * Carries out a pet's skill as messages arrive. A PetSkillAttack message runs the skill against
 * the player and the current enemy list, shows a buff description in the fight UI and may spawn a
 * range effect. A PetSkillEnd message removes the skill button, ends the fight UI screen, and
 * sends the pet to PetDeathState and the player to PlayerPetSkillGoInState. Enter and Execute do
 * nothing.
 */
using System;
using System.Collections.Generic;
using Model;
using UnityEngine;

namespace GameEnitity
{
	public class PetSkillAttack:AIStatBase
	{
		private static PetSkillAttack m_state;
		public PetSkillAttack()
		{
			
		}
		public static PetSkillAttack Instance{
			get{
				if(m_state == null)
				{
					m_state = new PetSkillAttack();
				}
				return m_state;
			}
		}
		
		public override void Enter (BaseEnitity enitity)
		{

		}
		
		public override void Execute (float t,BaseEnitity enitity)
		{	
	
		}
		
		public override void OnMessage (GameEvent.EventMessageBase message,BaseEnitity enitity)
		{	
			if(message.eventMessageModel == GameEvent.EventMessageModel.eEventMessageModel_Enitity
			   && message.eventMessageAction == GameEvent.EventMessageAction.eEventMessageAction_PetSkillAttack)
			{
				Pet pet = enitity as Pet;
				List<BaseEnitity> enemys = AppUtility.Singleton<EnitityMgr>.GetInstance().GetEnemyList();
				//执行技能
				pet.mSkill.DoSkill(AppUtility.Singleton<EnitityMgr>.GetInstance().GetPlayer(),enemys);
				
				string buffConst = string.Empty;
				
				SkillDto skill = AppUtility.Singleton<FileMgr>.GetInstance().GetSkillData(pet.mPetData.skillID);
				if(skill != null)
				{
					// effectFun picks the buff key; a name not listed leaves it empty, so nothing
					// is shown.
					switch(skill.effectFun)
					{
					case "EffectItemFun":
						// parameter must hold at least two '#'-separated fields, the second a
						// number, or the indexing or int.Parse throws; only 5400010 selects the
						// first key.
						string[] itemvs = skill.parameter.Split('#');
						if (int.Parse(itemvs[1]) == 5400010)
						{
							buffConst = "sjdjdl";
						}
						else
						{
							buffConst = "hddjdl";
						}
						break;
					case "EffectAttackFun":
						buffConst = "gjsh";
						break;
					case "EffectBulletSpeedFun":
						buffConst = "dfzdsd";
						break;
					case "EffectAttackStopFun":
						buffConst = "dfwfgj";
						break;
					}
					
					FightUI fight = AppUtility.Singleton<GameUIMgr>.GetInstance().GetUI(UINameID.UI_NAME_FIGHT) as FightUI;
					if(buffConst != string.Empty && fight != null && fight.mUITrans!=null)
					{
						fight.SetShowBuffDes(buffConst);
					}
				}
				
				if(skill != null && skill.rangeResId != 0)
				{
					ResourceDto resource = AppUtility.Singleton<FileMgr>.GetInstance().GetResourceData(skill.rangeResId);
					UnityEngine.GameObject resObject = AppUtility.Singleton<Pool>.GetInstance().GetPoolObject(resource.name);
					
					// Parenting first makes the body bone position local to CREATURE_ROOT;
					// unparenting then leaves the effect at that world spot instead of moving with
					// the pet.
					resObject.transform.parent = pet.mPetData.m_GameObjectTran.FindChild(EnitityCommon.CREATURE_ROOT);
					resObject.transform.localPosition = pet.GetBonePos("body");
					resObject.transform.parent = null;

				}
		
			}
			else if(message.eventMessageModel == GameEvent.EventMessageModel.eEventMessageModel_Enitity
			   && message.eventMessageAction == GameEvent.EventMessageAction.eEventMessageAction_PetSkillEnd)
			{
				Pet pet = enitity as Pet;
				UIBass ui = AppUtility.Singleton<GameUIMgr>.GetInstance().GetUI(UINameID.UI_NAME_FIGHT);
				if(ui.mUITrans != null)
				{
					FightUI fightui = ui as FightUI;
					fightui.DestroySkillButton(pet.mPetData.m_Id);
					fightui.SetScreen(FightUIScreenType.FIGHT_UI_SCREEN_END);
				}
				
				// The pet is hidden and its emitters stopped before the player's state changes.
				pet.m_aiMachine.ChangeState(PetDeathState.Instance,pet);
				Player player =  AppUtility.Singleton<EnitityMgr>.GetInstance().GetPlayer();
				player.mStateMachine.ChangeState(PlayerPetSkillGoInState.Instance,player);
			}
		}
	}	
}
