/*
 * Runs the end-of-level screen: it loads four prefabs from bundles, builds the win, lose,
 * LEVEL_INFINITE summary and revive panels once all four have arrived, and fills whichever matches
 * LevelMgr's isWin. A win scores the run, rates it one to three stars, saves the best star and
 * crown into the user's level list, and draws five reward cards; the player flips one card and can
 * buy the other four. A loss first offers a paid revive, and declining leads to the LEVEL_INFINITE
 * summary or the normal lose panel. While startAnim is set, Update counts the score and money
 * labels up, and on non-LEVEL_INFINITE levels it spawns the stars once the count-up ends. Button
 * actions hang on UIEventListener onPlay, with OnButtonPlay on onClick, and several actions clear
 * isLock on their listener when they finish or fail.
 */
using AppUtility;
using Model;
using Spine;
using System.Collections.Generic;
using UnityEngine;

public class ResultUI : UIBass
{
    public Transform m_WinTrans;
    public Transform m_LoseTrans;
    public Transform m_InfinityLoseTrans;
    /// <summary>
    /// Instance of the Star prefab, created by SetStar; SetStar1 to SetStar3 switch on its children
    /// named 1, 2 and 3.
    /// </summary>
    Transform m_starTrans;
    public Transform m_LotteryTrans;
    public Transform m_RebirthTrans;
    /// <summary>
    /// The five drawn rewards. Index 0 is the single draw from the light pool, and the clicked card
    /// always pays it. Indexes 1 to 4 come from the shadow pool and fill the other cards in slot
    /// order.
    /// </summary>
    List<LotteryDto> lotteryDtoList = new List<LotteryDto>();
    /// <summary>
    /// Atlas taken from the IconPrefab's Sprite child. It is assigned to every reward icon so that
    /// the sprite names set below resolve against it.
    /// </summary>
    UIAtlas m_atlas;

    /// <summary>
    /// 1-based slot of the card the player flipped, parsed from the Item name in GetLottery.
    /// GetBuyLotteryItem skips this slot, so it must be set before a purchase; that holds because
    /// Buy only becomes visible after a flip.
    /// </summary>
    int clickIndex;
    /// <summary>
    /// While true, Update advances the score and money count-up. noRebirth sets it for
    /// LEVEL_INFINITE levels, and Update clears it once the score reaches point.
    /// </summary>
    public bool startAnim;
    /// <summary>
    /// Set by UpgradePlayer. Update polls it, loads the player screen once and clears it again.
    /// </summary>
    bool upgradePlayer;
    /// <summary>
    /// This run's own rating from SetShowData, not the saved best. SetStar clamps it to 1..3 and
    /// reveals that many stars.
    /// </summary>
    int starNum;
    /// <summary>
    /// Copy of the isWin passed to SetShowData. BackClick only considers the gift popup when it is
    /// false.
    /// </summary>
    public bool isLevelWin = false;

    /// <summary>
    /// Spine animation built from the winAnim prefab. It is shown and played once with winstart2 on
    /// a win.
    /// </summary>
    public SkeletonAnimation m_winAnim;

    /// <summary>
    /// point/curPoint/deltaPoint drive the count-up in Update: the label shows curPoint, which
    /// grows by deltaPoint (at least 1) every 0.05 s until it reaches point. money/curMoney/
    /// deltaMoney follow the same pattern.
    /// </summary>
    int point = 0;
    int curPoint = 0;
    int deltaPoint = 0;

    int money = 0;
    int curMoney = 0;
    int deltaMoney = 0;
    

    /// <summary>
    /// Seconds since the last count-up tick. It returns to 0 on each tick, so there is at most one
    /// tick per frame and ticks come no faster than every 0.05 s.
    /// </summary>
    float updateTime = 0;

    public override void LoadObject()
    {
        base.LoadObject();
        if (m_UITrans == null)
        {
            // The count must equal the number of LoadUI requests below, because LoadUICallBack
            // runs Init when the count reaches zero. When the screen already has its UI, nothing
            // is requested and Init is not reached from here.
            m_loadObjectCount = 4;
            TelsaRen.LoadUIData loadUIData = new TelsaRen.LoadUIData();
            loadUIData.packName = "UIResult";
            loadUIData.name = "Result";
            loadUIData.LoadUICallBack = LoadUICallBack;
            TelsaRen.BundleMgr.Instance.LoadUI(loadUIData);

            TelsaRen.LoadUIData loadUIData1 = new TelsaRen.LoadUIData();
            loadUIData1.packName = "UIResult";
            loadUIData1.name = "Star";
            loadUIData1.LoadUICallBack = LoadUICallBack;
            TelsaRen.BundleMgr.Instance.LoadUI(loadUIData1);

            TelsaRen.LoadUIData loadUIData2 = new TelsaRen.LoadUIData();
            loadUIData2.packName = "UIResult";
            loadUIData2.name = "winAnim";
            loadUIData2.LoadUICallBack = LoadUICallBack;
            TelsaRen.BundleMgr.Instance.LoadUI(loadUIData2);

            TelsaRen.LoadUIData loadUIData3 = new TelsaRen.LoadUIData();
            loadUIData3.packName = "IconPrefab";
            loadUIData3.name = "IconPrefab";
            loadUIData3.LoadUICallBack = LoadUICallBack;
            TelsaRen.BundleMgr.Instance.LoadUI(loadUIData3);
        }
    }

    private void LoadUICallBack(TelsaRen.LoadUIData data)
    {
        m_loadObjectCount--;
        // Objects are keyed by prefab name and the first one under a name is kept, so a repeated
        // callback does not replace it but still counts down.
        if (!m_objList.ContainsKey(data.name))
        {
            m_objList.Add(data.name, data.ob);
        }
        // Init runs on the fourth callback, whatever order the bundles arrive in.
        if (m_loadObjectCount == 0)
            Init();
    }

    public override void Release()
    {
        base.Release();
        // The star prefab and the win animation are parented to shared UI layers, not to this
        // screen, so they are destroyed here explicitly.
        if (m_starTrans != null)
        {
            GameObject.Destroy(m_starTrans.gameObject);
        }
        if (m_winAnim != null)
        {
            GameObject.Destroy(m_winAnim.gameObject);
        }

		TelsaRen.BundleMgr.Instance.UnloadBundle("UIResult", "Result");

        TelsaRen.BundleMgr.Instance.UnloadBundle("UIResult", "Result");
        TelsaRen.BundleMgr.Instance.UnloadBundle("UIResult", "Result");
    }

    public override UINameID GetID()
    {
        return UINameID.UI_NAME_RESULT;
    }

    public override void Init()
    {
        base.Init();


        // Result is instantiated inactive under layer 4000. The panels are then found by child
        // name, and Lottery is looked up under win, so the win panel must contain it.
        GameObject go = GameObject.Instantiate(m_objList["Result"]) as GameObject;
        go.SetActive(false);
        go.name = "Result";
        go.transform.parent = GameUICommon.UI_LAYER_4000;
        mUITrans = go.transform;

        m_WinTrans = m_UITrans.FindChild("win");
        m_LoseTrans = m_UITrans.FindChild("lose");
        m_InfinityLoseTrans = m_UITrans.FindChild("Iwin");
        m_LotteryTrans = m_WinTrans.FindChild("Lottery");

        m_RebirthTrans = m_UITrans.FindChild("rebirth");

        // The win animation is a separate object under the same layer at a fixed position. It
        // stays inactive until SetShowData turns it on for a win.
        go = GameObject.Instantiate(m_objList["winAnim"]) as GameObject;
        go.SetActive(false);
        go.transform.position = new Vector3(480, 320, 0);
        go.transform.parent = GameUICommon.UI_LAYER_4000;
        m_winAnim = go.GetComponent<SkeletonAnimation>();

        // IconPrefab is not instantiated here; it only supplies the atlas. noRebirth instantiates
        // copies of it later.
        GameObject iconGO = m_objList["IconPrefab"] as GameObject;
        m_atlas = iconGO.transform.FindChild("Sprite").GetComponent<UISprite>().atlas;

        // Cleared before SetShowData, because SetLotteryItem appends to the list and its later
        // reads of index 0 to 4 assume a fresh start.
        lotteryDtoList.Clear();
        SetShowData(Singleton<LevelMgr>.GetInstance().isWin);

        // When GameUIMgr is holding the screen back, Show and the tween are skipped here.
        // Otherwise the win panel's scale tween replays from its start and ShowLotteryAnim runs
        // when it finishes, which opens the cards. This happens whether the level was won or lost.
        if (!Singleton<GameUIMgr>.GetInstance().mIsWaitForShow)
        {
            Show();
            TweenScale tween = m_WinTrans.GetComponent<TweenScale>();
            tween.ResetToBeginning();
            EventDelegate.Add(tween.onFinished, ShowLotteryAnim);
            tween.PlayForward();
        }
    }

    /// <summary>
    /// 设置显示数据
    /// </summary>
    /// <param name="isWin"></param>
    private void SetShowData(bool isWin)
    {
        // Play is frozen first for either outcome: every pet stops shooting, and the player stops
        // and can no longer move.
        List<GameEnitity.BaseEnitity> petList = Singleton<GameEnitity.EnitityMgr>.GetInstance().GetPetList();
        for (int i = 0; i < petList.Count; i++)
        {
            GameEnitity.Pet pet = petList[i] as GameEnitity.Pet;
            pet.StopShoot();
        }
        Singleton<GameEnitity.EnitityMgr>.GetInstance().GetPlayer().PlayerStop();
        Singleton<GameEnitity.EnitityMgr>.GetInstance().GetPlayer().mIsCanMove = false;
        isLevelWin = isWin;

        if (isWin)
        {
            // The Time label shows leveldata's countdown formatted by SecondTimeToString.
            // GetDiamond and Score start at 0 so that the count-up can fill them.
            m_WinTrans.FindChild("Time").GetComponent<UILabel>().text = Singleton<GlobolFun>.GetInstance().SecondTimeToString((int)Singleton<LevelMgr>.GetInstance().leveldata.countdown);
            m_WinTrans.FindChild("GetDiamond").GetComponent<UILabel>().text = "0";

            // The bonus fraction scales the player's m_addPoint by 0.01 but adds each pet's
            // m_addPoint as it is. Example: a player value of 20 and one pet at 0.1 give 0.3, so
            // 1000 crystals yield getCrystal 1300.
            float extraPoint = Singleton<GameEnitity.EnitityMgr>.GetInstance().GetPlayer().mPlayerData.m_addPoint * 0.01f;
            List<GameEnitity.BaseEnitity> list = Singleton<GameEnitity.EnitityMgr>.GetInstance().GetPetList();
            for (int i = 0; i < list.Count; i++)
            {
                GameEnitity.Pet pet = list[i] as GameEnitity.Pet;
                extraPoint += pet.mPetData.m_addPoint;
            }

            float getCrystal = Singleton<GameEnitity.EnitityMgr>.GetInstance().GetPlayer().mCrystal * (1 + extraPoint);
            // money is 1% of the raw crystals without the bonus, and it only drives the GetDiamond
            // count-up. The gold actually granted is getCrystal cast to int and divided by 100
            // with integer division. With the example above, money is 10 and AddGold receives 13.
            money = (int)(Singleton<GameEnitity.EnitityMgr>.GetInstance().GetPlayer().mCrystal * 0.01f);
            curMoney = 0;
            // When money is under 20, deltaMoney is 0. The label then stays at 0 until the final
            // tick snaps it to money.
            deltaMoney = money / 20;
            Singleton<GlobolFun>.GetInstance().AddGold((int)getCrystal/100);

            // Kill ratio as a truncated percentage: 37 kills out of 50 gives 74.0, which is shown
            // as 74%.
            m_WinTrans.FindChild("KillEnimy").GetComponent<UILabel>().text = ((int)((float)Singleton<TaskMgr>.GetInstance().GetKillEnimy() / (float)Singleton<TaskMgr>.GetInstance().GetTotalEnemyCount() * 100)).ToString() +"%";
            m_WinTrans.FindChild("Score").GetComponent<UILabel>().text = "0";
            point = (int)getCrystal;
            curPoint = 0;
            // The score counts up in twentieths: point 1300 gives deltaPoint 65, reached after 20
            // ticks. Below 20, deltaPoint is 0 and Update steps by 1 instead.
            deltaPoint = point / 20;

            int star;
            // Stars compare the bonus-adjusted crystals with the score stored for this level id.
            // At or above that score gives 3, at or above 90% of it gives 2, and anything lower
            // gives 1. Example: a score of 1000 with getCrystal 950 gives 2, and 899 gives 1.
            int curLevelScore = Singleton<FileMgr>.GetInstance().GetLevelDtoData(Singleton<LevelMgr>.GetInstance().leveldata.id).score;
            if (getCrystal >= curLevelScore)
                star = 3;
            else if (getCrystal >= curLevelScore * 0.9f)
                star = 2;
            else
                star = 1;

            // starNum keeps this run's rating. star may be raised to the saved best below, and
            // that only affects what is stored.
            starNum = star;

            //点击返回
            UIEventListener.Get(m_WinTrans.FindChild("back").gameObject).onPlay += BackClick;
            UIEventListener.Get(m_WinTrans.FindChild("back").gameObject).onClick += this.OnButtonPlay;
            //点击购买
            UIEventListener.Get(m_WinTrans.FindChild("Buy").gameObject).onPlay += BuyLottery;
            UIEventListener.Get(m_WinTrans.FindChild("Buy").gameObject).onClick += this.OnButtonPlay;

            // Back and Buy stay hidden until GetLottery shows them, so the player must pick a card
            // first.
            m_WinTrans.FindChild("back").gameObject.SetActive(false);
            m_WinTrans.FindChild("Buy").gameObject.SetActive(false);

            // Items 1 to 5 are the five cards matching lotteryDtoList. Each card calls GetLottery
            // when clicked.
            for (int i = 1; i <= 5; i++)
            {
                //点击领取奖励
                UIEventListener.Get(m_LotteryTrans.FindChild("Parent/Item" + i.ToString()).gameObject).onClick += GetLottery;
            }

            //保存数据

            if (Singleton<LevelMgr>.GetInstance().mCurLevel <= Singleton<GameDataCenter>.GetInstance().gUserData.levelList.Count)
            {
                // levelList is indexed by mCurLevel - 1, so level numbers are 1-based. A replay
                // keeps the crown once it has been earned and stores the higher of the saved and
                // new stars: a saved 3 with a new 2 stays 3.
                bool preCrown = Singleton<GameDataCenter>.GetInstance().gUserData.levelList[Singleton<LevelMgr>.GetInstance().mCurLevel - 1].Crown;
                Singleton<GameDataCenter>.GetInstance().gUserData.levelList[Singleton<LevelMgr>.GetInstance().mCurLevel - 1].Crown = (preCrown ? preCrown : Singleton<TaskMgr>.GetInstance().GetTaskWin());
                star = Singleton<GameDataCenter>.GetInstance().gUserData.levelList[Singleton<LevelMgr>.GetInstance().mCurLevel - 1].star < star ? star : Singleton<GameDataCenter>.GetInstance().gUserData.levelList[Singleton<LevelMgr>.GetInstance().mCurLevel - 1].star;
                Singleton<GameDataCenter>.GetInstance().gUserData.levelList[Singleton<LevelMgr>.GetInstance().mCurLevel - 1].star = star;
            }
            else
            {
                // A level past the end of the list appends a new entry and saves at once. Example:
                // mCurLevel 4 with 3 entries adds the fourth.
                GameLevelData gameLevelData = new GameLevelData();
                gameLevelData.Crown = Singleton<TaskMgr>.GetInstance().GetTaskWin();
                gameLevelData.star = star;
                gameLevelData.moudleID = Singleton<LevelMgr>.GetInstance().mCurLevel;
                Singleton<GameDataCenter>.GetInstance().gUserData.levelList.Add(gameLevelData);
                Singleton<FileMgr>.GetInstance().SaveDataFile();
            }

            // Rewards are drawn now, before the cards open, so lotteryDtoList is complete by the
            // time GetLottery can run.
            SetLotteryItem();

            // With loop off, winstart2 plays once.
            m_winAnim.gameObject.SetActive(isWin);
            m_winAnim.loop = false;
            m_winAnim.AnimationName = "winstart2";
            Singleton<GlobolFun>.GetInstance().SetSound("CHEERS3");
        }
        else
        {
            // The loss path offers revival. Yes goes to Rebirth, while no and back both go to
            // noRebirth.
            UIEventListener.Get(m_RebirthTrans.FindChild("yesClick").gameObject).onPlay += Rebirth;
            UIEventListener.Get(m_RebirthTrans.FindChild("yesClick").gameObject).onClick += this.OnButtonPlay;
            UIEventListener.Get(m_RebirthTrans.FindChild("noClick").gameObject).onPlay += noRebirth;
            UIEventListener.Get(m_RebirthTrans.FindChild("noClick").gameObject).onClick += this.OnButtonPlay;

            UIEventListener.Get(m_RebirthTrans.FindChild("back").gameObject).onPlay += noRebirth;
            UIEventListener.Get(m_RebirthTrans.FindChild("back").gameObject).onClick += this.OnButtonPlay;

            // The cost rises by 20 for each revive already used: 20 for the first, 40 for the
            // second. Rebirth charges with the same formula, so the two must change together.
            m_RebirthTrans.FindChild("Cost").GetComponent<UILabel>().text = (20 * (Singleton<LevelMgr>.GetInstance().rebirthTimes + 1)).ToString();
            m_RebirthTrans.gameObject.SetActive(true);

            Singleton<GlobolFun>.GetInstance().SetSound("Oops");

            // The death event reports levelId -1 for LEVEL_INFINITE levels and the level id
            // otherwise, along with the current player level.
            Dictionary<string, string> parameters = new Dictionary<string, string>();
            if (Singleton<LevelMgr>.GetInstance().curLevelType == LevelType.LEVEL_INFINITE)
            {
                parameters.Add("levelId", "-1");
            }
            else
            {
                parameters.Add("levelId", Singleton<LevelMgr>.GetInstance().leveldata.id.ToString());
            }
            parameters.Add("playerLevel", Singleton<GameDataCenter>.GetInstance().gUserData.GetcurPlayerData().level.ToString());
            Debug.LogError("sdk.me:"+SDKMgr.ME);
            SDKMgr.ME.UmengEvent(UmengEventType.event_LevelDieCount, parameters);
        }
    }

    /// <summary>
    /// 设置抽奖选项
    /// </summary>
    private void SetLotteryItem()
    {
        // Cards are drawn from the level's lottery group: entry 1 (light) gives one reward and
        // entry 2 (shadow) gives four.
        LevelDto curLevelDto = Singleton<FileMgr>.GetInstance().GetLevelDtoData(Singleton<LevelMgr>.GetInstance().mCurLevel);
        List<LotteryDto> light = Singleton<FileMgr>.GetInstance().GetLotteryByGroupId(curLevelDto.lotteryGroupID)[1];
        List<LotteryDto> shadow = Singleton<FileMgr>.GetInstance().GetLotteryByGroupId(curLevelDto.lotteryGroupID)[2];
        // Builds running totals of rate, so lightRate[i] is the sum of rates 0 through i. Example:
        // rates 5000, 3000 and 2000 give 5000, 8000 and 10000.
        int[] lightRate = new int[light.Count];
        for (int i = 0; i < lightRate.Length; i++)
        {
            for (int j = 0; j <= i; j++)
            {
                if (j == 0)
                {
                    lightRate[i] = light[j].rate;
                }
                else
                {
                    lightRate[i] += light[j].rate;
                }
            }
        }
        // The same running totals, built for the shadow pool.
        int[] shadowRate = new int[shadow.Count];
        for (int i = 0; i < shadowRate.Length; i++)
        {
            for (int j = 0; j <= i; j++)
            {
                if (j == 0)
                {
                    shadowRate[i] = shadow[j].rate;
                }
                else
                {
                    shadowRate[i] += shadow[j].rate;
                }
            }
        }

        int randomNum;
        int lastNum;

        // Each draw is in 0..9999 and takes the first bucket whose running total is above it; with
        // the totals above, a draw of 6200 picks index 1. The loop below reads five entries, so
        // every draw must land in a bucket, which happens when a pool's rates total 10000.
        randomNum = UnityEngine.Random.Range(0, 10000);
        for (int i = 0; i < lightRate.Length; i++)
        {
            lastNum = lightRate[i];
            if (randomNum < lastNum)
            {
                lotteryDtoList.Add(light[i]);
                break;
            }
        }
        // The four shadow draws are independent, so the same shadow entry can appear on several
        // cards.
        for (int j = 0; j < 4; j++)
        {
            randomNum = UnityEngine.Random.Range(0, 10000);
            for (int i = 0; i < shadowRate.Length; i++)
            {
                lastNum = shadowRate[i];
                if (randomNum < lastNum)
                {
                    lotteryDtoList.Add(shadow[i]);
                    break;
                }
            }
        }

        // Writes each card's count, icon and hidden Get marker in list order; GetLottery later
        // reassigns them by click position. Ids 1 and 5100010 share one sprite, as do 2 and
        // 5200010. Other items use their resource icon, or s followed by the item id when no
        // resource row exists.
        for (int i = 0; i < 5; i++)
        {
            string icon;
            if (lotteryDtoList[i].ItemID == 1 || lotteryDtoList[i].ItemID == 5100010)
            {
                icon = "s5100010";
            }
            else if(lotteryDtoList[i].ItemID == 2 || lotteryDtoList[i].ItemID == 5200010)
            {
                icon = "s5200010";
            }
            else if (lotteryDtoList[i].ItemID == 5600050)
            {
                icon = "s5600050";
            }
            else
            {
                ItemDto itemDto = Singleton<FileMgr>.GetInstance().GetItemData(lotteryDtoList[i].ItemID);
                ResourceDto resourceDto = Singleton<FileMgr>.GetInstance().GetResourceData(itemDto.resId);
                if (resourceDto == null)
                {
                    icon = "s" + lotteryDtoList[i].ItemID;
                }
                else
                {
                    icon = resourceDto.icon;
                }
            }
            m_LotteryTrans.FindChild("Parent/Item" + (i + 1).ToString() + "/Sprite2/Label").GetComponent<UILabel>().text = lotteryDtoList[i].Count.ToString();
            m_LotteryTrans.FindChild("Parent/Item" + (i + 1).ToString() + "/Sprite2/Get").gameObject.SetActive(false);
            m_LotteryTrans.FindChild("Parent/Item" + (i + 1).ToString() + "/Sprite2/Icon").GetComponent<UISprite>().atlas = m_atlas;
            m_LotteryTrans.FindChild("Parent/Item" + (i + 1).ToString() + "/Sprite2/Icon").GetComponent<UISprite>().spriteName = icon;
            m_LotteryTrans.FindChild("Parent/Item" + (i + 1).ToString() + "/Sprite2/Icon").GetComponent<UISprite>().MakePixelPerfect();
        }
    }

    public void SetStar()
    {
        // The star object is parented to layer 5000 rather than to this screen.
        GameObject go = GameObject.Instantiate(m_objList["Star"]) as GameObject;
        go.transform.parent = GameUICommon.UI_LAYER_5000;
        m_starTrans = go.transform;

        starNum = starNum > 3 ? 3 : starNum;
        starNum = starNum < 1 ? 1 : starNum;

        // Stars appear 0.5 s apart through Invoke by name: SetStar1 at 0 s, SetStar2 at 0.5 s and
        // SetStar3 at 1 s. Those method names must therefore stay as they are.
        for(int i = 1;i <= starNum;i++)
        {
            Invoke("SetStar" + i.ToString(), 0.5f * (i - 1));
        }
	}

	void SetStar1() {
		m_starTrans.FindChild ("1").gameObject.SetActive (true);
	}

	void SetStar2() {
		m_starTrans.FindChild ("2").gameObject.SetActive (true);
	}

	void SetStar3() {
		m_starTrans.FindChild ("3").gameObject.SetActive (true);
	}

    void BackClick(GameObject go)
    {
        // After the scene is cleared, non-LEVEL_INFINITE levels load the UI_NAME_LEVEL screen.
        // LEVEL_INFINITE levels destroy the fight screen and reload the top bar and the main UI
        // instead.
        Singleton<LevelMgr>.GetInstance().ClearScence();
        if (Singleton<LevelMgr>.GetInstance().curLevelType != LevelType.LEVEL_INFINITE)
            Singleton<GameUIMgr>.GetInstance().LoadUI(UINameID.UI_NAME_LEVEL,false);
        else
        {
            Singleton<GameUIMgr>.GetInstance().Destroy(UINameID.UI_NAME_FIGHT);
            Singleton<GameUIMgr>.GetInstance().LoadUI(UINameID.UI_NAME_TOPUI, false);
            Singleton<GameUIMgr>.GetInstance().LoadUI(UINameID.UI_NAME_MAINUI, false);
        }
        // After a loss, the gift popup shows once the guide step is past 13. On LEVEL_INFINITE
        // levels it also needs Range(0, 3) to return 0, a one-in-three chance because the int
        // overload excludes the upper bound.
        if (!isLevelWin)
        {
            Gift giftUI = Singleton<GameUIMgr>.GetInstance().GetUI(UINameID.UI_NAME_GIFT) as Gift;
            if (Singleton<LevelMgr>.GetInstance().curLevelType != LevelType.LEVEL_INFINITE)
            {
                if (giftUI != null && Singleton<GameDataCenter>.GetInstance().gUserData.guideStep > 13)//新手引导门
                    giftUI.SetActive(true);
            }
            else
            {
                int randomNum = UnityEngine.Random.Range(0, 3);
                if (giftUI != null && Singleton<GameDataCenter>.GetInstance().gUserData.guideStep > 13 && randomNum == 0)//新手引导门
                    giftUI.SetActive(true);
            }
        }
        go.GetComponent<UIEventListener>().isLock = false;
    }

    void BuyLottery(GameObject go)
    {
        // Builds the purchase entry locally with SDK product id 12 and hands it to GoToSDKPay. The
        // first callback grants the other four cards and hides Buy. The second only calls
        // GetBuyLotteryItemFails. Both callbacks clear isLock.
        ShopDto shopDto = new ShopDto();
        shopDto.SdkProduceID = 12;
        shopDto.SdkProduceName = "全部购买";
        shopDto.SdkProduceDes = "获得所有通关翻牌奖励";
        Singleton<GlobolFun>.GetInstance().GoToSDKPay(shopDto, () =>
        {
            GetBuyLotteryItem();
            go.SetActive(false);
            go.GetComponent<UIEventListener>().isLock = false;
        }, () =>
        {
            GetBuyLotteryItemFails();
            go.GetComponent<UIEventListener>().isLock = false;
        });
    }

    void GetBuyLotteryItemFails()
    {
    }

    void GetBuyLotteryItem()
    {
        string icon;
        // Walks slots 1 to 5, skips clickIndex, and pairs the remaining slots with entries 1 to 4
        // in order, which is how GetLottery laid them out. Gold, diamonds and energy are credited
        // by Count; any other item is added with count 1.
        int j = 1;
        for (int i = 1; i <= 5; i++)
        {
            if (i != clickIndex)
            {
                if (lotteryDtoList[j].ItemID == 1 || lotteryDtoList[j].ItemID == 5100010)
                {
                    icon = "s5100010";
                    Singleton<GlobolFun>.GetInstance().AddGold(lotteryDtoList[j].Count);
                }
                else if (lotteryDtoList[j].ItemID == 2 || lotteryDtoList[j].ItemID == 5200010)
                {
                    icon = "s5200010";
                    Singleton<GlobolFun>.GetInstance().AddDiamon(lotteryDtoList[j].Count);
                }
                else if (lotteryDtoList[j].ItemID == 5600050)
                {
                    icon = "s5600050";
                    Singleton<GlobolFun>.GetInstance().AddEnergy(lotteryDtoList[j].Count, true);
                }
                else
                {
                    ItemDto itemDto = Singleton<FileMgr>.GetInstance().GetItemData(lotteryDtoList[j].ItemID);
                    ResourceDto resourceDto = Singleton<FileMgr>.GetInstance().GetResourceData(itemDto.resId);
                    if (resourceDto == null)
                    {
                        icon = "s" + lotteryDtoList[j].ItemID;
                    }
                    else
                    {
                        icon = resourceDto.icon;
                    }
                    GameItemData itemData = new GameItemData();
                    itemData.itemId = lotteryDtoList[j].ItemID;
                    itemData.count = 1;
                    Singleton<GameDataCenter>.GetInstance().gUserData.AddItemData(itemData);
                }
                j++;
            }
        }
        //保存数据
        Singleton<FileMgr>.GetInstance().SaveDataFile();

        // Marks all five cards as collected, including the one already claimed.
        for (int i = 1; i <= 5; i++)
        {
            m_LotteryTrans.FindChild("Parent/Item" + i.ToString() + "/Sprite2/Get").gameObject.SetActive(true);
        }
        Singleton<GlobolFun>.GetInstance().SetSound("CHEERS");
    }

    void UnLockLevel(GameObject go)
    {
        // Only opens the gift popup, with the same guide-step gate as BackClick; the result screen
        // stays.
        Gift giftUI = Singleton<GameUIMgr>.GetInstance().GetUI(UINameID.UI_NAME_GIFT) as Gift;
        if (giftUI != null && Singleton<GameDataCenter>.GetInstance().gUserData.guideStep > 13)//新手引导门
            giftUI.SetActive(true);
        go.GetComponent<UIEventListener>().isLock = false;
    }
        
    void UpgradePlayer(GameObject go)
    {
        // Leaves the fight the same way as BackClick's LEVEL_INFINITE path, but loads the player
        // screen later from Update.
        Singleton<LevelMgr>.GetInstance().ClearScence();
        Singleton<GameUIMgr>.GetInstance().Destroy(UINameID.UI_NAME_FIGHT);
        Singleton<GameUIMgr>.GetInstance().LoadUI(UINameID.UI_NAME_TOPUI, false);
        // The hero screen takes over the top bar in its Init, so Update loads it once the top bar is shown.
        upgradePlayer = true;
        go.GetComponent<UIEventListener>().isLock = false;
    }

    void GoOnLevel(GameObject go)
    {
        // A retry costs 1 energy. If CutEnergy fails, the screen stays and only the button is
        // unlocked; otherwise the scene is cleared and reloaded.
        if (!Singleton<GlobolFun>.GetInstance().CutEnergy(1))
        {
            go.GetComponent<UIEventListener>().isLock = false;
            return;
        }
        Singleton<LevelMgr>.GetInstance().ClearScence();
        Singleton<LevelMgr>.GetInstance().ReloadScene();
        go.GetComponent<UIEventListener>().isLock = false;
    }

    void ShowLotteryAnim()
    {
        // Called from the win tween's onFinished, so the cards open after the win panel has scaled
        // in.
        m_LotteryTrans.FindChild("Parent").GetComponent<Animator>().Play("OpenLottery");
    }

    void GetLottery(GameObject go)
    {
        // Turns off the Parent animator that played OpenLottery before the card animations start.
        go.transform.parent.GetComponent<Animator>().enabled = false;

        string icon;
        // Whichever card is clicked pays entry 0, the light draw. The other four entries are only
        // shown here, and they are paid only through BuyLottery.
        if (lotteryDtoList[0].ItemID == 1 || lotteryDtoList[0].ItemID == 5100010)
        {
            icon = "s5100010";
            Singleton<GlobolFun>.GetInstance().AddGold(lotteryDtoList[0].Count);
        }
        else if (lotteryDtoList[0].ItemID == 2 || lotteryDtoList[0].ItemID == 5200010)
        {
            icon = "s5200010";
            Singleton<GlobolFun>.GetInstance().AddDiamon(lotteryDtoList[0].Count);
        }
        else if (lotteryDtoList[0].ItemID == 5600050)
        {
            icon = "s5600050";
            Singleton<GlobolFun>.GetInstance().AddEnergy(lotteryDtoList[0].Count, true);
        }
        else
        {
            ItemDto itemDto = Singleton<FileMgr>.GetInstance().GetItemData(lotteryDtoList[0].ItemID);
            ResourceDto resourceDto = Singleton<FileMgr>.GetInstance().GetResourceData(itemDto.resId);
            if (resourceDto == null)
            {
                icon = "s" + lotteryDtoList[0].ItemID;
            }
            else
            {
                icon = resourceDto.icon;
            }
            GameItemData itemData = new GameItemData();
            itemData.itemId = lotteryDtoList[0].ItemID;
            itemData.count = 1;
            Singleton<GameDataCenter>.GetInstance().gUserData.AddItemData(itemData);
        }
        //保存数据
        Singleton<FileMgr>.GetInstance().SaveDataFile();

        go.transform.FindChild("Sprite2/Label").GetComponent<UILabel>().text = lotteryDtoList[0].Count.ToString();
        go.transform.FindChild("Sprite2/Get").gameObject.SetActive(true);
        go.transform.FindChild("Sprite2/Icon").GetComponent<UISprite>().atlas = m_atlas;
        go.transform.FindChild("Sprite2/Icon").GetComponent<UISprite>().spriteName = icon;
        go.transform.FindChild("Sprite2/Icon").GetComponent<UISprite>().MakePixelPerfect();

        // Cards are named Item1 to Item5, so removing the first four characters leaves the slot
        // number: Item3 gives 3.
        clickIndex = int.Parse(go.name.Remove(0, 4));

        go.GetComponent<Animator>().Play("ClickLottery");
        // All card colliders are switched off so that only one card can be flipped.
        for (int i = 1; i <= 5; i++)
        {
            m_LotteryTrans.FindChild("Parent/Item" + i.ToString()).GetComponent<BoxCollider2D>().enabled = false;
        }

        // The other slots take entries 1 to 4 in order, skipping the clicked slot. With clickIndex
        // 3, Item1 gets entry 1, Item2 gets 2, Item4 gets 3 and Item5 gets 4. GetBuyLotteryItem
        // relies on the same mapping.
        int j = 1;
        for (int i = 1; i <= 5; i++)
        {
            if (i != clickIndex)
            {
                if (lotteryDtoList[j].ItemID == 1 || lotteryDtoList[j].ItemID == 5100010)
                {
                    icon = "s5100010";
                }
                else if (lotteryDtoList[j].ItemID == 2 || lotteryDtoList[j].ItemID == 5200010)
                {
                    icon = "s5200010";
                }
                else if (lotteryDtoList[j].ItemID == 5600050)
                {
                    icon = "s5600050";
                }
                else
                {
                    ItemDto itemDto = Singleton<FileMgr>.GetInstance().GetItemData(lotteryDtoList[j].ItemID);
                    ResourceDto resourceDto = Singleton<FileMgr>.GetInstance().GetResourceData(itemDto.resId);
                    if (resourceDto == null)
                    {
                        icon = "s" + lotteryDtoList[j].ItemID;
                    }
                    else
                    {
                        icon = resourceDto.icon;
                    }
                }
                m_LotteryTrans.FindChild("Parent/Item" + i.ToString() + "/Sprite2/Label").GetComponent<UILabel>().text = lotteryDtoList[j].Count.ToString();
                m_LotteryTrans.FindChild("Parent/Item" + i.ToString() + "/Sprite2/Icon").GetComponent<UISprite>().atlas = m_atlas;
                m_LotteryTrans.FindChild("Parent/Item" + i.ToString() + "/Sprite2/Icon").GetComponent<UISprite>().spriteName = icon;
                m_LotteryTrans.FindChild("Parent/Item" + i.ToString() + "/Sprite2/Icon").GetComponent<UISprite>().MakePixelPerfect();

                m_LotteryTrans.FindChild("Parent/Item" + i.ToString()).GetComponent<Animator>().Play("ClickLottery");
                j++;
            }
        }
        Singleton<GlobolFun>.GetInstance().SetSound("CHEERS");
        // Back and Buy appear only now, after a card has been claimed.
        m_WinTrans.FindChild("back").gameObject.SetActive(true);
        m_WinTrans.FindChild("Buy").gameObject.SetActive(true);
    }

    void Rebirth(GameObject go)
    {
        // The rising revive cost is charged in diamonds before anything else changes. On failure,
        // only the button is unlocked.
        if(!Singleton<GlobolFun>.GetInstance().CutDiamon(20 * (Singleton<LevelMgr>.GetInstance().rebirthTimes + 1)))
        {
            go.GetComponent<UIEventListener>().isLock = false;
            return;
        }
        // The counter goes up after payment, so the cost shown on the next loss is 20 higher.
        Singleton<LevelMgr>.GetInstance().rebirthTimes++;

        // The fight resumes in the state that matches the level type. This screen is then
        // destroyed, the player's blood is reset and the relive state entered. Only pets whose AI
        // is in the death state are revived.
        if(Singleton<LevelMgr>.GetInstance().curLevelType != LevelType.LEVEL_INFINITE)
        {
            Singleton<LevelMgr>.GetInstance().mLevelMachine.ChangeState(LevelFightStat.instance);
        }
        else
        {
            Singleton<LevelMgr>.GetInstance().mLevelMachine.ChangeState(InfinityFightSate.instance);
        }
        Singleton<GameUIMgr>.GetInstance().Destroy(UINameID.UI_NAME_RESULT);
        Singleton<GameEnitity.EnitityMgr>.GetInstance().GetPlayer().ResetBlood();
        Singleton<GameEnitity.EnitityMgr>.GetInstance().GetPlayer().mStateMachine.ChangeState(GameEnitity.PlayerReliveState.Instance, Singleton<GameEnitity.EnitityMgr>.GetInstance().GetPlayer());
        List<GameEnitity.BaseEnitity> petList = Singleton<GameEnitity.EnitityMgr>.GetInstance().GetPetList();
        for (int i = 0; i < petList.Count; i++)
        {
            GameEnitity.Pet pet = petList[i] as GameEnitity.Pet;
            if(pet.m_aiMachine.GetState() == AIStateType.AI_STATE_DEATH)
                pet.m_aiMachine.ChangeState(GameEnitity.PetReliveState.Instance, pet);
        }
        Singleton<GameUIMgr>.GetInstance().lastUI = UINameID.UI_NAME_FIGHT;
    }

    void noRebirth(GameObject t)
    {
        // Declining revival on a LEVEL_INFINITE level ends the run with a summary. Other levels
        // show the lose panel with back, unlock, upgrade and retry buttons.
        if (Singleton<LevelMgr>.GetInstance().curLevelType == LevelType.LEVEL_INFINITE)
        {
			UIEventListener.Get(m_InfinityLoseTrans.FindChild("back").gameObject).onPlay += BackClick;
			UIEventListener.Get(m_InfinityLoseTrans.FindChild("back").gameObject).onClick += this.OnButtonPlay;

            m_WinTrans.FindChild("GetDiamond").GetComponent<UILabel>().text = "0";

            // Gold here is the full 1% of raw crystals, credited and saved at once. The count-up
            // shows the same money value.
            money = (int)(Singleton<GameEnitity.EnitityMgr>.GetInstance().GetPlayer().mCrystal * 0.01f);
            curMoney = 0;
            deltaMoney = money / 20;
            Singleton<GlobolFun>.GetInstance().AddGold(money);

            //保存数据
            Singleton<FileMgr>.GetInstance().SaveDataFile();

            m_InfinityLoseTrans.FindChild("ThisSocre").GetComponent<UILabel>().text = "0";
            // The score uses the same bonus formula as a win: the player's m_addPoint times 0.01,
            // plus each pet's m_addPoint.
            float extraPoint = Singleton<GameEnitity.EnitityMgr>.GetInstance().GetPlayer().mPlayerData.m_addPoint * 0.01f;
            List<GameEnitity.BaseEnitity> list = Singleton<GameEnitity.EnitityMgr>.GetInstance().GetPetList();
            for (int i = 0; i < list.Count; i++)
            {
                GameEnitity.Pet pet = list[i] as GameEnitity.Pet;
                extraPoint += pet.mPetData.m_addPoint;
            }
            float getCrystal = Singleton<GameEnitity.EnitityMgr>.GetInstance().GetPlayer().mCrystal * (1 + extraPoint);
            point = (int)getCrystal;
            curPoint = 0;
            deltaPoint = point / 20;

            // TopSocre shows the best score from before this run. The stored best is raised and
            // saved only when point beats it.
            m_InfinityLoseTrans.FindChild("TopSocre").GetComponent<UILabel>().text = Singleton<GameDataCenter>.GetInstance().gUserData.infinityTopScores.ToString();
            if(point > Singleton<GameDataCenter>.GetInstance().gUserData.infinityTopScores)
            {
                Singleton<GameDataCenter>.GetInstance().gUserData.infinityTopScores = point;
                Singleton<FileMgr>.GetInstance().SaveDataFile();
            }

            // Each m_infinityItemIds entry is an id#count string, so 12#3 gives id 12 and count 3.
            // Slot i gets an icon copy under GetItemPoint/i and an x-count label.
            for (int i = 0; i < Singleton<LevelMgr>.GetInstance().m_infinityItemIds.Count; i++)
            {
                GameObject goIcon = GameObject.Instantiate(m_objList["IconPrefab"]) as GameObject;
                goIcon.transform.parent = m_InfinityLoseTrans.FindChild("GetItemPoint/" + i.ToString());
                string[] itemInfo = Singleton<LevelMgr>.GetInstance().m_infinityItemIds[i].Split(new string[] { "#" }, System.StringSplitOptions.RemoveEmptyEntries);
                ItemDto itemDto = Singleton<FileMgr>.GetInstance().GetItemData(int.Parse(itemInfo[0]));
                // The first match wins. A resId whose decimal text contains 57 is added as one
                // item. 5100010 credits gold, 5200010 diamonds and 5600050 energy, each by the
                // parsed count. Anything else uses its resource icon and is added as one item.
                if(itemDto.resId.ToString().Contains("57"))
                {
                    goIcon.transform.FindChild("Sprite").GetComponent<UISprite>().spriteName = "s" + itemDto.resId.ToString();
                    m_InfinityLoseTrans.FindChild("GetItemPoint/" + i.ToString() + "/Label").GetComponent<UILabel>().text = "x" + itemInfo[1];
                    GameItemData itemData = new GameItemData();
                    itemData.itemId = itemDto.id;
                    itemData.count = 1;
                    Singleton<GameDataCenter>.GetInstance().gUserData.AddItemData(itemData);
                    //保存数据
                    Singleton<FileMgr>.GetInstance().SaveDataFile();
                }
                else if(itemDto.resId == 5100010)
                {
                    goIcon.transform.FindChild("Sprite").GetComponent<UISprite>().spriteName = "s" + itemDto.resId.ToString();
                    m_InfinityLoseTrans.FindChild("GetItemPoint/" + i.ToString() + "/Label").GetComponent<UILabel>().text = "x" + itemInfo[1];
                    Singleton<GlobolFun>.GetInstance().AddGold(int.Parse(itemInfo[1]));
                }
                else if (itemDto.resId == 5200010)
                {
                    goIcon.transform.FindChild("Sprite").GetComponent<UISprite>().spriteName = "s" + itemDto.resId.ToString();
                    m_InfinityLoseTrans.FindChild("GetItemPoint/" + i.ToString() + "/Label").GetComponent<UILabel>().text = "x" + itemInfo[1];
                    Singleton<GlobolFun>.GetInstance().AddDiamon(int.Parse(itemInfo[1]));
                }
                else if (itemDto.resId == 5600050)
                {
                    goIcon.transform.FindChild("Sprite").GetComponent<UISprite>().spriteName = "s" + itemDto.resId.ToString();
                    m_InfinityLoseTrans.FindChild("GetItemPoint/" + i.ToString() + "/Label").GetComponent<UILabel>().text = "x" + itemInfo[1];
                    Singleton<GlobolFun>.GetInstance().AddEnergy(int.Parse(itemInfo[1]), false);
                }
                else
                {
                    ResourceDto resourceDto = Singleton<FileMgr>.GetInstance().GetResourceData(itemDto.resId);
                    goIcon.transform.FindChild("Sprite").GetComponent<UISprite>().spriteName = resourceDto.icon.ToString();
                    m_InfinityLoseTrans.FindChild("GetItemPoint/" + i.ToString() + "/Label").GetComponent<UILabel>().text = "x" + itemInfo[1];
                    GameItemData itemData = new GameItemData();
                    itemData.itemId = itemDto.id;
                    itemData.count = 1;
                    Singleton<GameDataCenter>.GetInstance().gUserData.AddItemData(itemData);
                }
                Singleton<FileMgr>.GetInstance().SaveDataFile();
                // Local position and scale are reset after reparenting so the icon sits at its
                // slot's origin at unit scale; then the slot is activated.
                goIcon.transform.localPosition = Vector3.zero;
                goIcon.transform.localScale = Vector3.one;
                goIcon.transform.parent.gameObject.SetActive(true);
            }

            m_InfinityLoseTrans.gameObject.SetActive(true);

            // OpenBox stays hidden unless items were collected. When it is shown, the end of its
            // Spine animation hides it and reveals GetItemPoint.
            m_InfinityLoseTrans.FindChild("OpenBox").gameObject.SetActive(false);
            if (Singleton<LevelMgr>.GetInstance().m_infinityItemIds.Count > 0)
            {
                m_InfinityLoseTrans.FindChild("OpenBox").gameObject.SetActive(true);
                m_InfinityLoseTrans.FindChild("OpenBox").GetComponent<SkeletonAnimation>().state.End += delegate (Spine.AnimationState state, int trackIndex)
                {
                    m_InfinityLoseTrans.FindChild("OpenBox").gameObject.SetActive(false);
                    m_InfinityLoseTrans.FindChild("GetItemPoint").gameObject.SetActive(true);
                };
            }

            Dictionary<string, string> parameters = new Dictionary<string, string>();
            if (Singleton<LevelMgr>.GetInstance().curLevelType == LevelType.LEVEL_INFINITE)
            {
                parameters.Add("time", Singleton<GlobolFun>.GetInstance().SecondTimeToString((int)Singleton<LevelMgr>.GetInstance().infinitydata.countdown));
            }
            else
            {
                parameters.Add("time", Singleton<GlobolFun>.GetInstance().SecondTimeToString((int)Singleton<LevelMgr>.GetInstance().leveldata.countdown));
            }
            SDKMgr.ME.UmengEvent(UmengEventType.event_InfinityTime, parameters);
            // Starts the Update count-up. On a win PlayerGoOutState starts it.
            startAnim = true;

            // The revive panel is closed in both branches, so only the chosen summary remains.
            m_RebirthTrans.gameObject.SetActive(false);
        }
        else
        {
			UIEventListener.Get(m_LoseTrans.FindChild("back").gameObject).onPlay += BackClick;
			UIEventListener.Get(m_LoseTrans.FindChild("back").gameObject).onClick += this.OnButtonPlay;
            UIEventListener.Get(m_LoseTrans.FindChild("UnLock").gameObject).onPlay += UnLockLevel;
            UIEventListener.Get(m_LoseTrans.FindChild("UnLock").gameObject).onClick += this.OnButtonPlay;
            UIEventListener.Get(m_LoseTrans.FindChild("Upgrade").gameObject).onPlay += UpgradePlayer;
            UIEventListener.Get(m_LoseTrans.FindChild("Upgrade").gameObject).onClick += this.OnButtonPlay;
            UIEventListener.Get(m_LoseTrans.FindChild("GoOn").gameObject).onPlay += GoOnLevel;
            UIEventListener.Get(m_LoseTrans.FindChild("GoOn").gameObject).onClick += this.OnButtonPlay;
            m_LoseTrans.gameObject.SetActive(true);

            m_RebirthTrans.gameObject.SetActive(false);
        }
    }

    private void Update()
    {
        // Because && short-circuits, the top bar UI is looked up only while upgradePlayer is set.
        if (upgradePlayer && Singleton<GameUIMgr>.GetInstance().GetUI(UINameID.UI_NAME_TOPUI).mState == UIState.UI_STATE_SHOWDING)
        {
            upgradePlayer = false;
            Singleton<GameUIMgr>.GetInstance().LoadUI(UINameID.UI_NAME_PLAYER, false);
        }
        if(startAnim)
        {
            updateTime += Time.deltaTime;
            if(updateTime > 0.05f)
            {
                updateTime = 0;
                // The score steps by deltaPoint, or by 1 when point / 20 rounded down to 0. Money
                // steps by deltaMoney even when that is 0. Example: point 1300 reaches its target
                // on the 20th tick.
                curPoint += deltaPoint > 0 ? deltaPoint : 1;
                curMoney += deltaMoney;
                // The score alone ends the count-up, and money is snapped to its target at the
                // same moment. Stars appear only on non-LEVEL_INFINITE levels.
                if(curPoint >= point)
                {
                    curPoint = point;
                    curMoney = money;
                    startAnim = false;

                    if (Singleton<LevelMgr>.GetInstance().curLevelType != LevelType.LEVEL_INFINITE)
                    {
                        SetStar();
                    }
                }
                // Labels are written on every tick, including the final snapped values. The level
                // type decides whether they go to the win panel or the LEVEL_INFINITE summary.
                if (Singleton<LevelMgr>.GetInstance().curLevelType != LevelType.LEVEL_INFINITE)
                {
                    m_WinTrans.FindChild("GetDiamond").GetComponent<UILabel>().text = curMoney.ToString();
                    m_WinTrans.FindChild("Score").GetComponent<UILabel>().text = curPoint.ToString();
                }
                else
                {
                    m_InfinityLoseTrans.FindChild("GetDiamond").GetComponent<UILabel>().text = curMoney.ToString();
                    m_InfinityLoseTrans.FindChild("ThisSocre").GetComponent<UILabel>().text = curPoint.ToString();
                }
            }
        }
    }
}
