/*
 * Respawn state for the player. Enter ends any rampage, resets the level, parks the player and the
 * pets off the left edge, attaches an entry effect and a five-second protection object, and shows
 * the matching buff. Execute then walks the player right until control can be handed back to
 * PlayerNormalState.
 */
using UnityEngine;
using AppUtility;
using Model;
using System.Collections.Generic;
using Spine;

namespace GameEnitity
{
	class PlayerReliveState : AIStatBase
	{
		
		private static PlayerReliveState m_state;
		public PlayerReliveState()
		{
			
		}
		public static PlayerReliveState Instance
		{
			get
			{
				if (m_state == null)
				{
					m_state = new PlayerReliveState();
				}
				return m_state;
			}
		}
		
		public override void Enter(BaseEnitity enitity)
		{

			Player player = enitity as Player;
			// A positive crazy time means rampage is active, so it is ended before the respawn.
			if(player.mPlayerData.mCrazyTime > 0.0f)
			{
				player.mPlayerData.mCrazyTime = -1.0f;
				player.RestRampage();
			}
			player.mPlayerData.m_curLevel = 0;
			player.PlayerStop();
			player.mPlayerData.m_GameObjectTran.position = new Vector3(-200f,320f,0f);
			player.mPlayerData.m_SkeletonAnim = player.mPlayerData.m_AnimTran.GetComponent<SkeletonAnimation>();
			player.PlayAnim(PlayerAnim.ANIM_ATTACK_FORWARD,true);

			
			Model.ResourceDto resourceData = Singleton<FileMgr>.GetInstance().GetResourceData(250031);
			GameObject go = Singleton<Pool>.GetInstance().GetPoolObject(resourceData.name);
			go.transform.parent = player.mPlayerData.m_GameObjectTran;
			go.transform.localPosition = Vector3.zero;
			go.transform.localScale = Vector3.one;
			// This name lets Execute find the child with FindChild and return it to the pool.
			go.name = "ComeInEffect";
			
			
			List<BaseEnitity> ePetList = Singleton<EnitityMgr>.GetInstance().GetPetList();
			for (int i = 0; i < ePetList.Count; ++i)
			{
				ePetList[i].GetData().m_GameObjectTran.position = new Vector3(-200f,400f,0f);
			}
			// The same protection time of 5 is passed to the fight UI below as buff 2.
			player.mPlayerData.m_beProtectTime = 5;
			go = Singleton<Pool>.GetInstance().GetPoolObject("Defand");
			go.transform.parent = player.mPlayerData.m_GameObjectTran;
			go.transform.localPosition = Vector3.zero;
			go.name = "Defand";

			FightUI ui1 = Singleton<GameUIMgr>.GetInstance().GetUI(UINameID.UI_NAME_FIGHT) as FightUI;
			if (ui1 != null && ui1.mUITrans != null)
			{
				ui1.SetBuff(2,player.mPlayerData.m_beProtectTime);
			}
		}
		
		public override void Execute(float t, BaseEnitity enitity)
		{
			Player player = enitity as Player;
			enitity.GetData().m_GameObjectTran.position += Vector3.right * t * 300;
			// Starting at x = -200 and moving 300 units per second, the player reaches this point
			// after about 1.33 seconds.
			if(enitity.GetData().m_GameObjectTran.position.x >= 200)
			{
				// Movement and shooting are restored only here, after the entry walk ends.
				player.mIsCanMove = true;
				player.mIsControling = false;
				player.PlayerShoot();
				Singleton<Pool>.GetInstance().ClosePoolObject(player.mPlayerData.m_GameObjectTran.FindChild("ComeInEffect"));
				player.mStateMachine.ChangeState(PlayerNormalState.Instance,player);
				Singleton<EnitityMgr>.GetInstance().Reset();

			}
		}
		
		public override AIStateType GetStateType()
		{
			return AIStateType.AI_STATE_RELIVE;
		}
		
	}
}
