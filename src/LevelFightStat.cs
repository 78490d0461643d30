/*
 * Level state for a normal fight. On entry it starts player and pet fire and may pause the fight
 * for a guide step. On each tick it advances the level clock, ends timed levels and releases the
 * current wave's pending spawns. LEVEL_DEATH and LEVEL_EXIST levels count mCountdown down and
 * refresh the shown time once per whole second; other level types count it up. Running out of time
 * moves the level to LevelKillBoss, with isWin false for LEVEL_DEATH and true for LEVEL_EXIST.
 */
using System.Collections.Generic;
using AppUtility;
using GameEnitity;
using LevelStat;
using Model;
using UnityEngine;
public class LevelFightStat : LevelStatBase
{

	/// <summary>
	/// Lazily created shared instance, held in m_state.
	/// </summary>
	public static LevelFightStat instance
	{
		get{
			return m_state?? (m_state=new LevelFightStat());
		}
	}
	private float  curTime;
	private int perTime;
	/// <summary>
	/// Unlike the endless fight state, firing starts here whatever state the player is in.
	/// </summary>
	public override void Enter ()
	{
		base.Enter ();

		Singleton<EnitityMgr>.GetInstance ().GetPlayer ().PlayerShoot ();
		List<BaseEnitity> plist = Singleton<EnitityMgr>.GetInstance ().GetPetList ();
		for (int i = 0; i < plist.Count; i++) {
			Pet pet = plist[i] as Pet;
			pet.Shoot ();
		}



		curTime = 0;
		perTime = 0;

		Guide guide = Singleton<GameUIMgr> .GetInstance ().GetUI(UINameID.UI_NAME_GUIDE) as Guide;
		// At guide step 4, entering the fight moves the guide on and stops the fight through
		// FightUI's LevelStop.
		if (guide!=null&&Singleton<GameDataCenter>.GetInstance().gUserData.guideStep == 4)
		{
			guide.GoNextGuide();
			guide.SetGuide();
			FightUI ui = Singleton<GameUIMgr> .GetInstance ().GetUI(UINameID.UI_NAME_FIGHT) as FightUI;
			ui.LevelStop();
		}
	}
	
	public override void Execute (float t)

	{
		base.Execute(t);

		curTime += t;
		if (Singleton<LevelMgr>.GetInstance().leveldata.levelType == LevelType.LEVEL_DEATH || Singleton<LevelMgr>.GetInstance().leveldata.levelType == LevelType.LEVEL_EXIST)
		{
			Singleton<LevelMgr>.GetInstance().leveldata.mCountdown -= t;
		}
		else
		{
		    
		   Singleton<LevelMgr>.GetInstance().leveldata.mCountdown += t;
		}
		

		if (Singleton<LevelMgr>.GetInstance().leveldata.levelType == LevelType.LEVEL_DEATH && Singleton<LevelMgr>.GetInstance().leveldata.mCountdown < 0)
		{
			Singleton<LevelMgr>.GetInstance().isWin = false;

			// Execute does not return after this change, so the wave spawning below still runs
			// during this call.
			Singleton<LevelMgr>.GetInstance().mLevelMachine.ChangeState(LevelKillBoss.instance);
		}

		//生存时间到了
		if (Singleton<LevelMgr>.GetInstance().leveldata.levelType == LevelType.LEVEL_EXIST && Singleton<LevelMgr>.GetInstance().leveldata.mCountdown < 0)
		{
			Singleton<LevelMgr>.GetInstance().isWin = true;
			
			Singleton<LevelMgr>.GetInstance().mLevelMachine.ChangeState(LevelKillBoss.instance);
		}
		
		if (Singleton<LevelMgr>.GetInstance().leveldata.levelType == LevelType.LEVEL_DEATH || Singleton<LevelMgr>.GetInstance().leveldata.levelType == LevelType.LEVEL_EXIST)
		{	
			
			// Calls Action once per whole second. For example, when curTime goes from 0.98 to
			// 1.01, (int)curTime becomes 1, which differs from perTime 0, so the time is shown and
			// perTime becomes 1.
			if ((int)curTime != perTime)
			{
				Action();
				perTime = (int)curTime;
			}
		}

	

		if (!Singleton<LevelMgr>.GetInstance().starUpadeNextWave)
		{
			return;
		}

		// Walks backward so that RemoveAt(i) keeps unvisited indices valid. A due entry spawns on
		// the call after its createTime reaches zero or below.
		for (int i = Singleton<LevelMgr>.GetInstance().dicCreateData[Singleton<LevelMgr>.GetInstance().curWaveNum].Count - 1; i >= 0;i-- )
		{
			if (Singleton<LevelMgr>.GetInstance().dicCreateData[Singleton<LevelMgr>.GetInstance().curWaveNum][i].createTime <= 0)
			{
				EnemyDto emdata = Singleton<FileMgr>.GetInstance().GetEnemyData(Singleton<LevelMgr>.GetInstance().dicCreateData[Singleton<LevelMgr>.GetInstance().curWaveNum][i].moudleId);
				ResourceDto resdata = Singleton<FileMgr>.GetInstance().GetResourceData(emdata.resId);
				// The boss entry is removed without creating an enemy and sends the level to
				// LevelStopForAnimate. Unlike the endless fight state, no alarm animation is
				// started here.
				if (Singleton<LevelMgr>.GetInstance().dicCreateData[Singleton<LevelMgr>.GetInstance().curWaveNum][i].type == EnemyType.ENEMY_BOSS)
				{
					ResourceDto alarmRes = Singleton<FileMgr>.GetInstance().GetResourceData(250030);
					GameObject alarm = Singleton<Pool>.GetInstance().GetPoolObject(alarmRes.name);
					alarm.transform.parent = GameUICommon.UI_LAYER_4000;
					alarm.transform.localPosition = new Vector3(480,320,0);
					alarm.transform.localScale = Vector3.one;
					Singleton<GlobolFun>.GetInstance().SetSound("Oops");


					/////警报
					Singleton<LevelMgr>.GetInstance().mLevelMachine.ChangeState(LevelStopForAnimate.instance);
				}
				else
				{
					EnemyEnitityData data = new EnemyEnitityData();
					data.m_MoudleId = Singleton<LevelMgr>.GetInstance().dicCreateData[Singleton<LevelMgr>.GetInstance().curWaveNum][i].moudleId;
					
					data.m_position = Singleton<LevelMgr>.GetInstance().dicCreateData[Singleton<LevelMgr>.GetInstance().curWaveNum][i].pos ;
					
					data.modelName = resdata.name;
					
					data.m_enemyType = Singleton<LevelMgr>.GetInstance().dicCreateData[Singleton<LevelMgr>.GetInstance().curWaveNum][i].type;
					data.m_animId = Singleton<LevelMgr>.GetInstance().dicCreateData[Singleton<LevelMgr>.GetInstance().curWaveNum][i].animId;
					Singleton<EnitityMgr>.GetInstance().CreateEnitity(EnitityType.ENITITY_ENEMY,data);
				}
				Singleton<LevelMgr>.GetInstance().dicCreateData[Singleton<LevelMgr>.GetInstance().curWaveNum].RemoveAt(i);
			}
			else
			{
				Singleton<LevelMgr>.GetInstance().dicCreateData[Singleton<LevelMgr>.GetInstance().curWaveNum][i].createTime -= t;
			}
			
		}


		// When the wave's list is empty, these flags mark the wave as fully spawned and stop
		// further spawning until starUpadeNextWave is set again.
		if (Singleton<LevelMgr>.GetInstance().dicCreateData[Singleton<LevelMgr>.GetInstance().curWaveNum].Count == 0)
		{
			Singleton<LevelMgr>.GetInstance().thisWaveAllEnitity = true;
			Singleton<LevelMgr>.GetInstance().starUpadeNextWave = false;
		}
	}

	public override void Action ()
	{
		base.Action ();
		Singleton<GlobolFun>.GetInstance().SetTime(Singleton<LevelMgr>.GetInstance().leveldata.mCountdown);
	}

	public override LevelStateType GetStateType ()
	{
		return LevelStateType.LEVEL_SIMPLE_FIGHT;
	}
	private static LevelFightStat m_state;
}
