/*
 * Drives the level-loading step of the level state machine. Enter requests the scene's background
 * bundle, and LoadSceneCallBack places it under UI layer 0 and starts LoadPoolObject.
 * LoadPoolObject walks the level's waves, the user's pets and the current player, registering
 * every needed resource with LevelMgr through SetDic and building per-wave enemy spawn lists.
 * LoadAnim then requests each animator controller gathered on the way, and LoadAnimCallback stores
 * them; once all have arrived it hands LevelMgr.pooldata to the Pool with LoadEnd as callback. All
 * results are kept on the LevelMgr singleton, so these steps depend on running in this order.
 */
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
	/// <summary>
	/// Backing field for the lazily created single instance that the level machine receives on
	/// every ChangeState into this state.
	/// </summary>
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
	/// <summary>
	/// Looks up the resource record for the level's sceneId and asks BundleMgr to load it as UI.
	/// The rest of the loading chain continues only when BundleMgr invokes LoadSceneCallBack.
	/// </summary>
	public override void Enter()
	{
		base.Enter();
		ResourceDto dto = Singleton<FileMgr>.GetInstance().GetResourceData(Singleton<LevelMgr>.GetInstance().leveldata.sceneId);
		LoadUIData loadData = new LoadUIData();
		loadData.packName = dto.packName;
		loadData.name = dto.name;
		loadData.LoadUICallBack = LoadSceneCallBack;
		BundleMgr.Instance.LoadUI(loadData) ;
	}

	public void LoadSceneCallBack(LoadUIData data)
	{
		// The cast throws if data.ob holds anything other than a GameObject.
		GameObject ob = (GameObject)data.ob;
		// NGUITools.AddChild instantiates a copy under UI layer 0; LevelMgr keeps the copy's
		// transform, not the loaded asset.
		GameObject newOb = NGUITools.AddChild(GameUICommon.UI_LAYER_0.gameObject,ob);
		Singleton<LevelMgr>.GetInstance().m_SceneTrans = newOb.transform;
		// The `as` cast yields null when the loading screen is gone or is not a LoadingUI, so each
		// progress update is then skipped.
		LoadingUI ui =Singleton<GameUIMgr>.GetInstance().GetUI(UINameID.UI_NAME_LOADING)as LoadingUI; 
		
		if (ui != null)
		{
			ui.SetLoadingString("加载战斗背景");
			ui.SetLoadingVaule(0.10f);
		}
		// Starts the resource scan only after the scene object exists; the scan ends by calling
		// LoadAnim.
		LoadPoolObject();
	}
	/// <summary>
	/// Issues one LoadOtherObject request per entry of m_preLoadAnimName, whose key is the asset
	/// name and value the pack name, as LoadPoolObject fills it. Each request is typed as
	/// RuntimeAnimatorController, and each completion arrives in LoadAnimCallback.
	/// </summary>
	public void LoadAnim()
	{
		foreach(string key in Singleton<LevelMgr>.GetInstance().m_preLoadAnimName.Keys)
		{
			LoaderOhterData loadData = new LoaderOhterData();
			loadData.loaderCallback = LoadAnimCallback;
			loadData.type = typeof(RuntimeAnimatorController);
			loadData.packName = Singleton<LevelMgr>.GetInstance().m_preLoadAnimName[key];
			loadData.name = key;
			BundleMgr.Instance.LoadOtherObject(loadData) ;
		}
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
	/// Runs once per loaded controller, or once with null when none were requested. It stores each
	/// controller under its asset name and moves on to pooling only when the stored count reaches
	/// the requested count. Example: with three names requested and an empty result list, the first
	/// two calls only store, and the third starts Pool.LoadPoolObject.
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
			// LoadEnd is passed as the completion callback for pool loading.
			Singleton<Pool>.GetInstance().LoadPoolObject(Singleton<LevelMgr>.GetInstance().pooldata,LoadEnd);
		}
	}
	/// <summary>
	/// Gathers spawn schedules and every battle resource in four passes: enemy waves, pets, the
	/// player's bullet sets and skill, then fixed effects and item drops. Each resource is
	/// registered by pack and asset name through SetDic.
	/// </summary>
	public void LoadPoolObject()
	{
		LevelData leveldata = Singleton<LevelMgr>.GetInstance().leveldata;
		
		for (int i=0;i<leveldata.waveList.Count;i++)
		{
			for (int j=0;j<leveldata.waveList[i].enemyList.Count;j++)
			{
				
				WaveEnemyDto waveEnemy = leveldata.waveList[i].enemyList[j];
				// Entries with moudleId 0 get no spawn data and no enemy resources, but their
				// animId below is still collected.
				if (waveEnemy.moudleId != 0)
				{
					List<EnemyCreateData> createList = new List<EnemyCreateData>();
					createList.Clear() ;
					EnemyDto enemydto = Singleton<FileMgr>.GetInstance().GetEnemyData(waveEnemy.moudleId);
					ResourceDto dto = Singleton<FileMgr>.GetInstance().GetResourceData(enemydto.resId);
					Singleton<LevelMgr>.GetInstance().SetDic(dto.packName,dto.name);
					for (int k =0;k < waveEnemy.count;k++)
					{
						EnemyCreateData data = new EnemyCreateData();
						// Ids combine the entry index and the copy index: entry 2, copy 3 gives
						// 203. The wave index is not part of the id, so ids repeat across waves.
						data.id              = j * 100 + k;
						// Spawns are staggered. With offerTime 2 and deltaTime 0.5, copy 0 spawns
						// at 2, copy 1 at 2.5 and copy 3 at 3.5.
						data.createTime      = (waveEnemy.offerTime +waveEnemy.deltaTime * k);
						data.moudleId        = waveEnemy.moudleId;                                        
						data.pos             = new Vector3(waveEnemy.positionX,waveEnemy.positionY,0);    
						data.type            = (EnemyType)waveEnemy.enemyType;                       
						data.animId          = waveEnemy.animId;
						createList.Add(data);
						// Boss records are also kept in bossWaveEnemys; LevelStartIntoScence reads
						// its first element for the boss level types.
						if (data.type == EnemyType.ENEMY_BOSS)
						{
							Singleton<LevelMgr>.GetInstance().bossWaveEnemys.Add(data);
						}
					}
					List<EnemyCreateData> waveCreateList;
					// dicCreateData is keyed by wave index. The first enemy entry of a wave stores
					// its list as-is, and later entries of the same wave append to that list.
					if (Singleton<LevelMgr>.GetInstance().dicCreateData.TryGetValue(i,out waveCreateList))
					{
						foreach(EnemyCreateData createData in createList)
						{
							waveCreateList.Add(createData);
						}
					}
					else
					{
						Singleton<LevelMgr>.GetInstance().dicCreateData.Add(i,createList);
					}
					
					#region 敌人模板数据资源
					// Beyond its model, each enemy needs its death effect, every emitter it uses,
					// and each bullet's model, effect, optional second model and optional skill
					// assets.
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
							// A zero resId2 or skillResId means none; resId and effectId are
							// looked up without a zero check.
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
				// Animator ids are gathered by asset name for LoadAnim. The ContainsKey check
				// skips names already queued, so each controller is requested once.
				if (waveEnemy.animId != 0)
				{
					ResourceDto dto = Singleton<FileMgr>.GetInstance().GetResourceData(waveEnemy.animId);
					if (!Singleton<LevelMgr>.GetInstance().m_preLoadAnimName.ContainsKey(dto.name))
					{
						Singleton<LevelMgr>.GetInstance().m_preLoadAnimName.Add(dto.name,dto.packName); 
					}
				}
			}
		}
		
		// Resources are registered for every pet in petList, whether or not it is set to fight.
		List<PetData> pets = Singleton<GameDataCenter>.GetInstance().gUserData.petList;
		for (int i=0;i<pets.Count;i++ )
		{
			PetDto petDto = Singleton<FileMgr>.GetInstance().GetPetData(pets[i].moudleID);
			ResourceDto resData;
			for (int k=0;k<petDto.bulletList.Count;k++ )		
			{
				resData = Singleton<FileMgr>.GetInstance().GetResourceData(petDto.bulletList[k].emitterId);
				Singleton<LevelMgr>.GetInstance().SetDic(resData.packName,resData.name);
				List<int> bulletids = petDto.bulletList[k].bulletIds;
				for (int s = 0 , l= bulletids.Count;s < l;s++)
				{
					BulletDto bulletData = Singleton<FileMgr>.GetInstance().GetBulletData(bulletids[s]);
					resData = Singleton<FileMgr>.GetInstance().GetResourceData(bulletData.resId);
					Singleton<LevelMgr>.GetInstance().SetDic(resData.packName,resData.name);
				}
				
			}
			#region 技能模板数据资源
			
			// Pet level rows are keyed as moudleID*100+level, so module 31 at level 4 reads row
			// 3104.
			PetLevelDto petLevelData = Singleton<FileMgr>.GetInstance().GetPetLevelData(pets[i].moudleID * 100 + pets[i].level);
			SkillDto petSkillData = Singleton<FileMgr>.GetInstance().GetSkillData(petLevelData.skillID);
			
			// Each of the five skill asset ids is optional; zero skips it.
			if (petSkillData.startResId != 0)
			{
				resData = Singleton<FileMgr>.GetInstance().GetResourceData(petSkillData.startResId);
				Singleton<LevelMgr>.GetInstance().SetDic(resData.packName,resData.name);
			}
			
			if (petSkillData.rangeResId != 0)
			{
				resData = Singleton<FileMgr>.GetInstance().GetResourceData(petSkillData.rangeResId);
				Singleton<LevelMgr>.GetInstance().SetDic(resData.packName,resData.name);
			}
			
			if (petSkillData.processResId != 0)
			{
				resData = Singleton<FileMgr>.GetInstance().GetResourceData(petSkillData.processResId);
				Singleton<LevelMgr>.GetInstance().SetDic(resData.packName,resData.name);
			}
			
			if (petSkillData.hitResId != 0)
			{
				resData = Singleton<FileMgr>.GetInstance().GetResourceData(petSkillData.hitResId);
				Singleton<LevelMgr>.GetInstance().SetDic(resData.packName,resData.name);
			}
			
			if (petSkillData.buffResId != 0)
			{
				resData = Singleton<FileMgr>.GetInstance().GetResourceData(petSkillData.buffResId);
				Singleton<LevelMgr>.GetInstance().SetDic(resData.packName,resData.name);
			}
			#endregion
		}
		
		PlayerLVDto playerLvData = Singleton<GameDataCenter>.GetInstance().gUserData.GetcurPlayerLvCsvData();
		
		// bulletdic is read at indexes 0 to 3, so it must hold at least four bullet lists.
		for (int i=0;i<4;i++ )
		{
			for (int k=0;k<playerLvData.bulletdic[i].Count;k++ )		
			{
				ResourceDto resData = Singleton<FileMgr>.GetInstance().GetResourceData(playerLvData.bulletdic[i][k].emitterId);
				Singleton<LevelMgr>.GetInstance().SetDic(resData.packName,resData.name);
				List<int> bulletids = playerLvData.bulletdic[i][k].bulletIds;
				for (int s = 0 , l= bulletids.Count;s < l;s++)
				{
					BulletDto bulletData = Singleton<FileMgr>.GetInstance().GetBulletData(bulletids[s]);
					resData = Singleton<FileMgr>.GetInstance().GetResourceData(bulletData.resId);
					Singleton<LevelMgr>.GetInstance().SetDic(resData.packName,resData.name);
				}
				
			}
		}
		#region 技能模板数据资源
		
		SkillDto playerSkillData = Singleton<FileMgr>.GetInstance().GetSkillData(playerLvData.skillId);
		ResourceDto skillResData; 
		if (playerSkillData.startResId != 0)
		{
			skillResData = Singleton<FileMgr>.GetInstance().GetResourceData(playerSkillData.startResId);
			Singleton<LevelMgr>.GetInstance().SetDic(skillResData.packName,skillResData.name);
		}
		
		if (playerSkillData.rangeResId != 0)
		{
			skillResData = Singleton<FileMgr>.GetInstance().GetResourceData(playerSkillData.rangeResId);
			Singleton<LevelMgr>.GetInstance().SetDic(skillResData.packName,skillResData.name);
		}
		
		if (playerSkillData.processResId != 0)
		{
			skillResData = Singleton<FileMgr>.GetInstance().GetResourceData(playerSkillData.processResId);
			Singleton<LevelMgr>.GetInstance().SetDic(skillResData.packName,skillResData.name);
		}
		
		if (playerSkillData.hitResId != 0)
		{
			skillResData = Singleton<FileMgr>.GetInstance().GetResourceData(playerSkillData.hitResId);
			Singleton<LevelMgr>.GetInstance().SetDic(skillResData.packName,skillResData.name);
		}
		
		if (playerSkillData.buffResId != 0)
		{
			skillResData = Singleton<FileMgr>.GetInstance().GetResourceData(playerSkillData.buffResId);
			Singleton<LevelMgr>.GetInstance().SetDic(skillResData.packName,skillResData.name);
		}
		#endregion
	
		// rampageId has no zero check, so the player record must name a resource.
		PlayerDto playerDto = Singleton<FileMgr>.GetInstance().GetPlayerDtoData(Singleton<GameDataCenter>.GetInstance().gUserData.curPlayerMoudleId);
		ResourceDto rampageRes = Singleton<FileMgr>.GetInstance().GetResourceData(playerDto.rampageId);
		Singleton<LevelMgr>.GetInstance().SetDic(rampageRes.packName,rampageRes.name);
		// Fixed effect and pickup assets are registered by pack and name. Effect_ReadyGo is the
		// one LevelStartIntoScence takes from the pool.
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
		// LoadAnim must follow the wave scan, since the scan is what fills m_preLoadAnimName.
		LoadAnim();
		
	}
	/// <summary>
	/// Closes the loading screen and advances the level machine to LevelStartAnimate.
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
