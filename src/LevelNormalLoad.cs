using UnityEngine;
using System;
using Model;
using System.Collections.Generic;
using GameEnitity;
using AppUtility;
using LevelStat;
using TelsaRen;

public class LevelNormalLoad : LevelStatBase
{
	private static LevelNormalLoad m_state = null;
	
	public static LevelNormalLoad instance
	{
		get {
			if (m_state == null)
			{
				m_state = new LevelNormalLoad();
			}
			return m_state;
		}
		
	}
	public override void Enter()
	{
		base.Enter();
		ResourceDto dto = Singleton<FileMgr>.GetInstance().GetResourceData(Singleton<LevelMgr>.GetInstance().leveldata.sceneId);
		LoadUIData aa = new LoadUIData();
		aa.packName = dto.packName;
		aa.name = dto.name;
		aa.LoadUICallBack = LoadSceneCallBack;
		BundleMgr.Instance.LoadUI(aa) ;
	}

	/// <summary>
	/// Runs once the background bundle arrives. It parents the scene under UI layer 0 and stores
	/// its transform in LevelMgr, then starts gathering the pool assets, so pooling never begins
	/// before the background exists.
	/// </summary>
	public void LoadSceneCallBack(LoadUIData data)
	{
		GameObject ob = (GameObject)data.ob;
		GameObject newOb = NGUITools.AddChild(GameUICommon.UI_LAYER_0.gameObject,ob);
		Singleton<LevelMgr>.GetInstance().m_SceneTrans = newOb.transform;
		LoadingUI ui =Singleton<GameUIMgr>.GetInstance().GetUI(UINameID.UI_NAME_LOADING)as LoadingUI; 
		
		if (ui != null)
		{
			ui.SetLoadingString("加载战斗背景");
			ui.SetLoadingVaule(0.10f);
		}
		LoadPoolObject();
	}
	/// <summary>
	/// Sends one asynchronous load per entry in m_preLoadAnimName. The key is the asset name and
	/// the value is its pack. Completion is detected in LoadAnimCallback by comparing counts.
	/// </summary>
	public void LoadAnim()
	{
		foreach(string key in Singleton<LevelMgr>.GetInstance().m_preLoadAnimName.Keys)
		{
			LoaderOhterData aa = new LoaderOhterData();
			aa.loaderCallback = LoadAnimCallback;
			aa.type = typeof(RuntimeAnimatorController);
			aa.packName = Singleton<LevelMgr>.GetInstance().m_preLoadAnimName[key];
			aa.name = key;
			BundleMgr.Instance.LoadOtherObject(aa) ;
		}
		// The progress text set here can be overwritten at once by a callback that finishes
		// synchronously.
		LoadingUI ui =Singleton<GameUIMgr>.GetInstance().GetUI(UINameID.UI_NAME_LOADING)as LoadingUI; 
		
		if (ui != null)
		{
			ui.SetLoadingString("加载战斗信息");
			ui.SetLoadingVaule(0.10f);
		}
		// With no animation to load no callback comes, so the count check runs here.
		if (Singleton<LevelMgr>.GetInstance().m_preLoadAnimName.Count == 0)
		{
			LoadAnimCallback(null);
		}
	}
	/// <summary>
	/// Each finished animator is added to mAnimatorResList under its name. Pool loading starts only
	/// when that list holds as many entries as were requested. If the same name ever came back
	/// twice, Dictionary-style Add would throw. If fewer results came back, LoadEnd would never be
	/// reached.
	/// </summary>
	public void LoadAnimCallback(object ob)
	{
		LoaderOhterData obdata = ob as LoaderOhterData;
		if (obdata != null)
		{
			if (obdata.ob == null)
			{
				Debug.Break();
			}
			// Add is reached even when obdata.ob is null, so a failed load is still counted toward
			// completion.
			Singleton<LevelMgr>.GetInstance().mAnimatorResList.Add(obdata.name,(RuntimeAnimatorController)obdata.ob);
		}
		LoadingUI ui =Singleton<GameUIMgr>.GetInstance().GetUI(UINameID.UI_NAME_LOADING)as LoadingUI; 
		
		if (ui != null)
		{
			ui.SetLoadingString("加载战斗动画");
			ui.SetLoadingVaule(0.05f);
		}
		// If m_preLoadAnimName is empty, LoadAnim calls this once itself.
		if (Singleton<LevelMgr>.GetInstance().mAnimatorResList.Count == Singleton<LevelMgr>.GetInstance().m_preLoadAnimName.Count)
		{
			Singleton<Pool>.GetInstance().LoadPoolObject(Singleton<LevelMgr>.GetInstance().pooldata,LoadEnd);
		}
	}
	/// <summary>
	/// Walks every wave, the player's pets, the current player level and fixed effect or item
	/// names. It registers each pack/name pair through SetDic for the pool preload, builds per-wave
	/// spawn data, and collects animation names. It ends by calling LoadAnim, which must run last
	/// because it reads m_preLoadAnimName filled here.
	/// </summary>
	public void LoadPoolObject()
	{
		LevelData leveldata = Singleton<LevelMgr>.GetInstance().leveldata;
		
		for (int i=0;i<leveldata.waveList.Count;i++)
		{
			for (int j=0;j<leveldata.waveList[i].enemyList.Count;j++)
			{
				
				WaveEnemyDto startCreateData = leveldata.waveList[i].enemyList[j];
				// A moudleId of 0 marks a wave entry with no enemy to spawn. The animation check
				// further down still runs for it.
				if (startCreateData.moudleId != 0)
				{
					List<EnemyCreateData> li = new List<EnemyCreateData>();
					li.Clear() ;
					EnemyDto enemydto = Singleton<FileMgr>.GetInstance().GetEnemyData(startCreateData.moudleId);
					ResourceDto dto = Singleton<FileMgr>.GetInstance().GetResourceData(enemydto.resId);
					Singleton<LevelMgr>.GetInstance().SetDic(dto.packName,dto.name);
					for (int k =0;k < startCreateData.count;k++)
					{
						EnemyCreateData data = new EnemyCreateData();
						// The id is unique within one wave entry only. For example, j=2 and k=5
						// give 205. Two entries in different waves can share an id, and it stays
						// distinct within an entry only while count is at most 100.
						data.id              = j * 100 + k;
						// Spawns in a group are staggered. For example, offerTime 1.0 and
						// deltaTime 0.5 give times 1.0, 1.5 and 2.0 for k = 0, 1 and 2.
						data.createTime      = (startCreateData.offerTime +startCreateData.deltaTime * k);
						data.moudleId        = startCreateData.moudleId;                                        
						data.pos             = new Vector3(startCreateData.positionX,startCreateData.positionY,0);    
						data.type            = (EnemyType)startCreateData.enemyType;                       
						data.animId          = startCreateData.animId;
						li.Add(data);
						// Boss entries are also kept separately. The boss level types in
						// LevelStartIntoScence read bossWaveEnemys[0].
						if (data.type == EnemyType.ENEMY_BOSS)
						{
							Singleton<LevelMgr>.GetInstance().bossWaveEnemys.Add(data);
						}
					}
					List<EnemyCreateData> ss;
					// Several enemy entries in the same wave are merged into one list keyed by
					// wave index i.
					if (Singleton<LevelMgr>.GetInstance().dicCreateData.TryGetValue(i,out ss))
					{
						foreach(EnemyCreateData ss1 in li)
						{
							ss.Add(ss1);
						}
					}
					else
					{
						Singleton<LevelMgr>.GetInstance().dicCreateData.Add(i,li);
					}
					
					#region 敌人模板数据资源
					dto = Singleton<FileMgr>.GetInstance().GetResourceData(enemydto.deathEffectId);
					Singleton<LevelMgr>.GetInstance().SetDic(dto.packName,dto.name);
					
					for (int k=0;k<enemydto.bulletList.Count;k++ )		
					{
						dto = Singleton<FileMgr>.GetInstance().GetResourceData(enemydto.bulletList[k].emitterId);
						Singleton<LevelMgr>.GetInstance().SetDic(dto.packName,dto.name);
						List<int> bulletids = enemydto.bulletList[k].bulletIds;
						for (int s = 0 , l= bulletids.Count;s < l;s++)
						{
							BulletDto bulletData = Singleton<FileMgr>.GetInstance().GetBulletData(bulletids[s]);
							dto = Singleton<FileMgr>.GetInstance().GetResourceData(bulletData.resId);
							Singleton<LevelMgr>.GetInstance().SetDic(dto.packName,dto.name);
							// A secondary bullet resource and the skill resources are optional,
							// and 0 means none. effectId and deathEffectId are looked up without
							// that check.
							if (bulletData.resId2 != 0)
							{
								dto = Singleton<FileMgr>.GetInstance().GetResourceData(bulletData.resId2);
								Singleton<LevelMgr>.GetInstance().SetDic(dto.packName,dto.name);
							}	
							dto = Singleton<FileMgr>.GetInstance().GetResourceData(bulletData.effectId);
							Singleton<LevelMgr>.GetInstance().SetDic(dto.packName,dto.name);
							
							if (bulletData.skillResId != 0)
							{
								dto = Singleton<FileMgr>.GetInstance().GetResourceData(bulletData.skillResId);
								Singleton<LevelMgr>.GetInstance().SetDic(dto.packName,dto.name);
								
								dto = Singleton<FileMgr>.GetInstance().GetResourceData(bulletData.skillEffectId);
								Singleton<LevelMgr>.GetInstance().SetDic(dto.packName,dto.name);
							}
						}
						
					}    
					#endregion
				}
				// Each animation name is registered only once, so the count comparison in
				// LoadAnimCallback matches distinct names.
				if (startCreateData.animId != 0)
				{
					ResourceDto dto = Singleton<FileMgr>.GetInstance().GetResourceData(startCreateData.animId);
					if (!Singleton<LevelMgr>.GetInstance().m_preLoadAnimName.ContainsKey(dto.name))
					{
						Singleton<LevelMgr>.GetInstance().m_preLoadAnimName.Add(dto.name,dto.packName); 
					}
				}
			}
		}
		
		List<PetData> pets = Singleton<GameDataCenter>.GetInstance().gUserData.petList;
		for (int i=0;i<pets.Count;i++ )
		{
			PetDto petDto = Singleton<FileMgr>.GetInstance().GetPetData(pets[i].moudleID);
			ResourceDto petDto1;
			for (int k=0;k<petDto.bulletList.Count;k++ )		
			{
				petDto1 = Singleton<FileMgr>.GetInstance().GetResourceData(petDto.bulletList[k].emitterId);
				Singleton<LevelMgr>.GetInstance().SetDic(petDto1.packName,petDto1.name);
				List<int> bulletids = petDto.bulletList[k].bulletIds;
				for (int s = 0 , l= bulletids.Count;s < l;s++)
				{
					BulletDto bulletData = Singleton<FileMgr>.GetInstance().GetBulletData(bulletids[s]);
					petDto1 = Singleton<FileMgr>.GetInstance().GetResourceData(bulletData.resId);
					Singleton<LevelMgr>.GetInstance().SetDic(petDto1.packName,petDto1.name);
				}
				
			}
			#region 技能模板数据资源
			
			// The pet level row key is moudleID*100+level. For example, pet 12 at level 7 gives
			// 1207. This assumes a level below 100.
			PetLevelDto leveldto = Singleton<FileMgr>.GetInstance().GetPetLevelData(pets[i].moudleID * 100 + pets[i].level);
			SkillDto dto = Singleton<FileMgr>.GetInstance().GetSkillData(leveldto.skillID);
			
			// Each skill stage resource is optional, and an id of 0 is skipped.
			if (dto.startResId != 0)
			{
				petDto1 = Singleton<FileMgr>.GetInstance().GetResourceData(dto.startResId);
				Singleton<LevelMgr>.GetInstance().SetDic(petDto1.packName,petDto1.name);
			}
			
			if (dto.rangeResId != 0)
			{
				petDto1 = Singleton<FileMgr>.GetInstance().GetResourceData(dto.rangeResId);
				Singleton<LevelMgr>.GetInstance().SetDic(petDto1.packName,petDto1.name);
			}
			
			if (dto.processResId != 0)
			{
				petDto1 = Singleton<FileMgr>.GetInstance().GetResourceData(dto.processResId);
				Singleton<LevelMgr>.GetInstance().SetDic(petDto1.packName,petDto1.name);
			}
			
			if (dto.hitResId != 0)
			{
				petDto1 = Singleton<FileMgr>.GetInstance().GetResourceData(dto.hitResId);
				Singleton<LevelMgr>.GetInstance().SetDic(petDto1.packName,petDto1.name);
			}
			
			if (dto.buffResId != 0)
			{
				petDto1 = Singleton<FileMgr>.GetInstance().GetResourceData(dto.buffResId);
				Singleton<LevelMgr>.GetInstance().SetDic(petDto1.packName,petDto1.name);
			}
			#endregion
		}
		
		List<PlayerLVDto>  csvdata = new List<PlayerLVDto>();
		
		PlayerLVDto tempdata = Singleton<GameDataCenter>.GetInstance().gUserData.GetcurPlayerLvCsvData();
		
		// The player level data is read through indices 0 to 3 of bulletdic, so all four must be
		// present.
		for (int i=0;i<4;i++ )
		{
			for (int k=0;k<tempdata.bulletdic[i].Count;k++ )		
			{
				ResourceDto petDto1 = Singleton<FileMgr>.GetInstance().GetResourceData(tempdata.bulletdic[i][k].emitterId);
				Singleton<LevelMgr>.GetInstance().SetDic(petDto1.packName,petDto1.name);
				List<int> bulletids = tempdata.bulletdic[i][k].bulletIds;
				for (int s = 0 , l= bulletids.Count;s < l;s++)
				{
					BulletDto bulletData = Singleton<FileMgr>.GetInstance().GetBulletData(bulletids[s]);
					petDto1 = Singleton<FileMgr>.GetInstance().GetResourceData(bulletData.resId);
					Singleton<LevelMgr>.GetInstance().SetDic(petDto1.packName,petDto1.name);
				}
				
			}
		}
		#region 技能模板数据资源
		
		SkillDto dto1 = Singleton<FileMgr>.GetInstance().GetSkillData(tempdata.skillId);
		ResourceDto petDto2; 
		if (dto1.startResId != 0)
		{
			petDto2 = Singleton<FileMgr>.GetInstance().GetResourceData(dto1.startResId);
			Singleton<LevelMgr>.GetInstance().SetDic(petDto2.packName,petDto2.name);
		}
		
		if (dto1.rangeResId != 0)
		{
			petDto2 = Singleton<FileMgr>.GetInstance().GetResourceData(dto1.rangeResId);
			Singleton<LevelMgr>.GetInstance().SetDic(petDto2.packName,petDto2.name);
		}
		
		if (dto1.processResId != 0)
		{
			petDto2 = Singleton<FileMgr>.GetInstance().GetResourceData(dto1.processResId);
			Singleton<LevelMgr>.GetInstance().SetDic(petDto2.packName,petDto2.name);
		}
		
		if (dto1.hitResId != 0)
		{
			petDto2 = Singleton<FileMgr>.GetInstance().GetResourceData(dto1.hitResId);
			Singleton<LevelMgr>.GetInstance().SetDic(petDto2.packName,petDto2.name);
		}
		
		if (dto1.buffResId != 0)
		{
			petDto2 = Singleton<FileMgr>.GetInstance().GetResourceData(dto1.buffResId);
			Singleton<LevelMgr>.GetInstance().SetDic(petDto2.packName,petDto2.name);
		}
		#endregion
	
		PlayerDto dto4 = Singleton<FileMgr>.GetInstance().GetPlayerDtoData(Singleton<GameDataCenter>.GetInstance().gUserData.curPlayerMoudleId);
		ResourceDto dto3 = Singleton<FileMgr>.GetInstance().GetResourceData(dto4.rampageId);
		Singleton<LevelMgr>.GetInstance().SetDic(dto3.packName,dto3.name);
		// These effects and items are preloaded by fixed pack and name because the battle fetches
		// them by name. LevelStartIntoScence takes "Effect_ReadyGo" from the pool.
		Singleton<LevelMgr>.GetInstance().SetDic("Effect_Warning","Warning");
		Singleton<LevelMgr>.GetInstance().SetDic("Effect_Warning","Effect_ReadyGo");
		Singleton<LevelMgr>.GetInstance().SetDic("Effect_PlayerComeIn","Effect_PlayerComeIn");
		Singleton<LevelMgr>.GetInstance().SetDic("Effect_PlayerComeIn","Effect_200020_beijingsuduxian");
		Singleton<LevelMgr>.GetInstance().SetDic("GetEffect","GetEffect");
		Singleton<LevelMgr>.GetInstance().SetDic("Effect_Protect","Defand");
		Singleton<LevelMgr>.GetInstance().SetDic("Effect_Boss_240040","Effect_Boss_240040_01");
		Singleton<LevelMgr>.GetInstance().SetDic("Effect_Boss_240040","Effect_Boss_240040_02");
		Singleton<LevelMgr>.GetInstance().SetDic("Effect_Boss_240040","Effect_Boss_240110");
		Singleton<LevelMgr>.GetInstance().SetDic("Effect_Boss_240040","Effect_Boss_240120");
		
		Singleton<LevelMgr>.GetInstance().SetDic("Item_Money","MoneyS");
		Singleton<LevelMgr>.GetInstance().SetDic("Item_Money","MoneyM");
		Singleton<LevelMgr>.GetInstance().SetDic("Item_Money","MoneyL");
		Singleton<LevelMgr>.GetInstance().SetDic("Item_Equit","equit");
		Singleton<LevelMgr>.GetInstance().SetDic("Item_Equit","Item_5400020");
		Singleton<LevelMgr>.GetInstance().SetDic("Item_Equit","Item_5400030");
		Singleton<LevelMgr>.GetInstance().SetDic("Item_Equit","Item_5400040");
		LoadAnim();
		
	}
	/// <summary>
	/// Called by Pool when all pool objects are loaded. It closes the loading UI before moving on
	/// to the start animation state.
	/// </summary>
	public void LoadEnd()
	{
		Singleton<GameUIMgr>.GetInstance().Destroy(UINameID.UI_NAME_LOADING);	
		Singleton<LevelMgr>.GetInstance().mLevelMachine.ChangeState(LevelStartAnimate.instance);
		
	}
	
	public override LevelStateType GetStateType ()
	{
		return LevelStateType.LEVEL_LOAD_OBJECT;
	}
}
