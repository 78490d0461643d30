/*
 * Shows the top HUD (energy, diamonds, gold, back button), the bottom navigation buttons and a
 * three-item shop panel, and keeps them in step with the user data in GameDataCenter. Loading runs
 * as a chain: LoadObject requests the "UITop" bundle, LoadUICallBack creates the hidden root and
 * requests the "IconPrefab" bundle, and LoadIconPrefabCallBack takes the icon atlas and calls
 * Init, which binds every button and fills every widget. Button handlers follow one pattern:
 * onClick plays OnButtonPlay, onPlay does the work, and the handler clears the listener's isLock
 * on each path that finishes. Update refills energy over time, draws the refill countdown and
 * refreshes the bottom tip markers.
 */
using UnityEngine;
using AppUtility;
using Model;
public class TopUI : UIBass
{
    #region Member

    /// <summary>
    /// Energy widget. SetEnergy and Update look up its children by path: slots "Sprite/1" to
    /// "Sprite/5", "Sprite/max", "time" and "more".
    /// </summary>
    Transform m_EnergyTrans;

    Transform m_DiamondTrans;

    Transform m_GoldTrans;
    Transform m_BackTrans;

    /// <summary>
    /// The three bottom navigation groups. SetBotItemActove always shows or hides all three
    /// together.
    /// </summary>
    Transform m_LevelButtonTrans;
    Transform m_InfinityButtonTrans;
    Transform m_MainButtonButtonTrans;

    /// <summary>
    /// Shop panel. While it is open, the current UI's root is hidden. SetShopClose shows that root
    /// again.
    /// </summary>
    Transform m_IShopListTrans;

    /// <summary>
    /// Init plays each of these Animators once.
    /// </summary>
    Animator m_LevelButtonAnim;
    Animator m_InfinityButtonAnim;

    Animator m_MainButtonButtonAnim;


    /// <summary>
    /// One-shot override for the back button. BackClick runs it instead of the current UI's Back
    /// and then clears it.
    /// </summary>
    System.Action backAction;

    /// <summary>
    /// Set in LoadObject and read in Init. It hides the bottom buttons when a result or fight
    /// screen is up outside infinite levels.
    /// </summary>
    bool isSetBotHide = false;

    /// <summary>
    /// In minutes. The countdown label adds a leading "0", so the label has two digits only while
    /// this value is at most 10.
    /// </summary>
    private int addEnergTimeInterval = 6;//默认恢复能量间隔时间

    /// <summary>
    /// Taken from the IconPrefab bundle. It is applied to every shop sprite in SetIShopData.
    /// </summary>
    UIAtlas iconAtlas;

    #endregion

    #region ICallSys

    /// <summary>
    /// Starts the async load only when no root exists yet. The bottom-hide flag is set now, before
    /// the callbacks run Init.
    /// </summary>
    public override void LoadObject()
    {
        base.LoadObject();

        if (m_UITrans == null)
        {
            TelsaRen.LoadUIData data = new TelsaRen.LoadUIData();
            data.packName = "UITop";
            data.name = "TopUI";
            data.LoadUICallBack = this.LoadUICallBack;

            TelsaRen.BundleMgr.Instance.LoadUI(data);
        }
        // The flag becomes true only if the result UI or the fight UI has a live transform and the
        // current level type is not LEVEL_INFINITE. Every other case gives false.
        if ((AppUtility.Singleton<GameUIMgr>.GetInstance().GetUI(UINameID.UI_NAME_RESULT) != null && AppUtility.Singleton<GameUIMgr>.GetInstance().GetUI(UINameID.UI_NAME_RESULT).mUITrans != null)
           || AppUtility.Singleton<GameUIMgr>.GetInstance().GetUI(UINameID.UI_NAME_FIGHT).m_UITrans != null)
        {
            if (AppUtility.Singleton<LevelMgr>.GetInstance().curLevelType != LevelType.LEVEL_INFINITE)
            {
                this.isSetBotHide = true;
            }
            else
            {
                this.isSetBotHide = false;
            }
        }
        else
        {
            this.isSetBotHide = false;
        }
    }
    /// <summary>
    /// Unloads the same pack and name pair that LoadObject requested, then lets the base class
    /// finish.
    /// </summary>
    public override void Release()
    {

        TelsaRen.BundleMgr.Instance.UnloadBundle("UITop", "TopUI");

        base.Release();
    }
    /// <summary>
    /// First callback in the chain. The UI root must exist before the icon bundle loads, because
    /// that bundle's callback goes straight into Init.
    /// </summary>
    void LoadUICallBack(TelsaRen.LoadUIData data)
    {
        base.LoadObjectCallBack(data.ob);


        GameObject ob = Object.Instantiate(data.ob as GameObject) as GameObject;
        // The root stays inactive until Init calls Show, so no half-bound widgets are ever
        // visible.
        ob.SetActive(false);
        ob.name = data.name;
        ob.transform.parent = GameUICommon.UI_LAYER_3000;

        this.mUITrans = ob.transform;

        TelsaRen.LoadUIData iconData = new TelsaRen.LoadUIData();
        iconData.packName = "IconPrefab";
        iconData.name = "IconPrefab";
        iconData.LoadUICallBack = this.LoadIconPrefabCallBack;

        TelsaRen.BundleMgr.Instance.LoadUI(iconData);

    }
    /// <summary>
    /// Takes the atlas from the prefab's "Sprite" child; the prefab itself is not instantiated.
    /// Init runs only from here, so it always has both the root and the atlas.
    /// </summary>
    public void LoadIconPrefabCallBack(TelsaRen.LoadUIData data)
    {
        GameObject ob = data.ob as GameObject;
        this.iconAtlas = ob.transform.FindChild("Sprite").GetComponent<UISprite>().atlas;
        this.Init();
    }
    /// <summary>
    /// Caches the child transforms, binds every button and fills the labels. It then picks what is
    /// visible from the current UI, the level type and the guide step, and shows the root with the
    /// shop panel closed.
    /// </summary>
    public override void Init()
    {
        base.Init();

        this.m_EnergyTrans = mUITrans.FindChild("TopLeftAnchor/Parent/Energy");
        this.m_DiamondTrans = mUITrans.FindChild("TopLeftAnchor/Parent/Diamond");
        this.m_GoldTrans = mUITrans.FindChild("TopLeftAnchor/Parent/Gold");
        this.m_BackTrans = mUITrans.FindChild("TopRightAnchor/Back");

        this.m_LevelButtonTrans = m_UITrans.FindChild("BotRightAnchor/Root/Level");
        this.m_InfinityButtonTrans = m_UITrans.FindChild("BotLeftAnchor/Root/Infinity");
        this.m_MainButtonButtonTrans = m_UITrans.FindChild("Bot/MainButtons");

        this.m_IShopListTrans = mUITrans.FindChild("IShop");

        this.m_InfinityButtonAnim = m_UITrans.FindChild("BotLeftAnchor/Root/Infinity").GetComponent<Animator>();
        this.m_LevelButtonAnim = m_UITrans.FindChild("BotRightAnchor/Root/Level").GetComponent<Animator>();
        this.m_MainButtonButtonAnim = m_UITrans.FindChild("Bot/MainButtons").GetComponent<Animator>();

        var overrideController = new AnimatorOverrideController { runtimeAnimatorController = m_InfinityButtonAnim.runtimeAnimatorController };
        AnimationClipPair[] clipPairs = overrideController.clips;

        // Each button gets OnButtonPlay on click and its real handler on onPlay. The handlers
        // clear isLock on the listener so the button can be pressed again.
        UIEventListener.Get(m_EnergyTrans.gameObject).onClick += OnButtonPlay;
        UIEventListener.Get(m_EnergyTrans.gameObject).onPlay += EnergyClick;

        UIEventListener.Get(m_DiamondTrans.gameObject).onClick += OnButtonPlay;
        UIEventListener.Get(m_DiamondTrans.gameObject).onPlay += DiamondClick;

        UIEventListener.Get(m_GoldTrans.gameObject).onClick += OnButtonPlay;
        UIEventListener.Get(m_GoldTrans.gameObject).onPlay += GoldClick;

        UIEventListener.Get(m_BackTrans.gameObject).onClick += OnButtonPlay;
        UIEventListener.Get(m_BackTrans.gameObject).onPlay += BackClick;

        UIEventListener.Get(m_LevelButtonTrans.FindChild("Point").gameObject).onClick += OnButtonPlay;
        UIEventListener.Get(m_LevelButtonTrans.FindChild("Point").gameObject).onPlay += this.GoToLevelUI;

        UIEventListener.Get(m_InfinityButtonTrans.FindChild("Point").gameObject).onClick += OnButtonPlay;
        UIEventListener.Get(m_InfinityButtonTrans.FindChild("Point").gameObject).onPlay += GoInfinityShopUI;

        // Bottom buttons in order: Point/1 opens the player UI, Point/2 the main UI, Point/3 the
        // pet UI.
        UIEventListener.Get(m_MainButtonButtonTrans.FindChild("Point/1").gameObject).onClick += OnButtonPlay;
        UIEventListener.Get(m_MainButtonButtonTrans.FindChild("Point/1").gameObject).onPlay += GoToPlayerUI;

        UIEventListener.Get(m_MainButtonButtonTrans.FindChild("Point/2").gameObject).onClick += OnButtonPlay;
        UIEventListener.Get(m_MainButtonButtonTrans.FindChild("Point/2").gameObject).onPlay += GoToMainUI;

        UIEventListener.Get(m_MainButtonButtonTrans.FindChild("Point/3").gameObject).onClick += OnButtonPlay;
        UIEventListener.Get(m_MainButtonButtonTrans.FindChild("Point/3").gameObject).onPlay += GoToPetUI;


        UIEventListener.Get(m_IShopListTrans.FindChild("Back").gameObject).onClick += OnButtonPlay;
        UIEventListener.Get(m_IShopListTrans.FindChild("Back").gameObject).onPlay += this.SetShopClose;

        // SetIShopData needs iconAtlas, which LoadIconPrefabCallBack sets before calling Init.
        SetDiamon();
        SetIShopData();
        // With no stored refill time, the user gets 5 energy and the clock starts now. This is
        // saved right away, so Update can parse the time on the next frame.
        if (AppUtility.Singleton<GameDataCenter>.GetInstance().gUserData.lastAddEnergyTime == "" || AppUtility.Singleton<GameDataCenter>.GetInstance().gUserData.lastAddEnergyTime == string.Empty)
        {


            AppUtility.Singleton<GameDataCenter>.GetInstance().gUserData.energy = 5;
            AppUtility.Singleton<GameDataCenter>.GetInstance().gUserData.lastAddEnergyTime = System.DateTime.Now.ToString();
            AppUtility.Singleton<FileMgr>.GetInstance().SaveDataFile();
        }
        SetEnergy();
        SetGold();





        // Each Animator plays its named state once, at Init.
        this.m_InfinityButtonAnim.Play("InfinityButton");
        this.m_LevelButtonAnim.Play("LevelButton");
        this.m_MainButtonButtonAnim.Play("MainUIButton");



        // The back button is hidden while the main UI has a live transform, or in infinite levels.
        // In every other case it is shown.
        if (AppUtility.Singleton<GameUIMgr>.GetInstance().GetUI(UINameID.UI_NAME_MAINUI).m_UITrans != null)
        {
            this.SetBackButtonActive(false);
        }
        else if (AppUtility.Singleton<LevelMgr>.GetInstance().curLevelType == LevelType.LEVEL_INFINITE)
        {
            this.SetBackButtonActive(false);
        }
        else
        {
            this.SetBackButtonActive(true);
        }
        // The flag is only applied when the current UI is neither main nor player, so those two
        // screens keep their bottom buttons as they are.
        if (AppUtility.Singleton<GameUIMgr>.GetInstance().curUI != UINameID.UI_NAME_MAINUI && AppUtility.Singleton<GameUIMgr>.GetInstance().curUI != UINameID.UI_NAME_PLAYER)
        {
            this.SetBotItemActove(!isSetBotHide);
        }

        // Show first activates the root; then the shop panel is closed so it never opens with the
        // HUD.
        Show();
        this.m_IShopListTrans.gameObject.SetActive(false);

        // Only the red channel and alpha are replaced. Green and blue keep their prefab values.
        Color _c = m_DiamondTrans.FindChild("Sprite/dia").GetComponent<UISprite>().color;
        _c = new Color(0.01f, _c.g, _c.b, 0.99f);
        m_DiamondTrans.FindChild("Sprite/dia").GetComponent<UISprite>().color = _c;

        _c = m_GoldTrans.FindChild("Sprite/gol").GetComponent<UISprite>().color;
        _c = new Color(0.02f, _c.g, _c.b, 0.99f);
        m_GoldTrans.FindChild("Sprite/gol").GetComponent<UISprite>().color = _c;


        // The true argument also collects inactive child sprites, so hidden parts get the same red
        // and alpha values.
        UISprite[] InfinitySprites = m_InfinityButtonTrans.FindChild("Point/Sprite").GetComponentsInChildren<UISprite>(true);
        for (int i = 0; i < InfinitySprites.Length; i++)
        {
            _c = InfinitySprites[i].color;
            _c = new Color(0.03f, _c.g, _c.b, 0.99f);
            InfinitySprites[i].color = _c;
        }
        UISprite[] LevelSprites = m_LevelButtonTrans.FindChild("Point/Sprite").GetComponentsInChildren<UISprite>(true);
        for (int i = 0; i < LevelSprites.Length; i++)
        {
            _c = LevelSprites[i].color;
            _c = new Color(0.04f, _c.g, _c.b, 0.99f);
            LevelSprites[i].color = _c;
        }



        // While the guide UI is live and guideStep is below 18, the whole BotLeftAnchor (the
        // Infinity button's grandparent) is hidden. For example, step 17 hides it and step 18
        // shows it.
        Guide guideSys = AppUtility.Singleton<GameUIMgr>.GetInstance().GetUI(UINameID.UI_NAME_GUIDE) as Guide;
        if (guideSys != null && guideSys.m_UITrans != null &&
           AppUtility.Singleton<GameDataCenter>.GetInstance().gUserData.guideStep < 18)
        {
            this.m_InfinityButtonTrans.parent.parent.gameObject.SetActive(false);
        }
        else
        {
            this.m_InfinityButtonTrans.parent.parent.gameObject.SetActive(true);
        }


    }

    #endregion

    #region CallUI

    /// <summary>
    /// Picks one of three displays. Holding at least one ITEM_Energ item shows only "max". Energy
    /// below 6 fills slots one by one. Energy of 6 or more shows five full slots plus an overflow
    /// label.
    /// </summary>
    public void SetEnergy()
    {
        if (AppUtility.Singleton<GameDataCenter>.GetInstance().gUserData.GetItemByItemId((int)ITEM_ID.ITEM_Energ) != null && AppUtility.Singleton<GameDataCenter>.GetInstance().gUserData.GetItemByItemId((int)ITEM_ID.ITEM_Energ).count >= 1)
        {
            // Every slot, the countdown and the overflow label are hidden, whatever the energy
            // value.
            for (int i = 1; i <= 5; i++)
            {
                m_EnergyTrans.FindChild("Sprite/" + i).gameObject.SetActive(false);
            }

            m_EnergyTrans.FindChild("Sprite/max").gameObject.SetActive(true);

            m_EnergyTrans.FindChild("time").gameObject.SetActive(false);

            m_EnergyTrans.FindChild("more").gameObject.SetActive(false);


        }
        else if (AppUtility.Singleton<GameDataCenter>.GetInstance().gUserData.energy < 6)//根据能量设置能量显示
        {
            // Two loops share i. With energy 3, slots 1 to 3 get ui_zhuji03 and slots 4 and 5 get
            // ui_zhuji05.
            int i = 1;
            for (; i <= AppUtility.Singleton<GameDataCenter>.GetInstance().gUserData.energy; i++)
            {
                m_EnergyTrans.FindChild("Sprite/" + i).GetComponent<UISprite>().spriteName = "ui_zhuji03";

                m_EnergyTrans.FindChild("Sprite/" + i).gameObject.SetActive(true);
            }

            for (; i <= 5; i++)
            {
                m_EnergyTrans.FindChild("Sprite/" + i).GetComponent<UISprite>().spriteName = "ui_zhuji05";
                m_EnergyTrans.FindChild("Sprite/" + i).gameObject.SetActive(true);
            }
            m_EnergyTrans.FindChild("Sprite/max").gameObject.SetActive(false);
            m_EnergyTrans.FindChild("more").gameObject.SetActive(false);


            // At exactly 5 nothing refills, so the countdown is hidden. Update also returns early
            // at that value.
            if (AppUtility.Singleton<GameDataCenter>.GetInstance().gUserData.energy == 5)
            {
                m_EnergyTrans.FindChild("time").gameObject.SetActive(false);
            }
            else
            {
                m_EnergyTrans.FindChild("time").gameObject.SetActive(true);
            }

        }
        else //满能量
        {
            for (int i = 1; i <= 5; i++)
            {
                m_EnergyTrans.FindChild("Sprite/" + i).GetComponent<UISprite>().spriteName = "ui_zhuji03";
                m_EnergyTrans.FindChild("Sprite/" + i).gameObject.SetActive(true);
            }
            m_EnergyTrans.FindChild("Sprite/max").gameObject.SetActive(false);
            m_EnergyTrans.FindChild("time").gameObject.SetActive(false);
            // Only the amount above five is shown. With energy 8, the label shows
            // GlobolStatic.EWai followed by "3".
            m_EnergyTrans.FindChild("more").GetComponent<UILabel>().text = GlobolStatic.EWai + (AppUtility.Singleton<GameDataCenter>.GetInstance().gUserData.energy - 5).ToString();
            m_EnergyTrans.FindChild("more").gameObject.SetActive(true);
        }

    }

    /// <summary>
    /// Writes the user's money field into the diamond label. SetGold does the same with the glod
    /// field.
    /// </summary>
    public void SetDiamon()
    {
        m_DiamondTrans.FindChild("Label").GetComponent<UILabel>().text = AppUtility.Singleton<GameDataCenter>.GetInstance().gUserData.money.ToString();
    }

    public void SetGold()
    {
        m_GoldTrans.FindChild("Label").GetComponent<UILabel>().text = AppUtility.Singleton<GameDataCenter>.GetInstance().gUserData.glod.ToString();
    }

    /// <summary>
    /// Each top currency button opens the shop on its own page: energy page 3, diamond page 1, gold
    /// page 2.
    /// </summary>
    public void EnergyClick(GameObject go)
    {
        AppUtility.Singleton<GameDataCenter>.GetInstance().shopPage = 3;

        AppUtility.Singleton<GameUIMgr>.GetInstance().LoadUI(UINameID.UI_NAME_SHOP, false, false);


        go.GetComponent<UIEventListener>().isLock = false;
    }
    public void DiamondClick(GameObject go)
    {
        AppUtility.Singleton<GameDataCenter>.GetInstance().shopPage = 1;
        AppUtility.Singleton<GameUIMgr>.GetInstance().LoadUI(UINameID.UI_NAME_SHOP, false, false);
        go.GetComponent<UIEventListener>().isLock = false;
    }
    public void GoldClick(GameObject go)
    {
        AppUtility.Singleton<GameDataCenter>.GetInstance().shopPage = 2;
        AppUtility.Singleton<GameUIMgr>.GetInstance().LoadUI(UINameID.UI_NAME_SHOP, false, false);
        go.GetComponent<UIEventListener>().isLock = false;
    }

    /// <summary>
    /// Without an override, calls Back on the UI that GameUIMgr reports as current. With one, runs
    /// it once, clears it and resets the guide's middle indicator and arrow.
    /// </summary>
    public void BackClick(GameObject go)
    {
        if (backAction == null)
        {
            AppUtility.Singleton<GameUIMgr>.GetInstance().GetUI(AppUtility.Singleton<GameUIMgr>.GetInstance().curUI).Back();
        }
        else
        {
            backAction.Invoke();
            backAction = null;
            //重置中间指示
            Guide guideSys = AppUtility.Singleton<GameUIMgr>.GetInstance().GetUI(UINameID.UI_NAME_GUIDE) as Guide;
            if (guideSys != null)
            {
                guideSys.ResetMidAndArrow();
            }
        }
        // The back button is unlocked on both paths.
        UIEventListener listener = m_BackTrans.GetComponent<UIEventListener>();
        listener.isLock = false;
    }
    /// <summary>
    /// Replaces any earlier override. Passing null returns the button to the current UI's Back.
    /// </summary>
    public void SetBackEvent(System.Action act)
    {
        this.backAction = act;
    }

    /// <summary>
    /// Runs the override without clearing it, unlike BackClick. A later back press would run it
    /// again.
    /// </summary>
    public void ActionBack()
    {
        if (backAction != null)
        {
            this.backAction.Invoke();
        }
    }

    /// <summary>
    /// Guarded so it can be called before Init has cached the back transform.
    /// </summary>
    public void SetBackButtonActive(bool active)
    {
        if (this.m_BackTrans == null)
            return;
        this.m_BackTrans.gameObject.SetActive(active);
    }

    #region Bot

    /// <summary>
    /// A press while already on the pet UI only unlocks the button. On the player UI, an open
    /// upgrade panel blocks the switch.
    /// </summary>
    void GoToPetUI(GameObject go)
    {

        if (AppUtility.Singleton<GameUIMgr>.GetInstance().curUI == UINameID.UI_NAME_PET)
        {
            UIEventListener listener = m_MainButtonButtonTrans.FindChild("Point/3").GetComponent<UIEventListener>();
            listener.isLock = false;
            return;
        }
        if (AppUtility.Singleton<GameUIMgr>.GetInstance().curUI == UINameID.UI_NAME_PLAYER)
        {
            PlayerShow playerUI = AppUtility.Singleton<GameUIMgr>.GetInstance().GetUI(UINameID.UI_NAME_PLAYER) as PlayerShow;
            // While the player upgrade panel is open, the switch is blocked and the button is
            // unlocked.
            if (playerUI != null && playerUI.playerUpdateTrans != null && playerUI.playerUpdateTrans.gameObject.activeSelf == true)
            {
                go.GetComponent<UIEventListener>().isLock = false;
                return;
            }
        }
        // The button stays locked here. GoToPetUICallBack unlocks it once the switch has run.
        AppUtility.Singleton<GameUIMgr>.GetInstance().LoadUI(UINameID.UI_NAME_PET, false, false);
    }
    //切换调用
    public void GoToPetUICallBack()
    {
        // Looks the button up by path again instead of using the GameObject the click passed in.
        UIEventListener listener = m_MainButtonButtonTrans.FindChild("Point/3").GetComponent<UIEventListener>();
        listener.isLock = false;
    }

    /// <summary>
    /// A press while already on the player UI only unlocks the button. Otherwise the button stays
    /// locked until GoToPlayerUICallBack runs.
    /// </summary>
    void GoToPlayerUI(GameObject go)
    {
        if (AppUtility.Singleton<GameUIMgr>.GetInstance().curUI == UINameID.UI_NAME_PLAYER)
        {
            UIEventListener listener = m_MainButtonButtonTrans.FindChild("Point/1").GetComponent<UIEventListener>();
            listener.isLock = false;
            return;
        }

        AppUtility.Singleton<GameUIMgr>.GetInstance().LoadUI(UINameID.UI_NAME_PLAYER, false, false);
    }
    //切换调用
    public void GoToPlayerUICallBack()
    {
        UIEventListener listener = m_MainButtonButtonTrans.FindChild("Point/1").GetComponent<UIEventListener>();
        listener.isLock = false;
    }

    /// <summary>
    /// Same rules as GoToPetUI: already on the main UI only unlocks, and the player upgrade panel
    /// blocks. GoToMainUICallBack unlocks after a switch.
    /// </summary>
    void GoToMainUI(GameObject go)
    {
        if (AppUtility.Singleton<GameUIMgr>.GetInstance().curUI == UINameID.UI_NAME_MAINUI)
        {
            UIEventListener listener = m_MainButtonButtonTrans.FindChild("Point/2").GetComponent<UIEventListener>();
            listener.isLock = false;
            return;
        }
        if (AppUtility.Singleton<GameUIMgr>.GetInstance().curUI == UINameID.UI_NAME_PLAYER)
        {
            PlayerShow playerUI = AppUtility.Singleton<GameUIMgr>.GetInstance().GetUI(UINameID.UI_NAME_PLAYER) as PlayerShow;
            if (playerUI != null && playerUI.playerUpdateTrans != null && playerUI.playerUpdateTrans.gameObject.activeSelf == true)
            {
                go.GetComponent<UIEventListener>().isLock = false;
                return;
            }
        }
        AppUtility.Singleton<GameUIMgr>.GetInstance().LoadUI(UINameID.UI_NAME_MAINUI, false, false);
    }
    //切换调用
    public void GoToMainUICallBack()
    {
        UIEventListener listener = m_MainButtonButtonTrans.FindChild("Point/2").GetComponent<UIEventListener>();
        listener.isLock = false;
    }

    /// <summary>
    /// Bound to onClick on the shop panel's bottom sprite. It turns off the BoxCollider2D instead
    /// of using the lock, so it can't be pressed again while the infinity map loads.
    /// </summary>
    void GoToInfinityUI(GameObject go)
    {
        go.GetComponent<BoxCollider2D>().enabled = false;

        AppUtility.Singleton<LevelMgr>.GetInstance().LoadScene((int)MapType.MAP_Infinity);
    }

    /// <summary>
    /// Blocked by the player upgrade panel like the other bottom buttons. Otherwise it hides all
    /// bottom buttons, opens the level UI and unlocks at once.
    /// </summary>
    void GoToLevelUI(GameObject go)
    {
        if (AppUtility.Singleton<GameUIMgr>.GetInstance().curUI == UINameID.UI_NAME_PLAYER)
        {
            PlayerShow playerUI = AppUtility.Singleton<GameUIMgr>.GetInstance().GetUI(UINameID.UI_NAME_PLAYER) as PlayerShow;
            if (playerUI != null && playerUI.playerUpdateTrans != null && playerUI.playerUpdateTrans.gameObject.activeSelf == true)
            {
                go.GetComponent<UIEventListener>().isLock = false;
                return;
            }
        }

        this.SetBotItemActove(false);
        AppUtility.Singleton<GameUIMgr>.GetInstance().LoadUI(UINameID.UI_NAME_LEVEL, false, false);

        UIEventListener listener = go.GetComponent<UIEventListener>();
        listener.isLock = false;
    }

    /// <summary>
    /// Toggles the three bottom groups themselves, not their parent anchors. Init's guide check
    /// works on the left anchor separately.
    /// </summary>
    public void SetBotItemActove(bool active)
    {
        this.m_InfinityButtonTrans.gameObject.SetActive(active);
        this.m_LevelButtonTrans.gameObject.SetActive(active);
        this.m_MainButtonButtonTrans.gameObject.SetActive(active);
    }

    #endregion

    #endregion


    #region Update
    /// <summary>
    /// Countdown text, formatted as minutes and seconds, that Update writes into the energy "time"
    /// label.
    /// </summary>
    string timeStr;

    /// <summary>
    /// Seconds since the star effect was last restarted.
    /// </summary>
    float time = 0f;

    /// <summary>
    /// Seconds since SetShowTipsPoint last ran.
    /// </summary>
    float tipsShowTime = 0f;
    /// <summary>
    /// Runs three jobs each frame once the root exists. It restarts the star effect every 9
    /// seconds, refreshes tip markers every half second, and handles the energy refill and
    /// countdown below 5 energy.
    /// </summary>
    public void Update()
    {
        this.time += Time.deltaTime;
        tipsShowTime += Time.deltaTime;
        // Both timers advance before this check, so the first frames after loading can pass both
        // thresholds at once.
        if (mUITrans == null)
        {
            return;
        }
        if ((time > 9))
        {
            // Turning the effect off and on in the same frame re-activates it.
            mUITrans.FindChild("TopLeftAnchor/Parent/Effect_Stars").gameObject.SetActive(false);
            mUITrans.FindChild("TopLeftAnchor/Parent/Effect_Stars").gameObject.SetActive(true);
            time = 0;
        }


        if (tipsShowTime > 0.5f)
        {
            this.SetShowTipsPoint();
            tipsShowTime = 0f;
        }

        #region 体力恢复
        // At 5 or more energy the refill and countdown are skipped, and nothing below this return
        // runs that frame. The refill clock is held at now, so the first point spent after sitting
        // full is not refunded at once.
        if (AppUtility.Singleton<GameDataCenter>.GetInstance().gUserData.energy > 4)
        {
            AppUtility.Singleton<GameDataCenter>.GetInstance().gUserData.lastAddEnergyTime = System.DateTime.Now.ToString();
            return;
        }

        // The stored time is a DateTime.ToString result. It is parsed back with the same current
        // culture.
        System.DateTime userTime = System.DateTime.Parse(AppUtility.Singleton<GameDataCenter>.GetInstance().gUserData.lastAddEnergyTime);//上次加载时间　
        System.TimeSpan dt = System.DateTime.Now - userTime; //两次时间差

        // Whole intervals become energy. With the 6-minute interval, 14 minutes adds (int)(14 / 6)
        // = 2, and the clock then restarts at now, so the 2 remaining minutes are not carried
        // over.
        if (dt.TotalMinutes >= addEnergTimeInterval)  //分钟
        {
            AppUtility.Singleton<GlobolFun>.GetInstance().AddEnergy((int)(dt.TotalMinutes / addEnergTimeInterval), false);

            SetEnergy();

            // Saved right after the refill, so the new energy and refill time are written
            // together.
            AppUtility.Singleton<GameDataCenter>.GetInstance().gUserData.lastAddEnergyTime = System.DateTime.Now.ToString();
            AppUtility.Singleton<FileMgr>.GetInstance().SaveDataFile();
            System.DateTime userTempTime = System.DateTime.Parse(AppUtility.Singleton<GameDataCenter>.GetInstance().gUserData.lastAddEnergyTime);//上次加载时间　
            System.TimeSpan tempDt = System.DateTime.Now - userTempTime; //两次时间差

            // The clock was just reset, so tempDt is close to zero and the label reads about
            // "05:59".
            timeStr = "0" + (addEnergTimeInterval - 1 - tempDt.Minutes) + ":" + (59 - tempDt.Seconds).ToString("00");

        }
        else
        {
            // Counts down inside the current interval. At 2 minutes 15 seconds elapsed it shows
            // "0" + (6 - 1 - 2) + ":" + (59 - 15), which is "03:44".
            timeStr = "0" + (addEnergTimeInterval - 1 - dt.Minutes) + ":" + (59 - dt.Seconds).ToString("00");
        }

        m_EnergyTrans.FindChild("time").GetComponent<UILabel>().text = timeStr;//设置时间
        #endregion
    }
    /// <summary>
    /// The activeSelf checks mean SetActive only runs when a marker's state actually changes.
    /// </summary>
    void SetShowTipsPoint()
    {

        //the UserLv show up Tips
        PlayerLVDto currentPLD = AppUtility.Singleton<GameDataCenter>.GetInstance().gUserData.GetcurPlayerLvCsvData();
        // The player button's marker shows when gold is at least the gold value in the current
        // player-level row.
        if (AppUtility.Singleton<GameDataCenter>.GetInstance().gUserData.glod >= currentPLD.gold)
        {
            if (!m_MainButtonButtonTrans.FindChild("Point/1/tips").gameObject.activeSelf)
            {
                m_MainButtonButtonTrans.FindChild("Point/1/tips").gameObject.SetActive(true);

            }
        }
        else
        {
            if (m_MainButtonButtonTrans.FindChild("Point/1/tips").gameObject.activeSelf)
            {
                m_MainButtonButtonTrans.FindChild("Point/1/tips").gameObject.SetActive(false);

            }
        }
        // The pet button's marker shows only when an ITEM_Piece entry exists with a count of 5 or
        // more. A missing entry hides it.
        if (AppUtility.Singleton<GameDataCenter>.GetInstance().gUserData.GetItemByItemId((int)ITEM_ID.ITEM_Piece) != null)
        {
            if (AppUtility.Singleton<GameDataCenter>.GetInstance().gUserData.GetItemByItemId((int)ITEM_ID.ITEM_Piece).count >= 5)
            {
                if (!m_MainButtonButtonTrans.FindChild("Point/3/tips").gameObject.activeSelf)
                {
                    m_MainButtonButtonTrans.FindChild("Point/3/tips").gameObject.SetActive(true);

                }
            }
            else
            {
                if (m_MainButtonButtonTrans.FindChild("Point/3/tips").gameObject.activeSelf)
                {
                    m_MainButtonButtonTrans.FindChild("Point/3/tips").gameObject.SetActive(false);

                }
            }
        }
        else
        {
            if (m_MainButtonButtonTrans.FindChild("Point/3/tips").gameObject.activeSelf)
            {
                m_MainButtonButtonTrans.FindChild("Point/3/tips").gameObject.SetActive(false);

            }
        }

    }
    #endregion

    #region IShop


    /// <summary>
    /// Fills three fixed rows, Item01 to Item03, from entries 0 to 2 of the Inifinity shop page.
    /// The page must have at least three entries, each with a non-empty gettype.
    /// </summary>
    void SetIShopData()
    {
        for (int i = 0; i < 3; i++)
        {
            Transform buyButton = null;
            if (i == 0)
            {
                m_IShopListTrans.FindChild("ShopList/Item01/Icon").GetComponent<UISprite>().atlas = iconAtlas;
                // The icon sprite name is "s" followed by the entry's first gettype value. For
                // example, 12 gives "s12".
                m_IShopListTrans.FindChild("ShopList/Item01/Icon").GetComponent<UISprite>().spriteName = "s" + AppUtility.Singleton<FileMgr>.GetInstance().GetShopDataByPage((int)UI_BUY_PAGE.Inifinity)[0].gettype[0];
                m_IShopListTrans.FindChild("ShopList/Item01/Icon/broad").GetComponent<UISprite>().atlas = iconAtlas;
                m_IShopListTrans.FindChild("ShopList/Item01/Icon/broad").GetComponent<UISprite>().spriteName = "ui_tydik03";
                m_IShopListTrans.FindChild("ShopList/Item01/Icon/bot").GetComponent<UISprite>().atlas = iconAtlas;
                m_IShopListTrans.FindChild("ShopList/Item01/Icon/bot").GetComponent<UISprite>().spriteName = "ui_tydik04";
                // costcount is shown divided by 100 with up to two decimals. For example, 150
                // shows "1.5" and 200 shows "2".
                m_IShopListTrans.FindChild("ShopList/Item01/Gold").GetComponent<UILabel>().text = (AppUtility.Singleton<FileMgr>.GetInstance().GetShopDataByPage((int)UI_BUY_PAGE.Inifinity)[0].costcount / 100.0f).ToString("0.##");
                GameItemData giditem1 = AppUtility.Singleton<GameDataCenter>.GetInstance().gUserData.GetItemByItemId(AppUtility.Singleton<FileMgr>.GetInstance().GetShopDataByPage((int)UI_BUY_PAGE.Inifinity)[0].gettype[0]);
                m_IShopListTrans.FindChild("ShopList/Item01/Descripe").GetComponent<UILabel>().text = AppUtility.Singleton<FileMgr>.GetInstance().GetShopDataByPage((int)UI_BUY_PAGE.Inifinity)[0].describe;
                // The owned count comes from the user's item with the entry's first gettype id. No
                // such item shows "0".
                m_IShopListTrans.FindChild("ShopList/Item01/Icon/Label").GetComponent<UILabel>().text = giditem1 == null ? "0" : giditem1.count.ToString();



                // Each row's buy button is found by a fixed numeric child name. IShopBuy parses
                // that same name as the item id it grants.
                buyButton = m_IShopListTrans.FindChild("ShopList/Item01/5600010");

            }
            else if (i == 1)
            {
                m_IShopListTrans.FindChild("ShopList/Item02/Icon").GetComponent<UISprite>().atlas = iconAtlas;
                m_IShopListTrans.FindChild("ShopList/Item02/Icon").GetComponent<UISprite>().spriteName = "s" + AppUtility.Singleton<FileMgr>.GetInstance().GetShopDataByPage((int)UI_BUY_PAGE.Inifinity)[1].gettype[0];

                m_IShopListTrans.FindChild("ShopList/Item02/Icon/broad").GetComponent<UISprite>().atlas = iconAtlas;
                m_IShopListTrans.FindChild("ShopList/Item02/Icon/broad").GetComponent<UISprite>().spriteName = "ui_tydik03";
                m_IShopListTrans.FindChild("ShopList/Item02/Icon/bot").GetComponent<UISprite>().atlas = iconAtlas;
                m_IShopListTrans.FindChild("ShopList/Item02/Icon/bot").GetComponent<UISprite>().spriteName = "ui_tydik04";

                m_IShopListTrans.FindChild("ShopList/Item02/Gold").GetComponent<UILabel>().text = (AppUtility.Singleton<FileMgr>.GetInstance().GetShopDataByPage((int)UI_BUY_PAGE.Inifinity)[1].costcount / 100.0f).ToString("0.##");
                GameItemData giditem2 = AppUtility.Singleton<GameDataCenter>.GetInstance().gUserData.GetItemByItemId(AppUtility.Singleton<FileMgr>.GetInstance().GetShopDataByPage((int)UI_BUY_PAGE.Inifinity)[1].gettype[0]);
                m_IShopListTrans.FindChild("ShopList/Item02/Descripe").GetComponent<UILabel>().text = AppUtility.Singleton<FileMgr>.GetInstance().GetShopDataByPage((int)UI_BUY_PAGE.Inifinity)[1].describe;
                m_IShopListTrans.FindChild("ShopList/Item02/Icon/Label").GetComponent<UILabel>().text = giditem2 == null ? "0" : giditem2.count.ToString();


                buyButton = m_IShopListTrans.FindChild("ShopList/Item02/5600020");
            }
            else
            {
                m_IShopListTrans.FindChild("ShopList/Item03/Icon").GetComponent<UISprite>().atlas = iconAtlas;
                m_IShopListTrans.FindChild("ShopList/Item03/Icon").GetComponent<UISprite>().spriteName = "s" + AppUtility.Singleton<FileMgr>.GetInstance().GetShopDataByPage((int)UI_BUY_PAGE.Inifinity)[2].gettype[0];
                m_IShopListTrans.FindChild("ShopList/Item03/Icon/broad").GetComponent<UISprite>().atlas = iconAtlas;
                m_IShopListTrans.FindChild("ShopList/Item03/Icon/broad").GetComponent<UISprite>().spriteName = "ui_tydik03";
                m_IShopListTrans.FindChild("ShopList/Item03/Icon/bot").GetComponent<UISprite>().atlas = iconAtlas;
                m_IShopListTrans.FindChild("ShopList/Item03/Icon/bot").GetComponent<UISprite>().spriteName = "ui_tydik04";
                m_IShopListTrans.FindChild("ShopList/Item03/Gold").GetComponent<UILabel>().text = (AppUtility.Singleton<FileMgr>.GetInstance().GetShopDataByPage((int)UI_BUY_PAGE.Inifinity)[2].costcount / 100.0f).ToString("0.##");
                GameItemData giditem3 = AppUtility.Singleton<GameDataCenter>.GetInstance().gUserData.GetItemByItemId(AppUtility.Singleton<FileMgr>.GetInstance().GetShopDataByPage((int)UI_BUY_PAGE.Inifinity)[2].gettype[0]);
                m_IShopListTrans.FindChild("ShopList/Item03/Descripe").GetComponent<UILabel>().text = AppUtility.Singleton<FileMgr>.GetInstance().GetShopDataByPage((int)UI_BUY_PAGE.Inifinity)[2].describe;
                m_IShopListTrans.FindChild("ShopList/Item03/Icon/Label").GetComponent<UILabel>().text = giditem3 == null ? "0" : giditem3.count.ToString();


                buyButton = m_IShopListTrans.FindChild("ShopList/Item03/5600030");
            }
            // Handlers are bound only if the button has no UIEventListener yet, so calling this
            // again does not add them twice.
            if (buyButton.gameObject.GetComponent<UIEventListener>() == null)
            {
                UIEventListener.Get(buyButton.gameObject).onPlay += IShopBuy;
                UIEventListener.Get(buyButton.gameObject).onClick += OnButtonPlay;
            }

        }

        // Bound with onClick only, without OnButtonPlay. Its handler, GoToInfinityUI, does not
        // touch the lock.
        if (this.m_IShopListTrans.FindChild("ShopList/Point/Bot/Sprite").gameObject.GetComponent<UIEventListener>() == null)
        {
            UIEventListener.Get(m_IShopListTrans.FindChild("ShopList/Point/Bot/Sprite").gameObject).onClick += GoToInfinityUI;
        }
    }
    /// <summary>
    /// Charges the diamond cost through CutDiamon, grants one item and bumps the row's owned-count
    /// label by one instead of re-reading user data.
    /// </summary>
    public void IShopBuy(GameObject go)
    {
        // Cost and current count are read back from the label text. A price that shows decimals,
        // such as "1.5", is charged in whole diamonds, as the shop charges costcount / 100.
        int diamon = (int)float.Parse(go.transform.parent.FindChild("Gold").GetComponent<UILabel>().text);//消耗钻石

        int count = int.Parse(go.transform.parent.FindChild("Icon/Label").GetComponent<UILabel>().text);//原有数量

        // A failed charge only unlocks the button. No item is added and nothing is saved.
        if (!AppUtility.Singleton<GlobolFun>.GetInstance().CutDiamon(diamon, null))
        {

            go.GetComponent<UIEventListener>().isLock = false;
            return;
        }
        //购买
        GameItemData giditem = new GameItemData();
        // The id is the button's own name, so renaming a button in the prefab changes the item
        // granted.
        giditem.itemId = int.Parse(go.name);
        giditem.count = 1;
        AppUtility.Singleton<GameDataCenter>.GetInstance().gUserData.AddItemData(giditem);
        AppUtility.Singleton<FileMgr>.GetInstance().SaveDataFile();

        // The label value was parsed before the purchase, so for example "2" becomes "3".
        count++;//购买数量增加
        go.transform.parent.FindChild("Icon/Label").GetComponent<UILabel>().text = count.ToString();

        go.GetComponent<UIEventListener>().isLock = false;
    }

    /// <summary>
    /// Refreshes only the three owned-count labels from user data, leaving icons, prices and
    /// descriptions as SetIShopData set them.
    /// </summary>
    public void ResetShopUI()
    {
        for (int i = 0; i < 3; i++)
        {
            if (i == 0)
            {
                GameItemData giditem1 = AppUtility.Singleton<GameDataCenter>.GetInstance().gUserData.GetItemByItemId(AppUtility.Singleton<FileMgr>.GetInstance().GetShopDataByPage((int)UI_BUY_PAGE.Inifinity)[0].gettype[0]);
                m_IShopListTrans.FindChild("ShopList/Item01/Icon/Label").GetComponent<UILabel>().text = giditem1 == null ? "0" : giditem1.count.ToString();
            }
            else if (i == 1)
            {
                GameItemData giditem2 = AppUtility.Singleton<GameDataCenter>.GetInstance().gUserData.GetItemByItemId(AppUtility.Singleton<FileMgr>.GetInstance().GetShopDataByPage((int)UI_BUY_PAGE.Inifinity)[1].gettype[0]);
                m_IShopListTrans.FindChild("ShopList/Item02/Icon/Label").GetComponent<UILabel>().text = giditem2 == null ? "0" : giditem2.count.ToString();
            }
            else
            {
                GameItemData giditem3 = AppUtility.Singleton<GameDataCenter>.GetInstance().gUserData.GetItemByItemId(AppUtility.Singleton<FileMgr>.GetInstance().GetShopDataByPage((int)UI_BUY_PAGE.Inifinity)[2].gettype[0]);
                m_IShopListTrans.FindChild("ShopList/Item03/Icon/Label").GetComponent<UILabel>().text = giditem3 == null ? "0" : giditem3.count.ToString();
            }
        }
    }

    /// <summary>
    /// With the player upgrade panel open, the shop is not shown and the button is unlocked.
    /// </summary>
    public void GoInfinityShopUI(GameObject go)
    {
        // The counts are refreshed before the upgrade-panel check, so they are updated even when
        // the shop does not open.
        ResetShopUI();

        UIBass uib = AppUtility.Singleton<GameUIMgr>.GetInstance().GetUI(AppUtility.Singleton<GameUIMgr>.GetInstance().curUI);
        if (AppUtility.Singleton<GameUIMgr>.GetInstance().curUI == UINameID.UI_NAME_PLAYER)
        {
            PlayerShow playerUI = AppUtility.Singleton<GameUIMgr>.GetInstance().GetUI(UINameID.UI_NAME_PLAYER) as PlayerShow;
            if (playerUI != null && playerUI.playerUpdateTrans != null && playerUI.playerUpdateTrans.gameObject.activeSelf == true)
            {
                go.GetComponent<UIEventListener>().isLock = false;
                return;
            }
        }
        // The shop is shown and the current UI's root is hidden, so only one of them is visible.
        // SetShopClose restores both.
        this.m_IShopListTrans.gameObject.SetActive(true);
        if (uib != null)
        {
            uib.m_UITrans.gameObject.SetActive(false);
        }

        go.GetComponent<UIEventListener>().isLock = false;
    }
    /// <summary>
    /// Shows the current UI's root again and hides the shop. If GameUIMgr finds no current UI, only
    /// the shop is hidden.
    /// </summary>
    void SetShopClose(GameObject go)
    {
        UIBass uib = AppUtility.Singleton<GameUIMgr>.GetInstance().GetUI(AppUtility.Singleton<GameUIMgr>.GetInstance().curUI);
        if (uib != null)
        {
            uib.m_UITrans.gameObject.SetActive(true);
        }

        this.m_IShopListTrans.gameObject.SetActive(false);

        go.GetComponent<UIEventListener>().isLock = false;
    }
    #endregion
}
