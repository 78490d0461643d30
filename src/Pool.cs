/*
 * Loads named prefabs from asset packs into the spawn pool called "Pool", and reports progress to
 * the loading screen. When every requested prefab has a prefab pool, it calls the caller's
 * callback. Inist must run first, because CallBackLoad uses the pool field that Inist sets. After
 * loading, GetPoolObject and ClosePoolObject spawn and despawn by name. ClearPoolObject destroys
 * the game entities, empties the pool's bookkeeping and destroys the scene root.
 */
using UnityEngine;
using System.Collections.Generic;
using TelsaRen;
using PathologicalGames;

public class Pool : AppUtility.Singleton<Pool>
{
    public delegate void CallBackFun();
    private Transform spawnPoolTrans;

    private PathologicalGames.SpawnPool pool;

    /// <summary>
    /// The total number of prefab names requested in the last LoadPoolObject call, across all
    /// packs.
    /// </summary>
    private int poolCount=0;

    private bool isLoadover = false;

    public CallBackFun callbackfun;

    public enum PoolType
    {
        NONE = 0,
        POOL_BULLET_FLY ,
        POOL_BULLET_HIT,
        POOL_ENEMY,
        POOL_ENEMY_EFFECT,
        POOL_CHARACTAR_N_OTHERS,
    }

    public void Inist()
    {
        // GameObject.Find returns null when no active object has this name, so the .transform
        // access would throw.
        spawnPoolTrans = GameObject.Find("SpawnPool").transform;
        pool = PoolManager.Pools["Pool"];
    }

    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
	}
    //加载对象到缓存池
    public void LoadPoolObject(Dictionary<string, List<string>> poolData, CallBackFun fun)
    {
        poolCount = 0;
        // Counts every name before starting any load, so that each completion check in
        // CallBackLoad sees the full total. For example, packs with 3 and 2 names give 5.
        foreach (string packName in poolData.Keys)
        {
            for (int j=0;j< poolData[packName].Count;++j)
            {
                ++poolCount;
            }
        }
        foreach (string packName in poolData.Keys)
        {
            for (int j = 0; j < poolData[packName].Count; ++j)
            {
                LoadCreatureData data = new LoadCreatureData();
                data.packName = packName;
                data.name = poolData[packName][j];
                data.fun = CallBackLoad;
                BundleMgr.Instance.LoadBullet(data);
            }
        }
        callbackfun = fun;
    }

    public void CallBackLoad(Object ob, LoadCreatureData data)
    {
        PrefabPool perfabPool = new PrefabPool((ob as GameObject).transform);
        // A new prefab pool is only registered when the options list does not already contain it.
        // Otherwise this load adds no progress and makes no completion check.
        if (!pool._perPrefabPoolOptions.Contains(perfabPool))
        {
            {
                perfabPool.preloadAmount = 1;
                perfabPool.limitInstances = false;
                perfabPool.limitFIFO = false;
                perfabPool.cullDespawned = false;
                perfabPool.cullAbove = 10;
                perfabPool.cullDelay = 5;
                perfabPool.cullMaxPerPass = 5;
            }
            pool._perPrefabPoolOptions.Add(perfabPool);
            // Builds the prefab pool from the entry just appended, at the last index.
            pool.CreatePrefabPool(pool._perPrefabPoolOptions[pool._perPrefabPoolOptions.Count - 1]);

            LoadingUI ui = AppUtility.Singleton<GameUIMgr>.GetInstance().GetUI(UINameID.UI_NAME_LOADING) as LoadingUI;
            if (ui != null && ui.mUITrans != null)
            {
                // Passes 0.5 divided by the total, for example 0.1 per prefab when five names were
                // requested.
                ui.SetLoadingVaule(0.5f/poolCount);
            }
            // Fires the callback when the registered options reach the requested total, for
            // example on the fifth of five.
            if (poolCount == pool._perPrefabPoolOptions.Count)
            {
                callbackfun();
            }
        }
    }

    public GameObject GetPoolObject(string objectname)
    {

        SpawnPool pool;
        // TryGetValue means a missing pool logs an error and returns null instead of throwing.
        if (PoolManager.Pools.TryGetValue("Pool", out pool))
        {
            GameObject obj= pool.Spawn(objectname).gameObject;
            return obj;
        }
        else
        {
            Debug.LogError("Error:Pool name error");
            return null;
        }
    }

    public void ClosePoolObject(Transform objectTransform)
    {
        SpawnPool objectPool = PoolManager.Pools["Pool"];
        objectPool.Despawn(objectTransform);
    }

    private Transform GetPoolTrans(string name)
    {
        Transform poolTrans = spawnPoolTrans.FindChild(name);
        return poolTrans;
    }



    public void ClearPoolObject()
    {
        //销毁攻击的ob
        AppUtility.Singleton<GameEnitity.EnitityMgr>.GetInstance().DestroyAllBullet();
        //销毁装备
        AppUtility.Singleton<GameEnitity.EnitityMgr>.GetInstance().DestroyAllItem();
        //销毁怪物
        AppUtility.Singleton<GameEnitity.EnitityMgr>.GetInstance().DestroyAllEnemy();
        SpawnPool pool = PoolManager.Pools["Pool"];
        // Stops the pool's coroutines before tearing down its prefab pools, and clears every list
        // so the pool can be filled again by LoadPoolObject.
        pool.StopAllCoroutines();
        pool._spawned.Clear();
        foreach (PrefabPool pp in pool._prefabPools)
        {
            pp.SelfDestruct();
        }
        pool._prefabPools.Clear();
        pool.prefabs._Clear();
        pool._perPrefabPoolOptions.Clear();
        // Clears only the local reference; PoolManager.Pools still holds the SpawnPool.
        pool = null;

        Object.Destroy(AppUtility.Singleton<LevelMgr>.GetInstance().m_SceneTrans.gameObject);
        //销毁主角色
        AppUtility.Singleton<GameEnitity.EnitityMgr>.GetInstance().DestroyEnitity(GameEnitity.EnitityType.ENITITY_PLAYER, AppUtility.Singleton<GameEnitity.EnitityMgr>.GetInstance().GetPlayer().GetData().m_Id);
        //销毁宠物
        List<GameEnitity.BaseEnitity> petList = AppUtility.Singleton<GameEnitity.EnitityMgr>.GetInstance().GetPetList();
        // Goes from the end of the list, so removals made while destroying pets would not skip
        // entries.
        for (int i = petList.Count-1; i >=0; --i)
        {
            AppUtility.Singleton<GameEnitity.EnitityMgr>.GetInstance().DestroyEnitity(GameEnitity.EnitityType.ENITITY_PET, petList[i].GetData().m_Id);
        }
    }
}
