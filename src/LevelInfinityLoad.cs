/*
 * Loads everything an infinity level needs, then hands control to InfinityStartAnimate. Enter asks
 * the bundle manager for the first scene listed in LevelMgr.infinitydata and passes
 * LoadSceneCallBack. That callback parents the scene under UI layer 0 and runs LoadPoolObject,
 * which builds per-wave spawn lists, records the referenced resource pack/name pairs through
 * LevelMgr.SetDic, and ends by calling LoadAnim. LoadAnim requests each collected animator
 * controller with LoadAnimCallback; once as many controllers are stored as names were collected,
 * the pool is loaded with LoadEnd as its callback, which closes the loading UI and changes state.
 * All data built here is kept on the LevelMgr singleton.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Model;

/// <summary>
/// Level state for the loading phase; it keeps no per-load fields of its own, so everything it
/// builds is written into LevelMgr.
/// </summary>
public class LevelInfinityLoad : LevelStat.LevelStatBase
{
    /// <summary>
    /// Lazily created shared instance returned by instance; the state machine is handed this same
    /// object each time.
    /// </summary>
    static LevelInfinityLoad m_state = null;
    public LevelInfinityLoad() {}

    public static LevelInfinityLoad instance
    {
        get
        {
            if (m_state == null)
            {
                m_state = new LevelInfinityLoad();
            }
            return m_state;
        }
    }

    public override void Enter()
    {
        base.Enter();
        // Runs before infinitydata is read here and in LoadPoolObject.
        AppUtility.Singleton<LevelMgr>.GetInstance().SetWaveList();
        //载入场景 
        LoadingUI loadingUI = AppUtility.Singleton<GameUIMgr>.GetInstance().GetUI(UINameID.UI_NAME_LOADING) as LoadingUI;
        // Only the first entry of scenceIds is loaded; the resource record supplies the pack and
        // asset name for the bundle request.
        ResourceDto resData = AppUtility.Singleton<FileMgr>.GetInstance().GetResourceData(AppUtility.Singleton<LevelMgr>.GetInstance().infinitydata.scenceIds[0]);

        TelsaRen.LoadUIData prefabLoadData = new TelsaRen.LoadUIData();
        prefabLoadData.packName = resData.packName;
        prefabLoadData.name = resData.name;
        // Loading continues in LoadSceneCallBack once the bundle manager returns the prefab;
        // nothing after this line waits for it.
        prefabLoadData.LoadUICallBack = LoadSceneCallBack;
        TelsaRen.BundleMgr.Instance.LoadUI(prefabLoadData);
        loadingUI.SetLoadingVaule(0.2f);
    }

    /// <summary>
    /// Receives the loaded scene prefab in data.ob, instantiates it as a child of UI layer 0 and
    /// stores its transform in LevelMgr.m_SceneTrans before resource collection starts.
    /// </summary>
    public void LoadSceneCallBack(TelsaRen.LoadUIData data)
    {
        LoadingUI loadingUI = AppUtility.Singleton<GameUIMgr>.GetInstance().GetUI(UINameID.UI_NAME_LOADING) as LoadingUI;
        GameObject ob = data.ob as GameObject;
        // NGUITools.AddChild instantiates the prefab under the given parent, so the scene lives in
        // the UI hierarchy rather than at the scene root.
        GameObject scene = NGUITools.AddChild(GameUICommon.UI_LAYER_0.gameObject, ob);
        AppUtility.Singleton<LevelMgr>.GetInstance().m_SceneTrans = scene.transform;
        // LoadPoolObject fills the LevelMgr tables and finishes by starting the animation
        // requests, so the remaining steps chain from here.
        LoadPoolObject();
        loadingUI.SetLoadingVaule(0.2f);
    }

    /// <summary>
    /// Issues one request per entry of m_preLoadAnimName, using the key as asset name and the value
    /// as pack name, each typed as RuntimeAnimatorController; it has to run after LoadPoolObject
    /// has finished collecting names, because LoadAnimCallback compares against that count.
    /// </summary>
    public void LoadAnim()
    {
        foreach (string key in AppUtility.Singleton<LevelMgr>.GetInstance().m_preLoadAnimName.Keys)
        {
            TelsaRen.LoaderOhterData bundleLoadData = new TelsaRen.LoaderOhterData();
            bundleLoadData.loaderCallback = LoadAnimCallback;
            bundleLoadData.type = typeof(RuntimeAnimatorController);
            bundleLoadData.packName = AppUtility.Singleton<LevelMgr>.GetInstance().m_preLoadAnimName[key];
            bundleLoadData.name = key;
            TelsaRen.BundleMgr.Instance.LoadOtherObject(bundleLoadData);
        }
    }

    /// <summary>
    /// Called once per finished request; stores the controller under its asset name in
    /// mAnimatorResList and, when that list reaches the size of m_preLoadAnimName, starts pool
    /// loading. Example: with three names collected, the third stored controller triggers
    /// Pool.LoadPoolObject with LoadEnd.
    /// </summary>
    public void LoadAnimCallback(object ob)
    {
        TelsaRen.LoaderOhterData data = ob as TelsaRen.LoaderOhterData;
        if (data != null)
        {
            if (data.ob == null)
            {
                // Debug.Break pauses the editor when a requested controller came back empty; the
                // null is still added below.
                Debug.Break();
            }
            AppUtility.Singleton<LevelMgr>.GetInstance().mAnimatorResList.Add(data.name, data.ob as RuntimeAnimatorController);
        }

        // Counts are compared after each add, so the pool load starts only on the callback that
        // makes them equal; a null data argument adds nothing but still reaches this check.
        if (AppUtility.Singleton<LevelMgr>.GetInstance().mAnimatorResList.Count == AppUtility.Singleton<LevelMgr>.GetInstance().m_preLoadAnimName.Count)
        {
            AppUtility.Singleton<Pool>.GetInstance().LoadPoolObject(AppUtility.Singleton<LevelMgr>.GetInstance().pooldata, LoadEnd);
            LoadingUI loadingUI = AppUtility.Singleton<GameUIMgr>.GetInstance().GetUI(UINameID.UI_NAME_LOADING) as LoadingUI;
            loadingUI.SetLoadingVaule(0.3f);
        }
    }


    /// <summary>
    /// Walks the wave table, the infinity boss table, the owned pets, the current player's level,
    /// skill and rampage data and a fixed list of effects, recording each referenced resource
    /// through SetDic. Along the way it builds LevelMgr.dicCreateData, adds boss spawns to
    /// bossWaveEnemys and collects animator names into m_preLoadAnimName, then calls LoadAnim.
    /// </summary>
    public void LoadPoolObject()
    {
        InfinityData data = AppUtility.Singleton<LevelMgr>.GetInstance().infinitydata;
        for (int i = 0; i < data.waveList.Count; i++)
        {
            for (int j = 0; j < data.waveList[i].enemyList.Count; j++)
            {
                WaveEnemyDto wave = data.waveList[i].enemyList[j];

                // Entries with moudleId 0 create no spawn data and register no enemy resources,
                // but their animId is still handled below.
                if (wave.moudleId != 0)
                {
                    // Holds the spawn entries for this wave entry, whatever the enemy type.
                    List<EnemyCreateData> createList = new List<EnemyCreateData>();
                    createList.Clear();
                    EnemyDto enemyData = AppUtility.Singleton<FileMgr>.GetInstance().GetEnemyData(wave.moudleId);
                    ResourceDto resData = AppUtility.Singleton<FileMgr>.GetInstance().GetResourceData(enemyData.resId);
                    AppUtility.Singleton<LevelMgr>.GetInstance().SetDic(resData.packName, resData.name);

                    // One EnemyCreateData per unit in wave.count; a count of zero adds none, yet
                    // the empty list is still stored or merged for the wave below.
                    for (int k = 0; k < wave.count; k++)
                    {
                        EnemyCreateData createData = new EnemyCreateData();
                        // Id combines entry and unit index: entry j = 2, unit k = 1 gives 201.
                        createData.id = j * 100 + k;
                        // Units are staggered: offerTime 2, deltaTime 0.5 and count 3 give create
                        // times 2, 2.5 and 3.
                        createData.createTime = wave.offerTime + wave.deltaTime * k;
                        createData.moudleId = wave.moudleId;
                        createData.pos = new Vector3(wave.positionX, wave.positionY, 0);
                        // The stored int is cast directly to EnemyType; boss spawns are also kept
                        // in bossWaveEnemys.
                        createData.type = (EnemyType)wave.enemyType;
                        createData.animId = wave.animId;
                        createList.Add(createData);

                        if (createData.type == EnemyType.ENEMY_BOSS)
                        {
                            AppUtility.Singleton<LevelMgr>.GetInstance().bossWaveEnemys.Add(createData);
                        }
                    }

                    List<EnemyCreateData> all;
                    // dicCreateData is keyed by wave index i, so several enemy entries in one wave
                    // share a list: the first entry's list is stored as is and later entries are
                    // appended to that same list. Example: wave 0 with entries of 3 and 2 units
                    // ends with 5 items.
                    if (AppUtility.Singleton<LevelMgr>.GetInstance().dicCreateData.TryGetValue(i, out all))
                    {
                        foreach (EnemyCreateData item in createList)
                        {
                            all.Add(item);
                        }
                    }
                    else
                    {
                        AppUtility.Singleton<LevelMgr>.GetInstance().dicCreateData.Add(i, createList);
                    }


                    // The death effect is registered only for wave enemies; the boss table loop
                    // below does not register one.
                    resData = AppUtility.Singleton<FileMgr>.GetInstance().GetResourceData(enemyData.deathEffectId);
                    AppUtility.Singleton<LevelMgr>.GetInstance().SetDic(resData.packName, resData.name);

                    // Each bullet group contributes its emitter plus, per bullet, the main
                    // resource and the effect, with resId2 and the skill resources added only when
                    // their ids are non-zero.
                    for (int k = 0; k < enemyData.bulletList.Count; k++)
                    {
                        resData = AppUtility.Singleton<FileMgr>.GetInstance().GetResourceData(enemyData.bulletList[k].emitterId);
                        AppUtility.Singleton<LevelMgr>.GetInstance().SetDic(resData.packName, resData.name);

                        List<int> idList = enemyData.bulletList[k].bulletIds;
                        for (int m = 0; m < idList.Count; m++)
                        {
                            BulletDto bulletData = AppUtility.Singleton<FileMgr>.GetInstance().GetBulletData(idList[m]);
                            resData = AppUtility.Singleton<FileMgr>.GetInstance().GetResourceData(bulletData.resId);
                            AppUtility.Singleton<LevelMgr>.GetInstance().SetDic(resData.packName, resData.name);
                            if (bulletData.resId2 != 0)
                            {
                                resData = AppUtility.Singleton<FileMgr>.GetInstance().GetResourceData(bulletData.resId2);
                                AppUtility.Singleton<LevelMgr>.GetInstance().SetDic(resData.packName, resData.name);
                            }
                            resData = AppUtility.Singleton<FileMgr>.GetInstance().GetResourceData(bulletData.effectId);
                            AppUtility.Singleton<LevelMgr>.GetInstance().SetDic(resData.packName, resData.name);
                            // skillResId and skillEffectId are registered together, gated only on
                            // skillResId.
                            if (bulletData.skillResId != 0)
                            {
                                resData = AppUtility.Singleton<FileMgr>.GetInstance().GetResourceData(bulletData.skillResId);
                                AppUtility.Singleton<LevelMgr>.GetInstance().SetDic(resData.packName, resData.name);
                                resData = AppUtility.Singleton<FileMgr>.GetInstance().GetResourceData(bulletData.skillEffectId);
                                AppUtility.Singleton<LevelMgr>.GetInstance().SetDic(resData.packName, resData.name);
                            }
                        }
                    }
                }
               

                // Animator names are collected once each: ContainsKey guards the Add, so an animId
                // repeated across waves yields a single request in LoadAnim.
                if (wave.animId != 0)
                {
                    ResourceDto resData = AppUtility.Singleton<FileMgr>.GetInstance().GetResourceData(wave.animId);
                    if (!AppUtility.Singleton<LevelMgr>.GetInstance().m_preLoadAnimName.ContainsKey(resData.name))
                    {
                        AppUtility.Singleton<LevelMgr>.GetInstance().m_preLoadAnimName.Add(resData.name, resData.packName);
                    }
                }
            }
        }

        // Every boss in the infinity boss table is prepared, whether or not it appears in the
        // waves; no spawn data is built for them here.
        List<InfinityBossDto> list = AppUtility.Singleton<FileMgr>.GetInstance().GetInfinityBossListData();
        foreach (InfinityBossDto dto in list)
        {
            EnemyDto enemyData = AppUtility.Singleton<FileMgr>.GetInstance().GetEnemyData(dto.moudleId);
            ResourceDto resData = AppUtility.Singleton<FileMgr>.GetInstance().GetResourceData(enemyData.resId);
            AppUtility.Singleton<LevelMgr>.GetInstance().SetDic(resData.packName, resData.name);

            for (int k = 0; k < enemyData.bulletList.Count; k++)
            {
                resData = AppUtility.Singleton<FileMgr>.GetInstance().GetResourceData(enemyData.bulletList[k].emitterId);
                AppUtility.Singleton<LevelMgr>.GetInstance().SetDic(resData.packName, resData.name);

                List<int> idList = enemyData.bulletList[k].bulletIds;
                for (int m = 0; m < idList.Count; m++)
                {
                    BulletDto bulletData = AppUtility.Singleton<FileMgr>.GetInstance().GetBulletData(idList[m]);
                    resData = AppUtility.Singleton<FileMgr>.GetInstance().GetResourceData(bulletData.resId);
                    AppUtility.Singleton<LevelMgr>.GetInstance().SetDic(resData.packName, resData.name);

                    if (bulletData.resId2 != 0)
                    {
                        resData = AppUtility.Singleton<FileMgr>.GetInstance().GetResourceData(bulletData.resId2);
                        AppUtility.Singleton<LevelMgr>.GetInstance().SetDic(resData.packName, resData.name);
                    }
                    resData = AppUtility.Singleton<FileMgr>.GetInstance().GetResourceData(bulletData.effectId);
                    AppUtility.Singleton<LevelMgr>.GetInstance().SetDic(resData.packName, resData.name);
                    if (bulletData.skillResId != 0)
                    {
                        resData = AppUtility.Singleton<FileMgr>.GetInstance().GetResourceData(bulletData.skillResId);
                        AppUtility.Singleton<LevelMgr>.GetInstance().SetDic(resData.packName, resData.name);
                        resData = AppUtility.Singleton<FileMgr>.GetInstance().GetResourceData(bulletData.skillEffectId);
                        AppUtility.Singleton<LevelMgr>.GetInstance().SetDic(resData.packName, resData.name);
                    }
                }
            }

            // Same de-duplicated animator collection as for wave entries.
            if (dto.animId != 0)
            {
                resData = AppUtility.Singleton<FileMgr>.GetInstance().GetResourceData(dto.animId);
                if (!AppUtility.Singleton<LevelMgr>.GetInstance().m_preLoadAnimName.ContainsKey(resData.name))
                {
                    AppUtility.Singleton<LevelMgr>.GetInstance().m_preLoadAnimName.Add(resData.name, resData.packName);
                }
            }
        }

        // Covers every owned pet, not only those marked isFight that InfinityStartIntoScence later
        // creates.
        List<PetData> petList = AppUtility.Singleton<GameDataCenter>.GetInstance().gUserData.petList;
        for (int i = 0; i < petList.Count; i++)
        {
            PetDto pet = AppUtility.Singleton<FileMgr>.GetInstance().GetPetData(petList[i].moudleID);
            for (int j = 0; j < pet.bulletList.Count; j++)
            {
                ResourceDto resData = AppUtility.Singleton<FileMgr>.GetInstance().GetResourceData(pet.bulletList[j].emitterId);
                AppUtility.Singleton<LevelMgr>.GetInstance().SetDic(resData.packName, resData.name);

                List<int> idList = pet.bulletList[j].bulletIds;
                for (int m = 0; m < idList.Count; m++)
                {
                    BulletDto bulletData = AppUtility.Singleton<FileMgr>.GetInstance().GetBulletData(idList[m]);
                    // Pet bullets register only resId, without the resId2, effect or skill
                    // resources that enemy bullets add.
                    resData = AppUtility.Singleton<FileMgr>.GetInstance().GetResourceData(bulletData.resId);
                    AppUtility.Singleton<LevelMgr>.GetInstance().SetDic(resData.packName, resData.name);
                    
                }
            }

            // The pet level key is moudleID * 100 + level; moudleID 12 at level 3 gives 1203. Its
            // skill's five resource ids are each registered when non-zero.
            PetLevelDto petLevelData = AppUtility.Singleton<FileMgr>.GetInstance().GetPetLevelData((petList[i].moudleID * 100) + petList[i].level);
            SkillDto petskillData = AppUtility.Singleton<FileMgr>.GetInstance().GetSkillData((petLevelData.skillID));
            if (petskillData.startResId != 0)
            {
                ResourceDto resData = AppUtility.Singleton<FileMgr>.GetInstance().GetResourceData(petskillData.startResId);
                AppUtility.Singleton<LevelMgr>.GetInstance().SetDic(resData.packName, resData.name);
            }
            if (petskillData.rangeResId != 0)
            {
                ResourceDto resData = AppUtility.Singleton<FileMgr>.GetInstance().GetResourceData(petskillData.rangeResId);
                AppUtility.Singleton<LevelMgr>.GetInstance().SetDic(resData.packName, resData.name);
            }
            if (petskillData.processResId != 0)
            {
                ResourceDto resData = AppUtility.Singleton<FileMgr>.GetInstance().GetResourceData(petskillData.processResId);
                AppUtility.Singleton<LevelMgr>.GetInstance().SetDic(resData.packName, resData.name);
            }
            if (petskillData.hitResId != 0)
            {
                ResourceDto resData = AppUtility.Singleton<FileMgr>.GetInstance().GetResourceData(petskillData.hitResId);
                AppUtility.Singleton<LevelMgr>.GetInstance().SetDic(resData.packName, resData.name);
            }
            if (petskillData.buffResId != 0)
            {
                ResourceDto resData = AppUtility.Singleton<FileMgr>.GetInstance().GetResourceData(petskillData.buffResId);
                AppUtility.Singleton<LevelMgr>.GetInstance().SetDic(resData.packName, resData.name);
            }
        }

        // Player data comes from the current player's level record; bulletdic is read at indexes 0
        // through 3, so it needs at least four entries.
        PlayerLVDto playerLvData = AppUtility.Singleton<GameDataCenter>.GetInstance().gUserData.GetcurPlayerLvCsvData();
        for (int i = 0; i < 4; i++)
        {
            for (int j = 0; j < playerLvData.bulletdic[i].Count; j++)
            {
                ResourceDto resData = AppUtility.Singleton<FileMgr>.GetInstance().GetResourceData(playerLvData.bulletdic[i][j].emitterId);
                AppUtility.Singleton<LevelMgr>.GetInstance().SetDic(resData.packName, resData.name);
                List<int> idList = playerLvData.bulletdic[i][j].bulletIds;
                for (int m = 0; m < idList.Count; m++)
                {
                    BulletDto bulletData = AppUtility.Singleton<FileMgr>.GetInstance().GetBulletData(idList[m]);
                    ResourceDto bulletResData = AppUtility.Singleton<FileMgr>.GetInstance().GetResourceData(bulletData.resId);
                    AppUtility.Singleton<LevelMgr>.GetInstance().SetDic(bulletResData.packName, bulletResData.name);
                }
            }
        }
        // Player skill resources follow the same non-zero checks as the pet skills above.
        SkillDto playerSkillData = AppUtility.Singleton<FileMgr>.GetInstance().GetSkillData(playerLvData.skillId);
        if (playerSkillData.startResId != 0)
        {
            ResourceDto resData = AppUtility.Singleton<FileMgr>.GetInstance().GetResourceData(playerSkillData.startResId);
            AppUtility.Singleton<LevelMgr>.GetInstance().SetDic(resData.packName, resData.name);
        }
        if (playerSkillData.rangeResId != 0)
        {
            ResourceDto resData = AppUtility.Singleton<FileMgr>.GetInstance().GetResourceData(playerSkillData.rangeResId);
            AppUtility.Singleton<LevelMgr>.GetInstance().SetDic(resData.packName, resData.name);
        }
        if (playerSkillData.processResId != 0)
        {
            ResourceDto resData = AppUtility.Singleton<FileMgr>.GetInstance().GetResourceData(playerSkillData.processResId);
            AppUtility.Singleton<LevelMgr>.GetInstance().SetDic(resData.packName, resData.name);
        }
        if (playerSkillData.hitResId != 0)
        {
            ResourceDto resData = AppUtility.Singleton<FileMgr>.GetInstance().GetResourceData(playerSkillData.hitResId);
            AppUtility.Singleton<LevelMgr>.GetInstance().SetDic(resData.packName, resData.name);
        }
        if (playerSkillData.buffResId != 0)
        {
            ResourceDto resData = AppUtility.Singleton<FileMgr>.GetInstance().GetResourceData(playerSkillData.buffResId);
            AppUtility.Singleton<LevelMgr>.GetInstance().SetDic(resData.packName, resData.name);
        }

        // The rampage resource is looked up through the current player's PlayerDto and registered
        // without a zero check.
        PlayerDto playerDto = AppUtility.Singleton<FileMgr>.GetInstance().GetPlayerDtoData(AppUtility.Singleton<GameDataCenter>.GetInstance().gUserData.curPlayerMoudleId);
        ResourceDto rampageRes = AppUtility.Singleton<FileMgr>.GetInstance().GetResourceData(playerDto.rampageId);
        AppUtility.Singleton<LevelMgr>.GetInstance().SetDic(rampageRes.packName, rampageRes.name);


        //缓存常用特效资源
        AppUtility.Singleton<LevelMgr>.GetInstance().SetDic("Effect_Warning", "Warning");
        // A pack can be registered several times with different asset names, as Effect_Warning is
        // here; Effect_ReadyGo is the name InfinityStartIntoScence later takes from the pool.
        AppUtility.Singleton<LevelMgr>.GetInstance().SetDic("Effect_Warning", "Effect_ReadyGo");
        AppUtility.Singleton<LevelMgr>.GetInstance().SetDic("Effect_PlayerComeIn", "Effect_PlayerComeIn");
        AppUtility.Singleton<LevelMgr>.GetInstance().SetDic("Effect_PlayerComeIn", "Effect_200020_beijingsuduxian");
        AppUtility.Singleton<LevelMgr>.GetInstance().SetDic("GetEffect", "GetEffect");
        AppUtility.Singleton<LevelMgr>.GetInstance().SetDic("Effect_Protect", "Defand");
        AppUtility.Singleton<LevelMgr>.GetInstance().SetDic("Skill_Effect_210310", "210310_02");
        AppUtility.Singleton<LevelMgr>.GetInstance().SetDic("Skill_Effect_200010", "Effect_Skill_200010");
        AppUtility.Singleton<LevelMgr>.GetInstance().SetDic("Effect_Boss_240040", "Effect_Boss_240040_01");
        AppUtility.Singleton<LevelMgr>.GetInstance().SetDic("Effect_Boss_240040", "Effect_Boss_240040_02");
        AppUtility.Singleton<LevelMgr>.GetInstance().SetDic("Effect_Boss_240040", "Effect_Boss_240110");
        AppUtility.Singleton<LevelMgr>.GetInstance().SetDic("Effect_Boss_240040", "Effect_Boss_240120");
        AppUtility.Singleton<LevelMgr>.GetInstance().SetDic("Item_Money", "MoneyS");
        AppUtility.Singleton<LevelMgr>.GetInstance().SetDic("Item_Money", "MoneyM");
        AppUtility.Singleton<LevelMgr>.GetInstance().SetDic("Item_Money", "MoneyL");
        AppUtility.Singleton<LevelMgr>.GetInstance().SetDic("Item_Equit", "equit");
        AppUtility.Singleton<LevelMgr>.GetInstance().SetDic("Item_Equit", "Item_5400020");
        AppUtility.Singleton<LevelMgr>.GetInstance().SetDic("Item_Equit", "Item_5400030");
        AppUtility.Singleton<LevelMgr>.GetInstance().SetDic("Item_Equit", "Item_5400040");

        // LoadAnim runs last so that m_preLoadAnimName holds every name from the waves and the
        // boss table before requests and counting begin.
        LoadAnim();
    }

    /// <summary>
    /// Runs when the pool finishes loading; it destroys the loading UI, then moves the level
    /// machine to InfinityStartAnimate.
    /// </summary>
    public void LoadEnd()
    {
        //关闭窗口
        AppUtility.Singleton<GameUIMgr>.GetInstance().Destroy(UINameID.UI_NAME_LOADING);
        AppUtility.Singleton<LevelMgr>.GetInstance().mLevelMachine.ChangeState(InfinityStartAnimate.instance);
    }
}

/// <summary>
/// State with only the shared-instance accessor; Enter, Execute and Exit are inherited no-ops, and
/// GetStateType reports LEVEL_NULL.
/// </summary>
public class InfinityEnter : LevelStat.LevelStatBase
{
    static InfinityEnter m_state = null;
    public InfinityEnter() {}

    public static InfinityEnter instance
    {
        get
        {
            if (m_state == null)
            {
                m_state = new InfinityEnter();
            }
            return m_state;
        }
    }
}
