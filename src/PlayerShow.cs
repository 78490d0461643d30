/*
 * Runs the character screen. It loads a UI bundle, then loads the body, emitter and bullet assets
 * a character needs across several levels. Once loaded, it builds four copies of that character: a
 * small one in the list, a large draggable one at Point, and "now" and "next" copies on the
 * upgrade board. Their emitters fire as a preview. Loading is counted: LoadUICallBack or
 * LoadPlayers sets loadingCount to the number of requests, each callback caches its asset in
 * m_objList and counts down, and the call that reaches zero builds the views, with the first load
 * then running Init to wire buttons and labels. Shared state is the current index, the bullet tier
 * curBulletLv and emitterList, whose entry for the current index is what Shoot and Stop drive;
 * Update runs the effect timers and a 4 second tier cycle.
 */
using UnityEngine;
using Model;
using System.Collections.Generic;
using System;
using AppUtility;
using TelsaRen;

/// <summary>
/// mUITrans and m_objList are inherited from UIBass; m_objList is the name-keyed cache of loaded
/// assets that every Instantiate in this class reads from, so an asset must have arrived through a
/// load callback before it can be placed.
/// </summary>
public class PlayerShow : UIBass{

    /// <summary>
    /// Module ID of the character chosen for battle, copied from user data in LoadUICallBack and
    /// Init; the index shown when the screen opens is derived from it.
    /// </summary>
    private int curPlayerMoudleId;

    /// <summary>
    /// Backing value of curPlayerIndex; the code reads and writes both names, and they always hold
    /// the same number.
    /// </summary>
    private int mcurPlayerIndex;

    /// <summary>
    /// Position of the shown character in GetPlayersMoudelIDs. It is also the GameObject name given
    /// to that character's copies in the list, at Point and on both board sides, so
    /// FindChild(index) locates them.
    /// </summary>
    private int curPlayerIndex
    {
        get { return mcurPlayerIndex; }
        set { mcurPlayerIndex = value; }
    }

    //玩家展示界面
    Transform playerShowTrans;

    //玩家简介详情界面
    Transform playerDetailTrans;

    //玩家列表
    Transform playerList;

    //玩家升级界面
    public Transform playerUpdateTrans;

    //玩家参战
    Transform playerGoList;

    //玩家升级特效
    Transform upgradeEffect;
    /// <summary>
    /// -1 means idle. Setting it to 0 starts the count, and Update hides the upgrade effect once
    /// more than 1.2 seconds have been added.
    /// </summary>
    float upgradeEffectTime = 0;

    //玩家进阶特效
    Transform advanceEffect;
    /// <summary>
    /// Uses the same -1 idle marker; after more than 2 seconds Update hides the advance effect and
    /// opens the upgrade board through UpgradeShow.
    /// </summary>
    float advanceEffectTime = 0;

    //玩家码炮弹的时间 为null是不开始刷新
    float? upgradeBulletTime = null;

    /// <summary>
    /// Saved record of the character at the current index, null when that character is not owned;
    /// many methods reload it, so it holds whatever the latest lookup returned.
    /// </summary>
    PlayerData playerData;

    /// <summary>
    /// The next multiple of 20 above the level, capped at 60, as computed in SetDetail and Upgrade;
    /// reaching it during Upgrade starts the advance effect.
    /// </summary>
    int UpgradeLv = 0;

    /// <summary>
    /// Index 0 to 3 into bulletdic for the tier being previewed; ChangeBullet steps it and wraps 3
    /// back to 0, and switching character or opening the board resets it to 0.
    /// </summary>
    int curBulletLv = 0;

    /// <summary>
    /// Maps a character index to the emitters Shoot and Stop act on for that index. It is created
    /// in LoadObject, so LoadObject has to run before any load callback writes into it.
    /// </summary>
    Dictionary<int, List<BaseEmitter>> emitterList;

    /// <summary>
    /// Called from LoadCharecterCallBack after every asset of the first load has arrived, so the
    /// panels found in LoadUICallBack and this index's emitterList entry already exist.
    /// </summary>
    public override void Init()
    {
        base.Init();

        upgradeBulletTime = null;

        // Re-derives the index from the battle character. Index 0 has no left neighbour, so its
        // left arrow is hidden; ChangePlayer manages the arrows afterwards.
        curPlayerMoudleId = GameDataCenter.GetInstance().gUserData.curPlayerMoudleId;
        curPlayerIndex = FileMgr.GetInstance().GetPlayerDtoDataIndex(curPlayerMoudleId);
        if (curPlayerIndex == 0)
        {
            playerShowTrans.FindChild("LeftArrow").gameObject.SetActive(false);
        }
        // Show runs here only when GameUIMgr is not holding the screen back through
        // mIsWaitForShow.
        if (!GameUIMgr.GetInstance().mIsWaitForShow)
        {
            Show();
        }

        TopUI topUI = GameUIMgr.GetInstance().GetUI(UINameID.UI_NAME_TOPUI) as TopUI;

        // Switches the shared top bar into this screen's mode: the back button is hidden and the
        // bottom items are shown.
        topUI.GoToPlayerUICallBack();
        topUI.SetBackButtonActive(false);
        topUI.SetBotItemActove(true);

        // Labels and buttons are filled before the previous screen is closed below.
        SetDetail();

        LoadingUI loadingUI = GameUIMgr.GetInstance().GetUI(UINameID.UI_NAME_LOADING) as LoadingUI;
        // A loading screen that is still alive is closed; when there is none, or it is already
        // destroyed or empty, the screen recorded as lastUI is closed instead.
        if (loadingUI != null && loadingUI.mState != UIState.UI_STATE_DESTORY && loadingUI.mState != UIState.UI_STATE_NULL)
            GameUIMgr.GetInstance().Destroy(UINameID.UI_NAME_LOADING);
        else
            GameUIMgr.GetInstance().Destroy(GameUIMgr.GetInstance().lastUI);

        // Both effect timers start idle; Update does nothing with them until Upgrade sets them to
        // 0.
        upgradeEffectTime = -1f;
        upgradeEffect = mUITrans.FindChild("Player/PlayerShow/Effect/upgradeEffect");

        advanceEffectTime = -1;
        advanceEffect = mUITrans.FindChild("Player/PlayerShow/Effect/advanceEffect");

        // Each button gets its action on onPlay and the shared OnButtonPlay on onClick; the action
        // handlers in this class reset isLock on the button that raised them.
        UIEventListener.Get(playerShowTrans.FindChild("fight").gameObject).onPlay += Fight;
        UIEventListener.Get(playerShowTrans.FindChild("fight").gameObject).onClick += OnButtonPlay;

        UIEventListener.Get(playerDetailTrans.FindChild("buyDiamond").gameObject).onPlay += Buy;
        UIEventListener.Get(playerDetailTrans.FindChild("buyDiamond").gameObject).onClick +=OnButtonPlay;

        UIEventListener.Get(playerDetailTrans.FindChild("buyGold").gameObject).onPlay += Buy;
        UIEventListener.Get(playerDetailTrans.FindChild("buyGold").gameObject).onClick += OnButtonPlay;

        UIEventListener.Get(playerDetailTrans.FindChild("upgrade").gameObject).onPlay += Upgrade;
        UIEventListener.Get(playerDetailTrans.FindChild("upgrade").gameObject).onClick += OnButtonPlay;

        // The board's own upgrade button only closes the board through CloseShowUI; gold is spent
        // by the detail panel's upgrade button, which runs Upgrade.
        UIEventListener.Get(playerUpdateTrans.FindChild("Board/upgrade").gameObject).onPlay += CloseShowUI;
        UIEventListener.Get(playerUpdateTrans.FindChild("Board/upgrade").gameObject).onClick += OnButtonPlay;

        // Board/Sprite closes the board through CloseUpgrade, which swaps panels but leaves the
        // board emitters in place.
        UIEventListener.Get(playerUpdateTrans.FindChild("Board/Sprite").gameObject).onClick += CloseUpgrade;

        UIEventListener.Get(playerShowTrans.FindChild("LeftArrow").gameObject).onPlay += ChangClick;
        UIEventListener.Get(playerShowTrans.FindChild("LeftArrow").gameObject).onClick += OnButtonPlay;

        UIEventListener.Get(playerShowTrans.FindChild("RightArrow").gameObject).onPlay += ChangClick;
        UIEventListener.Get(playerShowTrans.FindChild("RightArrow").gameObject).onClick += OnButtonPlay;

        // The board starts hidden; UpgradeShow opens it after an advance, and CloseUpgrade or
        // CloseShowUI hide it again.
        playerDetailTrans.gameObject.SetActive(true);
        playerShowTrans.gameObject.SetActive(true);
        playerUpdateTrans.gameObject.SetActive(false);

        playerShowTrans.GetComponent<Animator>().Play("Player");
        playerDetailTrans.GetComponent<Animator>().Play("Detail");
        // Starts the emitters stored for the current index and restarts the 4 second tier timer;
        // the load callback has just filled that index's entry.
        Shoot();

    }

    /// <summary>
    /// Requests the bundle only while the UI root does not exist; LoadUICallBack then does the
    /// rest.
    /// </summary>
    public override void LoadObject()
    {
        base.LoadObject();
        if (mUITrans == null)
        {
            LoadUIData ui = new LoadUIData();
            ui.packName = "ShowPlayer";
            ui.name = "ShowPlayer";
            ui.LoadUICallBack = LoadUICallBack;
            BundleMgr.Instance.LoadUI(ui);
        }

        // emitterList is replaced on every call, so calling LoadObject again discards any emitter
        // lists already stored.
        emitterList = new Dictionary<int, List<BaseEmitter>>();
    }

    int loadingCount = 0;
    /// <summary>
    /// Instantiates the UI hidden, finds its panels, then requests every asset the battle character
    /// needs for its current level and the levels it can still reach.
    /// </summary>
    void LoadUICallBack(LoadUIData data)
    {
        // Reset before counting, since LoadPlayers and this method share the counter and the
        // callbacks only count down.
        loadingCount = 0;
        GameObject uiObject = (GameObject)UnityEngine.Object.Instantiate(data.ob);
        uiObject.SetActive(false);
        uiObject.name = data.packName;

        // The instance is parented under the 1000 layer and becomes mUITrans, the root that all
        // FindChild paths below start from.
        uiObject.transform.parent = GameUICommon.UI_LAYER_1000;
        mUITrans = uiObject.transform;

        playerDetailTrans = mUITrans.FindChild("Player/PlayerDetail");
        playerShowTrans = mUITrans.FindChild("Player/PlayerShow");
        playerList = playerDetailTrans.FindChild("PlayerList");
        playerUpdateTrans = mUITrans.FindChild("Player/PlayerUpdate");

        curPlayerMoudleId = GameDataCenter.GetInstance().gUserData.curPlayerMoudleId;
        curPlayerIndex = FileMgr.GetInstance().GetPlayerDtoDataIndex(curPlayerMoudleId);

        int moudelID2 = FileMgr.GetInstance().GetPlayersMoudelIDs()[curPlayerIndex];//人物ID

        ResourceDto rd1 = FileMgr.GetInstance().GetResourceData(moudelID2);//人物资源数据

        playerData = GameDataCenter.GetInstance().gUserData.GetPlayerDataByMoudleId(moudelID2);

        // Unowned characters are treated as level 1 throughout this class.
        int level = playerData == null ? 1 : playerData.level;

        // The upgrade board is moved out of the UI root to UI_LAYER_3000 and placed at (480, 320,
        // 0); Release moves it back under mUITrans.
        playerUpdateTrans.parent = GameUICommon.UI_LAYER_3000;
        playerUpdateTrans.localPosition = new Vector3(480f, 320f, 0f);

        List<int> levelList = new List<int>();

        //第一个等级数值一定取当前等级
        // 之后为升级所用的等级表..
        int nextLv = 60;

        // The first entry is always the current level. Then the loop adds 60, 40, 20 for as long
        // as the stepped level stays under 60. Example: level 1 gives [1, 60, 40, 20], level 30
        // gives [30, 60, 40] and level 45 gives [45, 60].
        levelList.Add(level);

        int movedNum = 0;
        while (level < nextLv)
        {
            levelList.Add(nextLv - 20 * movedNum);
            level += 20;
            ++movedNum;
        }
        // At level 60 or above the loop adds nothing, so 40 is added to give at least two levels,
        // e.g. [60, 40].
        if (levelList.Count == 1)
        {
            levelList.Add(40);
        }

        // One count for the body request that is issued after these loops.
        loadingCount++;
        //统计需要加载的资源数量
        for (int i = 0; i < levelList.Count; i++)
        {
            // j runs over the four bullet tiers; each tier entry is one emitter request plus one
            // request per bullet ID. The loops below issue exactly these requests, so the count
            // matches as long as each request calls back once, repeated asset names included.
            for (int j = 0; j < 4; j++)
            {

                // Level rows are keyed moduleID * 100 + level; for example module 3 at level 40 is
                // row 340.
                PlayerLVDto lvData = FileMgr.GetInstance().GetPlayerLvDtoData(moudelID2 * 100 + levelList[i]);
                for (int k = 0; k < lvData.bulletdic[j].Count; k++)
                {
                    loadingCount++;
                    for (int l = 0; l < lvData.bulletdic[j][k].bulletIds.Count; l++)
                    {
                        loadingCount++;
                    }
                }
            }
        }


        // The body is requested after counting is finished. Even if a callback returns at once,
        // loadingCount cannot reach zero early.
        LoadCreatureData dt = new LoadCreatureData();
        // The body request carries the index in Objectname; like the other assets it is cached
        // under its resource name.
        dt.packName = rd1.packName;
        dt.name = rd1.name;
        dt.Objectname = curPlayerIndex.ToString();
        dt.fun = LoadCharecterCallBack;
        BundleMgr.Instance.LoadCharcter(dt);

        //读取人物表,子弹表
        for (int i = 0; i < levelList.Count; i++)
        {
            for (int j = 0; j < 4; j++)
            {
                // Same loops as the counting pass, now issuing one emitter load per tier entry and
                // one bullet load per bullet ID.
                PlayerLVDto lvData = FileMgr.GetInstance().GetPlayerLvDtoData(moudelID2 * 100 + levelList[i]);

                for (int k = 0; k < lvData.bulletdic[j].Count; k++)
                {
                    ResourceDto rd = FileMgr.GetInstance().GetResourceData(lvData.bulletdic[j][k].emitterId);
                    LoadCreatureData emitterLoad = new LoadCreatureData();
                    emitterLoad.packName = rd.packName;
                    emitterLoad.name = rd.name;
                    emitterLoad.fun = LoadCharecterCallBack;
                    // paoIndex is the 1-based slot number of the entry, matching the CREATURE_PAO
                    // slot its emitter is later parented to.
                    emitterLoad.paoIndex = k + 1;
                    BundleMgr.Instance.LoadCharcter(emitterLoad);

                    for (int l = 0; l < lvData.bulletdic[j][k].bulletIds.Count; l++)
                    {
                        int bulletID = lvData.bulletdic[j][k].bulletIds[l];
                        ResourceDto rd3 = FileMgr.GetInstance().GetResourceData(bulletID);
                        LoadCreatureData bulletLoad = new LoadCreatureData();
                        bulletLoad.packName = rd3.packName;
                        bulletLoad.name = rd3.name;
                        bulletLoad.fun = LoadCharecterCallBack;
                        bulletLoad.paoIndex = k + 1;
                        BundleMgr.Instance.LoadCharcter(bulletLoad);
                    }
                }

            }
        }



    }


    /// <summary>
    /// Loads a character reached by the arrows or a drag whose copies have not been built yet. It
    /// counts and requests exactly as LoadUICallBack does, but completion goes to
    /// LoadPlayerCallBack.
    /// </summary>
    void LoadPlayers()
    {
        // LockListener stays set until LoadPlayerCallBack clears it when the last asset arrives.
        GameDataCenter.GetInstance().LockListener = true;
        loadingCount = 0;
        int moudelID = FileMgr.GetInstance().GetPlayersMoudelIDs()[curPlayerIndex];
        ResourceDto rd1 = FileMgr.GetInstance().GetResourceData(moudelID);
        playerData = GameDataCenter.GetInstance().gUserData.GetPlayerDataByMoudleId(moudelID);

        // The level list below is computed exactly as in LoadUICallBack, e.g. [1, 60, 40, 20] for
        // level 1 or [60, 40] for level 60.
        int level = playerData == null ? 1 : playerData.level;

        // The body is counted before the tier loops and requested after them, so early callbacks
        // cannot bring loadingCount to zero early.
        loadingCount++;

        List<int> levelList = new List<int>();

        //第一个等级数值一定取当前等级
        // 之后为升级所用的等级表..
        int nextLv = 60;

        levelList.Add(level);

        int movedNum = 0;
        while (level < nextLv)
        {
            levelList.Add(nextLv - 20 * movedNum);
            level += 20;
            ++movedNum;
        }
        if (levelList.Count == 1)
        {
            levelList.Add(40);
        }
        //统计需要加载的资源数量
        for (int i = 0; i < levelList.Count; i++)
        {
            for (int j = 0; j < 4; j++)
            {

                PlayerLVDto lvData = FileMgr.GetInstance().GetPlayerLvDtoData(moudelID * 100 + levelList[i]);
                for (int k = 0; k < lvData.bulletdic[j].Count; k++)
                {
                    loadingCount++;
                    for (int l = 0; l < lvData.bulletdic[j][k].bulletIds.Count; l++)
                    {
                        loadingCount++;
                    }
                }
            }
        }


        LoadCreatureData dt = new LoadCreatureData();
        dt.packName = rd1.packName;
        dt.name = rd1.name;
        // The body request for the index being switched to; its callback, like all others here,
        // goes to LoadPlayerCallBack.
        dt.Objectname = curPlayerIndex.ToString();//存储player
        dt.fun = LoadPlayerCallBack;
        BundleMgr.Instance.LoadCharcter(dt);





        //读取人物表,子弹表
        for (int i = 0; i < levelList.Count; i++)
        {
            for (int j = 0; j < 4; j++)
            {
                PlayerLVDto lvData = FileMgr.GetInstance().GetPlayerLvDtoData(moudelID * 100 + levelList[i]);

                for (int k = 0; k < lvData.bulletdic[j].Count; k++)
                {
                    ResourceDto rd = FileMgr.GetInstance().GetResourceData(lvData.bulletdic[j][k].emitterId);
                    LoadCreatureData emitterLoad = new LoadCreatureData();
                    emitterLoad.packName = rd.packName;
                    emitterLoad.name = rd.name;
                    emitterLoad.fun = LoadPlayerCallBack;
                    emitterLoad.paoIndex = k + 1;
                    BundleMgr.Instance.LoadCharcter(emitterLoad);

                    for (int l = 0; l < lvData.bulletdic[j][k].bulletIds.Count; l++)
                    {
                        int bulletID = lvData.bulletdic[j][k].bulletIds[l];
                        ResourceDto rd3 = FileMgr.GetInstance().GetResourceData(bulletID);
                        LoadCreatureData bulletLoad = new LoadCreatureData();
                        bulletLoad.packName = rd3.packName;
                        bulletLoad.name = rd3.name;
                        bulletLoad.fun = LoadPlayerCallBack;
                        bulletLoad.paoIndex = k + 1;
                        BundleMgr.Instance.LoadCharcter(bulletLoad);
                    }
                }

            }
        }



    }

    /// <summary>
    /// Called once per request. An asset whose name is already cached is not added again, but every
    /// call still counts down, and the views are built only by the call that reaches zero.
    /// </summary>
    void LoadCharecterCallBack(UnityEngine.Object ob, LoadCreatureData data)
    {
        loadingCount--;

        if (!m_objList.ContainsKey(data.name))
        {
            m_objList.Add(data.name, ob);
        }
        if (loadingCount == 0)
        {
            // World position of the Point anchor, read before the large copy is placed so its feet
            // can be aligned to it.
            Vector3 position = playerShowTrans.FindChild("Point").position;

            bool active;
            int moudelID = FileMgr.GetInstance().GetPlayersMoudelIDs()[curPlayerIndex];
            ResourceDto rd = FileMgr.GetInstance().GetResourceData(moudelID);
            // Copies are shown only when this index's module is the stored battle character, which
            // is how Init and LoadUICallBack chose the index.
            active = moudelID == GameDataCenter.GetInstance().gUserData.curPlayerMoudleId ? true : false;


            // Small copy in the list, at half scale and looping "attack1"; its name is the index
            // so later code finds it by FindChild.
            GameObject playerGo = Instantiate(m_objList[rd.name]) as GameObject;
            playerGo.transform.parent = playerList;
            playerGo.transform.localPosition = Vector3.zero;
            playerGo.transform.localScale = Vector3.one * 0.5f;
            playerGo.transform.FindChild("root/creature").GetComponent<SkeletonAnimation>().state.SetAnimation(0, "attack1", true);
            playerGo.gameObject.SetActive(active);
            playerGo.name = curPlayerIndex.ToString();
            // Marks the page indicator for this index to match the copy's visibility.
            playerShowTrans.FindChild("PointList/" + curPlayerIndex.ToString()).GetComponent<UIToggle>().value = active;

            playerData = GameDataCenter.GetInstance().gUserData.GetPlayerDataByMoudleId(moudelID);

            int level = playerData == null ? 1 : playerData.level;

            // The row for the current level supplies the tier entries; with curBulletLv at its
            // start value this is the first tier.
            PlayerLVDto lvData = FileMgr.GetInstance().GetPlayerLvDtoData(moudelID * 100 + level);

            // The entry is replaced rather than appended, so a rebuild for this index starts from
            // an empty emitter list.
            emitterList[curPlayerIndex] = new List<BaseEmitter>();
            // One emitter per entry of the current tier, parented to the slot named CREATURE_PAO
            // plus its 1-based number; for example the second entry goes to slot 2 of the list
            // copy named by the index.
            for (int i = 0; i < lvData.bulletdic[curBulletLv].Count; i++)
            {
                ResourceDto rd2 = FileMgr.GetInstance().GetResourceData(lvData.bulletdic[curBulletLv][i].emitterId);
                GameObject emitter = Instantiate(m_objList[rd2.name]) as GameObject;
                emitter.transform.parent = playerList.FindChild(curPlayerIndex.ToString() + "/" + EnitityCommon.CREATURE_PAO + (i + 1).ToString());
                emitter.transform.localPosition = Vector3.zero;
                // After being placed on the slot, the emitter is moved 0.1 along negative z in
                // world space.
                emitter.transform.position -= new Vector3(0, 0, 0.1f);
                emitter.GetComponentsInChildren<BaseEmitter>();
                List<BaseEmitter> newEmitterList = new List<BaseEmitter>();
                emitter.transform.localScale = Vector3.one;
                // SettingBullet fills newEmitterList with the emitters it sets up, and they are
                // added to the list stored under this character's index.
                EnitityCommon.SettingBullet(emitter, lvData.bulletdic[curBulletLv][i], ref newEmitterList, m_objList, null, 0, 0);
                emitterList[curPlayerIndex].AddRange(newEmitterList);
            }


            // Large copy under Point, looping "stand"; this is the copy that receives drags.
            GameObject point = Instantiate(m_objList[rd.name]) as GameObject;
            point.transform.parent = playerShowTrans.FindChild("Point");
            point.transform.localPosition = Vector3.zero;

            // The horizontal part lines the copy's root/foot up with Point. The vertical part uses
            // the absolute gap, so the shift is upward or zero. Example: Point at (0, -1) and foot
            // at (0.3, -2) give an offset of (-0.3, 1, 0), which moves the foot onto Point.
            Vector3 off = new Vector3(position.x - point.transform.FindChild("root/foot").position.x, Mathf.Abs(position.y - point.transform.FindChild("root/foot").position.y), 0);
            point.transform.position += off;
            // The offset was measured on the unscaled instance, before this 1.5 scale is applied.
            point.transform.localScale = Vector3.one * 1.5f;
            point.transform.FindChild("root/creature").GetComponent<SkeletonAnimation>().state.SetAnimation(0, "stand", true);

            // A 400 by 200 collider lets the large copy receive drag events, which ObjectDrage
            // turns into character switches.
            point.AddComponent<BoxCollider2D>().size = new Vector3(400, 200, 0);
            UIEventListener.Get(point).onDrag += ObjectDrage;

            point.gameObject.SetActive(active);
            point.name = curPlayerIndex.ToString();



            // Board "now" copy; sort order 2 is set on its skeleton renderer, and SetShowDetail
            // later fills its slots with emitters.
            GameObject player = Instantiate(m_objList[rd.name]) as GameObject;
            player.transform.parent = playerUpdateTrans.FindChild("Board/now");
            player.transform.localPosition = Vector3.zero;
            player.transform.localScale = Vector3.one * 0.5f;
            player.transform.FindChild("root/creature").GetComponent<SkeletonAnimation>().state.SetAnimation(0, "attack1", true);
            player.transform.FindChild("root/creature").GetComponent<SkeletonAnimation>().mSortOrder = 2;

            player.gameObject.SetActive(active);
            player.name = curPlayerIndex.ToString();



            // Board "next" copy, set up the same way as "now" under Board/next.
            GameObject player2 = Instantiate(m_objList[rd.name]) as GameObject;
            player2.transform.parent = playerUpdateTrans.FindChild("Board/next");
            player2.transform.localPosition = Vector3.zero;
            player2.transform.localScale = Vector3.one * 0.5f;
            player2.transform.FindChild("root/creature").GetComponent<SkeletonAnimation>().state.SetAnimation(0, "attack1", true);
            player2.transform.FindChild("root/creature").GetComponent<SkeletonAnimation>().mSortOrder = 2;

            player2.gameObject.SetActive(active);
            player2.name = curPlayerIndex.ToString();


            // Init runs only after this first full load, since it wires buttons on panels this
            // load has finished building.
            Init();


        }
    }

    /// <summary>
    /// Same counting and build as LoadCharecterCallBack, but every copy is shown without checking
    /// the battle character, because ChangePlayer already made this index current. It ends by
    /// starting the emitters and unlocking the arrows and the data listener instead of running
    /// Init.
    /// </summary>
    void LoadPlayerCallBack(UnityEngine.Object ob, LoadCreatureData data)
    {
        loadingCount--;

        if (!m_objList.ContainsKey(data.name))
        {
            m_objList.Add(data.name, ob);
        }
        if (loadingCount == 0)
        {
            Vector3 position = playerShowTrans.FindChild("Point").position;



            int moudelID = FileMgr.GetInstance().GetPlayersMoudelIDs()[curPlayerIndex];
            ResourceDto rd = FileMgr.GetInstance().GetResourceData(moudelID);


            GameObject playerGo = Instantiate(m_objList[rd.name]) as GameObject;
            playerGo.transform.parent = playerList;
            playerGo.transform.localPosition = Vector3.zero;
            playerGo.transform.localScale = Vector3.one * 0.5f;
            playerGo.transform.FindChild("root/creature").GetComponent<SkeletonAnimation>().state.SetAnimation(0, "attack1", true);
            playerGo.gameObject.SetActive(true);
            playerGo.name = curPlayerIndex.ToString();
            // The page indicator for the new index is switched on with the copies.
            playerShowTrans.FindChild("PointList/" + curPlayerIndex.ToString()).GetComponent<UIToggle>().value = true;

            playerData = GameDataCenter.GetInstance().gUserData.GetPlayerDataByMoudleId(moudelID);

            int level = playerData == null ? 1 : playerData.level;

            PlayerLVDto lvData = FileMgr.GetInstance().GetPlayerLvDtoData(moudelID * 100 + level);
            // A fresh emitter list for the newly built index, filled from the current tier of its
            // current level.
            emitterList[curPlayerIndex] = new List<BaseEmitter>();
            for (int i = 0; i < lvData.bulletdic[curBulletLv].Count; i++)
            {
                ResourceDto rd2 = FileMgr.GetInstance().GetResourceData(lvData.bulletdic[curBulletLv][i].emitterId);
                GameObject emitter = Instantiate(m_objList[rd2.name]) as GameObject;
                emitter.transform.parent = playerList.FindChild(curPlayerIndex.ToString() + "/" + EnitityCommon.CREATURE_PAO + (i + 1).ToString());
                emitter.transform.localPosition = Vector3.zero;
                emitter.transform.position -= new Vector3(0, 0, 0.1f);
                emitter.GetComponentsInChildren<BaseEmitter>();
                List<BaseEmitter> newEmitterList = new List<BaseEmitter>();
                emitter.transform.localScale = Vector3.one;
                EnitityCommon.SettingBullet(emitter, lvData.bulletdic[curBulletLv][i], ref newEmitterList, m_objList, null, 0, 0);
                emitterList[curPlayerIndex].AddRange(newEmitterList);
            }


            GameObject point = Instantiate(m_objList[rd.name]) as GameObject;
            point.transform.parent = playerShowTrans.FindChild("Point");
            point.transform.localPosition = Vector3.zero;

            Vector3 off = new Vector3(position.x - point.transform.FindChild("root/foot").position.x, Mathf.Abs(position.y - point.transform.FindChild("root/foot").position.y), 0);
            point.transform.position += off;
            point.transform.localScale = Vector3.one * 1.5f;
            point.transform.FindChild("root/creature").GetComponent<SkeletonAnimation>().state.SetAnimation(0, "stand", true);

            point.AddComponent<BoxCollider2D>().size = new Vector3(400, 200, 0);
            UIEventListener.Get(point).onDrag += ObjectDrage;

            point.gameObject.SetActive(true);
            point.name = curPlayerIndex.ToString();



            GameObject player = Instantiate(m_objList[rd.name]) as GameObject;
            player.transform.parent = playerUpdateTrans.FindChild("Board/now");
            player.transform.localPosition = Vector3.zero;
            player.transform.localScale = Vector3.one * 0.5f;
            player.transform.FindChild("root/creature").GetComponent<SkeletonAnimation>().state.SetAnimation(0, "attack1", true);
            player.transform.FindChild("root/creature").GetComponent<SkeletonAnimation>().mSortOrder = 2;

            player.gameObject.SetActive(true);
            player.name = curPlayerIndex.ToString();



            GameObject player2 = Instantiate(m_objList[rd.name]) as GameObject;
            player2.transform.parent = playerUpdateTrans.FindChild("Board/next");
            player2.transform.localPosition = Vector3.zero;
            player2.transform.localScale = Vector3.one * 0.5f;
            player2.transform.FindChild("root/creature").GetComponent<SkeletonAnimation>().state.SetAnimation(0, "attack1", true);
            player2.transform.FindChild("root/creature").GetComponent<SkeletonAnimation>().mSortOrder = 2;

            player2.gameObject.SetActive(true);
            player2.name = curPlayerIndex.ToString();

            // Starts the new character's emitters and the 4 second tier timer.
            Shoot();

            // Unlocks both arrows and clears the LockListener set in LoadPlayers, now that the new
            // character is fully built.
            SetLeftRinghtListener(false);
            GameDataCenter.GetInstance().LockListener = false;
        }
    }


    public override void Show()
    {
        base.Show();
    }

    public override void Hide()
    {
        base.Hide();
    }

    /// <summary>
    /// Order matters: the board is first moved back under mUITrans, having been moved to
    /// UI_LAYER_3000 at load. OnFight then hides the Point copy, clears its bullets, empties
    /// SpawnPool and saves. After base.Release the emitters are stopped, SpawnPool is emptied again
    /// and the bundle is unloaded.
    /// </summary>
    public override void Release()
    {
        playerUpdateTrans.parent = mUITrans;
        OnFight();

        base.Release();
        Transform tf = GameObject.Find("SpawnPool").transform;
        Stop();
        // Children are walked from last to first while each is deactivated and destroyed.
        for (int i = tf.childCount - 1; i >= 0; i--)
        {
            if (tf.GetChild(i) != null)
            {
                tf.GetChild(i).gameObject.SetActive(false);
                GameObject.Destroy(tf.GetChild(i).gameObject);
            }
        }

        // Unloads the same pack and name that LoadObject requested.
        BundleMgr.Instance.UnloadBundle("ShowPlayer", "ShowPlayer");
    }

    public void Update()
    {
        // -1 is assigned exactly, so comparing it for equality is reliable here.
        if (upgradeEffectTime != -1)
        {
            upgradeEffectTime += Time.deltaTime;
            if (upgradeEffectTime > 1.2f)
            {
                upgradeEffectTime = -1;
                upgradeEffect.gameObject.SetActive(false);
            }
        }

        // When the advance timer runs out, the effect is hidden and the upgrade board opens.
        if (advanceEffectTime != -1)
        {
            advanceEffectTime += Time.deltaTime;
            if (advanceEffectTime > 2f)
            {
                advanceEffect.gameObject.SetActive(false);
                advanceEffectTime = -1;
                UpgradeShow();
            }
        }

        // null pauses the tier cycle; Shoot sets it to 0 and Stop sets it back to null.
        if (upgradeBulletTime != null)
        {
            upgradeBulletTime = upgradeBulletTime + Time.deltaTime;
            if (upgradeBulletTime != null)
            {
                float b = (float)upgradeBulletTime;
                // After more than 4 seconds the timer restarts at 0 and the next tier is shown, so
                // while shooting the tiers run 0, 1, 2, 3, 0 at roughly 4 second steps.
                if (b > 4f)
                {
                    upgradeBulletTime = 0;
                    ChangeBullet();
                }
            }

        }

    }

    //码炮弹
    public void ChangeBullet()
    {
        // Rebuilds the emitters of the list copy and of both board sides for the next tier. The
        // old emitters are found with the tier that is still current, before curBulletLv moves on.
        int moudelID = FileMgr.GetInstance().GetPlayersMoudelIDs()[curPlayerIndex];
        playerData = GameDataCenter.GetInstance().gUserData.GetPlayerDataByMoudleId(moudelID);

        int level = playerData == null ? 1 : playerData.level;
        PlayerLVDto lvData = FileMgr.GetInstance().GetPlayerLvDtoData(moudelID * 100 + level);



        // Bullets already fired by pao1's first emitter are cleared through DestroyAllBullet
        // before that emitter is removed.
        playerList.FindChild(mcurPlayerIndex.ToString() + "/root/pao1").GetChild(0).gameObject.SetActive(false);

        int paoCount = playerList.FindChild(mcurPlayerIndex.ToString() + "/root/pao1").childCount;
        for (int i = 0; i < paoCount; i++)
        {
            BaseEmitter[] emitters = playerList.FindChild(mcurPlayerIndex.ToString() + "/root/pao1").GetChild(0).GetComponentsInChildren<BaseEmitter>(true);
            foreach (BaseEmitter emitter in emitters)
            {
                emitter.DestroyAllBullet();
            }
        }

        // The board sides may have no emitter yet, so both checks guard their cleanup on
        // childCount.
        if (playerUpdateTrans.FindChild("Board/now/" + mcurPlayerIndex.ToString() + "/root/pao1").childCount != 0)
        {
            playerUpdateTrans.FindChild("Board/now/" + mcurPlayerIndex.ToString() + "/root/pao1").GetChild(0).gameObject.SetActive(false);
            int paoCount1 = playerUpdateTrans.FindChild("Board/now/" + mcurPlayerIndex.ToString() + "/root/pao1").childCount;
            for (int i = 0; i < paoCount1; i++)
            {
                BaseEmitter[] emitters = playerUpdateTrans.FindChild("Board/now/" + mcurPlayerIndex.ToString() + "/root/pao1").GetChild(0).GetComponentsInChildren<BaseEmitter>(true);
                foreach (BaseEmitter emitter in emitters)
                {
                    emitter.DestroyAllBullet();
                }
            }
        }


        if (playerUpdateTrans.FindChild("Board/next/" + mcurPlayerIndex.ToString() + "/root/pao1").childCount != 0)
        {
            playerUpdateTrans.FindChild("Board/next/" + mcurPlayerIndex.ToString() + "/root/pao1").GetChild(0).gameObject.SetActive(false);
            int paoCount2 = playerUpdateTrans.FindChild("Board/next/" + mcurPlayerIndex.ToString() + "/root/pao1").childCount;
            for (int i = 0; i < paoCount2; i++)
            {
                BaseEmitter[] emitters = playerUpdateTrans.FindChild("Board/next/" + mcurPlayerIndex.ToString() + "/root/pao1").GetChild(0).GetComponentsInChildren<BaseEmitter>(true);
                foreach (BaseEmitter emitter in emitters)
                {
                    emitter.DestroyAllBullet();
                }
            }
        }


        // GameObject.Destroy takes effect at the end of the frame, so GetChild(0) still finds the
        // old emitter in each slot when the new one is parented beside it below. The slot count
        // comes from the tier being left.
        for (int i = 0; i < lvData.bulletdic[curBulletLv].Count; i++)
        {
            GameObject.Destroy(playerList.FindChild(mcurPlayerIndex.ToString() + "/" + EnitityCommon.CREATURE_PAO + (i + 1).ToString()).GetChild(0).gameObject);

            if (playerUpdateTrans.FindChild("Board/now/" + mcurPlayerIndex.ToString() + "/" + EnitityCommon.CREATURE_PAO + (i + 1).ToString()).childCount != 0)
            {
                GameObject.Destroy(playerUpdateTrans.FindChild("Board/now/" + mcurPlayerIndex.ToString() + "/" + EnitityCommon.CREATURE_PAO + (i + 1).ToString()).GetChild(0).gameObject);
            }

            if (playerUpdateTrans.FindChild("Board/next/" + mcurPlayerIndex.ToString() + "/" + EnitityCommon.CREATURE_PAO + (i + 1).ToString()).childCount != 0)
            {
                GameObject.Destroy(playerUpdateTrans.FindChild("Board/next/" + mcurPlayerIndex.ToString() + "/" + EnitityCommon.CREATURE_PAO + (i + 1).ToString()).GetChild(0).gameObject);
            }
        }

        // Steps the tier and wraps it; for example tier 3 becomes 0.
        curBulletLv += 1;
        if (curBulletLv >= 4)
        {
            curBulletLv = 0;
        }


        // The stored list is reset before the list copy is rebuilt, so it holds only the new
        // tier's emitters plus the board emitters appended below.
        emitterList[mcurPlayerIndex] = new List<BaseEmitter>();
        for (int i = 0; i < lvData.bulletdic[curBulletLv].Count; i++)
        {
            ResourceDto rd2 = FileMgr.GetInstance().GetResourceData(lvData.bulletdic[curBulletLv][i].emitterId);
            GameObject emitter = Instantiate(m_objList[rd2.name]) as GameObject;
            emitter.transform.parent = playerList.FindChild(mcurPlayerIndex.ToString() + "/" + EnitityCommon.CREATURE_PAO + (i + 1).ToString());
            emitter.transform.localPosition = Vector3.zero;
            emitter.transform.position -= new Vector3(0, 0, 0.1f);
            emitter.GetComponentsInChildren<BaseEmitter>();
            List<BaseEmitter> newEmitterList = new List<BaseEmitter>();
            emitter.transform.localScale = Vector3.one;
            EnitityCommon.SettingBullet(emitter, lvData.bulletdic[curBulletLv][i], ref newEmitterList, m_objList, null, 0, 0);
            // The list view's emitters of all slots replace the stored list, and the board emitters
            // are added to it below, so Shoot and Stop control all three views together.
            emitterList[mcurPlayerIndex].AddRange(newEmitterList);
        }

        // The "next" side uses the current level's row.
        for (int i = 0; i < lvData.bulletdic[curBulletLv].Count; i++)
        {
            ResourceDto rd2 = FileMgr.GetInstance().GetResourceData(lvData.bulletdic[curBulletLv][i].emitterId);
            GameObject emitter = Instantiate(m_objList[rd2.name]) as GameObject;
            emitter.transform.parent = playerUpdateTrans.FindChild("Board/next/" + mcurPlayerIndex.ToString() + "/" + EnitityCommon.CREATURE_PAO + (i + 1).ToString());
            emitter.transform.localPosition = Vector3.zero;
            emitter.transform.position -= new Vector3(0, 0, 0.1f);
            emitter.GetComponentsInChildren<BaseEmitter>();
            List<BaseEmitter> newEmitterList = new List<BaseEmitter>();
            emitter.transform.localScale = Vector3.one;
            EnitityCommon.SettingBullet(emitter, lvData.bulletdic[curBulletLv][i], ref newEmitterList, m_objList, null, 0, 10);
            foreach (BaseEmitter emitter2 in newEmitterList)
            {
                emitterList[mcurPlayerIndex].Add(emitter2);
            }
        }

        // The "now" side shows the level below, matching SetShowDetail. At level 1 there is no
        // lower level, so the level 1 row is reused. Example: at level 21, "next" uses row
        // id*100+21 and "now" uses row id*100+20.
        if (level != 1)
        {
            lvData = FileMgr.GetInstance().GetPlayerLvDtoData(moudelID * 100 + level - 1);
        }


        for (int i = 0; i < lvData.bulletdic[curBulletLv].Count; i++)
        {
            ResourceDto rd2 = FileMgr.GetInstance().GetResourceData(lvData.bulletdic[curBulletLv][i].emitterId);
            GameObject emitter = Instantiate(m_objList[rd2.name]) as GameObject;
            emitter.transform.parent = playerUpdateTrans.FindChild("Board/now/" + mcurPlayerIndex.ToString() + "/" + EnitityCommon.CREATURE_PAO + (i + 1).ToString());
            emitter.transform.localPosition = Vector3.zero;
            emitter.transform.position -= new Vector3(0, 0, 0.1f);
            emitter.GetComponentsInChildren<BaseEmitter>();
            List<BaseEmitter> newEmitterList = new List<BaseEmitter>();
            emitter.transform.localScale = Vector3.one;
            EnitityCommon.SettingBullet(emitter, lvData.bulletdic[curBulletLv][i], ref newEmitterList, m_objList, null, 0, 10);
            foreach (BaseEmitter emitter2 in newEmitterList)
            {
                emitterList[mcurPlayerIndex].Add(emitter2);
            }
        }

        // Starts every emitter now stored for the index and restarts the tier timer at 0.
        Shoot();
    }

    public override UINameID GetID()
    {
        return UINameID.UI_NAME_PLAYER;
    }

    public override void ShowEnd()
    {
        base.ShowEnd();
    }

    /// <summary>
    /// 设置详情
    /// </summary>
    void SetDetail()
    {
        // Besides the labels, decides which of fight, buy, upgrade, level-goal and lock are
        // visible for the character at the current index.
        int playerMoudleID = FileMgr.GetInstance().GetPlayersMoudelIDs()[curPlayerIndex];

        PlayerDto playerDto = FileMgr.GetInstance().GetPlayerDtoData(playerMoudleID);

        playerData = GameDataCenter.GetInstance().gUserData.GetPlayerDataByMoudleId(playerDto.playerId);

        // For an unowned character, unlockType 2 shows the diamond button and 1 the gold button,
        // each priced with pay; Buy later parses that label text to know the price.
        if (playerData == null)
        {
            playerShowTrans.FindChild("fight").gameObject.SetActive(false);

            playerDetailTrans.FindChild("buyDiamond").gameObject.SetActive(playerDto.unlockType == 2 ? true : false);
            playerDetailTrans.FindChild("buyDiamond/Label").GetComponent<UILabel>().text = playerDto.pay.ToString();

            playerDetailTrans.FindChild("buyGold").gameObject.SetActive(playerDto.unlockType == 1 ? true : false);
            playerDetailTrans.FindChild("buyGold/Label").GetComponent<UILabel>().text = playerDto.pay.ToString();

            playerDetailTrans.FindChild("upgrade").gameObject.SetActive(false);
            playerDetailTrans.FindChild("upLevel").gameObject.SetActive(false);

            playerShowTrans.FindChild("LvSprite").gameObject.SetActive(false);
            playerShowTrans.FindChild("UpgradeLv").gameObject.SetActive(false);
            playerShowTrans.FindChild("Effect/suo").gameObject.SetActive(true);
        }
        else
        {
            // An owned character can be sent to battle unless it already is the battle character.
            playerShowTrans.FindChild("fight").gameObject.SetActive(playerDto.playerId == GameDataCenter.GetInstance().gUserData.curPlayerMoudleId ? false : true);

            playerDetailTrans.FindChild("buyDiamond").gameObject.SetActive(false);

            playerDetailTrans.FindChild("buyGold").gameObject.SetActive(false);

            playerShowTrans.FindChild("Effect/suo").gameObject.SetActive(false);

            // Level 60 is the top level, so the upgrade button, its cost and the level goal are
            // hidden.
            if (playerData.level == 60)
            {
                playerDetailTrans.FindChild("upgrade").gameObject.SetActive(false);
                playerDetailTrans.FindChild("upLevel").gameObject.SetActive(false);

                playerShowTrans.FindChild("LvSprite").gameObject.SetActive(false);
                playerShowTrans.FindChild("UpgradeLv").gameObject.SetActive(false);
            }
            else
            {
                playerDetailTrans.FindChild("upgrade").gameObject.SetActive(true);
                playerDetailTrans.FindChild("upLevel").gameObject.SetActive(true);
                // The cost shown is the gold of the current level's row, the same amount Upgrade
                // takes.
                playerDetailTrans.FindChild("upLevel/Label").GetComponent<UILabel>().text = FileMgr.GetInstance().GetPlayerLvDtoData(playerDto.playerId * 100 + playerData.level).gold.ToString();

                playerShowTrans.FindChild("LvSprite").gameObject.SetActive(true);
                playerShowTrans.FindChild("UpgradeLv").gameObject.SetActive(true);
            }

        }

        int level = playerData == null ? 1 : playerData.level;


        PlayerLVDto currentplayerLvDto = FileMgr.GetInstance().GetPlayerLvDtoData(playerDto.playerId * 100 + level);



        playerShowTrans.FindChild("Descripe/Name").GetComponent<UILabel>().text = playerDto.name;
        playerShowTrans.FindChild("Descripe/desBg/Descibe").GetComponent<UILabel>().text = playerDto.descripe;

        playerDetailTrans.FindChild("Specail").GetComponent<UILabel>().text = playerDto.specail;
        playerDetailTrans.FindChild("AddScore").GetComponent<UILabel>().text = currentplayerLvDto.addScore + "%";
        playerDetailTrans.FindChild("Attack").GetComponent<UILabel>().text = currentplayerLvDto.attack.ToString();
        playerDetailTrans.FindChild("Life").GetComponent<UILabel>().text = currentplayerLvDto.life.ToString();
        playerDetailTrans.FindChild("Level").GetComponent<UILabel>().text = level.ToString();

        playerShowTrans.FindChild("level").GetComponent<UILabel>().text = level.ToString();
        playerShowTrans.FindChild("Descripe/Name").GetComponent<UILabel>().text = playerDto.name;

        // Next multiple of 20 strictly above the level. Level 1 gives 20, 19 gives 20, 20 gives
        // 40, and 45 gives 60; anything that reaches past 60 is capped at 60.
        UpgradeLv = (int)(level / 20f + 1f) * 20;
        UpgradeLv = UpgradeLv >= 60 ? 60 : UpgradeLv;
        playerShowTrans.FindChild("UpgradeLv").GetComponent<UILabel>().text = UpgradeLv.ToString();

        level += 1;

        // The row for level + 1 fills the "2" labels; without it the board's upgrade button is
        // disabled and the labels show "--".
        PlayerLVDto nextPlayerLvDto = FileMgr.GetInstance().GetPlayerLvDtoData(playerDto.playerId * 100 + level);
        if (nextPlayerLvDto != null)
        {
            PlayerLVDto upPlayerLvDto = nextPlayerLvDto;
            playerUpdateTrans.FindChild("Board/upgrade").gameObject.GetComponent<BoxCollider2D>().enabled = true;
            playerUpdateTrans.FindChild("Board/upgrade/Label").GetComponent<UILabel>().text = upPlayerLvDto.gold.ToString();

            playerDetailTrans.FindChild("AddScore2").GetComponent<UILabel>().text = upPlayerLvDto.addScore + "%";
            playerDetailTrans.FindChild("Attack2").GetComponent<UILabel>().text = upPlayerLvDto.attack.ToString();
            playerDetailTrans.FindChild("Life2").GetComponent<UILabel>().text = upPlayerLvDto.life.ToString();
            playerDetailTrans.FindChild("Level2").GetComponent<UILabel>().text = level.ToString();
        }
        else
        {
            playerUpdateTrans.FindChild("Board/upgrade").gameObject.GetComponent<BoxCollider2D>().enabled = false;
            playerDetailTrans.FindChild("AddScore2").GetComponent<UILabel>().text = "--";
            playerDetailTrans.FindChild("Attack2").GetComponent<UILabel>().text = "--";
            playerDetailTrans.FindChild("Life2").GetComponent<UILabel>().text = "--";
            playerDetailTrans.FindChild("Level2").GetComponent<UILabel>().text = "--";
        }
    }

    /// <summary>
    /// Fills the upgrade board as a before and after pair. The "now" side uses level - 1 and the
    /// "next" side the current level, which matches the moment after Upgrade has raised the level.
    /// It also resets to tier 0, rebuilds both sides' emitters, appends them to emitterList, starts
    /// shooting and runs act last.
    /// </summary>
    void SetShowDetail(Action act = null)
    {
        int playerMoudleID = FileMgr.GetInstance().GetPlayersMoudelIDs()[curPlayerIndex];
        PlayerDto playerDto = FileMgr.GetInstance().GetPlayerDtoData(playerMoudleID);
        playerData = GameDataCenter.GetInstance().gUserData.GetPlayerDataByMoudleId(playerDto.playerId);
        int level = playerData == null ? 1 : playerData.level;
        // Example: at level 21 the "now" side reads row id*100+20 and is labelled 20, while the
        // "next" side later reads row id*100+21.
        level--;
        PlayerLVDto currentplayerLvDto = FileMgr.GetInstance().GetPlayerLvDtoData(playerDto.playerId * 100 + level);


        playerUpdateTrans.FindChild("Board/Specail").GetComponent<UILabel>().text = playerDto.specail;
        playerUpdateTrans.FindChild("Board/AddScore").GetComponent<UILabel>().text = currentplayerLvDto.addScore + "%";
        playerUpdateTrans.FindChild("Board/Attack").GetComponent<UILabel>().text = currentplayerLvDto.attack.ToString();
        playerUpdateTrans.FindChild("Board/Life").GetComponent<UILabel>().text = currentplayerLvDto.life.ToString();
        playerUpdateTrans.FindChild("Board/Level").GetComponent<UILabel>().text = level.ToString();
        // The tier cycle is paused while the board is rebuilt; Shoot at the end restarts it.
        upgradeBulletTime = null;



        curBulletLv = 0;

        int moudelID = FileMgr.GetInstance().GetPlayersMoudelIDs()[curPlayerIndex];
        playerData = GameDataCenter.GetInstance().gUserData.GetPlayerDataByMoudleId(moudelID);


        // Bullets of the old "now" emitter are cleared before its slots are emptied.
        if (playerUpdateTrans.FindChild("Board/now/" + curPlayerIndex.ToString() + "/root/pao1").childCount != 0)
        {
            playerUpdateTrans.FindChild("Board/now/" + curPlayerIndex.ToString() + "/root/pao1").GetChild(0).gameObject.SetActive(false);
        }

        int paoCount = playerUpdateTrans.FindChild("Board/now/" + curPlayerIndex.ToString() + "/root/pao1").childCount;
        for (int j = 0; j < paoCount; j++)
        {
            BaseEmitter[] emitters = playerUpdateTrans.FindChild("Board/now/" + curPlayerIndex.ToString() + "/root/pao1").GetChild(0).GetComponentsInChildren<BaseEmitter>(true);
            foreach (BaseEmitter emitter in emitters)
            {
                emitter.DestroyAllBullet();
            }
        }


        // Slot children are destroyed at the end of the frame, after the replacements below have
        // been parented.
        for (int i = 0; i < currentplayerLvDto.bulletdic[curBulletLv].Count; i++)
        {
            if (playerUpdateTrans.FindChild("Board/now/" + curPlayerIndex.ToString() + "/" + EnitityCommon.CREATURE_PAO + (i + 1).ToString()).childCount != 0)
            {
                GameObject.Destroy(playerUpdateTrans.FindChild("Board/now/" + curPlayerIndex.ToString() + "/" + EnitityCommon.CREATURE_PAO + (i + 1).ToString()).GetChild(0).gameObject);
            }
        }

        for (int i = 0; i < currentplayerLvDto.bulletdic[curBulletLv].Count; i++)
        {
            ResourceDto rd2 = FileMgr.GetInstance().GetResourceData(currentplayerLvDto.bulletdic[curBulletLv][i].emitterId);
            GameObject emitter = Instantiate(m_objList[rd2.name]) as GameObject;
            emitter.transform.parent = playerUpdateTrans.FindChild("Board/now/" + curPlayerIndex.ToString() + "/" + EnitityCommon.CREATURE_PAO + (i + 1).ToString());
            emitter.transform.localPosition = Vector3.zero;
            emitter.transform.position -= new Vector3(0, 0, 0.1f);
            emitter.GetComponentsInChildren<BaseEmitter>();
            List<BaseEmitter> newEmitterList = new List<BaseEmitter>();
            emitter.transform.localScale = Vector3.one;
            EnitityCommon.SettingBullet(emitter, currentplayerLvDto.bulletdic[curBulletLv][i], ref newEmitterList, m_objList, null, 0, 0);
            // The board emitters are added to the index's existing list, or become that list when
            // the index has none yet.
            if (emitterList.ContainsKey(curPlayerIndex))
            {
                foreach (BaseEmitter emitter1 in newEmitterList)
                {
                    emitterList[curPlayerIndex].Add(emitter1);
                }
            }
            else
            {
                emitterList.Add(curPlayerIndex, newEmitterList);
            }

        }



        level += 1;

        PlayerLVDto nextPlayerLvDto = FileMgr.GetInstance().GetPlayerLvDtoData(playerDto.playerId * 100 + level);
        // The board's upgrade button is disabled first and enabled again only when a row exists
        // for this level.
        playerUpdateTrans.FindChild("Board/upgrade").gameObject.GetComponent<BoxCollider2D>().enabled = false;
        if (nextPlayerLvDto != null)
        {
            currentplayerLvDto = nextPlayerLvDto;
            playerUpdateTrans.FindChild("Board/upgrade").gameObject.GetComponent<BoxCollider2D>().enabled = true;
            playerUpdateTrans.FindChild("Board/upgrade/Label").GetComponent<UILabel>().text = currentplayerLvDto.gold.ToString();

        }
        else
        {
            // With no row for this level, currentplayerLvDto keeps the level - 1 row, so the
            // "next" side below is filled from that row.
            playerUpdateTrans.FindChild("Board/upgrade/Label").GetComponent<UILabel>().text = "MAX";
        }


        upgradeBulletTime = null;


        curBulletLv = 0;

        // Same cleanup as the "now" side, applied to the "next" side before its emitters are
        // rebuilt.
        if (playerUpdateTrans.FindChild("Board/next/" + curPlayerIndex.ToString() + "/root/pao1").childCount != 0)
        {
            playerUpdateTrans.FindChild("Board/next/" + curPlayerIndex.ToString() + "/root/pao1").GetChild(0).gameObject.SetActive(false);
        }

        int paoCount1 = playerUpdateTrans.FindChild("Board/next/" + curPlayerIndex.ToString() + "/root/pao1").childCount;
        for (int j = 0; j < paoCount1; j++)
        {
            BaseEmitter[] emitters = playerUpdateTrans.FindChild("Board/next/" + curPlayerIndex.ToString() + "/root/pao1").GetChild(0).GetComponentsInChildren<BaseEmitter>(true);
            foreach (BaseEmitter emitter in emitters)
            {
                emitter.DestroyAllBullet();
            }
        }


        for (int i = 0; i < currentplayerLvDto.bulletdic[curBulletLv].Count; i++)
        {
            if (playerUpdateTrans.FindChild("Board/next/" + curPlayerIndex.ToString() + "/" + EnitityCommon.CREATURE_PAO + (i + 1).ToString()).childCount != 0)
            {
                GameObject.Destroy(playerUpdateTrans.FindChild("Board/next/" + curPlayerIndex.ToString() + "/" + EnitityCommon.CREATURE_PAO + (i + 1).ToString()).GetChild(0).gameObject);
            }
        }

        for (int i = 0; i < currentplayerLvDto.bulletdic[curBulletLv].Count; i++)
        {
            ResourceDto rd2 = FileMgr.GetInstance().GetResourceData(currentplayerLvDto.bulletdic[curBulletLv][i].emitterId);
            GameObject emitter = Instantiate(m_objList[rd2.name]) as GameObject;
            emitter.transform.parent = playerUpdateTrans.FindChild("Board/next/" + curPlayerIndex.ToString() + "/" + EnitityCommon.CREATURE_PAO + (i + 1).ToString());
            emitter.transform.localPosition = Vector3.zero;
            emitter.transform.position -= new Vector3(0, 0, 0.1f);
            emitter.GetComponentsInChildren<BaseEmitter>();
            List<BaseEmitter> newEmitterList = new List<BaseEmitter>();
            emitter.transform.localScale = Vector3.one;
            EnitityCommon.SettingBullet(emitter, currentplayerLvDto.bulletdic[curBulletLv][i], ref newEmitterList, m_objList, null, 0, 0);
            if (emitterList.ContainsKey(curPlayerIndex))
            {
                foreach (BaseEmitter emitter1 in newEmitterList)
                {
                    emitterList[curPlayerIndex].Add(emitter1);
                }
            }
            else
            {
                emitterList.Add(curPlayerIndex, newEmitterList);
            }

        }

        // The "2" labels show the row used for the "next" side, with the level it represents.
        playerUpdateTrans.FindChild("Board/Specail2").GetComponent<UILabel>().text = playerDto.specail;

        playerUpdateTrans.FindChild("Board/AddScore2").GetComponent<UILabel>().text = currentplayerLvDto.addScore + "%";
        playerUpdateTrans.FindChild("Board/Attack2").GetComponent<UILabel>().text = currentplayerLvDto.attack.ToString();
        playerUpdateTrans.FindChild("Board/Life2").GetComponent<UILabel>().text = currentplayerLvDto.life.ToString();
        playerUpdateTrans.FindChild("Board/Level2").GetComponent<UILabel>().text = level.ToString();

        // Starts every emitter stored for the index, including the list copy's, and restarts the
        // tier timer.
        Shoot();


        // act runs after the board is complete; Upgrade passes a callback that unlocks its button.
        if (act != null)
        {
            act();
        }

    }



    /// <summary>
    /// Moves one step right when nextPlayer is true, otherwise one step left. At either end nothing
    /// happens, including SetDetail and the animation.
    /// </summary>
    void ChangePlayer(bool nextPlayer)
    {
        if (nextPlayer)
        {
            if (curPlayerIndex != FileMgr.GetInstance().GetPlayersMoudelIDs().Count - 1)
            {
                // The right arrow is hidden when the step lands on the last index. Example with
                // three characters: going right from index 1 reaches 2, and 1 equals 3 - 2.
                playerShowTrans.FindChild("RightArrow").gameObject.SetActive(curPlayerIndex != FileMgr.GetInstance().GetPlayersMoudelIDs().Count - 2);
                playerShowTrans.FindChild("LeftArrow").gameObject.SetActive(true);

                // Hides all four copies of the character being left; they stay built for a later
                // return.
                playerList.FindChild(curPlayerIndex.ToString()).gameObject.SetActive(false);
                playerShowTrans.FindChild("Point/" + mcurPlayerIndex.ToString()).gameObject.SetActive(false);
                playerUpdateTrans.FindChild("Board/now/" + curPlayerIndex.ToString()).gameObject.SetActive(false);
                playerUpdateTrans.FindChild("Board/next/" + curPlayerIndex.ToString()).gameObject.SetActive(false);

                // Clears bullets fired by the leaving character's pao1 emitter.
                int paoCount = playerList.FindChild(curPlayerIndex.ToString() + "/root/pao1").childCount;
                for (int i = 0; i < paoCount; i++)
                {
                    BaseEmitter[] emitters = playerList.FindChild(curPlayerIndex.ToString() + "/root/pao1").GetChild(0).GetComponentsInChildren<BaseEmitter>(true);
                    foreach (BaseEmitter emitter in emitters)
                    {
                        emitter.DestroyAllBullet();
                    }
                }


                // The new character starts with the tier cycle paused and the tier back at 0.
                upgradeBulletTime = null;
                curBulletLv = 0;
                curPlayerIndex++;
                // Copies are named by index, so a missing child means this index was never built
                // and its assets must be loaded; the arrows then stay as they are until
                // LoadPlayerCallBack unlocks them.
                if (playerList.FindChild(curPlayerIndex.ToString()) == null)
                {
                    LoadPlayers();
                }
                else
                {
                    // An already built character only needs its copies shown, its page indicator
                    // set and its stored emitters started.
                    playerList.FindChild(curPlayerIndex.ToString()).gameObject.SetActive(true);
                    playerShowTrans.FindChild("Point/" + curPlayerIndex.ToString()).gameObject.SetActive(true);
                    playerShowTrans.FindChild("PointList/" + curPlayerIndex).GetComponent<UIToggle>().value = true;
                    playerUpdateTrans.FindChild("Board/now/" + curPlayerIndex.ToString()).gameObject.SetActive(true);
                    playerUpdateTrans.FindChild("Board/next/" + curPlayerIndex.ToString()).gameObject.SetActive(true);
                    Shoot();
                    SetLeftRinghtListener(false);
                }


                // SetDetail reads tables and the panel transforms only, so it can run while
                // LoadPlayers is still loading.
                SetDetail();
                playerShowTrans.GetComponent<Animator>().Play("describe");
            }
        }
        else
        {
            if (curPlayerIndex != 0)
            {
                // The left arrow is hidden when the step lands on index 0, which happens when
                // going left from index 1.
                playerShowTrans.FindChild("LeftArrow").gameObject.SetActive(curPlayerIndex != 1);
                playerShowTrans.FindChild("RightArrow").gameObject.SetActive(true);

                // Same hiding and bullet cleanup as the right step, for the character being left.
                playerList.FindChild(curPlayerIndex.ToString()).gameObject.SetActive(false);
                playerShowTrans.FindChild("Point/" + mcurPlayerIndex.ToString()).gameObject.SetActive(false);
                playerUpdateTrans.FindChild("Board/now/" + curPlayerIndex.ToString()).gameObject.SetActive(false);
                playerUpdateTrans.FindChild("Board/next/" + curPlayerIndex.ToString()).gameObject.SetActive(false);

                int paoCount = playerList.FindChild(curPlayerIndex.ToString() + "/root/pao1").childCount;
                for (int i = 0; i < paoCount; i++)
                {
                    BaseEmitter[] emitters = playerList.FindChild(curPlayerIndex.ToString() + "/root/pao1").GetChild(0).GetComponentsInChildren<BaseEmitter>(true);
                    foreach (BaseEmitter emitter in emitters)
                    {
                        emitter.DestroyAllBullet();
                    }
                }


                upgradeBulletTime = null;
                curBulletLv = 0;
                curPlayerIndex--;
                if (playerList.FindChild(curPlayerIndex.ToString()) == null)
                {
                    LoadPlayers();
                }
                else
                {
                    // Same re-show path as the right step, for the already built index on the
                    // left.
                    playerList.FindChild(mcurPlayerIndex.ToString()).gameObject.SetActive(true);
                    playerShowTrans.FindChild("Point/" + mcurPlayerIndex.ToString()).gameObject.SetActive(true);
                    playerShowTrans.FindChild("PointList/" + curPlayerIndex).GetComponent<UIToggle>().value = true;
                    playerUpdateTrans.FindChild("Board/now/" + mcurPlayerIndex.ToString()).gameObject.SetActive(true);
                    playerUpdateTrans.FindChild("Board/next/" + mcurPlayerIndex.ToString()).gameObject.SetActive(true);
                    Shoot();
                    SetLeftRinghtListener(false);
                }

                SetDetail();
                playerShowTrans.GetComponent<Animator>().Play("describe");
            }
        }


    }

    /// <summary>
    /// Drag on the large copy: a positive x delta goes to the previous character, and any other
    /// delta, 0 included, goes to the next. Each drag callback is one ChangePlayer call.
    /// </summary>
    public void ObjectDrage(GameObject go, Vector2 delta)
    {
        if (delta.x > 0)
        {
            ChangePlayer(false);
        }
        else
        {
            ChangePlayer(true);
        }


    }

    /// <summary>
    /// Rebuilds only the list copy's emitters at tier 0 from the row one level below the current
    /// one, at half scale. The stored emitter list is replaced with them, so after UpgradeShow it
    /// no longer holds the board emitters SetShowDetail appended until ChangeBullet adds board
    /// emitters again.
    /// </summary>
    public void ChangeEmiter()
    {
        upgradeBulletTime = null;



        curBulletLv = 0;

        int moudelID = FileMgr.GetInstance().GetPlayersMoudelIDs()[curPlayerIndex];
        playerData = GameDataCenter.GetInstance().gUserData.GetPlayerDataByMoudleId(moudelID);
        // An owned character uses level - 1, e.g. row id*100+20 at level 21; the unowned case uses
        // 1 directly.
        int level = playerData == null ? 1 : playerData.level - 1;
        PlayerLVDto lvData = FileMgr.GetInstance().GetPlayerLvDtoData(moudelID * 100 + level);


        // Clears bullets from pao1's first emitter and removes the tier-0 slots' old emitters,
        // which are destroyed at the end of the frame.
        playerList.FindChild(mcurPlayerIndex.ToString() + "/root/pao1").GetChild(0).gameObject.SetActive(false);
        int paoCount = playerList.FindChild(mcurPlayerIndex.ToString() + "/root/pao1").childCount;
        for (int i = 0; i < paoCount; i++)
        {
            BaseEmitter[] emitters = playerList.FindChild(mcurPlayerIndex.ToString() + "/root/pao1").GetChild(0).GetComponentsInChildren<BaseEmitter>(true);
            foreach (BaseEmitter emitter in emitters)
            {
                emitter.DestroyAllBullet();
            }
        }

        for (int i = 0; i < lvData.bulletdic[curBulletLv].Count; i++)
        {
            GameObject.Destroy(playerList.FindChild(mcurPlayerIndex.ToString() + "/" + EnitityCommon.CREATURE_PAO + (i + 1).ToString()).GetChild(0).gameObject);
        }


        emitterList[curPlayerIndex] = new List<BaseEmitter>();
        for (int i = 0; i < lvData.bulletdic[curBulletLv].Count; i++)
        {
            ResourceDto rd2 = FileMgr.GetInstance().GetResourceData(lvData.bulletdic[curBulletLv][i].emitterId);
            GameObject emitter = Instantiate(m_objList[rd2.name]) as GameObject;
            emitter.transform.parent = playerList.FindChild(mcurPlayerIndex.ToString() + "/" + EnitityCommon.CREATURE_PAO + (i + 1).ToString());
            emitter.transform.localPosition = Vector3.zero;
            emitter.transform.position -= new Vector3(0, 0, 0.1f);
            emitter.GetComponentsInChildren<BaseEmitter>();
            List<BaseEmitter> newEmitterList = new List<BaseEmitter>();
            // These emitters are scaled to 0.5, where the other rebuilds use 1.
            emitter.transform.localScale = Vector3.one * 0.5f;
            EnitityCommon.SettingBullet(emitter, lvData.bulletdic[curBulletLv][i], ref newEmitterList, m_objList, null, 0, 0);
            emitterList[curPlayerIndex].AddRange(newEmitterList);
        }


        // Starts the new list emitters and restarts the tier timer.
        Shoot();
    }


    /// <summary>
    /// Makes the current character the battle character, recomputes gfinghtNum from scratch, saves
    /// and redraws. It reads playerData.level, so the character must be owned; SetDetail hides the
    /// fight button otherwise.
    /// </summary>
    public void Fight(GameObject go)
    {
        int moudelID = FileMgr.GetInstance().GetPlayersMoudelIDs()[curPlayerIndex];
        PlayerDto playerDto = FileMgr.GetInstance().GetPlayerDtoData(moudelID);


        GameDataCenter.GetInstance().gUserData.curPlayerMoudleId = moudelID;
        GameDataCenter.GetInstance().gUserData.SetPlayerDataByMoudleId(playerDto.playerId, playerData);

        PlayerLVDto LvData = FileMgr.GetInstance().GetPlayerLvDtoData(playerDto.playerId * 100 + playerData.level);
        // The character's share is attack plus life / 10, then each battle pet adds its level's
        // attack. Example: attack 100 and life 500 give 150, and one pet with attack 30 brings it
        // to 180.
        GameDataCenter.GetInstance().gfinghtNum = LvData.attack + LvData.life / 10;

        for (int i = 0; i < GameDataCenter.GetInstance().gUserData.GetFightPetList().Count; i++)
        {
            PetData data = GameDataCenter.GetInstance().gUserData.GetFightPetList()[i];
            PetLevelDto levleDto = FileMgr.GetInstance().GetPetLevelData(data.moudleID * 100 + data.level);
            GameDataCenter.GetInstance().gfinghtNum += levleDto.attack;
        }

        // Saved before redrawing; SetDetail then hides the fight button because this character is
        // now the battle character.
        FileMgr.GetInstance().SaveDataFile();
        SetDetail();

        UIEventListener ueListener =go.GetComponent<UIEventListener>();
        ueListener.isLock = false;

        // Reports an analytics event with the chosen module ID and the battle character's level.
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("playerId", moudelID.ToString());
        dic.Add("playerLevel", GameDataCenter.GetInstance().gUserData.GetcurPlayerData().level.ToString());
        SDKMgr.ME.UmengEvent(UmengEventType.event_PetAllocation,dic);
    }
    /// <summary>
    /// Opened from Update when the advance effect ends. SetShowDetail fills the board first, then
    /// ChangeEmiter rebuilds the list copy's emitters and replaces the stored list.
    /// </summary>
    public void UpgradeShow()
    {
        SetShowDetail();
        ChangeEmiter();

        playerDetailTrans.gameObject.SetActive(false);
        playerShowTrans.gameObject.SetActive(false);
        playerUpdateTrans.gameObject.SetActive(true);

        TopUI topui = GameUIMgr.GetInstance().GetUI(UINameID.UI_NAME_TOPUI) as TopUI;
        topui.SetBotItemActove(false);

        // The top bar's back action restores the panels and bottom items; it does not touch the
        // board emitters.
        topui.SetBackEvent(() =>
        {
            playerUpdateTrans.gameObject.SetActive(false);
            playerDetailTrans.gameObject.SetActive(true);
            playerShowTrans.gameObject.SetActive(true);
            topui.SetBotItemActove(true);
        });
    }

    /*升级界面的升级*/
    public void Upgrade(GameObject go)
    {
        // Handler for the detail panel's upgrade button. It pays the current level's gold, raises
        // the level by one up to 60, and adjusts the fight number for the battle character. It
        // then saves and redraws. playerdata must exist, which SetDetail ensures by showing this
        // button only for owned characters.
        int moudelID = FileMgr.GetInstance().GetPlayersMoudelIDs()[curPlayerIndex];
        PlayerDto playerDto = FileMgr.GetInstance().GetPlayerDtoData(moudelID);

        PlayerData playerdata = GameDataCenter.GetInstance().gUserData.GetPlayerDataByMoudleId(playerDto.playerId);

        UIEventListener listener = go.GetComponent<UIEventListener>();
        //cut gold 
        if (!GlobolFun.GetInstance().CutGold(FileMgr.GetInstance().GetPlayerLvDtoData(playerDto.playerId * 100 + playerdata.level).gold))
        {
            // When the gold cannot be paid, the preview stops and the gift screen opens; its close
            // callback refreshes the top bar and restarts shooting. With no gift screen, nothing
            // restarts the emitters.
            Stop();
            listener.isLock = false;
            Gift g = GameUIMgr.GetInstance().GetUI(UINameID.UI_NAME_GIFT) as Gift;
            TopUI ts = GameUIMgr.GetInstance().GetUI(UINameID.UI_NAME_TOPUI) as TopUI;
            if (g != null)
            {
                g.SetActive(false, 12, () =>
                    {
                        ts.SetDiamon();
                        ts.SetGold();
                        ts.SetEnergy();
                        Shoot();
                    });
            }
            return;
        }

        // Levels are raised only while at 59 or below, so the level never passes 60.
        if (playerdata.level <= 59)
        {
            PlayerLVDto lvdata = FileMgr.GetInstance().GetPlayerLvDtoData(playerDto.playerId * 100 + playerdata.level);
            // For the character chosen for battle, the fight number loses the old level's
            // contribution and gains the new one's, so pets' shares are kept. Other characters
            // are not in it.
            bool isFighting = playerDto.playerId == GameDataCenter.GetInstance().gUserData.curPlayerMoudleId;
            if (isFighting)
            {
                GameDataCenter.GetInstance().gfinghtNum -= lvdata.attack + lvdata.life / 10;
            }
            playerdata.level += 1;
            lvdata = FileMgr.GetInstance().GetPlayerLvDtoData(playerDto.playerId * 100 + playerdata.level);
            if (isFighting)
            {
                GameDataCenter.GetInstance().gfinghtNum += lvdata.attack + lvdata.life / 10;
            }
            // Starts the upgrade effect; Update hides it after 1.2 seconds.
            upgradeEffect.gameObject.SetActive(true);
            upgradeEffectTime = 0f;
        }


        // The updated record is written back and saved before the redraw.
        GameDataCenter.GetInstance().gUserData.SetPlayerDataByMoudleId(playerDto.playerId, playerdata);

        FileMgr.GetInstance().SaveDataFile();

        // Reaching the goal starts the advance effect, and Update opens the board 2 seconds later.
        // Example: going from 19 to 20 with a goal of 20 triggers it.
        if (playerdata.level >= UpgradeLv)
        {
            advanceEffect.gameObject.SetActive(true);
            advanceEffectTime = 0f;
            // At 60 the upgrade controls and the level goal are hidden.
            if (playerdata.level == 60)
            {
                playerShowTrans.FindChild("LvSprite").gameObject.SetActive(false);
                playerShowTrans.FindChild("UpgradeLv").gameObject.SetActive(false);
                playerDetailTrans.FindChild("upgrade").gameObject.SetActive(false);
                playerDetailTrans.FindChild("upLevel").gameObject.SetActive(false);
                playerDetailTrans.FindChild("upLevel/Label").GetComponent<UILabel>().text = FileMgr.GetInstance().GetPlayerLvDtoData(playerDto.playerId * 100 + playerdata.level).gold.ToString();
            }
            else
            {
                playerShowTrans.FindChild("LvSprite").gameObject.SetActive(true);
                playerShowTrans.FindChild("UpgradeLv").gameObject.SetActive(true);
                playerDetailTrans.FindChild("upgrade").gameObject.SetActive(true);
                playerDetailTrans.FindChild("upLevel").gameObject.SetActive(true);
                playerDetailTrans.FindChild("upLevel/Label").GetComponent<UILabel>().text = FileMgr.GetInstance().GetPlayerLvDtoData(playerDto.playerId * 100 + playerdata.level).gold.ToString();
               
                // A goal below 60 moves to the next multiple of 20 above the new level; for
                // example, reaching 20 gives (int)(20 / 20f + 1f) * 20 = 40.
                UpgradeLv = UpgradeLv >= 60 ? 60 : (int)(playerdata.level / 20f + 1f) * 20;
                playerShowTrans.FindChild("UpgradeLv").GetComponent<UILabel>().text = UpgradeLv.ToString();
            }
        }
        // SetDetail recomputes UpgradeLv from the new level and redraws both panels.
        SetDetail();
        
        // The board is rebuilt for the new level, and the button unlocks only after that work is
        // done.
        SetShowDetail(() =>
        {
            listener.isLock = false;
        });

        TopUI ts1 = GameUIMgr.GetInstance().GetUI(UINameID.UI_NAME_TOPUI) as TopUI;
        ts1.SetGold();
        ts1.SetDiamon();

    }

    /*详情界面的购买*/
    int cost = 0;

    /// <summary>
    /// Unlocks a character with diamonds or gold at the price shown on the pressed button, adds it
    /// at level 1 and saves.
    /// </summary>
    public void Buy(GameObject go)
    {
        // The price text was written by SetDetail from the character's pay value.
        cost = int.Parse(go.transform.FindChild("Label").GetComponent<UILabel>().text);
        UIEventListener listener = go.GetComponent<UIEventListener>();
        // The button is unlocked before paying, so an early return leaves it usable.
        listener.isLock = false;
        // The button's name picks the currency: buyDiamond takes diamonds, and any other name
        // takes gold.
        if (go.name == "buyDiamond")
        {
            if (!GlobolFun.GetInstance().CutDiamon(cost))
            {
                return;
            }
        }
        else
        {
            if (!GlobolFun.GetInstance().CutGold(cost))
            {
                return;
            }
        }
        int moudelID = FileMgr.GetInstance().GetPlayersMoudelIDs()[curPlayerIndex];
        PlayerDto playerDto = FileMgr.GetInstance().GetPlayerDtoData(moudelID);

        // The new record starts at level 1 and is appended directly to the user's player list.
        PlayerData player = new PlayerData();
        player.moudleID = playerDto.playerId;
        player.level = 1;
        GameDataCenter.GetInstance().gUserData.playerList.Add(player);

        // SetDetail now finds the record, so it swaps the buy buttons for the fight and upgrade
        // controls and hides the lock.
        SetDetail();

        // Turning the effect off and on again restarts it even when it is already active.
        playerShowTrans.FindChild("Effect/240060").gameObject.SetActive(false);
        playerShowTrans.FindChild("Effect/240060").gameObject.SetActive(true);

        FileMgr.GetInstance().SaveDataFile();
    }

    //升级界面的关闭
    public void CloseUpgrade(GameObject go)
    {
        // Only swaps panels back and restores the bottom items; the board emitters are left as
        // they are.
        playerUpdateTrans.gameObject.SetActive(false);
        playerDetailTrans.gameObject.SetActive(true);
        playerShowTrans.gameObject.SetActive(true);
        TopUI topui = GameUIMgr.GetInstance().GetUI(UINameID.UI_NAME_TOPUI) as TopUI;
        topui.SetBotItemActove(true);
    }

    /// <summary>
    /// Called from Release before base.Release. It hides the Point copy of the current index,
    /// clears its pao1 bullets, destroys every SpawnPool child and saves.
    /// </summary>
    private void OnFight()
    {
        playerShowTrans.FindChild("Point/" + mcurPlayerIndex.ToString()).gameObject.SetActive(false);
        int paoCount = playerShowTrans.FindChild("Point/" + mcurPlayerIndex.ToString() + "/root/pao1").childCount;
        for (int i = 0; i < paoCount; i++)
        {
            BaseEmitter[] emitters = playerShowTrans.FindChild("Point/" + mcurPlayerIndex.ToString() + "/root/pao1").GetChild(0).GetComponentsInChildren<BaseEmitter>(true);
            foreach (BaseEmitter emitter in emitters)
            {
                emitter.DestroyAllBullet();
            }
        }

        // SpawnPool is looked up by name on every step, and its children are destroyed from last
        // to first.
        for (int i = GameObject.Find("SpawnPool").transform.childCount - 1; i >= 0; i--)
        {
            GameObject.Destroy(GameObject.Find("SpawnPool").transform.GetChild(i).gameObject);
        }

        FileMgr.GetInstance().SaveDataFile();
    }


    /// <summary>
    /// Both arrows share this handler; the pressed object's name picks the direction.
    /// </summary>
    void ChangClick(GameObject go)
    {
        if (go.name == "LeftArrow")
        {
            ChangePlayer(false);
        }
        else
        {
            ChangePlayer(true);
        }
    }

    /// <summary>
    /// Writes the flag into both arrows' isLock; the code passes false once a character has been
    /// shown.
    /// </summary>
    void SetLeftRinghtListener(bool active)
    {
        playerShowTrans.FindChild("LeftArrow").GetComponent<UIEventListener>().isLock = active;
        playerShowTrans.FindChild("RightArrow").GetComponent<UIEventListener>().isLock = active;
    }

    /// <summary>
    /// Going back loads the main screen through GameUIMgr.
    /// </summary>
    public override void Back()
    {
        GameUIMgr.GetInstance().LoadUI(UINameID.UI_NAME_MAINUI, false);
    }



    /// <summary>
    /// Needs an entry for the current index, since Dictionary's indexer throws when the key is
    /// absent. Setting the timer to 0 resumes the 4 second tier cycle.
    /// </summary>
    public void Shoot()
    {
        foreach (BaseEmitter emitter in emitterList[mcurPlayerIndex])
        {
            emitter.Shoot();
        }
        upgradeBulletTime = 0;
    }

    /// <summary>
    /// Stops the current index's emitters and pauses the tier cycle by setting the timer to null.
    /// </summary>
    public void Stop()
    {

        foreach (BaseEmitter emitter in emitterList[mcurPlayerIndex])
        {
            emitter.Stop();
        }

        upgradeBulletTime = null;
    }

    /// <summary>
    /// Handler for the board's upgrade button: it runs the cleanup and panel swap, restores the
    /// bottom items when the top bar exists, and unlocks the button.
    /// </summary>
    public void CloseShowUI(GameObject go)
    {
        CloseShowUI();
        TopUI topui = GameUIMgr.GetInstance().GetUI(UINameID.UI_NAME_TOPUI) as TopUI;
        if (topui != null)
        {
            topui.SetBotItemActove(true);
        }
        go.GetComponent<UIEventListener>().isLock = false;
    }

    /// <summary>
    /// Clears bullets and destroys the pao1 emitter on both board sides, then empties SpawnPool and
    /// swaps the panels back.
    /// </summary>
    public void CloseShowUI()
    {
        if (playerUpdateTrans.FindChild("Board/next/" + curPlayerIndex.ToString() + "/root/pao1").childCount != 0)
        {
            playerUpdateTrans.FindChild("Board/next/" + curPlayerIndex.ToString() + "/root/pao1").GetChild(0).gameObject.SetActive(false);
        }
        int paoCount1 = playerUpdateTrans.FindChild("Board/next/" + curPlayerIndex.ToString() + "/root/pao1").childCount;
        for (int j = 0; j < paoCount1; j++)
        {
            BaseEmitter[] emitters = playerUpdateTrans.FindChild("Board/next/" + curPlayerIndex.ToString() + "/root/pao1").GetChild(0).GetComponentsInChildren<BaseEmitter>(true);
            foreach (BaseEmitter emitter in emitters)
            {
                emitter.DestroyAllBullet();
            }
        }
        // Unlike the check above, this GetChild(0) has no childCount guard, so pao1 must hold a
        // child at this point.
        GameObject.Destroy(playerUpdateTrans.FindChild("Board/next/" + curPlayerIndex.ToString() + "/root/pao1").GetChild(0).gameObject);
        if (playerUpdateTrans.FindChild("Board/now/" + curPlayerIndex.ToString() + "/root/pao1").childCount != 0)
        {
            playerUpdateTrans.FindChild("Board/now/" + curPlayerIndex.ToString() + "/root/pao1").GetChild(0).gameObject.SetActive(false);
        }
        paoCount1 = playerUpdateTrans.FindChild("Board/now/" + curPlayerIndex.ToString() + "/root/pao1").childCount;
        for (int j = 0; j < paoCount1; j++)
        {
            BaseEmitter[] emitters = playerUpdateTrans.FindChild("Board/now/" + curPlayerIndex.ToString() + "/root/pao1").GetChild(0).GetComponentsInChildren<BaseEmitter>(true);
            foreach (BaseEmitter emitter in emitters)
            {
                emitter.DestroyAllBullet();
            }
        }
        GameObject.Destroy(playerUpdateTrans.FindChild("Board/now/" + curPlayerIndex.ToString() + "/root/pao1").GetChild(0).gameObject);
        // Every SpawnPool child is destroyed, walking from last to first.
        for (int i = GameObject.Find("SpawnPool").transform.childCount - 1; i >= 0; i--)
        {
            GameObject.Destroy(GameObject.Find("SpawnPool").transform.GetChild(i).gameObject);
        }
        playerUpdateTrans.gameObject.SetActive(false);
        playerDetailTrans.gameObject.SetActive(true);
        playerShowTrans.gameObject.SetActive(true);
    }

    /// <summary>
    /// Runs the same board emitter and SpawnPool cleanup as CloseShowUI, but leaves the panels as
    /// they are.
    /// </summary>
    public void CloseShowEmitter()
    {
        if (playerUpdateTrans.FindChild("Board/next/" + curPlayerIndex.ToString() + "/root/pao1").childCount != 0)
        {
            playerUpdateTrans.FindChild("Board/next/" + curPlayerIndex.ToString() + "/root/pao1").GetChild(0).gameObject.SetActive(false);
        }
        int paoCount1 = playerUpdateTrans.FindChild("Board/next/" + curPlayerIndex.ToString() + "/root/pao1").childCount;
        for (int j = 0; j < paoCount1; j++)
        {
            BaseEmitter[] emitters = playerUpdateTrans.FindChild("Board/next/" + curPlayerIndex.ToString() + "/root/pao1").GetChild(0).GetComponentsInChildren<BaseEmitter>(true);
            foreach (BaseEmitter emitter in emitters)
            {
                emitter.DestroyAllBullet();
            }
        }
        GameObject.Destroy(playerUpdateTrans.FindChild("Board/next/" + curPlayerIndex.ToString() + "/root/pao1").GetChild(0).gameObject);
        if (playerUpdateTrans.FindChild("Board/now/" + curPlayerIndex.ToString() + "/root/pao1").childCount != 0)
        {
            playerUpdateTrans.FindChild("Board/now/" + curPlayerIndex.ToString() + "/root/pao1").GetChild(0).gameObject.SetActive(false);
        }
        paoCount1 = playerUpdateTrans.FindChild("Board/now/" + curPlayerIndex.ToString() + "/root/pao1").childCount;
        for (int j = 0; j < paoCount1; j++)
        {
            BaseEmitter[] emitters = playerUpdateTrans.FindChild("Board/now/" + curPlayerIndex.ToString() + "/root/pao1").GetChild(0).GetComponentsInChildren<BaseEmitter>(true);
            foreach (BaseEmitter emitter in emitters)
            {
                emitter.DestroyAllBullet();
            }
        }
        GameObject.Destroy(playerUpdateTrans.FindChild("Board/now/" + curPlayerIndex.ToString() + "/root/pao1").GetChild(0).gameObject);
        for (int i = GameObject.Find("SpawnPool").transform.childCount - 1; i >= 0; i--)
        {
            GameObject.Destroy(GameObject.Find("SpawnPool").transform.GetChild(i).gameObject);
        }
    }
}
