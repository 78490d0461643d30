using UnityEngine;

/// <summary>
/// The start component on the scene object GameMain. It inits the managers, the SDK and the
/// loading screen, whose end starts FileMgr.LoadConfig, then ticks the managers each frame.
/// VersionManager is added once the config has loaded, since its Init reads FileMgr.config.
/// </summary>
public class GameMain : MonoBehaviour
{
    // The level designer's wave preview: the config chain starts without the loading screen and
    // ends in FileMgr's tool branch, which reads the CurWave file; LevelMgr.Simulate spawns it.
    public bool isSimulate = false;

    // LevelMgr.Init runs in Start, after SpawnPool.Awake has registered the "Pool".
    void Start()
    {
        AppUtility.Singleton<GameUIMgr>.GetInstance().Init();
        AppUtility.Singleton<GameEnitity.EnitityMgr>.GetInstance().Init();
        AppUtility.Singleton<GameSkill.EffectMgr>.GetInstance().Init();
        AppUtility.Singleton<LevelMgr>.GetInstance().Init();
        gameObject.AddComponent<SDKMgr>();
        if (isSimulate)
        {
            AppUtility.Singleton<Model.FileMgr>.GetInstance().LoadConfig();
        }
        else
        {
            AppUtility.Singleton<GameUIMgr>.GetInstance().LoadUI(UINameID.UI_NAME_LOADING, false);
        }
    }

    void Update()
    {
        if (GetComponent<VersionManager>() == null && AppUtility.Singleton<Model.FileMgr>.GetInstance().config != null)
        {
            gameObject.AddComponent<VersionManager>();
        }
        AppUtility.Singleton<GameUIMgr>.GetInstance().Update(Time.deltaTime);
        AppUtility.Singleton<LevelMgr>.GetInstance().Update(Time.deltaTime);
        AppUtility.Singleton<GameEnitity.EnitityMgr>.GetInstance().Update(Time.deltaTime);
        if (isSimulate)
        {
            AppUtility.Singleton<LevelMgr>.GetInstance().Simulate(Time.deltaTime);
        }
    }
}
