/*
 * Loads the game's JSON config, the player's encrypted save file and sixteen CSV data tables at
 * startup, then answers lookups on those tables from one singleton object. Loading is a callback
 * chain: LoadConfig requests the config, its callback reads the save file and calls LoadResource,
 * and each table callback parses its text, advances the loading bar and starts the next loader
 * until LoadBulletCallBack opens the main UI. The config object supplies every table path, so
 * nothing after the config step works without it. Level and endless-mode wave files are loaded on
 * demand into GameDataCenter's level data and handed to LevelMgr.
 */
using System;
using System.Collections.Generic;
using System.Text;
using AppUtility;
using UnityEngine;
using ICSharpCode.SharpZipLib.Zip;
using System.IO;
using Common;
using TelsaRen;

namespace Model
{
    /// <summary>
    /// Holds every parsed table. Each table field stays null until the startup chain reaches its
    /// callback, and the getters use it without a check, so they belong after loading has passed
    /// that step.
    /// </summary>
    public class FileMgr : Singleton<FileMgr>
    {
        /// <summary>
        /// Relative path that GetPath passes to GlobolFun to resolve a readable location before the
        /// config JSON is requested.
        /// </summary>
        public const string m_LocalPath = "/config/config.txt";//通过unity可以访问的地址

        public const string m_NetPath = "";//通过unity可以访问的地址

        /// <summary>
        /// Together with m_FileTotalCount this gives the progress step: every loading callback
        /// passes 1 / 18, about 0.056, to SetLoadingVaule; how the bar combines these values is up
        /// to LoadingUI.
        /// </summary>
        private const float m_FileTotalProgress = 1;

        private const float m_FileTotalCount = 18;
        /// <summary>
        /// Built by LoadConfigCallBack from the config JSON. Every loader after it takes its file
        /// path from here, so it must be set before LoadResource runs.
        /// </summary>
        public ConfigDto config;
        public string str = string.Empty;

        /// <summary>
        /// Set on the first LoadConfig call so the startup chain starts only once; nothing in this
        /// class clears it.
        /// </summary>
        private bool m_hadLoad = false;

        /// <summary>
        /// Set at the start of each LoadConfig call to persistentDataPath + "/data".
        /// LoadGameSaveFile and SaveDataFile both read or overwrite this single file.
        /// </summary>
        public string m_saveFilePath;

        /// <summary>
        /// Each table field from here on is created fresh by its load callback, which replaces any
        /// earlier instance.
        /// </summary>
        private ResourceCsv m_ResourceCsv;

        private EnemyCsv m_enemyCsv;

        private BulletCsv m_bulletCsv;

        private SkillCsv m_skillCsv;

        private GuideCsv m_guideCsv;

        private ShopCsv m_shopCsv;

        private ItemCsv m_itemCsv;

        private DropCsv m_dropCsv;

        private PetCsv m_petCsv;

        private PetLevelCsv m_petLevelCsv;

        private LevelCsv m_levelCsv;

        private PlayerCsv m_playerCsv;

        private PlayerLvCsv m_playerLvCsv;

        private TaskCsv m_taskCsv;

        private LotteryCsv m_lotteryCsv;

        private InfinityBossCsv m_InfinityBossCsv;

        /// <summary>
        /// Replaced each time a level's wave file finishes loading, so it holds only the waves of
        /// the most recently loaded level.
        /// </summary>
        private LevelWaveCsv m_levelWaveCsv;

        /// <summary>
        /// Same for endless mode: replaced each time the endless wave file finishes loading.
        /// </summary>
        private InfimityCsv m_infinityWaveCsv;

        public FileMgr()
        {
        }

        /// <summary>
        /// Lookup pattern shared by the Get...Data methods: ContainsKey then the indexer. A missing
        /// id is logged with its value and null is returned instead of a KeyNotFoundException, so
        /// callers must handle null.
        /// </summary>
        public ResourceDto GetResourceData(int id)
        {
            if (m_ResourceCsv.m_dataList.ContainsKey(id))
            {
                return m_ResourceCsv.m_dataList[id];
            }
            else
            {
                EngineDebug.GetInstance().Error("获取资源id错误:" + id);
                return null;
            }
        }

        /// <summary>
        /// Same lookup on the enemy table. Before LoadEnemyCallBack has run, m_enemyCsv is null and
        /// this line throws.
        /// </summary>
        public EnemyDto GetEnemyData(int id)
        {
            if (m_enemyCsv.m_dataList.ContainsKey(id))
            {
                return m_enemyCsv.m_dataList[id];
            }
            else
            {
                EngineDebug.GetInstance().Error("获取敌人配置数据id错误:" + id);
                return null;
            }
        }

        /// <summary>
        /// The bullet table is the last one loaded in the chain, so this lookup works only after
        /// LoadBulletCallBack has run.
        /// </summary>
        public BulletDto GetBulletData(int id)
        {
            if (m_bulletCsv.m_dataList.ContainsKey(id))
            {
                return m_bulletCsv.m_dataList[id];
            }
            else
            {
                EngineDebug.GetInstance().Error("获取子弹配置数据id错误:" + id);
                return null;
            }
        }

        /// <summary>
        /// The skill table loads just before the bullet table; an unknown id gives null as in the
        /// other lookups.
        /// </summary>
        public SkillDto GetSkillData(int id)
        {
            if (m_skillCsv.m_dataList.ContainsKey(id))
            {
                return m_skillCsv.m_dataList[id];
            }
            else
            {
                EngineDebug.GetInstance().Error("获取技能数据id错误:" + id);
                return null;
            }
        }

        /// <summary>
        /// Guide rows are keyed by id; an unknown id is logged and gives null.
        /// </summary>
        public GuideDto GetGuideData(int id)
        {
            if (m_guideCsv.m_dataList.ContainsKey(id))
            {
                return m_guideCsv.m_dataList[id];
            }
            else
            {
                EngineDebug.GetInstance().Error("获取新手数据id错误:" + id);
                return null;
            }
        }

        public ShopDto GetShopData(int id)
        {
            if (m_shopCsv.m_dataList.ContainsKey(id))
            {
                return m_shopCsv.m_dataList[id];
            }
            else
            {
                EngineDebug.GetInstance().Error("获取商城数据id错误:" + id);
                return null;
            }
        }

        /// <summary>
        /// Scans the whole shop table and keeps the entries of the given page. An unknown page
        /// gives an empty list, never null.
        /// </summary>
        public List<ShopDto> GetShopDataByPage(int page)
        {
            // Entries keep the dictionary's enumeration order. A new list is built on each call,
            // so callers may change it without affecting the table.
            List<ShopDto> dto = new List<ShopDto>();
            foreach (var t in m_shopCsv.m_dataList.Values)
            {
                if (t.page == page)
                {
                    dto.Add(t);
                }
            }
            return dto;
        }

        /// <summary>
        /// Covers the item table only; drop rows live in m_dropCsv and are reached through
        /// GetDropData.
        /// </summary>
        public ItemDto GetItemData(int id)
        {
            if (m_itemCsv.m_dataList.ContainsKey(id))
            {
                return m_itemCsv.m_dataList[id];
            }
            else
            {
                EngineDebug.GetInstance().Error("获取物品数据id错误:" + id);
                return null;
            }
        }

        public DropDto GetDropData(int id)
        {
            if (m_dropCsv.m_dataList.ContainsKey(id))
            {
                return m_dropCsv.m_dataList[id];
            }
            else
            {
                EngineDebug.GetInstance().Error("获取掉落数据id错误:" + id);
                return null;
            }
        }

        /// <summary>
        /// Pet template lookup. The pet table loads late in the chain, after lottery.
        /// </summary>
        public PetDto GetPetData(int id)
        {
            if (m_petCsv.m_dataList.ContainsKey(id))
            {
                return m_petCsv.m_dataList[id];
            }
            else
            {
                EngineDebug.GetInstance().Error("获取宠物数据id错误:" + id);
                return null;
            }
        }

        /// <summary>
        /// 获取全部宠物模板id
        /// </summary>
        /// <returns></returns>
        public List<int> GetPetMoudleIDs()
        {
            // Only a null dictionary gives null; an empty table gives an empty list. The keys are
            // copied, so the returned list can be changed without touching the table.
            if (m_petCsv.m_dataList == null)
            {
                return null;
            }

            List<int> indexs = new List<int>();

            foreach (int tIndex in m_petCsv.m_dataList.Keys)
            {
                indexs.Add(tIndex);
            }

            return indexs;
        }

        /// <summary>
        /// 获取全部宠物数据
        /// </summary>
        /// <returns></returns>
        public Dictionary<int, PetDto> GetAllPet()
        {
            // Returns the table's own dictionary, not a copy. Adding or removing entries through
            // it changes what every other getter sees.
            return m_petCsv.m_dataList;
        }

        /// <summary>
        /// 获取未购买的宠物
        /// </summary>
        /// <returns></returns>
        public List<PetDto> GetNoBuyPets()
        {
            // Starts with every pet, then removes those the user owns. Example: a table of 2010,
            // 2020 and 2030 with a petList holding 2010 gives 2020 and 2030.
            List<PetDto> dtos = new List<PetDto>();

            foreach (PetDto dto in m_petCsv.m_dataList.Values)
            {
                dtos.Add(dto);
            }

            foreach (PetDto dto in m_petCsv.m_dataList.Values)
            {     
                // Remove deletes the first matching reference and does nothing if it is already
                // gone, so owning two pets of one template is handled.
                foreach (PetData data in GameDataCenter.GetInstance().gUserData.petList)
                {
                    if (dto.id == data.moudleID)
                    {
                        dtos.Remove(dto);
                    }

                }
            }
            return dtos;
        }

        public PetLevelDto GetPetLevelData(int id)
        {
            if (m_petLevelCsv.m_dataList.ContainsKey(id))
            {
                return m_petLevelCsv.m_dataList[id];
            }
            else
            {
                EngineDebug.GetInstance().Error("获取宠物等级数据id错误:" + id);
                return null;
            }
        }

        public LevelDto GetLevelDtoData(int id)
        {
            if (m_levelCsv.m_dataList.ContainsKey(id))
            {
                return m_levelCsv.m_dataList[id];
            }
            else
            {
                EngineDebug.GetInstance().Error("获取关卡数据id错误:" + id);
                return null;
            }
        }

        /// <summary>
        /// Counts entries, not the highest id; when ids have gaps the two differ.
        /// </summary>
        public int GetLevelCsvCount()
        {
            return m_levelCsv.m_dataList.Count;
        }

        public PlayerDto GetPlayerDtoData(int id)
        {
            if (m_playerCsv.m_dataList.ContainsKey(id))
            {
                return m_playerCsv.m_dataList[id];
            }
            else
            {
                EngineDebug.GetInstance().Error("获取玩家数据id错误:" + id);
                return null;
            }
        }

        /// <summary>
        /// 获取玩家数据在表中的位置
        /// </summary>
        /// <returns></returns>
        public int GetPlayerDtoDataIndex(int id)
        {
            // Counts the keys enumerated before id in the dictionary. Example: keys 1010, 1020 and
            // 1030 with id 1030 give 2.
            int index = 0;

            if (m_playerCsv.m_dataList.ContainsKey(id))
            {
                foreach (int tIndex in m_playerCsv.m_dataList.Keys) 
                {
                    if (id == tIndex)
                    {
                        break;
                    }
                    index += 1;
                }
                return index;
            }
            else
            {
                // An unknown id is logged and gives 0, the same result as the first entry, so
                // callers cannot tell the two apart by the return value.
                EngineDebug.GetInstance().Error("获取玩家数据id错误:" + id);
                return 0;
            }
        }

        /// <summary>
        /// 获取全部玩家模板id
        /// </summary>
        /// <returns></returns>
        public List<int> GetPlayersMoudelIDs()
        {
            // Same shape as GetPetMoudleIDs: null only for a null dictionary, otherwise a new list
            // of the player template ids.
            if (m_playerCsv.m_dataList == null)
            {
                return null;
            }

            List<int> indexs = new List<int>();

            foreach (int tIndex in m_playerCsv.m_dataList.Keys)
            {
                indexs.Add(tIndex);
            }

            return indexs;
        }

        public PlayerLVDto GetPlayerLvDtoData(int id)
        {
            if (m_playerLvCsv.m_dataList.ContainsKey(id))
            {
                return m_playerLvCsv.m_dataList[id];
            }
            else
            {
                EngineDebug.GetInstance().Error("获取玩家等级属性数据id错误:" + id);
                return null;
            }
        }

        public TaskDto GetTaskDtoData(int id)
        {
            if (m_taskCsv.m_dataList.ContainsKey(id))
            {
                return m_taskCsv.m_dataList[id];
            }
            else
            {
                EngineDebug.GetInstance().Error("获取task属性数据id错误:" + id);
                return null;
            }
        }

        public LotteryDto GetLotteryDtoData(int id)
        {
            if (m_lotteryCsv.m_dataList.ContainsKey(id))
            {
                return m_lotteryCsv.m_dataList[id];
            }
            else
            {
                EngineDebug.GetInstance().Error("获取lottery属性数据id错误:" + id);
                return null;
            }
        }

        public Dictionary<int, List<LotteryDto>> GetLotteryByGroupId(int groupid)
        {
            // The result always has exactly the keys 1 and 2, even when the group has no rows. Key
            // 1 collects rows of lotteryType 1 and key 2 rows of lotteryType 2; rows of any other
            // type are dropped. Example: group 3 with rows of types 1, 2 and 2 gives 1 → one row
            // and 2 → two rows.
            Dictionary<int, List<LotteryDto>> dic = new Dictionary<int, List<LotteryDto>>();

            List<LotteryDto> petget = new List<LotteryDto>();
            List<LotteryDto> propget = new List<LotteryDto>();
            foreach (var tDto in m_lotteryCsv.m_dataList.Values) 
            {  
                if (groupid == tDto.group && tDto.lotteryType == 1)
                {
                    petget.Add(tDto);
                }else if(groupid == tDto.group && tDto.lotteryType == 2)
                {
                    propget.Add(tDto);
                }
            }

            dic.Add(1, petget);
            dic.Add(2, propget);

            return dic;
        }

        /// <summary>
        /// Single boss entry by id. GetInfinityBossListData and GetInfinityBossDataIndexs return
        /// the whole pool.
        /// </summary>
        public InfinityBossDto GetInfinityBossData(int id)
        {
            if (m_InfinityBossCsv.m_dataList.ContainsKey(id))
            {
                return m_InfinityBossCsv.m_dataList[id];
            }
            else
            {
                EngineDebug.GetInstance().Error("获取boss池属性数据id错误:" + id);
                return null;
            }
        }

        public List<InfinityBossDto> GetInfinityBossListData()
        {
            // A new list is built on each call, but the DTOs in it are the table's own objects.
            List<InfinityBossDto> list = new List<InfinityBossDto>();
            foreach (var tDto in m_InfinityBossCsv.m_dataList.Values)
            {
                list.Add(tDto);
            }
            return list;
        }

        public List<int> GetInfinityBossDataIndexs()
        {
            // Unlike the pet and player id lists, a null boss dictionary is logged as an error
            // before null is returned.
            if (m_InfinityBossCsv.m_dataList != null)
            {
                List<int> indexs = new List<int>();
                foreach (int tIndex in m_InfinityBossCsv.m_dataList.Keys)
                {
                    indexs.Add(tIndex);
                }
                return indexs;
            }
            else
            {
                EngineDebug.GetInstance().Error("获取boss池indexs数据id错误");
                return null;
            }
        }

        public void GetLevelData(int id)
        {
            // A new LevelData replaces the previous one in GameDataCenter before any field is
            // filled, so no wave list or field from an earlier level carries over.
            GameDataCenter.GetInstance().gLevelData = new LevelData();

            // The id must exist in the level table, and its taskid in the task table, because both
            // returned DTOs are read without a null check.
            LevelDto tLevelData = GetLevelDtoData(id);

            GameDataCenter.GetInstance().gLevelData.id = tLevelData.id;

            GameDataCenter.GetInstance().gLevelData.levelType = (LevelType)tLevelData.type;

            GameDataCenter.GetInstance().gLevelData.sceneId = tLevelData.sceneId;

            GameDataCenter.GetInstance().gLevelData.bossSceneId = tLevelData.bossSceneId;

            GameDataCenter.GetInstance().gLevelData.mCountdown = tLevelData.countdown;

            // Only the task's type is copied into the level data; the rest of the task row stays
            // in the task table.
            TaskDto task = FileMgr.GetInstance().GetTaskDtoData(tLevelData.taskid);

            GameDataCenter.GetInstance().gLevelData.taskType = task.type;

            // The wave file path is the configured prefix plus the level id, e.g. id 3 gives
            // LevelWavePath + "3.csv". The load is asynchronous, and the callback writes waveList
            // into whatever gLevelData holds when it fires.
            BundleMgr.Instance.LoadOtherFile(config.LevelWavePath + id + ".csv", LoadLevelDataWWWCallBack);
        }

        public void LoadLevelDataWWWCallBack(WWW www)
        {
            // Parses the wave CSV with the CSV_TYPE_LEVEL type and stores its dictionary as the
            // level's wave list. The completed LevelData then goes to LevelMgr.LoadSceneCallBack,
            // the hand-off point for building the level.
            m_levelWaveCsv = new LevelWaveCsv();
            m_levelWaveCsv.Init(www.text, CsvType.CSV_TYPE_LEVEL);
            EngineDebug.GetInstance().Log(www.text);
            GameDataCenter.GetInstance().gLevelData.waveList = m_levelWaveCsv.m_dataList;
            LevelMgr.GetInstance().LoadSceneCallBack(GameDataCenter.GetInstance().gLevelData);
        }

        /// <summary>
        /// 加载无尽副本
        /// </summary>
        public void GetinfinityData()
        {
            // Endless mode has no level id: it always loads the single file
            // config.InfinityLevelCsv and starts with a countdown of 0.
            GameDataCenter.GetInstance().gInfinityData = new InfinityData();

            GameDataCenter.GetInstance().gInfinityData.type = LevelType.LEVEL_INFINITE;

            GameDataCenter.GetInstance().gInfinityData.countdown = 0;

            BundleMgr.Instance.LoadOtherFile(config.InfinityLevelCsv, LoadInfinityDataWWWCallBack);
        }

        /// <summary>
        /// 加载无尽副本数据
        /// </summary>
        /// <param name="www"></param>
        public void LoadInfinityDataWWWCallBack(WWW www)
        {
            m_infinityWaveCsv = new InfimityCsv();
            m_infinityWaveCsv.Init(www.text, CsvType.CSV_TYPE_INFINITY_LEVEL);
            EngineDebug.GetInstance().Log(www.text);
            GameDataCenter.GetInstance().gInfinityData.waveList = m_infinityWaveCsv.m_dataList;
            // type is assigned again just before the hand-off, so the value LevelMgr receives does
            // not depend on the assignment made in GetinfinityData.
            GameDataCenter.GetInstance().gInfinityData.type = LevelType.LEVEL_INFINITE;
            LevelMgr.GetInstance().LoadSceneCallBack(GameDataCenter.GetInstance().gInfinityData);
        }

        /// <summary>
        /// 加载本地配置文件
        /// </summary>
        /// <returns></returns>
        public bool LoadConfig()
        {
            // The save path is refreshed on every call, including repeat calls that load nothing,
            // because this line sits before the guard.
            m_saveFilePath = Application.persistentDataPath + "/data";

            // Only the first call starts the chain and returns true; later calls return false. The
            // flag is set before the asynchronous request, so a call made while the config is
            // still loading also returns false.
            if (m_hadLoad == false)
            {
                m_hadLoad = true;

                //开始加载文件.
                LoadingUI mLoadingUI = GameUIMgr.GetInstance().GetUI(UINameID.UI_NAME_LOADING) as LoadingUI;

                // Every loading-screen update in this class first checks that the loading UI is
                // not in the UI_STATE_NULL state (never loaded).
                if (mLoadingUI.mState != UIState.UI_STATE_NULL)
                {
                    mLoadingUI.SetLoadingString(GlobolStatic.LOAD_RESOURCE);
                }

                // GetPath picks the config location. LoadConfigCallBack runs when the file arrives
                // and starts every later step.
                BundleMgr.Instance.LoadOtherFile(GetPath(), LoadConfigCallBack);
                return true;
            }
            return false;
        }

        /// <summary>
        /// 配置加载完成.
        /// </summary>
        /// <param name="www"></param>
        public void LoadConfigCallBack(WWW www)
        {
            EngineDebug.GetInstance().Log(www.text);
            

            // The config text is JSON, and its top-level map goes straight into ConfigDto, whose
            // fields name the file for every CSV loaded afterwards.
            Dictionary<string, object> map = AppUtility.Json.Deserialize(www.text) as Dictionary<string, object>;

            config = new ConfigDto(map);

            //进度条处理.
            LoadingUI mLoadingUI = GameUIMgr.GetInstance().GetUI(UINameID.UI_NAME_LOADING) as LoadingUI;
            
            if (mLoadingUI.mState != UIState.UI_STATE_NULL)
            {
                // The config step counts as one 1/18 step of the progress bar, like each table.
                mLoadingUI.SetLoadingVaule(m_FileTotalProgress / m_FileTotalCount);
            }
            //开始加载玩家存储文件.
            LoadGameSaveFile();
        }

        /// <summary>
        /// 加载玩家本地存储文件
        /// </summary>
        public void LoadGameSaveFile()
        {
            // Runs before the save is decrypted or a new save is encrypted in this method.
            EncryptionMgr.GetInstance().SymmetricMethod();
            //如果存储文件存在
            if (File.Exists(m_saveFilePath))
            {
                LoadingUI mLoadingUI = GameUIMgr.GetInstance().GetUI(UINameID.UI_NAME_LOADING) as LoadingUI;
                if (mLoadingUI.mState != UIState.UI_STATE_NULL)
                {
                    mLoadingUI.SetLoadingString(GlobolStatic.LOAD_RESOURCE);
                }
                // Only the JSON mapping is inside the try. A throw from File.ReadAllText or
                // Decrypto leaves this method before LoadResource is reached.
                string saveText = File.ReadAllText(m_saveFilePath);

                string json = EncryptionMgr.GetInstance().Decrypto(saveText);

                try
                {
                    // On success the parsed UserData replaces GameDataCenter's user data as it is;
                    // no default values are merged in.
                    GameDataCenter.GetInstance().gUserData = LitJson.JsonMapper.ToObject<UserData>(json);
                }
                catch
                {
                    if (mLoadingUI.mState != UIState.UI_STATE_NULL)
                    {
                        mLoadingUI.SetLoadingString(GlobolStatic.LOAD_RESOURCE);
                    }

                    // A save that fails to parse is replaced by a new default profile, identical
                    // to the one built when no save exists, and written straight back over the
                    // unreadable file.
                    UserData gUserData = new UserData();

                    gUserData.userGUID = SystemInfo.deviceName;

                    // The date is stored as a number, yyyyMMdd.
                    gUserData.lotteryDay = int.Parse(DateTime.Now.ToString("yyyyMMdd"));
                    gUserData.lotteryCount = 0;
                    gUserData.guideStep = 0;
                    gUserData.lastAddEnergyTime = string.Empty;
                    gUserData.settingMessage = true;
                    gUserData.settingMusic = true;
                    gUserData.settingSound = true;

                    PlayerData player = new PlayerData();
                    player.moudleID = 1010;
                    player.level = 1;
                    gUserData.playerList.Add(player);

                    // Matches the only player added above, 1010, so a new profile's current
                    // character is one it owns.
                    gUserData.curPlayerMoudleId = 1010;

                    PetData pet = new PetData();
                    pet.moudleID = 2010;
                    pet.level = 1;
                    pet.isFight = false;
                    pet.pos = 0;
                    gUserData.petList.Add(pet);
                    // Starting inventory: 2 of item 5600010 and 5 of item 5500010, added through
                    // AddItemCount, then 500 gold.
                    gUserData.AddItemCount(5600010, 2);
                    gUserData.AddItemCount(5500010, 5);
                    gUserData.glod = 500;
                    GameDataCenter.GetInstance().gUserData = gUserData;

                    string inputString = LitJson.JsonMapper.ToJson(gUserData);

                    // FileMode.Create truncates an existing file or creates a new one, so the
                    // whole save is rewritten.
                    FileStream fs = new FileStream(m_saveFilePath, FileMode.Create);

                    string encrypted = EncryptionMgr.GetInstance().Encrypto(inputString);

                    // The encrypted string is turned into bytes with Encoding.Default before it is
                    // written.
                    byte[] data = Encoding.Default.GetBytes(encrypted);

                    fs.Write(data, 0, data.Length);

                    fs.Flush();

                    fs.Close();
                }
            }
            else//如果存储文件不存在.就创建
            {
                LoadingUI mLoadingUI = GameUIMgr.GetInstance().GetUI(UINameID.UI_NAME_LOADING) as LoadingUI;

                if (mLoadingUI.mState != UIState.UI_STATE_NULL)
                {
                    mLoadingUI.SetLoadingString(GlobolStatic.LOAD_RESOURCE);
                }

                // First launch: the same default profile as the parse-failure branch. It is built
                // and saved before the tables load, so gUserData is assigned before LoadResource
                // runs.
                UserData gUserData = new UserData();

                gUserData.userGUID = SystemInfo.deviceName;

                gUserData.lotteryDay = int.Parse(DateTime.Now.ToString("yyyyMMdd"));
                gUserData.lotteryCount = 0;
                gUserData.guideStep = 0;
                gUserData.lastAddEnergyTime = string.Empty;
                gUserData.settingMessage = true;
                gUserData.settingMusic = true;
                gUserData.settingSound = true;

                PlayerData player = new PlayerData();
                player.moudleID = 1010;
                player.level = 1;
                gUserData.playerList.Add(player);

                gUserData.curPlayerMoudleId = 1010;

                PetData pet = new PetData();
                pet.moudleID = 2010;
                pet.level = 1;
                pet.isFight = false;
                pet.pos = 0;

                gUserData.petList.Add(pet);

                gUserData.AddItemCount(5600010, 2);
                gUserData.AddItemCount(5500010, 5);

                gUserData.glod = 500;

                GameDataCenter.GetInstance().gUserData = gUserData;

                string inputString = LitJson.JsonMapper.ToJson(gUserData);

                string encrypted = EncryptionMgr.GetInstance().Encrypto(inputString);

                FileStream fs = new FileStream(m_saveFilePath, FileMode.Create);

                byte[] data = Encoding.Default.GetBytes(encrypted);

                fs.Write(data, 0, data.Length);

                fs.Flush();

                fs.Close();
            }
           
            // Reached after both branches have assigned gUserData; this call starts the table
            // chain.
            LoadResource();
        }

        /// <summary>
        /// 保存玩家到存储文件
        /// </summary>
        public void SaveDataFile()
        {
            // Serializes the whole current gUserData, encrypts it and overwrites the save file,
            // using the same write sequence as LoadGameSaveFile.
            string inputString = LitJson.JsonMapper.ToJson(GameDataCenter.GetInstance().gUserData);

            string encrypted = EncryptionMgr.GetInstance().Encrypto(inputString);

            FileStream fs = new FileStream(m_saveFilePath, FileMode.Create);

            byte[] data = Encoding.Default.GetBytes(encrypted);

            fs.Write(data, 0, data.Length);

            fs.Flush();

            fs.Close();
        }

        /// <summary>
        /// 加载资源列表
        /// </summary>
        /// <returns></returns>
        public bool LoadResource()
        {
            //进度条处理.
            LoadingUI mLoadingUI = GameUIMgr.GetInstance().GetUI(UINameID.UI_NAME_LOADING) as LoadingUI;

            if (mLoadingUI.mState != UIState.UI_STATE_NULL)
            {
                mLoadingUI.SetLoadingString(GlobolStatic.LOAD_RESOURCE);
            }
            // Every loader from here on takes its path from config, so LoadConfigCallBack must
            // already have run. Each callback starts the next loader, so the tables load one at a
            // time in a fixed order.
            BundleMgr.Instance.LoadOtherFile(config.resouce, LoadResourceCallBack);

            return true;
        }

        public void LoadResourceCallBack(WWW www)
        {
            EngineDebug.GetInstance().Log(www.text);
            
            m_ResourceCsv = new ResourceCsv();
            // Each table callback follows the same steps: log the raw text, create a new table
            // object, parse it with a CsvType, advance the progress bar, then call the next
            // loader.
            m_ResourceCsv.Init(www.text, CsvType.CSV_TYPE_RESOUCE);

            //进度条处理.
            LoadingUI mLoadingUI = GameUIMgr.GetInstance().GetUI(UINameID.UI_NAME_LOADING) as LoadingUI;

            if (mLoadingUI.mState != UIState.UI_STATE_NULL)
            {
                mLoadingUI.SetLoadingVaule(m_FileTotalProgress / m_FileTotalCount);
            }

            // Order of the chain: resource, enemy, item, guide, shop, drop, level, player, player
            // level, task, endless boss, lottery, pet, pet level, skill, bullet.
            // LoadBulletCallBack ends it.
            LoadEnemy();
        }

        /// <summary>
        /// 加载敌人配置表
        /// </summary>
        /// <returns></returns>
        public bool LoadEnemy()
        {
            //进度条处理.
            LoadingUI mLoadingUI = GameUIMgr.GetInstance().GetUI(UINameID.UI_NAME_LOADING) as LoadingUI;

            if (mLoadingUI.mState != UIState.UI_STATE_NULL)
            {
                mLoadingUI.SetLoadingString(GlobolStatic.LOAD_RESOURCE);
            }
            // Enemy rows are read through GetEnemyData once LoadEnemyCallBack has parsed them.
            BundleMgr.Instance.LoadOtherFile(config.monsterCsv, LoadEnemyCallBack);

            return true;
        }

        public void LoadEnemyCallBack(WWW www)
        {
            EngineDebug.GetInstance().Log(www.text);
            
            m_enemyCsv = new EnemyCsv();
            m_enemyCsv.Init(www.text, CsvType.CSV_TYPE_MONSTER);

            //进度条处理.
            LoadingUI mLoadingUI = GameUIMgr.GetInstance().GetUI(UINameID.UI_NAME_LOADING) as LoadingUI;

            if (mLoadingUI.mState != UIState.UI_STATE_NULL)
            {
                mLoadingUI.SetLoadingVaule(m_FileTotalProgress / m_FileTotalCount);
            }

            LoadItem();
        }

        /// <summary>
        /// 加载物品配置表
        /// </summary>
        /// <returns></returns>
        public bool LoadItem()
        {
            //进度条处理.
            LoadingUI mLoadingUI = GameUIMgr.GetInstance().GetUI(UINameID.UI_NAME_LOADING) as LoadingUI;

            if (mLoadingUI.mState != UIState.UI_STATE_NULL)
            {
                mLoadingUI.SetLoadingString(GlobolStatic.LOAD_RESOURCE);
            }
            BundleMgr.Instance.LoadOtherFile(config.itemCsv, LoadItemCallBack);

            return true;
        }

        public void LoadItemCallBack(WWW www)
        {
            EngineDebug.GetInstance().Log(www.text);

            m_itemCsv = new ItemCsv();
            m_itemCsv.Init(www.text, CsvType.CSV_TYPE_ITEM);

            //进度条处理.
            LoadingUI mLoadingUI = GameUIMgr.GetInstance().GetUI(UINameID.UI_NAME_LOADING) as LoadingUI;

            if (mLoadingUI.mState != UIState.UI_STATE_NULL)
            {
                mLoadingUI.SetLoadingVaule(m_FileTotalProgress / m_FileTotalCount);
            }

            LoadGuide();
        }

        /// <summary>
        /// 加载新手表
        /// </summary>
        /// <returns></returns>
        public bool LoadGuide()
        {
            //进度条处理.
            LoadingUI mLoadingUI = GameUIMgr.GetInstance().GetUI(UINameID.UI_NAME_LOADING) as LoadingUI;

            if (mLoadingUI.mState != UIState.UI_STATE_NULL)
            {
                mLoadingUI.SetLoadingString(GlobolStatic.LOAD_RESOURCE);
            }
            BundleMgr.Instance.LoadOtherFile(config.guideCsv, LoadGuideCallBack);

            return true;
        }

        public void LoadGuideCallBack(WWW www)
        {
            EngineDebug.GetInstance().Log(www.text);

            m_guideCsv = new GuideCsv();
            m_guideCsv.Init(www.text, CsvType.CSV_TYPE_GUIDE);

            //进度条处理.
            LoadingUI mLoadingUI = GameUIMgr.GetInstance().GetUI(UINameID.UI_NAME_LOADING) as LoadingUI;

            if (mLoadingUI.mState != UIState.UI_STATE_NULL)
            {
                mLoadingUI.SetLoadingVaule(m_FileTotalProgress / m_FileTotalCount);
            }

            LoadShop();
        }

        /// <summary>
        /// 加载商城表
        /// </summary>
        /// <returns></returns>
        public bool LoadShop()
        {
            //进度条处理.
            LoadingUI mLoadingUI = GameUIMgr.GetInstance().GetUI(UINameID.UI_NAME_LOADING) as LoadingUI;

            if (mLoadingUI.mState != UIState.UI_STATE_NULL)
            {
                mLoadingUI.SetLoadingString(GlobolStatic.LOAD_RESOURCE);
            }

            BundleMgr.Instance.LoadOtherFile(config.shopCsv, LoadShopCallBack);

            return true;
        }

        public void LoadShopCallBack(WWW www)
        {
            EngineDebug.GetInstance().Log(www.text);

            m_shopCsv = new ShopCsv();
            m_shopCsv.Init(www.text, CsvType.CSV_TYPE_SHOP);

            //进度条处理.
            LoadingUI mLoadingUI = GameUIMgr.GetInstance().GetUI(UINameID.UI_NAME_LOADING) as LoadingUI;

            if (mLoadingUI.mState != UIState.UI_STATE_NULL)
            {
                mLoadingUI.SetLoadingVaule(m_FileTotalProgress / m_FileTotalCount);
            }

            LoadDrop();
        }

        /// <summary>
        /// 加载掉落表
        /// </summary>
        /// <returns></returns>
        public bool LoadDrop()
        {
            //进度条处理.
            LoadingUI mLoadingUI = GameUIMgr.GetInstance().GetUI(UINameID.UI_NAME_LOADING) as LoadingUI;

            if (mLoadingUI.mState != UIState.UI_STATE_NULL)
            {
                mLoadingUI.SetLoadingString(GlobolStatic.LOAD_RESOURCE);
            }
            BundleMgr.Instance.LoadOtherFile(config.dropCsv, LoadDropCallBack);

            return true;
        }

        public void LoadDropCallBack(WWW www)
        {
            EngineDebug.GetInstance().Log(www.text);

            m_dropCsv = new DropCsv();
            m_dropCsv.Init(www.text, CsvType.CSV_TYPE_ITEM);

            //进度条处理.
            LoadingUI mLoadingUI = GameUIMgr.GetInstance().GetUI(UINameID.UI_NAME_LOADING) as LoadingUI;

            if (mLoadingUI.mState != UIState.UI_STATE_NULL)
            {
                mLoadingUI.SetLoadingVaule(m_FileTotalProgress / m_FileTotalCount);
            }

            LoadLevelData();
        }

        /// <summary>
        /// 加载关卡配置表
        /// </summary>
        /// <returns></returns>
        public bool LoadLevelData()
        {
            //进度条处理.
            LoadingUI mLoadingUI = GameUIMgr.GetInstance().GetUI(UINameID.UI_NAME_LOADING) as LoadingUI;

            if (mLoadingUI.mState != UIState.UI_STATE_NULL)
            {
                mLoadingUI.SetLoadingString(GlobolStatic.LOAD_RESOURCE);
            }
            // The level table holds the per-level settings that GetLevelData copies into
            // GameDataCenter; the wave files for each level are loaded separately, on demand.
            BundleMgr.Instance.LoadOtherFile(config.LevelCsv, LoadLevelCallBack);

            return true;
        }

        public void LoadLevelCallBack(WWW www)
        {
            EngineDebug.GetInstance().Log(www.text);

            m_levelCsv = new LevelCsv();
            m_levelCsv.Init(www.text, CsvType.CSV_TYPE_LEVEL);

            //进度条处理.
            LoadingUI mLoadingUI = GameUIMgr.GetInstance().GetUI(UINameID.UI_NAME_LOADING) as LoadingUI;

            if (mLoadingUI.mState != UIState.UI_STATE_NULL)
            {
                mLoadingUI.SetLoadingVaule(m_FileTotalProgress / m_FileTotalCount);
            }

            LoadPlayerData();
        }

        /// <summary>
        /// 加载玩家配置表
        /// </summary>
        /// <returns></returns>
        public bool LoadPlayerData()
        {
            //进度条处理.
            LoadingUI mLoadingUI = GameUIMgr.GetInstance().GetUI(UINameID.UI_NAME_LOADING) as LoadingUI;

            if (mLoadingUI.mState != UIState.UI_STATE_NULL)
            {
                mLoadingUI.SetLoadingString(GlobolStatic.LOAD_RESOURCE);
            }
            BundleMgr.Instance.LoadOtherFile(config.playerCsv, LoadPlayerCallBack);

            return true;
        }

        public void LoadPlayerCallBack(WWW www)
        {
            EngineDebug.GetInstance().Log(www.text);

            m_playerCsv = new PlayerCsv();
            m_playerCsv.Init(www.text, CsvType.CSV_TYPE_PLAYER);

            //进度条处理.
            LoadingUI mLoadingUI = GameUIMgr.GetInstance().GetUI(UINameID.UI_NAME_LOADING) as LoadingUI;

            if (mLoadingUI.mState != UIState.UI_STATE_NULL)
            {
                mLoadingUI.SetLoadingVaule(m_FileTotalProgress / m_FileTotalCount);
            }

            LoadPlayerLVData();
        }

        /// <summary>
        /// 加载角色等级配置表
        /// </summary>
        /// <returns></returns>
        public bool LoadPlayerLVData()
        {
            //进度条处理.
            LoadingUI mLoadingUI = GameUIMgr.GetInstance().GetUI(UINameID.UI_NAME_LOADING) as LoadingUI;

            if (mLoadingUI.mState != UIState.UI_STATE_NULL)
            {
                mLoadingUI.SetLoadingString(GlobolStatic.LOAD_RESOURCE);
            }
            BundleMgr.Instance.LoadOtherFile(config.playerLvCsv, LoadPlayerLvCallBack);

            return true;
        }

        public void LoadPlayerLvCallBack(WWW www)
        {
            EngineDebug.GetInstance().Log(www.text);

            m_playerLvCsv = new PlayerLvCsv();
            m_playerLvCsv.Init(www.text, CsvType.CSV_TYPE_PLAYERLV);

            //进度条处理.
            LoadingUI mLoadingUI = GameUIMgr.GetInstance().GetUI(UINameID.UI_NAME_LOADING) as LoadingUI;

            if (mLoadingUI.mState != UIState.UI_STATE_NULL)
            {
                mLoadingUI.SetLoadingVaule(m_FileTotalProgress / m_FileTotalCount);
            }

            LoadTaskData();
        }


        /// <summary>
        /// 加载任务配置表
        /// </summary>
        /// <returns></returns>
        public bool LoadTaskData()
        {
            //进度条处理.
            LoadingUI mLoadingUI = GameUIMgr.GetInstance().GetUI(UINameID.UI_NAME_LOADING) as LoadingUI;

            if (mLoadingUI.mState != UIState.UI_STATE_NULL)
            {
                mLoadingUI.SetLoadingString(GlobolStatic.LOAD_RESOURCE);
            }
            BundleMgr.Instance.LoadOtherFile(config.taskCsv, LoadTaskCallBack);

            return true;
        }

        public void LoadTaskCallBack(WWW www)
        {
            EngineDebug.GetInstance().Log(www.text);

            m_taskCsv = new TaskCsv();
            m_taskCsv.Init(www.text, CsvType.CSV_TYPE_TASK);

            //进度条处理.
            LoadingUI mLoadingUI = GameUIMgr.GetInstance().GetUI(UINameID.UI_NAME_LOADING) as LoadingUI;

            if (mLoadingUI.mState != UIState.UI_STATE_NULL)
            {
                mLoadingUI.SetLoadingVaule(m_FileTotalProgress / m_FileTotalCount);
            }

            LoadInfinityBossData();
        }

        /// <summary>
        /// 加载无尽之塔boss池配置表
        /// </summary>
        /// <returns></returns>
        public bool LoadInfinityBossData()
        {
            LoadingUI mLoadingUI = GameUIMgr.GetInstance().GetUI(UINameID.UI_NAME_LOADING) as LoadingUI;

            if (mLoadingUI.mState != UIState.UI_STATE_NULL)
            {
                mLoadingUI.SetLoadingString(GlobolStatic.LOAD_RESOURCE);
            }
            // The boss pool loaded here is what GetInfinityBossData, GetInfinityBossListData and
            // GetInfinityBossDataIndexs read.
            BundleMgr.Instance.LoadOtherFile(config.InfinityBossCsv, LoadInfinityBossCallBack);

            return true;
        }

        public void LoadInfinityBossCallBack(WWW www)
        {
            EngineDebug.GetInstance().Log(www.text);

            m_InfinityBossCsv = new InfinityBossCsv();
            m_InfinityBossCsv.Init(www.text, CsvType.CSV_TYPE_INFINITY_BOSS);

            //进度条处理.
            LoadingUI mLoadingUI = GameUIMgr.GetInstance().GetUI(UINameID.UI_NAME_LOADING) as LoadingUI;

            if (mLoadingUI.mState != UIState.UI_STATE_NULL)
            {
                mLoadingUI.SetLoadingVaule(m_FileTotalProgress / m_FileTotalCount);
            }

            LoadLotteryData();
        }

        /// <summary>
        /// 加载抽奖配置表
        /// </summary>
        /// <returns></returns>
        public bool LoadLotteryData()
        {
            //进度条处理.
            LoadingUI mLoadingUI = GameUIMgr.GetInstance().GetUI(UINameID.UI_NAME_LOADING) as LoadingUI;

            if (mLoadingUI.mState != UIState.UI_STATE_NULL)
            {
                mLoadingUI.SetLoadingString(GlobolStatic.LOAD_RESOURCE);
            }
            BundleMgr.Instance.LoadOtherFile(config.lotteryCsv, LoadLotteryCallBack);

            return true;
        }

        public void LoadLotteryCallBack(WWW www)
        {
            EngineDebug.GetInstance().Log(www.text);

            m_lotteryCsv = new LotteryCsv();
            m_lotteryCsv.Init(www.text, CsvType.CSV_TYPE_LOTTERY);

            //进度条处理.
            LoadingUI mLoadingUI = GameUIMgr.GetInstance().GetUI(UINameID.UI_NAME_LOADING) as LoadingUI;

            if (mLoadingUI.mState != UIState.UI_STATE_NULL)
            {
                mLoadingUI.SetLoadingVaule(m_FileTotalProgress / m_FileTotalCount);
            }

            LoadPetData();
        }

        /// <summary>
        /// 加载宠物配置表
        /// </summary>
        /// <returns></returns>
        public bool LoadPetData()
        {
            //进度条处理.
            LoadingUI mLoadingUI = GameUIMgr.GetInstance().GetUI(UINameID.UI_NAME_LOADING) as LoadingUI;

            if (mLoadingUI.mState != UIState.UI_STATE_NULL)
            {
                mLoadingUI.SetLoadingString(GlobolStatic.LOAD_RESOURCE);
            }
            // GetNoBuyPets, GetAllPet and GetPetMoudleIDs read the table loaded here.
            BundleMgr.Instance.LoadOtherFile(config.petCsv, LoadPetCallBack);

            return true;
        }
        public void LoadPetCallBack(WWW www)
        {
            EngineDebug.GetInstance().Log(www.text);

            m_petCsv = new PetCsv();
            m_petCsv.Init(www.text, CsvType.CSV_TYPE_PET);

            //进度条处理.
            LoadingUI mLoadingUI = GameUIMgr.GetInstance().GetUI(UINameID.UI_NAME_LOADING) as LoadingUI;

            if (mLoadingUI.mState != UIState.UI_STATE_NULL)
            {
                mLoadingUI.SetLoadingVaule(m_FileTotalProgress / m_FileTotalCount);
            }

            LoadPetLevelData();
        }

        /// <summary>
        /// 加载宠物等级配置表
        /// </summary>
        /// <returns></returns>
        public bool LoadPetLevelData()
        {
            //进度条处理.
            LoadingUI mLoadingUI = GameUIMgr.GetInstance().GetUI(UINameID.UI_NAME_LOADING) as LoadingUI;

            if (mLoadingUI.mState != UIState.UI_STATE_NULL)
            {
                mLoadingUI.SetLoadingString(GlobolStatic.LOAD_RESOURCE);
            }

            BundleMgr.Instance.LoadOtherFile(config.petLevelCsv, LoadPetLevelCallBack);

            return true;
        }
        public void LoadPetLevelCallBack(WWW www)
        {
            EngineDebug.GetInstance().Log(www.text);

            m_petLevelCsv = new PetLevelCsv();
            m_petLevelCsv.Init(www.text, CsvType.CSV_TYPE_PET);

            //进度条处理.
            LoadingUI mLoadingUI = GameUIMgr.GetInstance().GetUI(UINameID.UI_NAME_LOADING) as LoadingUI;

            if (mLoadingUI.mState != UIState.UI_STATE_NULL)
            {
                mLoadingUI.SetLoadingVaule(m_FileTotalProgress / m_FileTotalCount);
            }

            LoadSkill();
        }


        /// <summary>
        /// 加载技能配置表
        /// </summary>
        /// <returns></returns>
        public bool LoadSkill()
        {
            //进度条处理.
            LoadingUI mLoadingUI = GameUIMgr.GetInstance().GetUI(UINameID.UI_NAME_LOADING) as LoadingUI;

            if (mLoadingUI.mState != UIState.UI_STATE_NULL)
            {
                mLoadingUI.SetLoadingString(GlobolStatic.LOAD_RESOURCE);
            }
            BundleMgr.Instance.LoadOtherFile(config.skillCsv, LoadSkillCallBack);

            return true;
        }

        public void LoadSkillCallBack(WWW www)
        {
            EngineDebug.GetInstance().Log(www.text);

            m_skillCsv = new SkillCsv();
            m_skillCsv.Init(www.text, CsvType.CSV_TYPE_SKILL);

            //进度条处理.
            LoadingUI mLoadingUI = GameUIMgr.GetInstance().GetUI(UINameID.UI_NAME_LOADING) as LoadingUI;

            if (mLoadingUI.mState != UIState.UI_STATE_NULL)
            {
                mLoadingUI.SetLoadingVaule(m_FileTotalProgress / m_FileTotalCount);
            }

            LoadBullet();
        }

        /// <summary>
        /// 加载子弹配置表
        /// </summary>
        /// <returns></returns>
        public bool LoadBullet()
        {
            //进度条处理.
            LoadingUI mLoadingUI = GameUIMgr.GetInstance().GetUI(UINameID.UI_NAME_LOADING) as LoadingUI;

            if (mLoadingUI.mState != UIState.UI_STATE_NULL)
            {
                mLoadingUI.SetLoadingString(GlobolStatic.LOAD_RESOURCE);
            }
            BundleMgr.Instance.LoadOtherFile(config.bulletCsv, LoadBulletCallBack);

            return true;
        }

        public void LoadBulletCallBack(WWW www)
        {
            EngineDebug.GetInstance().Log(www.text);

            m_bulletCsv = new BulletCsv();
            m_bulletCsv.Init(www.text, CsvType.CSV_TYPE_BULLET);

            //进度条处理.
            LoadingUI mLoadingUI = GameUIMgr.GetInstance().GetUI(UINameID.UI_NAME_LOADING) as LoadingUI;

            if (mLoadingUI.mState != UIState.UI_STATE_NULL)
            {
                mLoadingUI.SetLoadingVaule(m_FileTotalProgress / m_FileTotalCount);

                // The final UI setup runs only when the loading UI has been loaded. A guideStep of
                // 0 opens the guide UI; any other value is overwritten with 18.
                if (GameDataCenter.GetInstance().gUserData.guideStep == 0)
                {
                    GameUIMgr.GetInstance().LoadUI(UINameID.UI_NAME_GUIDE, false, false);
                }
                else 
                {
                    GameDataCenter.GetInstance().gUserData.guideStep = 18;
                }
                
                // The main UI is requested after the guide decision and before the tips and gift
                // UIs.
                GameUIMgr.GetInstance().LoadUI(UINameID.UI_NAME_MAINUI, true, false);


                // UITips is loaded straight from its bundle rather than through GameUIMgr.
                // loadTipsEnd instantiates it once the load finishes.
                LoadUIData data = new LoadUIData();
                data.packName = "UITips";
                data.name = "UITips";
                data.LoadUICallBack = loadTipsEnd;
                BundleMgr.Instance.LoadUI(data);


                // The gift UI is requested last, hidden like the guide UI.
                GameUIMgr.GetInstance().LoadUI(UINameID.UI_NAME_GIFT, false, false);
                // Only for the ANDGAME SDK type: when IsSoundNMusicEnabled returns false, the main
                // camera's AudioListener is turned off.
                if (SDKMgr.ME.sdkType == SDKType.ANDGAME && !SDKMgr.ME.IsSoundNMusicEnabled())
                {
                    Camera.main.GetComponent<AudioListener>().enabled = false;
                }
            }
            else
            {
                // 测试工具代码
                TextReader reader = new StreamReader(Application.dataPath + "/Resource/ProjectResources/LevelData/CurWave");
                if (reader == null)
                {
                    Debug.LogError("Cannot find " + Application.dataPath + "/Resource/ProjectResources/LevelData/CurWave");
                    reader.Close();
                }
                string jsonInfo = reader.ReadToEnd();
                // When the loading UI is in UI_STATE_NULL, the chain instead reads the CurWave
                // file under the project's data path as JSON, maps it to LevelWaveData and starts
                // a simulated level through LevelMgr.CreateSimulate.
                LevelWaveData data = LitJson.JsonMapper.ToObject<LevelWaveData>(jsonInfo);
                reader.Close();
                LevelMgr.GetInstance().CreateSimulate(data);

            }
        }


        private void loadTipsEnd(LoadUIData data)
        {
            // Instantiates the loaded prefab, keeps it inactive under the name UITips and parents
            // it under the layer-6000 UI root.
            GameObject tips = UnityEngine.Object.Instantiate(data.ob) as GameObject;
            tips.SetActive(false);
            tips.name = "UITips";
            tips.transform.parent = GameUICommon.UI_LAYER_6000;
            LoadingUI mLoadingUI = GameUIMgr.GetInstance().GetUI(UINameID.UI_NAME_LOADING) as LoadingUI;

            // This check uses m_UITrans rather than mState like the other progress updates. When
            // it passes, the bar switches to the UI-loading text at 0.02.
            if (mLoadingUI.m_UITrans != null)
            {
                mLoadingUI.SetLoadingString(GlobolStatic.LOAD_UI);
                mLoadingUI.SetLoadingVaule(0.02f);
            }
            
        }


        /// <summary>
        /// 根据平台获取file路径.
        /// </summary>
        /// <returns></returns>
        private string GetPath()
        {
            // Resolves m_LocalPath through GlobolFun to a streaming-assets or persistent location.
            string path = GlobolFun.GetInstance().GetFilePathStreamAssetOrPersistent(m_LocalPath);


            // With no network reachable, the resolved local path is returned at once.
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                return path;
            }

            if (!string.IsNullOrEmpty(""))
            {
                return m_LocalPath;
            }
            else
            {
                return path;
            }
        }

        public delegate void LoadLevelDataCallBack(LevelData data);
    }
}
