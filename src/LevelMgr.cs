/*
 * Singleton that runs a normal level or an infinite-mode run. It stores the level data, ticks a
 * LevelStateMachine each frame, builds wave spawn schedules and spawns enemies when their timers
 * run out. LoadScene sets the level id and type, then a LoadSceneCallBack overload stores the data
 * and puts the state machine into the matching load state. SetDic collects resources to pool in
 * pooldata, and animator names go into m_preLoadAnimName. SimLoadAnim loads the animators, then
 * the pool objects are loaded and SimLoadObjcet switches Simulate on. ClearScence resets the
 * per-run state, and ShowResult and AgainClick show and dismiss the result panel.
 */
using UnityEngine;
using System.Collections.Generic;
using GameEnitity;
using GameEvent;
using Model;
using TelsaRen;

public class LevelMgr : AppUtility.Singleton<LevelMgr>, GameEvent.IEvent
{
    public enum LevelStage
    {
        LEVEL_LOAD_OBJECT = 0,
        LEVEL_STAR_ANIMATION ,
        LEVEL_READY_DETAIL,
        LEVEL_READY_ANIMATION,
        LEVEL_SIMPLE_FIGHT,
        LEVEL_BOSS_ANIMATION,
        LEVEL_BOSS_FIGHT,
        LEVEL_BOSS_UPGRADE,
        LEVEL_END_ANIMATE,
        LEVEL_END_RESULT
    }

    private LevelType m_curLevelType;//当前关卡类型
    private int m_curLevel;//当前关卡

    /// <summary>
    /// Set by the matching LoadSceneCallBack overload. Update needs at least one of the two to be
    /// non-null.
    /// </summary>
    private LevelData m_levelData;
    private InfinityData m_infinityData;

    private LevelStateMachine m_LevelMachine;

    private LevelStage curLevelStage;

    public Transform m_SceneTrans;

    private Transform m_ObjectTran;

    //----------------------
    //场景数据

   
    public bool isWin = false;//是否胜利

    public int rebirthTimes = 0;//无限模式复活次数

    private int m_curWaveNum = 0;//当前怪物波数

    public List<string> m_infinityItemIds;//道具ID
    public int m_infinityLotteryRate;//道具抽奖概率

    //boss----
    public int BossId = 0;
    /// <summary>
    /// Number of waves in the current wave list. In infinite mode SetWaveList sets it again after
    /// inserting boss waves.
    /// </summary>
    public int maxWaveCount = 0;
    /// <summary>
    /// LoadNextWave sets this to true and thisWaveAllEnitity to false whenever it advances a wave
    /// or restarts the infinite loop. Init sets both to false.
    /// </summary>
    public bool starUpadeNextWave = false;
    public bool thisWaveAllEnitity = false;
    public bool isShowBoss = false;
    public int bossIndex = 0;
    public int bossNum = 0;
    /// <summary>
    /// Counts restarts of the infinite wave list. LoadNextWave increments it, and Init and
    /// ClearScence zero it.
    /// </summary>
    public int infinityLoopcount = 0;

   
    /// <summary>
    /// Gates Update: while this is false, the level state machine is not ticked.
    /// </summary>
    private bool m_canUpgrade = false;

    
    /// <summary>
    /// Loaded animator controllers keyed by resource name. Their count is compared with
    /// m_preLoadAnimName to tell when every queued animator has arrived.
    /// </summary>
    private Dictionary<string, RuntimeAnimatorController> m_animatorResList;


    //开局动画
    public Dictionary<string,string> m_preLoadAnimName;
    public bool loadStarAnim = false;

    /// <summary>
    /// Spawn schedule for the simulated wave. CreateSimulate fills it, and Simulate counts each
    /// entry down and removes it once spawned.
    /// </summary>
    private List<EnemyCreateData> m_createList;


    public LevelType curLevelType
    {
        get { return m_curLevelType; }
        set { m_curLevelType = value; }
    }

    public int mCurLevel
    {
        get { return m_curLevel; }
        set { m_curLevel = value; }
    }

    public LevelData leveldata
    {
        get { return m_levelData; }
        set { m_levelData = value; }
    }

    public InfinityData infinitydata
    {
        get { return m_infinityData; }
        set { m_infinityData = value; }
    }

    public int curWaveNum
    {
        get { return m_curWaveNum; }
        set
        {
            // Every assignment also redraws the fight UI wave counter, but only while the fight UI
            // is the current UI.
            m_curWaveNum = value;
			if(AppUtility.Singleton<GameUIMgr>.GetInstance().curUI == UINameID.UI_NAME_FIGHT)
			{
			
				FightUI ui = AppUtility.Singleton<GameUIMgr>.GetInstance().GetUI(UINameID.UI_NAME_FIGHT) as FightUI;

				if(AppUtility.Singleton<LevelMgr>.GetInstance().curLevelType != LevelType.LEVEL_INFINITE)
				{
                    ui.SetWaveData(maxWaveCount, m_curWaveNum);
                }
                else
                {
                    // Infinite mode shows progress in groups of four. Wave 5 shows 1 of 4, wave 8
                    // shows 4 of 4 rather than 0 of 4, and wave 0 shows 0 of 4.
                    if (m_curWaveNum != 0 && (m_curWaveNum % 4) == 0)
                    {
                        ui.SetWaveData(4, 4);
                    }
                    else
                    {
                        ui.SetWaveData(4, m_curWaveNum % 4);
                    }
                }
            }
          
        }
    }

    public bool canUpgrade
    {
        get { return m_canUpgrade; }
        set { m_canUpgrade = value; }
    }


    private float m_totalCoolDown = 0;
    public float mPetTotalCoolDown
    {
        get { return m_totalCoolDown; }
        set { m_totalCoolDown = value; }
    }

    public LevelStateMachine mLevelMachine
    {
        get { return m_LevelMachine; }
        set { m_LevelMachine = value; }
    }

    public Dictionary<string, RuntimeAnimatorController> mAnimatorResList
    {
        get { return m_animatorResList; }
        set { m_animatorResList = value; }
    }
    public void PerLoadAnim()
    {
    }

    public void PerLoadAnimCallback()
    {

    }

    public List<EnemyCreateData> mCreateList
    {
        set { m_createList = value; }
        get { return m_createList; }
    }

   

    /// <summary>
    /// Creates the containers and a new state machine and resets the run counters. It must run
    /// before the load callbacks, Update or ClearScence, which all use these objects.
    /// </summary>
    public void Init()
    {
        m_preLoadAnimName = new Dictionary<string, string>();
        m_animatorResList = new Dictionary<string, RuntimeAnimatorController>();

        AppUtility.Singleton<Pool>.GetInstance().Inist();
        mCreateList = new List<EnemyCreateData>();
        
        mLevelMachine = new LevelStateMachine();

        starUpadeNextWave = false;
        thisWaveAllEnitity = false;

        maxWaveCount = 0;
        // Goes through the curWaveNum setter, so the fight UI counter is reset too if that UI is
        // showing.
        curWaveNum = 0;

        canUpgrade = true;
        isShowBoss = false;

        loadStarAnim = false;
        mPetTotalCoolDown = 0f;
        bossIndex = 0;
        infinityLoopcount = 0;
        rebirthTimes = 0;
        bossNum = 0;
    }

    /// <summary>
    /// 加载场景
    /// </summary>
    /// <param name="levelId"></param>
    public void LoadScene(int levelId = (int)MapType.MAP_Infinity)
    {
        mCurLevel = levelId;
        // Only the infinite map id gives infinite type; any other id is treated as a normal level.
        if (levelId == (int)MapType.MAP_Infinity)
        {
            curLevelType = LevelType.LEVEL_INFINITE;
            
        }
        else
        {
            curLevelType = LevelType.LEVEL_NORMAL;
        }

        // Only the id and type are set here. The level data itself is stored by a
        // LoadSceneCallBack overload.
        BundleMgr.Instance.CleanCreature();
        AppUtility.Singleton<GameUIMgr>.GetInstance().LoadUI(UINameID.UI_NAME_LOADING, false, false);
        AppUtility.Singleton<GameUIMgr>.GetInstance().LoadUI(UINameID.UI_NAME_FIGHT, false, false);
    }

    public void LoadSceneCallBack(LevelData data)
    {
        leveldata = data;
        maxWaveCount = leveldata.waveList.Count;
        curWaveNum = 0;
        curLevelType = data.levelType;

        // Level ids are 1-based positions in the user's level list. A level already in the list
        // and marked with a crown gets no task; any other level takes its task type from its task
        // record.
        if(data.id <= AppUtility.Singleton<GameDataCenter>.GetInstance().gUserData.levelList.Count
           && AppUtility.Singleton<GameDataCenter>.GetInstance().gUserData.levelList[data.id - 1].Crown)
        {
            leveldata.taskType = taskType.TASK_NULL;
        }
        else
        {
            LevelDto levelDto = AppUtility.Singleton<FileMgr>.GetInstance().GetLevelDtoData(data.id);
            TaskDto taskDto = AppUtility.Singleton<FileMgr>.GetInstance().GetTaskDtoData(levelDto.taskid);
            leveldata.taskType = taskDto.type;
        }
        // TaskMgr is given the task type before the state machine enters the normal load state.
        AppUtility.Singleton<TaskMgr>.GetInstance().SetTaskType(leveldata.taskType);
        mLevelMachine.ChangeState(LevelNormalLoad.instance);
    }

    public void LoadSceneCallBack(InfinityData data)
    {
        // Builds a fresh copy: each wave and each enemy entry is a new object filled field by
        // field, while scenceIds is shared with the given data.
        infinitydata = new InfinityData();
        infinitydata.countdown = data.countdown;
        infinitydata.scenceIds = data.scenceIds;
        infinitydata.type = data.type;

        infinitydata.waveList = new List<LevelWaveData>();

        foreach(LevelWaveData wave in data.waveList)
        {
            List<WaveEnemyDto> enemyList = new List<WaveEnemyDto>();

            LevelWaveData waveData = new LevelWaveData();

            foreach(WaveEnemyDto enemyDto in wave.enemyList)
            {
                // The cast selects the constructor overload that takes an InfinityBossDto. The
                // enemy fields are then copied over one by one.
                WaveEnemyDto enemy = new WaveEnemyDto((InfinityBossDto)null);
                enemy.animId = enemyDto.animId;
                enemy.count = enemyDto.count;
                enemy.deltaTime = enemyDto.deltaTime;
                enemy.enemyType = enemyDto.enemyType;
                enemy.index = enemyDto.index;
                enemy.moudleId = enemyDto.moudleId;
                enemy.offerTime = enemyDto.offerTime;
                enemy.positionX = enemyDto.positionX;
                enemy.positionY = enemyDto.positionY;

                enemyList.Add(enemy);
            }
            waveData.index = wave.index;
            waveData.enemyList = enemyList;

            infinitydata.waveList.Add(waveData);
        }

        // The item lottery rate is set to 20, and the item id list starts empty for each infinite
        // run.
        AppUtility.Singleton<LevelMgr>.GetInstance().m_infinityLotteryRate = 20;
        m_infinityItemIds = new List<string>();


        // Counts the waves as given. SetWaveList recounts after boss waves are inserted.
        maxWaveCount = infinitydata.waveList.Count;
        curWaveNum = 0;

        mLevelMachine.ChangeState(LevelInfinityLoad.instance);
    }

    /// <summary>
    /// Replays the current level type from its load state. The result UI is destroyed first so it
    /// does not stay over the new run. The countdown that ClearScence zeroed, the task counters
    /// and the wave flag start new, as at a first start.
    /// </summary>
    public void ReloadScene()
    {
        // Going through the setter also resets the wave counter shown on the fight UI.
        curWaveNum = 0;
        thisWaveAllEnitity = false;
       
       
        FightUI ui = AppUtility.Singleton<GameUIMgr>.GetInstance().GetUI(UINameID.UI_NAME_FIGHT) as FightUI;
        if(ui.mUITrans != null)
        {
            ui.Reset();
        }
        ResultUI resultui = AppUtility.Singleton<GameUIMgr>.GetInstance().GetUI(UINameID.UI_NAME_RESULT) as ResultUI;
        if(resultui != null && resultui.mUITrans != null)
        {
            resultui.enabled = false;
            AppUtility.Singleton<GameUIMgr>.GetInstance().Destroy(UINameID.UI_NAME_RESULT);
        }
      
        if (curLevelType == LevelType.LEVEL_INFINITE)
        {
            mLevelMachine.ChangeState(LevelInfinityLoad.instance);
        }
        else
        {
            leveldata.mCountdown = AppUtility.Singleton<FileMgr>.GetInstance().GetLevelDtoData(leveldata.id).countdown;
            AppUtility.Singleton<TaskMgr>.GetInstance().SetTaskType(leveldata.taskType);
            mLevelMachine.ChangeState(LevelNormalLoad.instance);
        }
       
    }

    
    public void LoadObjcet()
    {
       
    }

    /// <summary>
    /// Returns true after moving to the next wave, and false on the last wave. On the last wave a
    /// normal level stays where it is. Infinite mode instead starts a new loop: it returns to wave
    /// 0, rebuilds the wave list with fresh boss waves, rebuilds the per-wave spawn table and
    /// resource lists, and enters the InfinityKillBoss state.
    /// </summary>
    public bool LoadNextWave()
    {
        if (curWaveNum == maxWaveCount - 1)
        {
            if (AppUtility.Singleton<LevelMgr>.GetInstance().curLevelType == LevelType.LEVEL_INFINITE)
            {
                curWaveNum = 0;
                starUpadeNextWave = true;
                thisWaveAllEnitity = false;
                infinityLoopcount++;
                // SetWaveList must run before the loop below so the spawn table is built from the
                // new list, boss waves included. The two clears keep entries from the previous
                // loop from piling up.
                AppUtility.Singleton<LevelMgr>.GetInstance().SetWaveList();
                AppUtility.Singleton<LevelMgr>.GetInstance().dicCreateData.Clear();
                AppUtility.Singleton<LevelMgr>.GetInstance().bossWaveEnemys.Clear();
                InfinityData data = AppUtility.Singleton<LevelMgr>.GetInstance().infinitydata;
                for(int i = 0; i < data.waveList.Count; i++)
                {
                    for(int j = 0; j < data.waveList[i].enemyList.Count ; j++)
                    {
                        WaveEnemyDto wave = data.waveList[i].enemyList[j];
                        if(wave.moudleId != 0)
                        {
                            List<EnemyCreateData> createList = new List<EnemyCreateData>();
                            createList.Clear();
                            EnemyDto dto = AppUtility.Singleton<FileMgr>.GetInstance().GetEnemyData(wave.moudleId);
                            ResourceDto resDto = AppUtility.Singleton<FileMgr>.GetInstance().GetResourceData(dto.resId);
                            AppUtility.Singleton<LevelMgr>.GetInstance().SetDic(resDto.packName,resDto.name);

                            for(int k = 0; k < wave.count; k++)
                            {
                                EnemyCreateData enemyCreateData = new EnemyCreateData();
                                enemyCreateData.id = j * 100 + k;
                                enemyCreateData.createTime = wave.offerTime + wave.deltaTime * k;
                                enemyCreateData.moudleId = wave.moudleId;
                                enemyCreateData.pos = new Vector3(wave.positionX,wave.positionY,0);
                                enemyCreateData.type = (EnemyType)wave.enemyType;
                                enemyCreateData.animId = wave.animId;

                                createList.Add(enemyCreateData);
                                // Boss entries are also kept separately in bossWaveEnemys.
                                if (enemyCreateData.type == EnemyType.ENEMY_BOSS)
                                {
                                    AppUtility.Singleton<LevelMgr>.GetInstance().bossWaveEnemys.Add(enemyCreateData);
                                }
                            }
                            List<EnemyCreateData> waveCreateList;
                            // Several enemy lines in the same wave i merge into one list under key
                            // i.
                            if(AppUtility.Singleton<LevelMgr>.GetInstance().dicCreateData.TryGetValue(i,out waveCreateList))
                            {
                                foreach(EnemyCreateData ec in createList)
                                {
                                    waveCreateList.Add(ec);
                                }
                            }
                            else
                            {
                                AppUtility.Singleton<LevelMgr>.GetInstance().dicCreateData.Add(i,createList);
                            }

                            // The death effect, emitters, bullets, effects and any second or skill
                            // resources are all queued for pool preloading. Ids of 0 are skipped
                            // only for resId2 and skillResId.
                            resDto = AppUtility.Singleton<FileMgr>.GetInstance().GetResourceData(dto.deathEffectId);
                            AppUtility.Singleton<LevelMgr>.GetInstance().SetDic(resDto.packName,resDto.name);
                            for(int kk = 0; kk < dto.bulletList.Count; kk++)
                            {
                                resDto = AppUtility.Singleton<FileMgr>.GetInstance().GetResourceData(dto.bulletList[kk].emitterId);
                                AppUtility.Singleton<LevelMgr>.GetInstance().SetDic(resDto.packName,resDto.name);

                                List<int> bullets = dto.bulletList[kk].bulletIds;
                                for(int jj = 0; jj < bullets.Count ; jj++)
                                {
                                    BulletDto  bulletDto  = AppUtility.Singleton<FileMgr>.GetInstance().GetBulletData( bullets[jj]);
                                    resDto = AppUtility.Singleton<FileMgr>.GetInstance().GetResourceData(bulletDto.resId);
                                    AppUtility.Singleton<LevelMgr>.GetInstance().SetDic(resDto.packName,resDto.name);

                                    if(bulletDto.resId2 != 0)
                                    {
                                        resDto = AppUtility.Singleton<FileMgr>.GetInstance().GetResourceData(bulletDto.resId2);
                                    AppUtility.Singleton<LevelMgr>.GetInstance().SetDic(resDto.packName,resDto.name);
                                    }

                                    resDto = AppUtility.Singleton<FileMgr>.GetInstance().GetResourceData(bulletDto.effectId);
                                    AppUtility.Singleton<LevelMgr>.GetInstance().SetDic(resDto.packName,resDto.name);
                                    if(bulletDto.skillResId != 0)
                                    {
                                        resDto = AppUtility.Singleton<FileMgr>.GetInstance().GetResourceData(bulletDto.skillResId);
                                        AppUtility.Singleton<LevelMgr>.GetInstance().SetDic(resDto.packName,resDto.name);
                                        resDto = AppUtility.Singleton<FileMgr>.GetInstance().GetResourceData(bulletDto.skillEffectId);
                                        AppUtility.Singleton<LevelMgr>.GetInstance().SetDic(resDto.packName,resDto.name);
                                    }

                                }
                            }
                        }
                        
                        // Animators are queued by resource name. A name already queued keeps its
                        // first pack.
                        if(wave.animId != 0)
                        {
                            ResourceDto resDto = AppUtility.Singleton<FileMgr>.GetInstance().GetResourceData(wave.animId);
                            if(!AppUtility.Singleton<LevelMgr>.GetInstance().m_preLoadAnimName.ContainsKey(resDto.name))
                            {
                                AppUtility.Singleton<LevelMgr>.GetInstance().m_preLoadAnimName.Add(resDto.name,resDto.packName);
                            }
                        }
                    }
                }
              
                AppUtility.Singleton<LevelMgr>.GetInstance().m_LevelMachine.ChangeState(InfinityKillBoss.instance);
            }
            return false;
        }

        curWaveNum++;
        starUpadeNextWave = true;
        thisWaveAllEnitity = false;

        return true;
    }

    /// <summary>
    /// Freezes the fight and shows the result panel. Pets stop shooting, the player stops and
    /// cannot move, and isWin picks the win or lose child.
    /// </summary>
    public void ShowResult()
    {
        List<BaseEnitity> list = EnitityMgr.GetInstance().GetPetList();
        for (int j = 0; j < list.Count; j++)
        {
            Pet pet = list[j] as Pet;
            pet.StopShoot();
        }
        EnitityMgr.GetInstance().GetPlayer().PlayerStop();
        EnitityMgr.GetInstance().GetPlayer().mIsCanMove = false;
        // The click handler is taken off before it is added, so each call leaves one handler.
        UIEventListener.Get(GameUICommon.UI_LAYER_4000.FindChild("Result/Again").gameObject).onClick -= AgainClick;
        UIEventListener.Get(GameUICommon.UI_LAYER_4000.FindChild("Result/Again").gameObject).onClick += AgainClick;
        GameUICommon.UI_LAYER_4000.FindChild("Result/win").gameObject.SetActive(isWin);
        GameUICommon.UI_LAYER_4000.FindChild("Result/lose").gameObject.SetActive(!isWin);
        GameUICommon.UI_LAYER_4000.FindChild("Result").gameObject.SetActive(true);
        
    }
    public void AgainClick(GameObject go)
    {
        // The active check makes repeated clicks harmless: only the first one hides the panel and
        // clears the scene.
        if(GameUICommon.UI_LAYER_4000.FindChild("Result").gameObject.activeSelf)
        {
           GameUICommon.UI_LAYER_4000.FindChild("Result").gameObject.SetActive(false);   
           ClearScence();
        }
    }

    /// <summary>
    /// Resets per-run state: spawn tables, pool lists, the simulation flag, counters, time scale,
    /// background speed, pool objects and entities. m_preLoadAnimName is kept while loaded
    /// animators are dropped, so the next SimLoadAnim loads every queued name again.
    /// </summary>
    public void ClearScence()
    {
        mPetTotalCoolDown = 0f;
        AppUtility.Singleton<LevelMgr>.GetInstance().dicCreateData.Clear();
        AppUtility.Singleton<LevelMgr>.GetInstance().pooldata.Clear();
        AppUtility.Singleton<LevelMgr>.GetInstance().bossWaveEnemys.Clear();
        mCreateList.Clear();
        // With this false, Simulate returns at once until loading finishes again.
        is_Simulate = false;
        canUpgrade = true;
        if (leveldata != null)
        {
            leveldata.mCountdown = 0f;
        }
        mAnimatorResList.Clear();
        bossIndex = 0;
        infinityLoopcount = 0;
        rebirthTimes = 0;
        bossNum = 0;
        // Restores normal game speed.
        Time.timeScale = 1f;
        AppUtility.Singleton<Pool>.GetInstance().ClearPoolObject();
        AppUtility.Singleton<AppUtility.GlobolFun>.GetInstance().ResetScencBgSpeed(1);
        AppUtility.Singleton<GameEnitity.EnitityMgr>.GetInstance().Reset();
        AppUtility.Singleton<LevelMgr>.GetInstance().loadStarAnim = false;
    }
    /// <summary>
    /// Turns one wave into spawn entries in mCreateList, with ids i*100 + j and times offerTime +
    /// deltaTime*j. It registers model, emitter and bullet resources for preloading, queues the
    /// animators, and then starts loading through SimLoadAnim.
    /// </summary>
    public void CreateSimulate(LevelWaveData waveData)
    {
         for(int i = 0; i < waveData.enemyList.Count ; i++)
        {
            WaveEnemyDto wave = waveData.enemyList[i];
            if(wave.moudleId != 0)
            {
                EnemyDto dto = AppUtility.Singleton<FileMgr>.GetInstance().GetEnemyData(wave.moudleId);
                ResourceDto resDto = AppUtility.Singleton<FileMgr>.GetInstance().GetResourceData(dto.resId);
                SetDic(resDto.packName,resDto.name);
                for(int j = 0; j < wave.count; j++)
                {
                    EnemyCreateData enemyCreateData = new EnemyCreateData();
                    enemyCreateData.id = i * 100 + j;
                    enemyCreateData.createTime = wave.offerTime + wave.deltaTime * j;
                    enemyCreateData.moudleId = wave.moudleId;
                    enemyCreateData.pos = new Vector3(wave.positionX,wave.positionY,0);
                    enemyCreateData.type = (EnemyType)wave.enemyType;
                    enemyCreateData.animId = wave.animId;

                    mCreateList.Add(enemyCreateData); 
                }

                for(int k = 0; k < dto.bulletList.Count; k++)
                {
                    resDto = AppUtility.Singleton<FileMgr>.GetInstance().GetResourceData(dto.bulletList[k].emitterId);
                    SetDic(resDto.packName,resDto.name);

                    List<int> bullets = dto.bulletList[k].bulletIds;
                    for(int j = 0; j < bullets.Count ; j++)
                    {
                        BulletDto bulletDto = AppUtility.Singleton<FileMgr>.GetInstance().GetBulletData(bullets[j]);
                        resDto = AppUtility.Singleton<FileMgr>.GetInstance().GetResourceData(bulletDto.resId);
                        SetDic(resDto.packName,resDto.name);
                    }
                }
            }

            if(wave.animId != 0)
            {
                ResourceDto resDto = AppUtility.Singleton<FileMgr>.GetInstance().GetResourceData(wave.animId);
                if(!AppUtility.Singleton<LevelMgr>.GetInstance().m_preLoadAnimName.ContainsKey(resDto.name))
                {
                    AppUtility.Singleton<LevelMgr>.GetInstance().m_preLoadAnimName.Add(resDto.name,resDto.packName);
                }
            }
        }

        SimLoadAnim();
        
    }

    /// <summary>
    /// Every queued animation not yet loaded is loaded asynchronously. SimLoadAnimCallback counts
    /// the results; with none left to load it runs at once.
    /// </summary>
    public void SimLoadAnim()
    {
        // When the counts already match, the callback runs with null. That call only repeats the
        // count check and starts the pool load.
        if(AppUtility.Singleton<LevelMgr>.GetInstance().mAnimatorResList.Count == AppUtility.Singleton<LevelMgr>.GetInstance().m_preLoadAnimName.Count)
        {
            SimLoadAnimCallback(null);
        }
        foreach(string str in AppUtility.Singleton<LevelMgr>.GetInstance().m_preLoadAnimName.Keys)
        {
            if(AppUtility.Singleton<LevelMgr>.GetInstance().mAnimatorResList.ContainsKey(str))
            {
                continue;
            }
            // Each request carries the name, so the callback can store the controller under it.
            LoaderOhterData data = new LoaderOhterData();
            data.loaderCallback = SimLoadAnimCallback;
            data.type = typeof(RuntimeAnimatorController);
            data.packName = AppUtility.Singleton<LevelMgr>.GetInstance().m_preLoadAnimName[str];
            data.name = str;
            BundleMgr.Instance.LoadOtherObject(data);
        }
    }

    public void SimLoadAnimCallback(object ob)
    {
         LoaderOhterData res = ob as LoaderOhterData;
         if(res != null)
         {
             // Dictionary.Add throws on a name already stored, so each name must come back only
             // once.
             AppUtility.Singleton<LevelMgr>.GetInstance().mAnimatorResList.Add(res.name, (RuntimeAnimatorController)res.ob);
         }

         // The pool load starts only once the counts match, that is, after the last queued
         // animator arrives. SimLoadObjcet is passed as its callback.
         if(AppUtility.Singleton<LevelMgr>.GetInstance().mAnimatorResList.Count == AppUtility.Singleton<LevelMgr>.GetInstance().m_preLoadAnimName.Count)
         {
             AppUtility.Singleton<Pool>.GetInstance().LoadPoolObject(pooldata,SimLoadObjcet);
         }
    }

    public void SimLoadSceneCallBack(LoadUIData data)
    {
        // Parents the loaded scene under UI layer 0, then loads the pool objects with the same
        // callback SimLoadAnimCallback uses.
        GameObject scene = (GameObject) data.ob;
        NGUITools.AddChild(GameUICommon.UI_LAYER_0.gameObject, scene);

        AppUtility.Singleton<Pool>.GetInstance().LoadPoolObject(pooldata, SimLoadObjcet);
    }

   public void SimLoadObjcet()
   {
       // Switches Simulate on; it does nothing until this runs.
       is_Simulate = true;
   }

    private bool is_Simulate = false;
    public void Simulate(float deltaTime)
    {
        if (is_Simulate == false)
        {
            return;
        }
        // Walks backwards so RemoveAt does not skip the next entry. An entry spawns on the first
        // call that finds its timer at or below 0: createTime 0.05 with 0.02 per frame goes 0.03,
        // 0.01, -0.01 and spawns on the fourth call.
        for (int i = mCreateList.Count - 1; i >= 0; i--)
        {
            if (mCreateList[i].createTime <= 0)
            {
                EnemyDto dto = AppUtility.Singleton<FileMgr>.GetInstance().GetEnemyData(mCreateList[i].moudleId);
                ResourceDto resDto = AppUtility.Singleton<FileMgr>.GetInstance().GetResourceData(dto.resId);

                EnemyEnitityData enemyData = new EnemyEnitityData();
                enemyData.m_MoudleId = mCreateList[i].moudleId;

                enemyData.m_position = mCreateList[i].pos;
                enemyData.modelName = resDto.name;
                enemyData.m_enemyType = mCreateList[i].type;
                enemyData.m_animId = mCreateList[i].animId;

                EnitityMgr.GetInstance().CreateEnitity(EnitityType.ENITITY_ENEMY, enemyData);
                mCreateList.RemoveAt(i);
                continue;
            }
            else
            {
                // The countdown uses Time.deltaTime.
                mCreateList[i].createTime -= Time.deltaTime;
            }
        }
    }

  

    public void Update(float deltaTime)
    {
        // The state machine runs only while canUpgrade is true and level or infinity data has been
        // stored.
        if(canUpgrade)
        {
            if (leveldata == null && infinitydata == null)
            {
            }
            else
            {
                m_LevelMachine.Update(deltaTime);
            }
        }
    }

    public void OnMessage(GameEvent.EventMessageBase message)
    {
    }

    public void Destroy(UINameID nameId)
    {
    }

    public void Release()
    {
    }

    public Dictionary<string, List<string>> pooldata = new Dictionary<string, List<string>>();//需要预加载的模型池
    public Dictionary<int, List<EnemyCreateData>> dicCreateData = new Dictionary<int, List<EnemyCreateData>>();//每波的怪
    public List<EnemyCreateData> bossWaveEnemys = new List<EnemyCreateData>();//boss出现的那一波
   
    /// <summary>
    /// Adds objectname under packname only once, and a new pack gets a new list. Calling with ("a",
    /// "x") twice leaves {"a": ["x"]}.
    /// </summary>
    public void SetDic(string packname, string objectname)
    {
        List<string> listString;
        if(pooldata.TryGetValue(packname,out listString))
        {
            if(!listString.Contains(objectname))
			{
                    listString.Add(objectname);
                    pooldata[packname] = listString;
            }
        }
        else
           {
            listString = new List<string>();
            listString.Add(objectname);
            pooldata.Add(packname,listString);
           }
    }

    /// <summary>
    /// Rebuilds the infinite wave list from the global infinity data and inserts a boss wave before
    /// every fourth source wave.
    /// </summary>
    public void SetWaveList()
    {
        int BossDistance = 4;
        List<LevelWaveData> waveList = new List<LevelWaveData>();
        for (int l = 0; l < AppUtility.Singleton<GameDataCenter>.GetInstance().gInfinityData.waveList.Count; l++)
        {
            // With 8 source waves, boss waves go before waves 3 and 7. That gives w0 w1 w2 B w3 w4
            // w5 w6 B w7, 10 waves in all.
            if (l % BossDistance == BossDistance - 1)
            {
                int bossCount = AppUtility.Singleton<FileMgr>.GetInstance().GetInfinityBossDataIndexs().Count;
                int firstBossIndex = AppUtility.Singleton<FileMgr>.GetInstance().GetInfinityBossDataIndexs()[0];
                int lastBossIndex = AppUtility.Singleton<FileMgr>.GetInstance().GetInfinityBossDataIndexs()[bossCount-1];
                // Random.Range on ints excludes its upper bound. The +1 lets the boss be any index
                // from the first to the last entry of the boss index list.
                InfinityBossDto boss = AppUtility.Singleton<FileMgr>.GetInstance().GetInfinityBossData(UnityEngine.Random.Range(firstBossIndex, lastBossIndex + 1));
                WaveEnemyDto bossEnemy = new WaveEnemyDto(boss);
                LevelWaveData bossWaveData = new LevelWaveData();
                bossWaveData.enemyList = new List<WaveEnemyDto>();
                bossWaveData.enemyList.Add(bossEnemy);
                waveList.Add(bossWaveData);
            }
            LevelWaveData waveData = new LevelWaveData();
            waveData.index = AppUtility.Singleton<GameDataCenter>.GetInstance().gInfinityData.waveList[l].index;
            // A new list holding the same enemy entries, so adding or removing entries does not
            // change the global data's list.
            waveData.enemyList = new List<WaveEnemyDto>(AppUtility.Singleton<GameDataCenter>.GetInstance().gInfinityData.waveList[l].enemyList.ToArray());
            waveList.Add(waveData);
        }
        // Replaces the current infinity wave list and recounts maxWaveCount to include the boss
        // waves.
        AppUtility.Singleton<LevelMgr>.GetInstance().infinitydata.waveList = waveList;
        AppUtility.Singleton<LevelMgr>.GetInstance().maxWaveCount = waveList.Count;
    }

    
}
