/*
 * Runs the main menu screen. It loads its UI prefab and then an icon prefab, and after that
 * requests every model the screen may need: the current player, that player's emitters and
 * bullets, every pet with its emitters and bullets, and the pet list item. loadDataCount holds the
 * number of load callbacks still expected. When LoadCharecterCallBack brings it to zero, Init
 * places the player and the fighting pets, wires the buttons, fills the gift shop and shows the
 * screen. Loaded prefabs are kept by name in m_objList and reused later by Init, SetPetShow and
 * SetPetFight. The other handlers cover pet slots, buying pets and gifts, and the timed refreshes
 * run from Update.
 */
using UnityEngine;
using System.Collections.Generic;
using Model;
using AppUtility;
using TelsaRen;

public class MainUI : UIBass
{
    /// <summary>
    /// Holds the Item01 to Item07 shop entries that SetShop fills. Its UIGrid is repositioned
    /// whenever entries are hidden or shown, so the visible ones close up.
    /// </summary>
    private Transform m_ShopListTrans;
    /// <summary>
    /// The parent of this point is the whole shop panel, which is hidden while the pet picker is
    /// open and in Release; its Bot/Sprite child is the button that opens the full shop.
    /// </summary>
    private Transform m_ShopPointTrans;
    /// <summary>
    /// The player model is placed under this point. Its parent holds the Pet0 to Pet2 slots, the
    /// UI_Effect_Heart children and the name, level and power labels used by SetUIData.
    /// </summary>
    private Transform m_PlayerPointTrans;
    /// <summary>
    /// The parent's parent of this list is the whole pet picker panel, which ClickPetFight opens
    /// and the TopUI back event closes.
    /// </summary>
    private Transform m_SelectPetListTrans;
    /// <summary>
    /// Hidden in Init; TipsPress moves it level with a pressed gift icon and shows it only while
    /// the press lasts.
    /// </summary>
    private Transform m_TipsTagTrans;
    private Transform m_AboutGameTrans;
    /// <summary>
    /// Set to 0 in LoadPlayer and not changed anywhere else here. It picks the entry of
    /// playerLvdto.bulletdic whose emitters and bullets are loaded.
    /// </summary>
    private int curBulletLv;
    private int curPlayerMoudleId;
    private PlayerData playerData;
    /// <summary>
    /// Set to 1 when the player has no PlayerData for the current model; LoadPlayer combines it
    /// with the model id to look up playerLvdto.
    /// </summary>
    private int level;
    private PlayerLVDto playerLvdto;
    /// <summary>
    /// Init calls Shoot on every entry at the end, and so does SetPetFight after a pet has been
    /// placed.
    /// </summary>
    private List<BaseEmitter> emitterList;
    /// <summary>
    /// Slot index taken from the name of the clicked PetN slot in ClickPetFight; SetPetFight reads
    /// it to know which slot to fill.
    /// </summary>
    private int petPos;
    private float updateTime;
    /// <summary>
    /// Set by the pet picker's back event. Update then lets updateTime pass 0.5 s, switches the
    /// shop list off and on once, and clears this flag again.
    /// </summary>
    private bool canUpdate;
    /// <summary>
    /// Taken from the icon prefab before LoadPlayer runs, so it already exists when SetShop assigns
    /// it to the shop sprites.
    /// </summary>
    private UIAtlas iconAtlas;
    /// <summary>
    /// Power total for the screen: the player's attack plus a tenth of its life, plus the attack of
    /// each fighting pet. Init and SetPetFight copy it into GameDataCenter.gfinghtNum, which is
    /// what SetUIData displays.
    /// </summary>
    private int fightNum;
    /// <summary>
    /// Count of model load callbacks still outstanding. LoadPlayer raises it by one for each
    /// request it makes, and each callback lowers it by one.
    /// </summary>
    private int loadDataCount;
    /// <summary>
    /// Accumulates frame time for the six-second restart of the heart effect in Update.
    /// </summary>
    private float time;
    /// <summary>
    /// Accumulates frame time so that SetTipsPoint runs at most every half second.
    /// </summary>
    private float tipsPointTime;
    public override void LoadObject()
    {
        base.LoadObject();
        // The prefab is requested only when no instance exists yet, and the setup continues in
        // LoadUICallBack. emitterList and fightNum are reset on every call, so the power total
        // that Init builds starts from zero.
        if (mUITrans == null)
        {
            LoadUIData data = new LoadUIData();
            data.packName = "UIMain";
            data.name = "MainUI";
            data.LoadUICallBack = new LoadUIData.LoadUIObj(LoadUICallBack);
            BundleMgr.Instance.LoadUI(data);
        }
        emitterList = new List<BaseEmitter>();
        fightNum = 0;
    }

    private void LoadUICallBack(LoadUIData data)
    {
        // The copy stays inactive until Init reaches base.Show. It is parented under layer 1000 so
        // that later lookups through mUITrans work before the screen is shown.
        GameObject go = Instantiate(data.ob) as GameObject;
        go.SetActive(false);
        go.name = data.name;
        go.transform.parent = GameUICommon.UI_LAYER_1000;
        mUITrans = go.transform;
        this.m_ShopListTrans = this.mUITrans.FindChild("Shop/ShopList");
        this.m_ShopPointTrans = this.mUITrans.FindChild("Shop/Point");
        this.m_PlayerPointTrans = this.mUITrans.FindChild("Player/Point");
        this.m_SelectPetListTrans = this.m_UITrans.FindChild("SelectPet/Camera/PetList");
        this.m_TipsTagTrans = this.mUITrans.FindChild("Shop/TipsTag");
        this.m_AboutGameTrans = this.mUITrans.FindChild("AboutGameUI");
        // Clears the shop-list refresh state that ClickPetFight's back event sets.
        updateTime = 0;
        canUpdate = false;
        // The icon prefab must arrive before LoadPlayer starts, because Init calls SetShop, and
        // SetShop applies iconAtlas to the shop sprites.
        LoadUIData iconData = new LoadUIData();
        iconData.packName = "IconPrefab";
        iconData.name = "IconPrefab";
        iconData.LoadUICallBack = new LoadUIData.LoadUIObj(LoadIconPrefabCallBack);
        BundleMgr.Instance.LoadUI(iconData);
    }

    private void LoadIconPrefabCallBack(LoadUIData data)
    {
        // Only the atlas is read from the loaded prefab's Sprite child; the prefab itself is not
        // instantiated.
        GameObject go = data.ob as GameObject;
        iconAtlas = go.transform.FindChild("Sprite").GetComponent<UISprite>().atlas;
        LoadPlayer();
        // After the first drag of the pet list, SetArrow hides the left arrow hint; SetPetShow
        // shows it again each time the picker opens.
        this.m_SelectPetListTrans.gameObject.GetComponent<UIScrollView>().onDragFinished+=new UIScrollView.OnDragFinished(SetArrow);
    }

    /// <summary>
    /// Requests each model in turn, and counts one expected callback per request. Example: a player
    /// emitter set with two emitters carrying 3 and 1 bullets, plus two pets each with one emitter
    /// of 2 bullets, gives 1 + (1+3) + (1+1) + 1 + 2 × (1 + 1 + 2) = 16 callbacks.
    /// </summary>
    private void LoadPlayer()
    {
        curBulletLv = 0;
        curPlayerMoudleId = Singleton<GameDataCenter>.GetInstance().gUserData.curPlayerMoudleId;
        ResourceDto resdto = Singleton<FileMgr>.GetInstance().GetResourceData(curPlayerMoudleId);
        playerData = Singleton<GameDataCenter>.GetInstance().gUserData.GetPlayerDataByMoudleId(curPlayerMoudleId);
        level = playerData == null ? 1 : playerData.level;
        // The level table key is the model id times 100 plus the level; model 3 at level 5 gives
        // key 305.
        playerLvdto = Singleton<FileMgr>.GetInstance().GetPlayerLvDtoData(curPlayerMoudleId * 100 + level);
        LoadCreatureData playerLoadData = new LoadCreatureData();
        playerLoadData.packName = resdto.packName;
        playerLoadData.name = resdto.name;
        playerLoadData.fun = new LoadCreatureData.FinshLoadObjectCalkBack(LoadCharecterCallBack);
        BundleMgr.Instance.LoadCharcter(playerLoadData);
        // Each increment here matches exactly one LoadCharcter call below. If the two ever
        // disagree, loadDataCount never reaches zero and Init is never called, or it is called too
        // early.
        this.loadDataCount++;
        for (int i = 0; i < playerLvdto.bulletdic[curBulletLv].Count; i++)
        {
            this.loadDataCount++;
            this.loadDataCount += playerLvdto.bulletdic[curBulletLv][i].bulletIds.Count;
        }
        // This single increment stands for the PetItem load at the end of the method.
        this.loadDataCount++;
        // Every pet in the configuration is counted, owned or not, because SetPetShow shows them
        // all.
        foreach (var item in Singleton<FileMgr>.GetInstance().GetAllPet().Values)
        {
            this.loadDataCount++;
            int id = item.id;
            PetDto petData = Singleton<FileMgr>.GetInstance().GetPetData(id);
            for (var bullet = 0; bullet < petData.bulletList.Count; bullet++)
            {
                this.loadDataCount++;
                this.loadDataCount += petData.bulletList[bullet].bulletIds.Count;
            }
        }
        for (int i = 0; i < playerLvdto.bulletdic[curBulletLv].Count; i++)
        {
            ResourceDto emitDto = Singleton<FileMgr>.GetInstance().GetResourceData(playerLvdto.bulletdic[curBulletLv][i].emitterId);
            LoadCreatureData loadEmitdata = new LoadCreatureData();
            loadEmitdata.packName = emitDto.packName;
            loadEmitdata.name = emitDto.name;
            loadEmitdata.fun = new LoadCreatureData.FinshLoadObjectCalkBack(LoadCharecterCallBack);
            // Emitter slots are numbered from 1, so the first emitter in the list gets paoIndex 1.
            loadEmitdata.paoIndex = i + 1;
            BundleMgr.Instance.LoadCharcter(loadEmitdata);
            List<int> bulletIdList = playerLvdto.bulletdic[curBulletLv][i].bulletIds;
            for (int j = 0; j < bulletIdList.Count; j++)
            {
                ResourceDto bulletDto = Singleton<FileMgr>.GetInstance().GetResourceData(bulletIdList[j]);
                LoadCreatureData loadDetail = new LoadCreatureData();
                loadDetail.packName = bulletDto.packName;
                loadDetail.name = bulletDto.name;
                loadDetail.fun = new LoadCreatureData.FinshLoadObjectCalkBack(LoadCharecterCallBack);
                BundleMgr.Instance.LoadCharcter(loadDetail);
            }
        }
        // Walks the same pet collection in the same way as the counting loop above, so that the
        // requests match the expected callbacks.
        foreach (var item in Singleton<FileMgr>.GetInstance().GetAllPet().Values)
        {
            int id = item.id;
            PetDto petData = Singleton<FileMgr>.GetInstance().GetPetData(id);
            ResourceDto resDto = Singleton<FileMgr>.GetInstance().GetResourceData(petData.resId);
            LoadCreatureData petLoadData = new LoadCreatureData();
            petLoadData.packName = resDto.packName;
            petLoadData.name = resDto.name;
            petLoadData.fun = new LoadCreatureData.FinshLoadObjectCalkBack(LoadCharecterCallBack);
            BundleMgr.Instance.LoadCharcter(petLoadData);
            for (int bullet = 0; bullet < petData.bulletList.Count; bullet++)
            {
                ResourceDto emitDto = Singleton<FileMgr>.GetInstance().GetResourceData(petData.bulletList[bullet].emitterId);
                LoadCreatureData loadEmitdata = new LoadCreatureData();
                loadEmitdata.packName = emitDto.packName;
                loadEmitdata.name = emitDto.name;
                loadEmitdata.fun = new LoadCreatureData.FinshLoadObjectCalkBack(LoadCharecterCallBack);
                BundleMgr.Instance.LoadCharcter(loadEmitdata);
                for (int i = 0; i < petData.bulletList[bullet].bulletIds.Count; i++)
                {
                    ResourceDto bulletDto = Singleton<FileMgr>.GetInstance().GetResourceData(petData.bulletList[bullet].bulletIds[i]);
                    LoadCreatureData loadDetail = new LoadCreatureData();
                    loadDetail.packName = bulletDto.packName;
                    loadDetail.name = bulletDto.name;
                    loadDetail.fun = new LoadCreatureData.FinshLoadObjectCalkBack(LoadCharecterCallBack);
                    BundleMgr.Instance.LoadCharcter(loadDetail);
                }
            }
        }
        // The pet list item prefab is stored under the name PetItem; SetPetShow instantiates it
        // once per pet.
        LoadCreatureData petItemData = new LoadCreatureData();
        petItemData.packName = "UIMain";
        petItemData.name = "PetItem";
        petItemData.fun = new LoadCreatureData.FinshLoadObjectCalkBack(LoadCharecterCallBack);
        BundleMgr.Instance.LoadCharcter(petItemData);
    }

    private void LoadCharecterCallBack(UnityEngine.Object ob, LoadCreatureData data)
    {
        // Every callback lowers the counter, including the ones for names that are already stored.
        this.loadDataCount--;
        // Several requests can share a name, such as a bullet used by more than one emitter. Only
        // the first object stored under that name is kept.
        if (!m_objList.ContainsKey(data.name))
        {
            m_objList.Add(data.name, ob as GameObject);
        }
        // Reached only after the last expected callback. If the loading screen still has its UI,
        // its text and progress are updated before Init builds the screen.
        if (this.loadDataCount == 0)
        {
            LoadingUI loadUI = Singleton<GameUIMgr>.GetInstance().GetUI(UINameID.UI_NAME_LOADING) as LoadingUI;
            if (loadUI.m_UITrans!=null)
            {
                loadUI.SetLoadingString(GlobolStatic.LOAD_UI);
                loadUI.SetLoadingVaule(0.08f);
            }
            Init();
        }
    }
    private void LoadBullet(UnityEngine.Object ob, LoadCreatureData data)
    {

    }
    private void LoadbulletEnd(UnityEngine.Object ob, LoadCreatureData data)
    {

    }
    private void LoadPetCallBack(UnityEngine.Object ob, LoadCreatureData data)
    {

    }
    public override void Init()
    {
        base.Init();
        // Reuses curPlayerMoudleId from LoadPlayer, so Init depends on LoadPlayer having run and
        // on the player model being in m_objList.
        ResourceDto  resdto = Singleton<FileMgr>.GetInstance().GetResourceData(curPlayerMoudleId);
        PlayerLVDto PLvDto = Singleton<GameDataCenter>.GetInstance().gUserData.GetcurPlayerLvCsvData();
        GameObject player = Instantiate(m_objList[resdto.name]) as GameObject;
        this.m_TipsTagTrans.gameObject.SetActive(false);
        Vector3 srcPoint = m_PlayerPointTrans.position;
        player.transform.parent = m_PlayerPointTrans;
        player.transform.parent = m_PlayerPointTrans;
        player.transform.localPosition = Vector3.zero;
        // Raises the player by the vertical gap between the anchor point and the model's root/foot
        // child. Example: anchor y = 0 and foot y = −0.4 give a lift of 0.4, so the foot sits on
        // the anchor.
        Vector3 footOffset = new Vector3(0, Mathf.Abs(srcPoint.y - player.transform.FindChild("root/foot").position.y), 0);
        player.transform.position += footOffset;
        // Scales the player to 1.5 after the foot offset has been applied.
        player.transform.localScale = Vector3.one * 1.5f;
        player.transform.FindChild("root/creature").GetComponent<SkeletonAnimation>().state.SetAnimation(0, "stand", true);
        // Example: attack 120 and life 805 add 120 + 80 = 200, since life is divided as an
        // integer.
        fightNum += PLvDto.attack + PLvDto.life / 10;
        // SetShop must run before ShowGift, because SetShop turns a null HaveBuyGift into an empty
        // string before ShowGift splits it.
        SetShop();
        // Each button gets its action on onPlay and OnButtonPlay on onClick. The action handlers
        // clear the listener's isLock once they are done.
        UIEventListener.Get(m_ShopPointTrans.FindChild("Bot/Sprite").gameObject).onPlay += OpenShop;
        UIEventListener.Get(m_ShopPointTrans.FindChild("Bot/Sprite").gameObject).onClick += OnButtonPlay;
        UIEventListener.Get(m_UITrans.FindChild("Topringht/root/Lottery").gameObject).onPlay += TopClick;
        UIEventListener.Get(m_UITrans.FindChild("Topringht/root/Lottery").gameObject).onClick += OnButtonPlay;
        UIEventListener.Get(m_UITrans.FindChild("Topringht/root/Gift").gameObject).onPlay += TopClick;
        UIEventListener.Get(m_UITrans.FindChild("Topringht/root/Gift").gameObject).onClick += OnButtonPlay;
        UIEventListener.Get(m_UITrans.FindChild("Topringht/root/Setting").gameObject).onPlay += TopClick;
        UIEventListener.Get(m_UITrans.FindChild("Topringht/root/Setting").gameObject).onClick += OnButtonPlay;
        UIEventListener.Get(m_UITrans.FindChild("Topringht/root/About").gameObject).onPlay += TopClick;
        UIEventListener.Get(m_UITrans.FindChild("Topringht/root/About").gameObject).onClick += OnButtonPlay;
        UIEventListener.Get(m_UITrans.FindChild("Topringht/root/MoreGame").gameObject).onPlay += TopClick;
        UIEventListener.Get(m_UITrans.FindChild("Topringht/root/MoreGame").gameObject).onClick += OnButtonPlay;
        UIEventListener.Get(m_UITrans.FindChild("Player/PlayerSprite").gameObject).onPlay += PlayerShowClick;
        UIEventListener.Get(m_UITrans.FindChild("Player/PlayerSprite").gameObject).onClick += OnButtonPlay;
        UIEventListener.Get(m_AboutGameTrans.FindChild("close").gameObject).onPlay += CloseAboutGame;
        UIEventListener.Get(m_AboutGameTrans.FindChild("close").gameObject).onClick += OnButtonPlay;
        ShowGift();
        // Rebuilds each fighting pet in its saved slot, shows its level stars and heart effect,
        // and adds its attack to fightNum.
        for (int i = 0; i < Singleton<GameDataCenter>.GetInstance().gUserData.GetFightPetList().Count; i++)
        {
            PetData pd = Singleton<GameDataCenter>.GetInstance().gUserData.GetFightPetList()[i];
            PetDto Pdto = Singleton<FileMgr>.GetInstance().GetPetData(pd.moudleID);
            ResourceDto resDto = Singleton<FileMgr>.GetInstance().GetResourceData(Pdto.resId);
            // Slots are named Pet plus the saved position, for example Pet1 for position 1.
            Transform petTrans = this.m_PlayerPointTrans.parent.FindChild("Pet" + pd.pos.ToString());
            // Seven star children named 1 to 7; a pet at level 3 shows stars 1 to 3, and the grid
            // then packs them together.
            for (int j = 1; j <= 7; j++)
            {
                petTrans.FindChild("Sprite/Level/" + j.ToString()).gameObject.SetActive(j <= pd.level);
            }
            petTrans.FindChild("Sprite/Level").GetComponent<UIGrid>().Reposition();
            GameObject go = NGUITools.AddChild(petTrans.gameObject, m_objList[resDto.name] as GameObject);
            go.transform.FindChild("root/creature").GetComponent<SkeletonAnimation>().state.SetAnimation(0, "stand", true);
            // The heart effect child index equals the slot index, as in SetPetFight.
            this.m_PlayerPointTrans.parent.FindChild("UI_Effect_Heart").GetChild(pd.pos).gameObject.SetActive(true);
            petTrans.FindChild("add").gameObject.SetActive(false);
            petTrans.FindChild("Sprite").gameObject.SetActive(true);
            go.transform.localPosition = Vector3.zero;
            // The copy is scaled to 1.5 times the prefab's own scale, which keeps each pet's size
            // in proportion to the others.
            go.transform.localScale = (m_objList[resDto.name] as GameObject).transform.localScale * 1.5f;
            // Same key scheme as the player: pet model id × 100 + level.
            PetLevelDto petLevelDto = Singleton<FileMgr>.GetInstance().GetPetLevelData(pd.moudleID * 100 + pd.level);
            fightNum += petLevelDto.attack;
        }
        LoadingUI loadingUI = Singleton<GameUIMgr>.GetInstance().GetUI(UINameID.UI_NAME_LOADING) as LoadingUI;

        // When GameUIMgr asks the screen to wait, showing is put off until the loading screen's
        // click prompt calls back.
        if (!Singleton<GameUIMgr>.GetInstance().mIsWaitForShow)
        {
            base.Show();
        }
        else
        {
            loadingUI.ShowClickWord(() => { base.Show(); });
        }

        TopUI topUI = (TopUI)Singleton<GameUIMgr>.GetInstance().GetUI(UINameID.UI_NAME_TOPUI);



        // TopUI is told that the main screen has been reached, except when the previous screen was
        // the shop.
        if (topUI.mUITrans != null && Singleton<GameUIMgr>.GetInstance().lastUI!=UINameID.UI_NAME_SHOP)
        {
            topUI.GoToMainUICallBack();
        }
        // A loading screen that is still alive is destroyed only when no click prompt is pending.
        // Otherwise the previous screen, if there was one, is destroyed.
        if (loadingUI != null && (loadingUI.mState!=UIState.UI_STATE_DESTORY && loadingUI.mState!=UIState.UI_STATE_NULL)
            && !Singleton<GameUIMgr>.GetInstance().mIsWaitForShow)
        {
            Singleton<GameUIMgr>.GetInstance().Destroy(UINameID.UI_NAME_LOADING);
        }
        else if (Singleton<GameUIMgr>.GetInstance().lastUI!=UINameID.UI_NAME_NULL)
        {
            Singleton<GameUIMgr>.GetInstance().Destroy(Singleton<GameUIMgr>.GetInstance().lastUI);
        }

        // A TopUI not loaded yet is loaded. Its back button is off on the main screen except after an
        // infinite level, where it stays as it was.
        if (Singleton<GameUIMgr>.GetInstance().GetUI(UINameID.UI_NAME_TOPUI).mState == UIState.UI_STATE_NULL)
        {
            Singleton<GameUIMgr>.GetInstance().LoadUI(UINameID.UI_NAME_TOPUI, false, false);
            topUI.SetBackButtonActive(false);
        }
        else if (Singleton<LevelMgr>.GetInstance().curLevelType != LevelType.LEVEL_INFINITE)
        {
            topUI.SetBackButtonActive(false);
        }
        // The pet picker starts closed; ClickPetFight opens it.
        this.m_SelectPetListTrans.parent.parent.gameObject.SetActive(false);
        m_ShopPointTrans.parent.GetComponent<Animator>().Play("MainUIShop");
        foreach (var item in emitterList)
        {
            item.Shoot();
        }
        // SetUIData reads the power label from gfinghtNum, so the value is copied there first.
        Singleton<GameDataCenter>.GetInstance().gfinghtNum = fightNum;
        SetUIData();
        // Cleared after use, so that later returns to this screen are shown at once.
        Singleton<GameUIMgr>.GetInstance().mIsWaitForShow = false;
        Singleton<GlobolFun>.GetInstance().SetBgMusic("Main");

    }
    public void ShowGift()
    {
        // Purchased gifts are stored as a string of ids separated by #, for example "#6#8". Empty
        // pieces are dropped, so that string counts as two gifts.
        string[] haveGifts = Singleton<GameDataCenter>.GetInstance().gUserData.HaveBuyGift.Split(new string[] { "#" }, System.StringSplitOptions.RemoveEmptyEntries);
        // The Gift button is hidden once exactly four gift ids have been recorded.
        if (haveGifts.Length == 4)
        {
            m_UITrans.FindChild("Topringht/root/Gift").gameObject.SetActive(false);
        }
        else
        {
            m_UITrans.FindChild("Topringht/root/Gift").gameObject.SetActive(true);
        }
    }
    public void SetShop()
    {
        // Makes the three pet slots clickable. Each call adds one more 75 × 75 BoxCollider2D,
        // raised 20 units, to each slot and adds the handlers again.
        for (int i = 0; i < 3; i++)
        {
            Transform petSlot = m_PlayerPointTrans.parent.FindChild("Pet" + i.ToString());
            petSlot.gameObject.AddComponent<BoxCollider2D>().center = new Vector2(0, 20);
            petSlot.gameObject.GetComponent<BoxCollider2D>().size = new Vector2(75, 75);
            UIEventListener.Get(petSlot.gameObject).onPlay += ClickPetFight;
            UIEventListener.Get(petSlot.gameObject).onClick += OnButtonPlay;
        }
        // Fills all seven shop entries from shop page 5, whose list must therefore hold at least
        // seven items.
        for (int i = 0; i < 7; i++)
        {
            List<ShopDto> shopList = Singleton<FileMgr>.GetInstance().GetShopDataByPage(5);
            // An icon name other than # is shown on the gift sprite at 0.7 scale. A # switches to
            // the generic Icon, whose sprite name is "s" followed by the first reward type.
            if (shopList[i].iconname != "#")
            {
                m_ShopListTrans.FindChild("Item0" + (i + 1) + "/Icon").gameObject.SetActive(false);
                m_ShopListTrans.FindChild("Item0" + (i + 1) + "/gift").GetComponent<UISprite>().atlas = iconAtlas;
                m_ShopListTrans.FindChild("Item0" + (i + 1) + "/gift").GetComponent<UISprite>().spriteName = shopList[i].iconname;
                m_ShopListTrans.FindChild("Item0" + (i + 1) + "/gift").GetComponent<UISprite>().MakePixelPerfect();
                m_ShopListTrans.FindChild("Item0" + (i + 1) + "/gift").localScale = Vector3.one * 0.7f;
            }
            else
            {
                m_ShopListTrans.FindChild("Item0" + (i + 1) + "/gift").gameObject.SetActive(false);
                m_ShopListTrans.FindChild("Item0" + (i + 1) + "/Icon").GetComponent<UISprite>().atlas = iconAtlas;
                m_ShopListTrans.FindChild("Item0" + (i + 1) + "/Icon").GetComponent<UISprite>().spriteName = "s" + shopList[i].gettype[0];
                m_ShopListTrans.FindChild("Item0" + (i + 1) + "/Icon/broad").GetComponent<UISprite>().atlas = iconAtlas;
                m_ShopListTrans.FindChild("Item0" + (i + 1) + "/Icon/broad").GetComponent<UISprite>().spriteName = "ui_tydik03";
                m_ShopListTrans.FindChild("Item0" + (i + 1) + "/Icon/Sprite").GetComponent<UISprite>().atlas = iconAtlas;
                m_ShopListTrans.FindChild("Item0" + (i + 1) + "/Icon/Sprite").GetComponent<UISprite>().spriteName = "ui_tydik04";
            }
            // Cost is stored in hundredths and shown with at most one decimal place: 650 shows as
            // 6.5 and 600 as 6.
            m_ShopListTrans.FindChild("Item0" + (i + 1) + "/Gold").GetComponent<UILabel>().text = ((float)shopList[i].costcount / 100).ToString("0.#");
            // The text before the first # is the short label shown here; TipsPress shows the text
            // after it.
            if(shopList[i].describe.Contains("#"))
            {
                string[] describes = shopList[i].describe.Split(new string[] { "#" }, System.StringSplitOptions.RemoveEmptyEntries);
                m_ShopListTrans.FindChild("Item0" + (i + 1) + "/Descripe").GetComponent<UILabel>().text = describes[0];
            }
            else
            {
                m_ShopListTrans.FindChild("Item0" + (i + 1) + "/Descripe").GetComponent<UILabel>().text = shopList[i].describe;
            }
            if (Singleton<GameDataCenter>.GetInstance().gUserData.HaveBuyGift==null)
            {
                Singleton<GameDataCenter>.GetInstance().gUserData.HaveBuyGift = string.Empty;
            }
            // Only the first three entries get a press tip, and entries 4 to 7 start hidden. They
            // are revealed below, one for each gift already bought.
            if (i < 3)
            {
                // The existence of a listener serves as a marker that this entry has already been
                // wired, so repeated SetShop calls do not stack handlers.
                if (m_ShopListTrans.FindChild("Item0" + (i + 1) + "/gift").gameObject.GetComponent<UIEventListener>() == null)
                {
                    UIEventListener.Get(m_ShopListTrans.FindChild("Item0" + (i + 1) + "/gift").gameObject).onPress += TipsPress;
                }
            }
            else
            {
                m_ShopListTrans.FindChild("Item0" + (i + 1)).gameObject.SetActive(false);
            }
            Transform buy = m_ShopListTrans.FindChild("Item0" + (i + 1) + "/Buy");
            if (buy.gameObject.GetComponent<UIEventListener>() == null)
            {
                UIEventListener.Get(buy.gameObject).onPlay += ShopBuy;
                UIEventListener.Get(buy.gameObject).onClick += OnButtonPlay;
            }
            
        }
        // Ids 6 to 9 hide entries 1 to 4, and the gift at position i reveals entry i + 4. Example:
        // "#6#8" hides Item01 and Item03 and shows Item04 and Item05.
        string[] haveGifts = Singleton<GameDataCenter>.GetInstance().gUserData.HaveBuyGift.Split(new string[] { "#" }, System.StringSplitOptions.RemoveEmptyEntries);
        for(int i=0;i<haveGifts.Length;i++)
        {
            switch (haveGifts[i])
            {
                case "6":
                    m_ShopListTrans.FindChild("Item01").gameObject.SetActive(false);
                    break;
                case "7":
                    m_ShopListTrans.FindChild("Item02").gameObject.SetActive(false);
                    break;
                case "8":
                    m_ShopListTrans.FindChild("Item03").gameObject.SetActive(false);
                    break;
                case "9":
                    m_ShopListTrans.FindChild("Item04").gameObject.SetActive(false);
                    break;
            }
            // The null check covers a fifth or later gift, where Item08 and beyond do not exist.
            if(m_ShopListTrans.FindChild("Item0" + (i + 4).ToString())!=null)
            {
                m_ShopListTrans.FindChild("Item0" + (i + 4).ToString()).gameObject.SetActive(true);
            }
        }

        
        m_ShopPointTrans.parent.FindChild("ShopList").GetComponent<UIGrid>().Reposition();
    }
    /// <summary>
    /// Builds or refreshes one picker item for every configured pet. Items are created once and
    /// named after the pet's model id; later calls only update their labels and buttons.
    /// </summary>
    private void SetPetShow()
    {
        this.m_SelectPetListTrans.parent.parent.FindChild("left").gameObject.SetActive(true);
        for (int i = 0; i < Singleton<FileMgr>.GetInstance().GetPetMoudleIDs().Count; i++)
        {
            int MoudleID = Singleton<FileMgr>.GetInstance().GetPetMoudleIDs()[i];
            PetDto Pdto = Singleton<FileMgr>.GetInstance().GetPetData(MoudleID);
            ResourceDto resDto = Singleton<FileMgr>.GetInstance().GetResourceData(Pdto.resId);
            GameObject go;
            // The pet item is created only when no child with this model id exists yet, so the
            // picker keeps one item per pet across calls.
            if (this.m_SelectPetListTrans.FindChild("Parent").FindChild(MoudleID.ToString()) == null)
            {
                go = Instantiate(m_objList["PetItem"]) as GameObject;
                go.transform.parent = this.m_SelectPetListTrans.FindChild("Parent");
                go.transform.localPosition = Vector3.zero;
                go.name = MoudleID.ToString();
                go.GetComponent<UIDragScrollView>().scrollView = m_SelectPetListTrans.GetComponent<UIScrollView>();
                GameObject item = NGUITools.AddChild(go.transform.FindChild("Point").gameObject, m_objList[resDto.name] as GameObject);
                item.transform.FindChild("root/creature").renderer.material.color = new Color(1, 1, 1, 1);
                item.transform.FindChild("root/creature").GetComponent<SkeletonAnimation>().mIsColor = false;
                item.transform.FindChild("root/creature").GetComponent<SkeletonAnimation>().state.SetAnimation(0, "stand", true);
                item.transform.parent = go.transform.FindChild("Point");
                item.transform.localPosition = Vector3.zero;
                // The pet preview is three times the prefab scale, twice the in-slot scale of 1.5.
                item.transform.localScale = (m_objList[resDto.name] as GameObject).transform.localScale * 3;
                item.name = "B" + i.ToString();
                // The creature renderer is moved to layer 8, presumably the one drawn by the
                // picker's own camera under SelectPet/Camera.
                item.transform.FindChild(EnitityCommon.CREATURE_CREATURE).gameObject.layer = 8;
                
            }
            go = this.m_SelectPetListTrans.FindChild("Parent").FindChild(MoudleID.ToString()).gameObject;
            // Pets the player does not own are shown at level 1 stats.
            int level = 1;
            PetData petData = Singleton<GameDataCenter>.GetInstance().gUserData.GetPetInData(MoudleID);
            if (petData != null)
            {
                level = petData.level;
            }
            PetLevelDto petLevelDto = Singleton<FileMgr>.GetInstance().GetPetLevelData(MoudleID * 100 + level);
            SkillDto SDto = Singleton<FileMgr>.GetInstance().GetSkillData(petLevelDto.skillID);
            go.transform.FindChild("Skill").GetComponent<UILabel>().text = SDto.describe;
            for (int j = 1; j <= 7; j++)
            {
                // Star sprites s1 mark reached levels and s2 the rest; at level 2, stars 1 and 2
                // get s1 and stars 3 to 7 get s2.
                go.transform.FindChild("Level/" + j.ToString()).GetComponent<UISprite>().spriteName = j <= level ? "s1" : "s2";
            }
            go.transform.FindChild("name").GetComponent<UILabel>().text = Pdto.name;
            // addPoint is shown as a percentage; 0.5 is shown as 50%.
            go.transform.FindChild("AddScore").GetComponent<UILabel>().text = (petLevelDto.addPoint * 100).ToString() + "%";
            go.transform.FindChild("Attack").GetComponent<UILabel>().text = petLevelDto.attack.ToString();
            // Only the LFight listener is checked, so all three buttons are wired together the
            // first time.
            if (go.transform.FindChild("Button/LFight").gameObject.GetComponent<UIEventListener>() == null)
            {
                UIEventListener.Get(go.transform.FindChild("Button/LFight").gameObject).onPlay += SetPetFight;
                UIEventListener.Get(go.transform.FindChild("Button/LFight").gameObject).onClick += OnButtonPlay;
                UIEventListener.Get(go.transform.FindChild("Button/LDiamond").gameObject).onPlay += DiamondBuyPet;
                UIEventListener.Get(go.transform.FindChild("Button/LDiamond").gameObject).onClick += OnButtonPlay;
                UIEventListener.Get(go.transform.FindChild("Button/LGold").gameObject).onPlay += GoldBuyPet;
                UIEventListener.Get(go.transform.FindChild("Button/LGold").gameObject).onClick += OnButtonPlay;
            }
            // A pet that is not owned shows only the price buttons whose price is not zero. An
            // owned pet shows either the fight button or the already-fighting marker.
            if (petData == null)
            {
                go.transform.FindChild("Button/LDiamond").gameObject.SetActive(Pdto.money != 0);
                go.transform.FindChild("Button/LDiamond/LDiamond").GetComponent<UILabel>().text = Pdto.money.ToString();
                go.transform.FindChild("Button/LGold").gameObject.SetActive(Pdto.gold != 0);
                go.transform.FindChild("Button/LGold/LGold").GetComponent<UILabel>().text = Pdto.gold.ToString();
                go.transform.FindChild("Button/LFight").gameObject.SetActive(false);
                go.transform.FindChild("Button/LBeFight").gameObject.SetActive(false);
            }
            else
            {
                go.transform.FindChild("Button/LFight").gameObject.SetActive(!petData.isFight);
                go.transform.FindChild("Button/LBeFight").gameObject.SetActive(petData.isFight);
                go.transform.FindChild("Button/LDiamond").gameObject.SetActive(false);
                go.transform.FindChild("Button/LGold").gameObject.SetActive(false);
            }
            go.SetActive(true);
        }
        this.m_SelectPetListTrans.FindChild("Parent").GetComponent<UIGrid>().Reposition();
        this.m_SelectPetListTrans.parent.parent.gameObject.SetActive(true);

    }

    /// <summary>
    /// Opens the pet picker for the clicked slot and hides the player area, the shop and the
    /// top-right buttons. The TopUI back event set here restores them.
    /// </summary>
    private void ClickPetFight(GameObject go)
    {
        // The slot name minus its first three characters gives the position: Pet2 gives 2.
        petPos = int.Parse(go.name.Remove(0, 3));
        m_PlayerPointTrans.parent.gameObject.SetActive(false);
        m_ShopPointTrans.parent.gameObject.SetActive(false);
        m_UITrans.FindChild("Topringht").gameObject.SetActive(false);
        ClearBullet();
        TopUI topUI = (TopUI)Singleton<GameUIMgr>.GetInstance().GetUI(UINameID.UI_NAME_TOPUI);
        topUI.SetBackButtonActive(true);
        topUI.SetBotItemActove(false);
        // Besides restoring the screen, the back event sets canUpdate, so Update refreshes the
        // shop list once 0.5 s later.
        topUI.SetBackEvent(() =>
        {
            this.m_SelectPetListTrans.parent.parent.gameObject.SetActive(false);
            m_PlayerPointTrans.parent.gameObject.SetActive(true);
            m_ShopPointTrans.parent.gameObject.SetActive(true);
            m_UITrans.FindChild("Topringht").gameObject.SetActive(true);
            topUI.SetBotItemActove(true);
            topUI.SetBackButtonActive(false);
            this.m_ShopPointTrans.parent.FindChild("ShopList").gameObject.SetActive(true);
            canUpdate = true;
        });
        SetPetShow();
        // Clears the lock on the slot's listener, as the other action handlers here do once they
        // finish.
        go.GetComponent<UIEventListener>().isLock = false;
    }
    /// <summary>
    /// Assigns the chosen pet to the slot picked in ClickPetFight. It updates the pets' fight flags
    /// and fightNum, replaces the slot's model, saves, and leaves the picker through
    /// TopUI.ActionBack.
    /// </summary>
    private void SetPetFight(GameObject go)
    {
        PetData petData = new PetData();
        // The button sits under Button inside the picker item, and that item is named after the
        // pet's model id.
        int index = int.Parse(go.transform.parent.parent.name);
        // With no fighting pets the chosen pet is simply marked, and an event is sent through
        // SDKMgr with the pet id and the player's level.
        if (Singleton<GameDataCenter>.GetInstance().gUserData.GetFightPetList().Count == 0)
        {
            foreach (PetData item in Singleton<GameDataCenter>.GetInstance().gUserData.petList)
            {
                if (item.moudleID == index)
                {
                    item.isFight = true;
                    item.pos = petPos;
                    petData = item;
                    PetLevelDto petLevelDto = Singleton<FileMgr>.GetInstance().GetPetLevelData(item.moudleID * 100 + item.level);
                    fightNum += petLevelDto.attack;
                    Dictionary<string, string> dic = new Dictionary<string, string>();
                    dic.Add("petId", index.ToString());
                    dic.Add("playerLevel", Singleton<GameDataCenter>.GetInstance().gUserData.GetcurPlayerData().level.ToString());
                    SDKMgr.ME.UmengEvent(UmengEventType.event_PetAllocation, dic);
                    
                }
            }
        }
        else
        {
            // Any pet already in the slot is taken off and its attack subtracted; the chosen pet
            // is marked and its attack added. Later passes of the outer loop change nothing,
            // because the chosen pet is cleared and marked again within the same pass.
            for (int i = 0; i < Singleton<GameDataCenter>.GetInstance().gUserData.GetFightPetList().Count; i++)
            {
                foreach (PetData item in Singleton<GameDataCenter>.GetInstance().gUserData.petList)
                {
                    if (item.isFight && item.pos == petPos)
                    {
                        item.isFight = false;
                        item.pos = -1;
                        PetLevelDto petLevelDto = Singleton<FileMgr>.GetInstance().GetPetLevelData(item.moudleID * 100 + item.level);
                        fightNum -= petLevelDto.attack;
                    }
                    if (item.moudleID == index)
                    {
                        item.isFight = true;
                        item.pos = petPos;
                        petData = item;
                        PetLevelDto petLevelDto = Singleton<FileMgr>.GetInstance().GetPetLevelData(item.moudleID * 100 + item.level);
                        fightNum += petLevelDto.attack;
                    }
                }
            }
        }
        // A slot with more than two children already holds a pet model at child index 2. That
        // model is destroyed before the new one is added.
        if (m_PlayerPointTrans.parent.FindChild("Pet" + petPos).childCount > 2)
        {
            Destroy(m_PlayerPointTrans.parent.FindChild("Pet" + petPos).GetChild(2).gameObject);
            go.transform.parent.parent.gameObject.SetActive(false);
        }
        Singleton<GameDataCenter>.GetInstance().gfinghtNum = fightNum;
        SetUIData();
        PetDto Pdto = Singleton<FileMgr>.GetInstance().GetPetData(index);
        ResourceDto resDto = Singleton<FileMgr>.GetInstance().GetResourceData(Pdto.resId);
        Transform petTrans = m_PlayerPointTrans.parent.FindChild("Pet" + petPos.ToString());
        GameObject item1 = NGUITools.AddChild(petTrans.gameObject, m_objList[resDto.name] as GameObject);
        item1.transform.FindChild("root/creature").GetComponent<SkeletonAnimation>().state.SetAnimation(0, "stand", true);
        item1.transform.localPosition = Vector3.zero;
        item1.transform.localScale = (m_objList[resDto.name] as GameObject).transform.localScale * 1.5f;
        for (int j = 1; j <= 7; j++)
        {
            petTrans.FindChild("Sprite/Level/" + j.ToString()).gameObject.SetActive(j <= petData.level);
        }
        petTrans.FindChild("Sprite/Level").GetComponent<UIGrid>().Reposition();
        m_PlayerPointTrans.parent.FindChild("UI_Effect_Heart").GetChild(petPos).gameObject.SetActive(true);
        petTrans.FindChild("add").gameObject.SetActive(false);
        petTrans.FindChild("Sprite").gameObject.SetActive(true);
        
        // Fight flags and positions are saved before leaving the picker.
        Singleton<FileMgr>.GetInstance().SaveDataFile();
        TopUI topUI = (TopUI)Singleton<GameUIMgr>.GetInstance().GetUI(UINameID.UI_NAME_TOPUI);
        // Returns from the picker through TopUI; ClickPetFight set the back event that restores
        // the main screen.
        topUI.ActionBack();
        foreach (var item in emitterList)
        {
            item.Shoot();
        }
        SetUIData();
        go.GetComponent<UIEventListener>().isLock = false;
    }
    /// <summary>
    /// Buys a pet with diamonds at the price shown on the button. The picker is hidden during the
    /// deduction, and the callback passed to CutDiamon shows it again.
    /// </summary>
    private void DiamondBuyPet(GameObject go)
    {
        // The price comes from the label that SetPetShow filled from the pet's money value.
        int useDiamond = int.Parse(go.transform.GetChild(0).GetComponent<UILabel>().text);
        UIEventListener onlisten = go.GetComponent<UIEventListener>();
        m_SelectPetListTrans.parent.parent.gameObject.SetActive(false);
        // When CutDiamon returns false the pet is not added. The lock is cleared so the button can
        // be pressed again.
        if (!Singleton<GlobolFun>.GetInstance().CutDiamon(useDiamond, () =>
         {
             m_SelectPetListTrans.parent.parent.gameObject.SetActive(true);
         }))
        {
            onlisten.isLock = false;
            return;
        }
        m_SelectPetListTrans.parent.parent.gameObject.SetActive(true);
        // A new pet starts at level 1, not fighting and with no slot (position −1), and is saved
        // before the picker is rebuilt.
        int index = int.Parse(go.transform.parent.parent.name);
        PetData peData = new PetData();
        peData.isFight = false;
        peData.level = 1;
        peData.moudleID = index;
        peData.pos = -1;
        Singleton<GameDataCenter>.GetInstance().gUserData.petList.Add(peData);
        Singleton<FileMgr>.GetInstance().SaveDataFile();
        SetPetShow();
        onlisten.isLock = false;
    }
    /// <summary>
    /// Follows the same flow as DiamondBuyPet, using CutGold and the gold price label.
    /// </summary>
    private void GoldBuyPet(GameObject go)
    {
        int useGold = int.Parse(go.transform.GetChild(0).GetComponent<UILabel>().text);
        UIEventListener onlisten = go.GetComponent<UIEventListener>();
        m_SelectPetListTrans.parent.parent.gameObject.SetActive(false);
        if (!Singleton<GlobolFun>.GetInstance().CutGold(useGold, () =>
        {
            m_SelectPetListTrans.parent.parent.gameObject.SetActive(true);
        }))
        {
            onlisten.isLock = false;
            return;
        }
        m_SelectPetListTrans.parent.parent.gameObject.SetActive(true);
        int index = int.Parse(go.transform.parent.parent.name);
        PetData pd = new PetData();
        pd.isFight = false;
        pd.level = 1;
        pd.pos = -1;
        pd.moudleID = index;
        Singleton<GameDataCenter>.GetInstance().gUserData.petList.Add(pd);
        Singleton<FileMgr>.GetInstance().SaveDataFile();
        SetPetShow();
        onlisten.isLock = false;
    }

    void Update()
    {
        // Nothing runs until LoadUICallBack has created the UI.
        if(mUITrans==null)
        {
            return;
        }
        // In Unity, Escape also reports the Android back key; it hands control to SDKMgr.ME.Exict.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            SDKMgr.ME.Exict();
        }
        time += Time.deltaTime;
        tipsPointTime += Time.deltaTime;
        // Every six seconds the player's heart effect is switched off and on again.
        if (time > 6f)
        {
            this.mUITrans.FindChild("Player/UI_Effect_Heart").gameObject.SetActive(false);

            this.mUITrans.FindChild("Player/UI_Effect_Heart").gameObject.SetActive(true);
            time = 0;
        }
        // Runs once after the picker's back event: after more than 0.5 s the shop list is switched
        // off and on, and the flag is cleared.
        if (canUpdate)
        {
            updateTime += Time.deltaTime;
            if (updateTime > 0.5f)
            {
                m_ShopPointTrans.parent.FindChild("ShopList").gameObject.SetActive(false);
                m_ShopPointTrans.parent.FindChild("ShopList").gameObject.SetActive(true);
                updateTime = 0;
                this.canUpdate = false;
            }
        }
        // Polls the lottery tip twice a second.
        if (tipsPointTime > 0.5f)
        {
            SetTipsPoint();
            tipsPointTime = 0;
        }

    }

    private void SetArrow()
    {
        this.m_SelectPetListTrans.parent.parent.FindChild("left").gameObject.SetActive(false);
    }
    /// <summary>
    /// 設置提示點
    /// </summary>
    public void SetTipsPoint()
    {
        // Only checked while the screen is active. The tip shows while lotteryCount is 3 or lower,
        // and SetActive is called only when the state actually changes.
        if (this.m_UITrans.gameObject.activeSelf)
        {
            if (Singleton<GameDataCenter>.GetInstance().gUserData.lotteryCount<=3)
            {
                if (!m_UITrans.FindChild("Topringht/root/Lottery/tip").gameObject.activeSelf)
                {
                        this.m_UITrans.FindChild("Topringht/root/Lottery/tip").gameObject.SetActive(true);
                    
                }
            }
            else
            {
                if(m_UITrans.FindChild("Topringht/root/Lottery/tip").gameObject.activeSelf)
                {
                    m_UITrans.FindChild("Topringht/root/Lottery/tip").gameObject.SetActive(false);
                }
            }
        }
    }
    public override UINameID GetID()
    {
        return UINameID.UI_NAME_MAINUI;
    }

    private void ClearBullet()
    {

    }

    public override void Release()
    {
        // Unloads the UI bundle first, then hides the player and shop areas before the base
        // release.
        BundleMgr.Instance.UnloadBundle("UIMain", "MainUI");
        m_PlayerPointTrans.parent.gameObject.SetActive(false);
        m_ShopPointTrans.parent.gameObject.SetActive(false);
        this.ClearBullet();
        base.Release();
    }
    /// <summary>
    /// 設置界面顯示數據
    /// </summary>
    public void SetUIData()
    {
        // Refreshes the player's name, level and power labels. The power comes from gfinghtNum, so
        // callers update it first.
        Transform playerTrans = m_PlayerPointTrans.parent;
        PlayerData pd = Singleton<GameDataCenter>.GetInstance().gUserData.GetcurPlayerData();
        PlayerDto pdto = Singleton<FileMgr>.GetInstance().GetPlayerDtoData(pd.moudleID);
        PlayerLVDto pLvDto = Singleton<GameDataCenter>.GetInstance().gUserData.GetcurPlayerLvCsvData();
        playerTrans.FindChild("name").GetComponent<UILabel>().text = pdto.name;
        playerTrans.FindChild("level").GetComponent<UILabel>().text = pd.level.ToString();
        playerTrans.FindChild("finghtnum").GetComponent<UILabel>().text = Singleton<GameDataCenter>.GetInstance().gfinghtNum.ToString();

    }
    /// <summary>
    /// 長按禮包顯示內容
    /// </summary>
    /// <param name="go"></param>
    /// <param name="ispress"></param>
    private void TipsPress(GameObject go, bool ispress)
    {
        // Entry names are Item0 followed by a digit, so removing five characters leaves the
        // number: Item03 gives 3, which is list index 2.
        int index = int.Parse(go.transform.parent.name.Remove(0, 5));

        ShopDto shopDto = Singleton<FileMgr>.GetInstance().GetShopDataByPage(5)[index - 1];
        if (shopDto.describe.Contains("#"))
        {
            string[] describes = shopDto.describe.Split(new string[] { "#" }, System.StringSplitOptions.RemoveEmptyEntries);
            // Shows the text after the first #; a description without # is shown whole.
            m_TipsTagTrans.FindChild("Label").GetComponent<UILabel>().text = describes[1];
        }
        else
        {
            m_TipsTagTrans.FindChild("Label").GetComponent<UILabel>().text = shopDto.describe;
        }
        // Only the height changes, which lines the tip up with the pressed entry.
        Vector3 po = m_TipsTagTrans.position;
        po.y = go.transform.position.y;
        m_TipsTagTrans.position = po;
        m_TipsTagTrans.gameObject.SetActive(ispress);
    }
    /// <summary>
    /// 點擊購買按鈕
    /// </summary>
    /// <param name="go"></param>
    public void ShopBuy(GameObject go)
    {
        // Item02 gives index 1 in the shop page 5 list.
        int index = int.Parse(go.transform.parent.name.Remove(0, 5)) - 1;
        ShopDto shopDto = Singleton<FileMgr>.GetInstance().GetShopDataByPage(5)[index];
        // Starts the payment for this entry through GlobolFun. Either callback clears the button
        // lock, and the success callback first grants the rewards.
        Singleton<GlobolFun>.GetInstance().GoToSDKPay(shopDto, new System.Action(() =>
        {
            ShopBuySuccess(go);
            go.GetComponent<UIEventListener>().isLock = false;
        }), new System.Action(() =>
        {
            ShopBuyFail(go);
            go.GetComponent<UIEventListener>().isLock = false;
        }));


    }
    /// <summary>
    /// 支付成功
    /// </summary>
    /// <param name="go"></param>
    public void ShopBuySuccess(GameObject go)
    {
       // Rewards come from the ShopDto that GlobolFun recorded for the payment, not from the list
       // entry. The entry index is used only to mark it as bought.
       ShopDto shopDto=Singleton<GlobolFun>.GetInstance().PayShopDto;

        int index = int.Parse(go.transform.parent.name.Remove(0, 5)) - 1;
        for (int i = 0; i < shopDto.gettype.Count; i++)
        {
            // Each reward pairs gettype[i] with getcount[i]. For the two currency types,
            // externalcount is added on top of every grant.
            if (shopDto.gettype[i]==2 || shopDto.gettype[i] == 5200010)
            {
                Singleton<GlobolFun>.GetInstance().AddDiamon(shopDto.getcount[i] + shopDto.externalcount);
            }
            else if (shopDto.gettype[i] == 3 || shopDto.gettype[i] == 5100010)
            {
                Singleton<GlobolFun>.GetInstance().AddGold(shopDto.getcount[i] + shopDto.externalcount);
            }
            else if (shopDto.gettype[i].ToString().Contains("57000"))
            {
                // Text around the marker is split off and the first remaining piece is prefixed
                // with 10. Example: 5700003 leaves 03, which gives model id 1003, added at level 1
                // only if the player lacks it.
                string[] ids = shopDto.gettype[i].ToString().Split(new string[] { "57000" }, System.StringSplitOptions.RemoveEmptyEntries);
                string id = "10" + ids[0];
                if (Singleton<GameDataCenter>.GetInstance().gUserData.GetPlayerDataByMoudleId(int.Parse(id)) == null)
                {
                    PlayerData pd = new PlayerData();
                    pd.moudleID = int.Parse(id);
                    pd.level = 1;
                    Singleton<GameDataCenter>.GetInstance().gUserData.playerList.Add(pd);
                }
            }
            else if (shopDto.gettype[i].ToString().Contains("57001"))
            {
                // Same split with the 57001 marker and a 20 prefix. The pet is added at level 1
                // only if it is not owned yet.
                string[] ids = shopDto.gettype[i].ToString().Split(new string[] { "57001" }, System.StringSplitOptions.RemoveEmptyEntries);
                string id = "20" + ids[0];
                if (Singleton<GameDataCenter>.GetInstance().gUserData.GetPetInData(int.Parse(id)) == null)
                {
                    PetData pd = new PetData();
                    pd.moudleID = int.Parse(id);
                    pd.level = 1;
                    Singleton<GameDataCenter>.GetInstance().gUserData.petList.Add(pd);
                }
            }
            else
            {
                // Any other reward type is added as an item of that id, and its name and count are
                // passed to AddGetText.
                GameItemData gameIdata = new GameItemData();
                gameIdata.itemId = shopDto.gettype[i];
                gameIdata.count = shopDto.getcount[i];
                Singleton<GameDataCenter>.GetInstance().gUserData.AddItemData(gameIdata);
                ItemDto itemDto = Singleton<FileMgr>.GetInstance().GetItemData(shopDto.gettype[i]);
                Singleton<GlobolFun>.GetInstance().AddGetText(itemDto.name, shopDto.getcount[i]);
            }
        }
        Gift gift = Singleton<GameUIMgr>.GetInstance().GetUI(UINameID.UI_NAME_GIFT) as Gift;
        gift.ShowBuyGift(shopDto);
        go.GetComponent<UIEventListener>().isLock = false;
        // Entries 1 to 4 are one-time gifts. A bought one is hidden, its id from 6 to 9 is
        // appended to HaveBuyGift, and the first hidden entry among Item04 to Item07 is shown.
        if (int.Parse(go.transform.parent.name.Remove(0, 5)) <= 4)
        {
            go.transform.parent.gameObject.SetActive(false);
            switch(index)
            {
                case 0:
                    // The check looks for the digit anywhere in the stored string before appending
                    // the id.
                    if (!Singleton<GameDataCenter>.GetInstance().gUserData.HaveBuyGift.Contains("6"))
                    {
                        Singleton<GameDataCenter>.GetInstance().gUserData.HaveBuyGift += "#6";
                    }
                    break;
                case 1:
                    if (!Singleton<GameDataCenter>.GetInstance().gUserData.HaveBuyGift.Contains("7"))
                    {
                        Singleton<GameDataCenter>.GetInstance().gUserData.HaveBuyGift += "#7";
                    }
                    break;
                case 2:
                    if (!Singleton<GameDataCenter>.GetInstance().gUserData.HaveBuyGift.Contains("8"))
                    {
                        Singleton<GameDataCenter>.GetInstance().gUserData.HaveBuyGift += "#8";
                    }
                    break;
                case 3:
                    if (!Singleton<GameDataCenter>.GetInstance().gUserData.HaveBuyGift.Contains("9"))
                    {
                        Singleton<GameDataCenter>.GetInstance().gUserData.HaveBuyGift += "#9";
                    }
                    break;
            }
            if(!go.transform.parent.parent.FindChild("Item04").gameObject.activeSelf)
            {
                go.transform.parent.parent.FindChild("Item04").gameObject.SetActive(true);
            }
            else if (!go.transform.parent.parent.FindChild("Item05").gameObject.activeSelf)
            {
                go.transform.parent.parent.FindChild("Item05").gameObject.SetActive(true);
            }
            else if (!go.transform.parent.parent.FindChild("Item06").gameObject.activeSelf)
            {
                go.transform.parent.parent.FindChild("Item06").gameObject.SetActive(true);
            }
            else if (!go.transform.parent.parent.FindChild("Item07").gameObject.activeSelf)
            {
                go.transform.parent.parent.FindChild("Item07").gameObject.SetActive(true);
            }
        }
        // Saves the granted rewards and the updated gift list, then closes up the shop grid.
        Singleton<FileMgr>.GetInstance().SaveDataFile();
        m_ShopPointTrans.parent.FindChild("ShopList").GetComponent<UIGrid>().Reposition();
    }
    /// <summary>
    /// 支付失败
    /// </summary>
    /// <param name="go"></param>
    public void ShopBuyFail(GameObject go)
    {
        go.GetComponent<UIEventListener>().isLock = false;
    }

    public void OpenShop(GameObject go)
    {
        // Resets the shop page to −1 before the shop UI loads.
        Singleton<GameDataCenter>.GetInstance().shopPage = -1;
        Singleton<GameUIMgr>.GetInstance().LoadUI(UINameID.UI_NAME_SHOP,false,false);
        
        go.GetComponent<UIEventListener>().isLock = false;
    }
    /// <summary>
    /// Dispatches on the button name; any name not listed opens the settings UI. Lottery, Gift and
    /// the settings button keep their lock here, and LotteryClickBack, GiftClickBack and
    /// SettingClickBack clear it.
    /// </summary>
    public void TopClick(GameObject go)
    {
        if (go.name == "Lottery")
        {
            Singleton<GameUIMgr>.GetInstance().LoadUI(UINameID.UI_NAME_LOTTERY,false,false);
        }
        else if(go.name == "Gift")
        {
            Gift gift= Singleton<GameUIMgr>.GetInstance().GetUI(UINameID.UI_NAME_GIFT) as Gift;
            if (gift!=null)
            {
                gift.SetActive(true, 0, null);
            }
            
        }
        else if(go.name == "MoreGame")
        {
            SDKMgr.ME.MoreGame();
            go.GetComponent<UIEventListener>().isLock = false;
        }
        else if(go.name == "About")
        {
            // While shown, the About panel is reparented under layer 5000; CloseAboutGame returns
            // it under mUITrans.
            this.m_AboutGameTrans.parent = GameUICommon.UI_LAYER_5000;
            m_AboutGameTrans.gameObject.SetActive(true);
            go.GetComponent<UIEventListener>().isLock = false;
        }
        else
        {
            Singleton<GameUIMgr>.GetInstance().LoadUI(UINameID.UI_NAME_SETTING, false, false);
        }
    }
    
    /// <summary>
    /// Clears the lock that TopClick leaves on the Lottery button.
    /// </summary>
    public void LotteryClickBack()
    {
        m_UITrans.FindChild("Topringht/root/Lottery").gameObject.GetComponent<UIEventListener>().isLock = false;
    }
    public void SettingClickBack()
    {
        m_UITrans.FindChild("Topringht/root/Setting").gameObject.GetComponent<UIEventListener>().isLock = false;
    }
    public void GiftClickBack()
    {
        m_UITrans.FindChild("Topringht/root/Gift").gameObject.GetComponent<UIEventListener>().isLock = false;
    }
    public void InfinityFight(GameObject go)
    {

    }
    public void PlayerShowClick(GameObject go)
    {
        Singleton<GameUIMgr>.GetInstance().LoadUI(UINameID.UI_NAME_PLAYER, false, false);
    }
    public void CloseAboutGame(GameObject go)
    {
        m_AboutGameTrans.gameObject.SetActive(false);
        // Putting the panel back under mUITrans means it is released along with this screen.
        m_AboutGameTrans.parent = mUITrans;
        go.GetComponent<UIEventListener>().isLock = false;
    }
}
