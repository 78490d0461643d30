/*
 * Player death state. On entry it restarts the AI timer kept in the entity's data and stops enemy
 * and partner bullets. After half a second of Execute ticks, it stops the player and every pet
 * from shooting, freezes enemy, bullet and item motion through the shared effect data, clears all
 * bullets and spawns four items at one point. One shared instance is handed out through Instance,
 * so the timing lives in each entity's data rather than in the state.
 */
using UnityEngine;
using AppUtility;
using Model;
using System.Collections.Generic;

namespace GameEnitity
{
	class PlayerDeathState : AIStatBase
	{
		
		
		private static PlayerDeathState m_state;
		public PlayerDeathState()
		{
			
		}
		public static PlayerDeathState Instance
		{
			get
			{
				if (m_state == null)
				{
					m_state = new PlayerDeathState();
				}
				return m_state;
			}
		}
		
		
		public override void Enter(BaseEnitity enitity)
		{
			
			enitity.GetData().aiDeltaTime = 0f;
			Singleton<EnitityMgr>.GetInstance().mEffectData.enemyBulletSpeedPer = 0f;
			Singleton<EnitityMgr>.GetInstance().mEffectData.partnerBulletSpeedPer = 0f;
		}
		
		public override void Execute(float t, BaseEnitity enitity)
		{
			enitity.GetData().aiDeltaTime += t;
			if (enitity.GetData().aiDeltaTime > 0.5f)
			{
				// Setting the timer to float.MinValue means the 0.5 check effectively never passes
				// again, so the freeze and the item drop run once per entry.
				enitity.GetData().aiDeltaTime = float.MinValue;
				Player player = Singleton<EnitityMgr>.GetInstance().GetPlayer();
				player.PlayerStop();
				List<BaseEnitity> ePetList = Singleton<EnitityMgr>.GetInstance().GetPetList();
				for (int i = 0; i < ePetList.Count; ++i)
				{
					Pet pet = ePetList[i] as Pet;
					pet.StopShoot();
				}
				Singleton<EnitityMgr>.GetInstance().mEffectData.enemyBulletSpeedPer = 0f;
				Singleton<EnitityMgr>.GetInstance().mEffectData.enemyMoveSpeedPer = 0f;
				Singleton<EnitityMgr>.GetInstance().mEffectData.partnerBulletSpeedPer = 0f;
				Singleton<EnitityMgr>.GetInstance().mEffectData.itemMoveSpeedPer = 0f;
				Singleton<EnitityMgr>.GetInstance().DestroyAllBullet ();
				for(int i=0;i<4;i++)
				{
					ItemEnitityData data = new ItemEnitityData();
					data.m_position = new Vector3 (400, 300, 0);
					data.m_MoudleId = 5400010;
					data.owner = EnitityType.ENITITY_ENEMY;
					Singleton<EnitityMgr>.GetInstance ().CreateEnitity(EnitityType.ENITITY_ITEM,data);
				}
			}
		}
		
		public override AIStateType GetStateType()
		{
			return AIStateType.AI_STATE_DEATH;
		}
	}
}
