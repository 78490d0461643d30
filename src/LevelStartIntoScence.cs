/*
 * Spawns the battle's actors when the level enters its intro state, then waits before moving on.
 * Enter resets the timer and sets the background scroll speed. Then, by
 * LevelMgr.leveldata.levelType, it creates the player with stats scaled by fight power plus every
 * fighting pet; the two boss types first speed the scroll up and create the boss recorded by
 * LevelNormalLoad. Execute counts time to show the ReadyGo effect, and changes to
 * LevelReadyAnimate when a spawning case ran, a player exists and LevelMgr.loadStarAnim is set.
 */
using UnityEngine;
using System.Collections.Generic;
using LevelStat;
using AppUtility;
using GameEnitity;
using Model;

public class LevelStartIntoScence : LevelStatBase
{
	private static LevelStartIntoScence m_state = null;
	/// <summary>
	/// Set only by the four handled level types; any other type leaves it false, so Execute never
	/// leaves this state.
	/// </summary>
	private bool canUpdate = false;
	/// <summary>
	/// Seconds accumulated from Execute's t, reset to 0 on each Enter.
	/// </summary>
	private float time = 0;
	
	/// <summary>
	/// Single lazily created instance reused on every entry, so its fields carry over between
	/// entries until Enter resets them.
	/// </summary>
	public static LevelStartIntoScence instance
	{
		get {
			if (m_state == null)
			{
				m_state = new LevelStartIntoScence();
			}
			return m_state;
		}
		
	}
	public override void Enter()
	{
		canUpdate = false;
		time = 0;
		base.Enter();
		Singleton<GlobolFun>.GetInstance().SetScencBgSpeed(3);
		// LEVEL_DEATH and LEVEL_NORMAL run identical player and pet setup; LEVEL_EXIST and
		// LEVEL_RUN put the same boss setup in front of it.
		switch(Singleton<LevelMgr>.GetInstance().leveldata.levelType)
		{
		case LevelType.LEVEL_DEATH:
			#region  死亡竞赛
			canUpdate = true;
			PlayerEnitityData playerEnitytydata = new PlayerEnitityData();
			PlayerData playerData = new PlayerData();
			// If no entry matches curPlayerMoudleId, playerData stays a fresh PlayerData and its
			// default level is used for the lookup key.
			for (int i=0;i<Singleton<GameDataCenter>.GetInstance().gUserData.playerList.Count;i++ )
			{
				// There is no break on a match, so if two entries share the module id the last one
				// wins.
				if (Singleton<GameDataCenter>.GetInstance().gUserData.playerList[i].moudleID == Singleton<GameDataCenter>.GetInstance().gUserData.curPlayerMoudleId)
				{
					playerData = Singleton<GameDataCenter>.GetInstance().gUserData.playerList[i];
				}
			}
			
			// Level rows are keyed as module id*100+level, so module 12 at level 5 reads row 1205.
			PlayerLVDto playerLvDto = Singleton<FileMgr>.GetInstance().GetPlayerLvDtoData(
				Singleton<GameDataCenter>.GetInstance().gUserData.curPlayerMoudleId*100+playerData.level);
			
			
			playerEnitytydata.m_blood = playerLvDto.life;
			playerEnitytydata.m_attack = playerLvDto.attack;
			// mCrazyTime starts at 0 for the new player entity in every level type.
			playerEnitytydata.mCrazyTime = 0;
			
			LevelDto  leveldata = Singleton<FileMgr>.GetInstance().GetLevelDtoData(Singleton<LevelMgr>.GetInstance().leveldata.id);
			
			// The difference between the user's fight number and the level's fightNum drives the
			// stat scaling below.
			int fightnu = Singleton<GameDataCenter>.GetInstance().gfinghtNum - leveldata.fightNum;		
			// Within ±1999, scaling goes in steps of full 100 points; outside that range, flat
			// factors of 3 or 0.3 apply.
			if (fightnu > -2000 && fightnu < 2000)
			{
				if(fightnu>0)
				{
					// Integer division drops the remainder. A lead of 350 gives 3 steps and scale
					// 1.6, while any lead under 100 leaves stats unchanged.
					int steps = fightnu / 100;
					float scale = 1 + steps * 0.2f;
					playerEnitytydata.m_blood *= scale;
					playerEnitytydata.m_attack *= scale;
				}
				else
				{
					// Also reached at exactly 0, where steps is 0 and scale 1. A deficit of 250
					// gives 2 steps and scale 1/(1+1) = 0.5.
					int steps = -fightnu / 100;
					float scale = 1/(1 + steps * 0.5f);
					playerEnitytydata.m_blood *= scale;
					playerEnitytydata.m_attack *= scale;
				}
			}
			else if(fightnu>0)
			{
				// At +2000 or more this level type gives 3x, as the other types below do.
				playerEnitytydata.m_blood *= 3f;
				playerEnitytydata.m_attack *= 3f;
			}
			else
			{
				// At -2000 or below, life and attack are cut to 30%.
				playerEnitytydata.m_blood *= 0.3f;
				playerEnitytydata.m_attack *= 0.3f;
			}
			
			// The player entity is created with these scaled stats. Then only pets with isFight
			// set are spawned, each with its module id, level and slot position.
			Singleton<EnitityMgr>.GetInstance().CreateEnitity(EnitityType.ENITITY_PLAYER, playerEnitytydata);
			List<PetData> pets1 = Singleton<GameDataCenter>.GetInstance().gUserData.petList;
			for (int i=0;i<pets1.Count;i++ )
			{
				if (pets1[i].isFight)
				{
					PetEnitityData data = new PetEnitityData();
					data.m_MoudleId = pets1[i].moudleID;
					data.level        = pets1[i].level;
					data.posIndex     = pets1[i].pos;
					Singleton<EnitityMgr>.GetInstance().CreateEnitity(EnitityType.ENITITY_PET,data);
				}
			}
			break ;
			#endregion
		case LevelType.LEVEL_NORMAL:
			#region 普通关卡
			canUpdate = true;
			PlayerEnitityData playerEnitytydata2 = new PlayerEnitityData();
			PlayerData playerData2 = new PlayerData();
			for (int i=0;i<Singleton<GameDataCenter>.GetInstance().gUserData.playerList.Count;i++ )
			{
				if (Singleton<GameDataCenter>.GetInstance().gUserData.playerList[i].moudleID == Singleton<GameDataCenter>.GetInstance().gUserData.curPlayerMoudleId)
				{
					playerData2 = Singleton<GameDataCenter>.GetInstance().gUserData.playerList[i];
				}
			}
			
			PlayerLVDto playerLvDto2 = Singleton<FileMgr>.GetInstance().GetPlayerLvDtoData(
				Singleton<GameDataCenter>.GetInstance().gUserData.curPlayerMoudleId*100+playerData2.level);
			
			
			playerEnitytydata2.m_blood = playerLvDto2.life;
			playerEnitytydata2.m_attack = playerLvDto2.attack;
			playerEnitytydata2.mCrazyTime = 0;
			
			LevelDto  leveldata2 = Singleton<FileMgr>.GetInstance().GetLevelDtoData(Singleton<LevelMgr>.GetInstance().leveldata.id);
			
			int fightnu2 = Singleton<GameDataCenter>.GetInstance().gfinghtNum - leveldata2.fightNum;		
			if (fightnu2 > -2000 && fightnu2 < 2000)
			{
				if(fightnu2>0)
				{
					int steps = fightnu2 / 100;
					float scale = 1 + steps * 0.2f;
					playerEnitytydata2.m_blood *= scale;
					playerEnitytydata2.m_attack *= scale;
				}
				else
				{
					int steps = -fightnu2 / 100;
					float scale = 1/(1 + steps * 0.5f);
					playerEnitytydata2.m_blood *= scale;
					playerEnitytydata2.m_attack *= scale;
				}
			}
			else if(fightnu2>0)
			{
				playerEnitytydata2.m_blood *= 3f;
				playerEnitytydata2.m_attack *= 3f;
			}
			else
			{
				playerEnitytydata2.m_blood *= 0.3f;
				playerEnitytydata2.m_attack *= 0.3f;
			}
			
			Singleton<EnitityMgr>.GetInstance().CreateEnitity(EnitityType.ENITITY_PLAYER, playerEnitytydata2);
			List<PetData> pets2 = Singleton<GameDataCenter>.GetInstance().gUserData.petList;
			for (int i=0;i<pets2.Count;i++ )
			{
				if (pets2[i].isFight)
				{
					PetEnitityData data = new PetEnitityData();
					data.m_MoudleId = pets2[i].moudleID;
					data.level        = pets2[i].level;
					data.posIndex     = pets2[i].pos;
					Singleton<EnitityMgr>.GetInstance().CreateEnitity(EnitityType.ENITITY_PET,data);
				}
			}
			break ;
			#endregion
		case LevelType.LEVEL_EXIST:
			#region 保护boss战
			// Overrides the speed of 3 set at the top of Enter for this boss mode.
			Singleton<GlobolFun>.GetInstance().SetScencBgSpeed(10);
			
			ResourceDto bossDto1;
			// Index 0 of bossWaveEnemys must exist; LevelNormalLoad fills it from wave entries of
			// type ENEMY_BOSS. Only that first boss is spawned here.
			EnemyDto bossEnemyDto1 = Singleton<FileMgr>.GetInstance().GetEnemyData(
				Singleton<LevelMgr>.GetInstance().bossWaveEnemys[0].moudleId);
			
			bossDto1 = Singleton<FileMgr>.GetInstance().GetResourceData(bossEnemyDto1.resId);
			BossEnitityData bossData1 = new BossEnitityData();
			bossData1.m_MoudleId = Singleton<LevelMgr>.GetInstance().bossWaveEnemys[0].moudleId;
			bossData1.m_position = Singleton<LevelMgr>.GetInstance().bossWaveEnemys[0].pos;
			// The boss model name comes from the resource named by the enemy record's resId.
			bossData1.modelName = bossDto1.name;
			bossData1.m_animId = Singleton<LevelMgr>.GetInstance().bossWaveEnemys[0].animId;
			Singleton<EnitityMgr>.GetInstance().CreateEnitity(
				EnitityType.ENITITY_BOSS, bossData1);
			Singleton<LevelMgr>.GetInstance().isShowBoss = true;
			canUpdate = true;
			PlayerEnitityData playerEnitytydata1 = new PlayerEnitityData();
			PlayerData playerData1 = new PlayerData();
			for (int i=0;i<Singleton<GameDataCenter>.GetInstance().gUserData.playerList.Count;i++ )
			{
				if (Singleton<GameDataCenter>.GetInstance().gUserData.playerList[i].moudleID == Singleton<GameDataCenter>.GetInstance().gUserData.curPlayerMoudleId)
				{
					playerData1 = Singleton<GameDataCenter>.GetInstance().gUserData.playerList[i];
				}
			}
			
			PlayerLVDto playerLvDto1 = Singleton<FileMgr>.GetInstance().GetPlayerLvDtoData(
				Singleton<GameDataCenter>.GetInstance().gUserData.curPlayerMoudleId*100+playerData1.level);
			
			
			playerEnitytydata1.m_blood = playerLvDto1.life;
			playerEnitytydata1.m_attack = playerLvDto1.attack;
			playerEnitytydata1.mCrazyTime = 0;
			
			LevelDto  leveldata1 = Singleton<FileMgr>.GetInstance().GetLevelDtoData(Singleton<LevelMgr>.GetInstance().leveldata.id);
			
			int fightnu1 = Singleton<GameDataCenter>.GetInstance().gfinghtNum - leveldata1.fightNum;		
			if (fightnu1 > -2000 && fightnu1 < 2000)
			{
				if(fightnu1>0)
				{
					int steps = fightnu1 / 100;
					float scale = 1 + steps * 0.2f;
					playerEnitytydata1.m_blood *= scale;
					playerEnitytydata1.m_attack *= scale;
				}
				else
				{
					int steps = -fightnu1 / 100;
					float scale = 1/(1 + steps * 0.5f);
					playerEnitytydata1.m_blood *= scale;
					playerEnitytydata1.m_attack *= scale;
				}
			}
			else if(fightnu1>0)
			{
				playerEnitytydata1.m_blood *= 3f;
				playerEnitytydata1.m_attack *= 3f;
			}
			else
			{
				playerEnitytydata1.m_blood *= 0.3f;
				playerEnitytydata1.m_attack *= 0.3f;
			}
			
			Singleton<EnitityMgr>.GetInstance().CreateEnitity(EnitityType.ENITITY_PLAYER, playerEnitytydata1);
			List<PetData> pets = Singleton<GameDataCenter>.GetInstance().gUserData.petList;
			for (int i=0;i<pets.Count;i++ )
			{
				if (pets[i].isFight)
				{
					PetEnitityData data = new PetEnitityData();
					data.m_MoudleId = pets[i].moudleID;
					data.level        = pets[i].level;
					data.posIndex     = pets[i].pos;
					Singleton<EnitityMgr>.GetInstance().CreateEnitity(EnitityType.ENITITY_PET,data);
				}
			}
			break ;
			#endregion
		// Same setup as LEVEL_EXIST: the boss from bossWaveEnemys[0], then the player and the
		// fighting pets.
		case LevelType.LEVEL_RUN:
			#region BOSS战斗
			Singleton<GlobolFun>.GetInstance().SetScencBgSpeed(10);
			
			ResourceDto bossDto;
			EnemyDto bossEnemyDto = Singleton<FileMgr>.GetInstance().GetEnemyData(
				Singleton<LevelMgr>.GetInstance().bossWaveEnemys[0].moudleId);
			
			bossDto = Singleton<FileMgr>.GetInstance().GetResourceData(bossEnemyDto.resId);
			BossEnitityData bossData = new BossEnitityData();
			bossData.m_MoudleId = Singleton<LevelMgr>.GetInstance().bossWaveEnemys[0].moudleId;
			bossData.m_position = Singleton<LevelMgr>.GetInstance().bossWaveEnemys[0].pos;
			bossData.modelName = bossDto.name;
			bossData.m_animId = Singleton<LevelMgr>.GetInstance().bossWaveEnemys[0].animId;
			Singleton<EnitityMgr>.GetInstance().CreateEnitity(
				EnitityType.ENITITY_BOSS, bossData);
			Singleton<LevelMgr>.GetInstance().isShowBoss = true;
			canUpdate = true;
			PlayerEnitityData playerEnitytydata0 = new PlayerEnitityData();
			PlayerData playerData0 = new PlayerData();
			for (int i=0;i<Singleton<GameDataCenter>.GetInstance().gUserData.playerList.Count;i++ )
			{
				if (Singleton<GameDataCenter>.GetInstance().gUserData.playerList[i].moudleID == Singleton<GameDataCenter>.GetInstance().gUserData.curPlayerMoudleId)
				{
					playerData0 = Singleton<GameDataCenter>.GetInstance().gUserData.playerList[i];
				}
			}
			
			PlayerLVDto playerLvDto0 = Singleton<FileMgr>.GetInstance().GetPlayerLvDtoData(
				Singleton<GameDataCenter>.GetInstance().gUserData.curPlayerMoudleId*100+playerData0.level);
			
			
			playerEnitytydata0.m_blood = playerLvDto0.life;
			playerEnitytydata0.m_attack = playerLvDto0.attack;
			playerEnitytydata0.mCrazyTime = 0;
			
			LevelDto  leveldata0 = Singleton<FileMgr>.GetInstance().GetLevelDtoData(Singleton<LevelMgr>.GetInstance().leveldata.id);
			
			int fightnu0 = Singleton<GameDataCenter>.GetInstance().gfinghtNum - leveldata0.fightNum;		
			if (fightnu0 > -2000 && fightnu0 < 2000)
			{
				if(fightnu0>0)
				{
					int steps = fightnu0 / 100;
					float scale = 1 + steps * 0.2f;
					playerEnitytydata0.m_blood *= scale;
					playerEnitytydata0.m_attack *= scale;
				}
				else
				{
					int steps = -fightnu0 / 100;
					float scale = 1/(1 + steps * 0.5f);
					playerEnitytydata0.m_blood *= scale;
					playerEnitytydata0.m_attack *= scale;
				}
			}
			else if(fightnu0>0)
			{
				playerEnitytydata0.m_blood *= 3f;
				playerEnitytydata0.m_attack *= 3f;
			}
			else
			{
				playerEnitytydata0.m_blood *= 0.3f;
				playerEnitytydata0.m_attack *= 0.3f;
			}
			
			Singleton<EnitityMgr>.GetInstance().CreateEnitity(EnitityType.ENITITY_PLAYER, playerEnitytydata0);
			List<PetData> pets0 = Singleton<GameDataCenter>.GetInstance().gUserData.petList;
			for (int i=0;i<pets0.Count;i++ )
			{
				if (pets0[i].isFight)
				{
					PetEnitityData data = new PetEnitityData();
					data.m_MoudleId = pets0[i].moudleID;
					data.level        = pets0[i].level;
					data.posIndex     = pets0[i].pos;
					Singleton<EnitityMgr>.GetInstance().CreateEnitity(EnitityType.ENITITY_PET,data);
				}
			}
			break ;
			#endregion
		}
	}
	
	/// <summary>
	/// The ReadyGo timer and the exit check run independently, so the state may change before the
	/// effect appears.
	/// </summary>
	public override void Execute(float t)
	{
		// Fires on the first tick after time exceeds 4. With t = 0.5 per tick, time reaches 4.5
		// before the tenth tick, which shows the effect.
		if (time > 4)
		{
			// Jumping to -100 means another 104 seconds of ticks would be needed before this fires
			// again.
			time = - 100;
			// Effect_ReadyGo is one of the fixed names LevelNormalLoad registers for pooling.
			GameObject ob = Singleton<Pool>.GetInstance().GetPoolObject("Effect_ReadyGo");
			ob.transform.position = new Vector3(480,320,0);
		}
		else
		{
			time += t;
		}
		// loadStarAnim is read from LevelMgr and is not set in this code; the move on needs it, a
		// live player and canUpdate all at once.
		if (canUpdate && Singleton<EnitityMgr>.GetInstance().GetPlayer()!= null && Singleton<LevelMgr>.GetInstance().loadStarAnim)
		{
			Singleton<LevelMgr>.GetInstance().mLevelMachine.ChangeState(LevelReadyAnimate.instance);
		}
	}
	
}
