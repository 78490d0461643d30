/*
 * Runs a daily prize wheel with twelve slots. LoadObject requests the wheel prefab and the icon
 * prefab and counts the pending loads; LoadUICallBack stores each loaded object by name and calls
 * Init after both have arrived. Init resets the daily counters when the day changes, fills each
 * slot from lottery group 2, wires the buttons and shows the wheel. A spin charges gold, picks a
 * slot by weighted roll, and runs GoLotteryAnim as a chain of tween callbacks that moves a
 * highlight around the wheel until it stops on the chosen slot and grants the prize. Dismissing
 * the result panel calls ResetCost, which refreshes the price and calls SetRate to reweight slots
 * 5 and 12.
 */
using UnityEngine;
using System.Collections.Generic;
using Model;
using AppUtility;
/// <summary>
/// 转盘
/// </summary>
public class LotteryUI : UIBass
{
    /// <summary>
    /// Current weight of each slot, in the same order as m_lotteryData; SetRate changes these, and
    /// LotteryClick rolls against them.
    /// </summary>
    int[] m_lotteryRates;
    List<Model.LotteryDto> m_lotteryData;
    Transform m_LotteryTrans;
    int[] m_cost;
    /// <summary>
    /// Highlight steps still to run in the spin animation; zero means the next GoLotteryAnim call
    /// shows the result.
    /// </summary>
    int m_LotteryBoxCout;
    int m_GetItemIndex;

    /// <summary>
    /// Zero-based index of the slot that holds the highlight.
    /// </summary>
    public int m_curAnimItem;
    public UIAtlas m_atlas;
    public LotteryUI()
    {
    }
    public override void LoadObject()
    {
        base.LoadObject();
        if (m_UITrans == null)
        {
            TelsaRen.LoadUIData data = new TelsaRen.LoadUIData();
            data.packName = "UILottery";
            data.name = "LotteryUI";
            data.LoadUICallBack = new TelsaRen.LoadUIData.LoadUIObj(LoadUICallBack);
            TelsaRen.BundleMgr.Instance.LoadUI(data);
            // Each request raises m_loadObjectCount, and each callback lowers it, so Init waits
            // for both bundles.
            m_loadObjectCount++;

            TelsaRen.LoadUIData data2 = new TelsaRen.LoadUIData();
            data2.packName = "IconPrefab";
            data2.name = "IconPrefab";
            data2.LoadUICallBack = new TelsaRen.LoadUIData.LoadUIObj(LoadUICallBack);
            TelsaRen.BundleMgr.Instance.LoadUI(data2);
            m_loadObjectCount++;
        }
    }

    public override void Release()
    {
        TelsaRen.BundleMgr.Instance.UnloadBundle("UILottery", "LotteryUI");
        base.Release();
    }

    private void LoadUICallBack(TelsaRen.LoadUIData data)
    {
        m_loadObjectCount--;
        // Objects are keyed by data.name, "LotteryUI" and "IconPrefab", which Init reads; if a
        // name repeats, the first object is kept.
        if (!m_objList.ContainsKey(data.name))
        {
            m_objList.Add(data.name, data.ob);
        }
        if (m_loadObjectCount == 0)
        {
            Init();
        }
    }

    public override UINameID GetID()
    {
        return UINameID.UI_NAME_LOTTERY;
    }
    /// <summary>
    /// 初始化
    /// </summary>
    public override void Init()
    {
        // The current date is compared as an eight-digit yyyyMMdd integer; on a new day the spin
        // count goes back to 0 and the rate to 1, and the data is saved.
        if (Singleton<GameDataCenter>.GetInstance().gUserData.lotteryDay != int.Parse(System.DateTime.Now.ToString("yyyyMMdd")))
        {
            Singleton<GameDataCenter>.GetInstance().gUserData.lotteryDay = int.Parse(System.DateTime.Now.ToString("yyyyMMdd"));
            Singleton<GameDataCenter>.GetInstance().gUserData.lotteryCount = 0;
            Singleton<GameDataCenter>.GetInstance().gUserData.lotteryRate = 1;
            Singleton<FileMgr>.GetInstance().SaveDataFile();
        }
        m_lotteryData = Singleton<FileMgr>.GetInstance().GetLotteryByGroupId(2)[1];
        m_lotteryRates = new int[m_lotteryData.Count];
        // Price per spin, indexed by spin count and capped at index 9 in GetCost: spins 1 to 3 are
        // free, the fourth costs 200, and every spin from the tenth on costs 2500.
        m_cost = new int[10] { 0, 0, 0, 200, 500, 800, 1200, 1600, 2000,2500};
        GameObject g = (GameObject)GameObject.Instantiate(m_objList["LotteryUI"]);
        g.SetActive(false);
        g.name = "LotteryUI";
        g.transform.parent = GameUICommon.UI_LAYER_5000;
        mUITrans = g.transform;
        m_LotteryTrans = m_UITrans.FindChild("Parent");
        for (int i = 0; i < m_lotteryRates.Length; i++)
        {
            m_lotteryRates[i] = m_lotteryData[i].rate;
            string spname;
            // Sprite names follow the prize kinds paid out in GoLotteryAnim: gold, diamonds,
            // energy, characters ("57000"), pets ("57001"), and other items, which use their
            // resource sprite or "s" plus the ID when the resource name is "none".
            if (m_lotteryData[i].ItemID == 1 || m_lotteryData[i].ItemID == 5100010)
            {
                spname = "s5100010";
            }
            else if (m_lotteryData[i].ItemID == 2 || m_lotteryData[i].ItemID == 5200010)
            {
                spname = "s5200010";
            }
            else if (m_lotteryData[i].ItemID == 5600050)
            {
                spname = "s5600050";
            }
            else if (m_lotteryData[i].ItemID.ToString().Contains("57000"))
            {
                spname = "s" + m_lotteryData[i].ItemID.ToString();
            }
            else if (m_lotteryData[i].ItemID.ToString().Contains("57001"))
            {
                spname = "s" + m_lotteryData[i].ItemID.ToString();
            }
            else
            {
                ItemDto itemDto = Singleton<FileMgr>.GetInstance().GetItemData(m_lotteryData[i].ItemID);
                ResourceDto resDto = Singleton<FileMgr>.GetInstance().GetResourceData(itemDto.resId);
                spname = resDto.name;
                if (spname == "none")
                {
                    spname = "s" + m_lotteryData[i].ItemID.ToString();
                }
            }
            GameObject ob = (GameObject)m_objList["IconPrefab"];
            // Every slot icon uses the atlas of the icon prefab's Sprite child; GoLotteryAnim
            // reuses this atlas for the result icon.
            m_atlas = ob.transform.FindChild("Sprite").GetComponent<UISprite>().atlas;
            //物品
            m_LotteryTrans.FindChild("Item" + (i + 1).ToString() + "/Sprite2").GetComponent<UISprite>().atlas = m_atlas;
            m_LotteryTrans.FindChild("Item" + (i + 1).ToString() + "/Sprite2").GetComponent<UISprite>().spriteName = spname;
            m_LotteryTrans.FindChild("Item" + (i + 1).ToString() + "/Sprite2").GetComponent<UISprite>().MakePixelPerfect();
            //数量
            m_LotteryTrans.FindChild("Item" + (i + 1).ToString() + "/Sprite2/Label").GetComponent<UILabel>().text = m_lotteryData[i].Count.ToString();
        }

        // Free shows while fewer than three spins have been used today; Buy, with its price, shows
        // from then on.
        m_LotteryTrans.parent.FindChild("LotteryClick/mid/Free").gameObject.SetActive(Singleton<GameDataCenter>.GetInstance().gUserData.lotteryCount < 3);
        m_LotteryTrans.parent.FindChild("LotteryClick/mid/Buy").gameObject.SetActive(Singleton<GameDataCenter>.GetInstance().gUserData.lotteryCount >= 3);
        SetUICost(GetCost());
        // onPlay carries each button's own action, and onClick goes to the base OnButtonPlay.
        UIEventListener.Get(m_LotteryTrans.parent.FindChild("LotteryClick/mid").gameObject).onPlay += LotteryClick;
        UIEventListener.Get(m_LotteryTrans.parent.FindChild("LotteryClick/mid").gameObject).onClick += OnButtonPlay;
        UIEventListener.Get(m_LotteryTrans.parent.FindChild("Back").gameObject).onPlay += BackClick;
        UIEventListener.Get(m_LotteryTrans.parent.FindChild("Back").gameObject).onClick += OnButtonPlay;
        UIEventListener.Get(m_LotteryTrans.parent.FindChild("Show/Back").gameObject).onPlay += ResetCost;
        UIEventListener.Get(m_LotteryTrans.parent.FindChild("Show/Back").gameObject).onClick += OnButtonPlay;
        MainUI mainui = Singleton<GameUIMgr>.GetInstance().GetUI(UINameID.UI_NAME_MAINUI) as MainUI;
        mainui.LotteryClickBack();

        // Slots 5 and 12 (indexes 4 and 11) are the boosted slots, and their label shows
        // lotteryRate times 5 percent.
        m_LotteryTrans.FindChild("Item5/rate").GetComponent<UILabel>().text = (Singleton<GameDataCenter>.GetInstance().gUserData.lotteryRate * 5).ToString() + "%";
        m_LotteryTrans.FindChild("Item12/rate").GetComponent<UILabel>().text = (Singleton<GameDataCenter>.GetInstance().gUserData.lotteryRate * 5).ToString() + "%";
        Show();
        // The result panel starts hidden; GoLotteryAnim opens it when a spin ends.
        m_LotteryTrans.parent.FindChild("Show").gameObject.SetActive(false);
    }
    /// <summary>
    /// 显示
    /// </summary>
    public override void Show()
    {
        m_LotteryTrans.parent.gameObject.SetActive(true);
    }

    /// <summary>
    /// 设置概率
    /// </summary>
    void SetRate()
    {
        int newrate;
        // Up to the third spin the boost is 0. After that it rises by one per call until it
        // reaches 6, then stays there.
        if (Singleton<GameDataCenter>.GetInstance().gUserData.lotteryCount <= 3)
        {
            newrate = 0;
            Singleton<GameDataCenter>.GetInstance().gUserData.lotteryRate = 0;
        }
        else if (Singleton<GameDataCenter>.GetInstance().gUserData.lotteryRate <= 5f)
        {
            Singleton<GameDataCenter>.GetInstance().gUserData.lotteryRate++;
            newrate = Singleton<GameDataCenter>.GetInstance().gUserData.lotteryRate;
        }
        else
        {
            newrate = Singleton<GameDataCenter>.GetInstance().gUserData.lotteryRate;
        }

        for (int i = 0; i < 12; i++)
        {
            if (i == 4 || i == 11)
            {
                // Each boost step adds 12.5 to slots 4 and 11 and takes 2.5 from each of the ten
                // others, so the total weight stays the same apart from truncation; for example,
                // with boost 2, slots 4 and 11 gain 25 and each other slot loses 5.
                m_lotteryRates[i] = (int)(m_lotteryData[i].rate + newrate * 12.5f);
            }
            else
            {
                m_lotteryRates[i] = (int)(m_lotteryData[i].rate - newrate * 2.5f);
            }
        }

        m_LotteryTrans.FindChild("Item5/rate").GetComponent<UILabel>().text = (Singleton<GameDataCenter>.GetInstance().gUserData.lotteryRate * 5).ToString() + "%";
        m_LotteryTrans.FindChild("Item12/rate").GetComponent<UILabel>().text = (Singleton<GameDataCenter>.GetInstance().gUserData.lotteryRate * 5).ToString() + "%";
        Singleton<FileMgr>.GetInstance().SaveDataFile();
    }

    /// <summary>
    /// 转盘按钮
    /// </summary>
    private void LotteryClick(GameObject go)
    {
        // When CutGold fails, the button is unlocked and nothing is rolled; on success it stays
        // locked until the spin ends.
        if (!Singleton<GlobolFun>.GetInstance().CutGold(GetCost(), null))
        {
            go.GetComponent<UIEventListener>().isLock = false;
            return;
        }
        //随机获取概率

        int[] rateSums = new int[12];
        // rateSums[i] is the sum of the weights of slots 0 to i, so each slot owns the range
        // between the previous sum and its own.
        for (int i = 0; i < 12; i++)
        {
            for (int j = 0; j <= i; j++)
            {
                if (j == 0)
                {
                    rateSums[i] = m_lotteryRates[j];
                }
                else
                {
                    rateSums[i] += m_lotteryRates[j];
                }
            }
        }
        // The integer Random.Range excludes its upper bound, so roll runs from 0 to the total
        // minus one; for example, with weights 10, 20, … a roll of 25 is below 30 but not below
        // 10, so slot 1 is chosen.
        int roll = Random.Range(0, rateSums[11]);
        for (int i = 0; i < 12; i++)
        {
            if (roll < rateSums[i])
            {
                // 48 is four full laps of 12. With the highlight at 11, GoLotteryAnim makes i+49
                // steps and ends on (11 + i + 49) mod 12 = i, the chosen slot.
                m_LotteryBoxCout = i + 1 + 48;
                m_GetItemIndex = i;
                m_curAnimItem = 11;

                if (i == 11 || i == 4)
                {
                    // Landing on a boosted slot sets the boost back to zero.
                    Singleton<GameDataCenter>.GetInstance().gUserData.lotteryRate = 0;
                }
                GoLotteryAnim();
                // The count goes up before the reward is granted, because the result branch runs
                // only later, from a tween callback.
                Singleton<GameDataCenter>.GetInstance().gUserData.lotteryCount++;
                return;
            }
        }
    }

    /// <summary>
    /// 旋转动画
    /// </summary>
    public void GoLotteryAnim()
    {
        //最后结果
        if (m_LotteryBoxCout == 0)
        {
            // This branch runs when the last highlight tween finishes: it grants the prize, plays
            // the cheer sound, fills and opens the result panel, and unlocks the spin button.
            string spname;
            if (m_lotteryData[m_GetItemIndex].ItemID == 1 || m_lotteryData[m_GetItemIndex].ItemID == 5100010)
            {
                spname = "s5100010";
                Singleton<GlobolFun>.GetInstance().AddGold(m_lotteryData[m_GetItemIndex].Count);
            }
            else if (m_lotteryData[m_GetItemIndex].ItemID == 2 || m_lotteryData[m_GetItemIndex].ItemID == 5200010)
            {
                spname = "s5200010";
                Singleton<GlobolFun>.GetInstance().AddDiamon(m_lotteryData[m_GetItemIndex].Count);
            }
            else if (m_lotteryData[m_GetItemIndex].ItemID == 5600050)
            {
                spname = "s5600050";
                Singleton<GlobolFun>.GetInstance().AddEnergy(m_lotteryData[m_GetItemIndex].Count, true);
            }
            else if (m_lotteryData[m_GetItemIndex].ItemID.ToString().Contains("57000"))
            {
                // For a character, the text after "57000" gets the prefix "10" to form the module
                // ID; for example, an ID of 5700012 gives "12" and module 1012. The character is
                // added at level 1 only if it is not already owned.
                string[] ids = m_lotteryData[m_GetItemIndex].ItemID.ToString().Split(new string[] { "57000" }, System.StringSplitOptions.RemoveEmptyEntries);
                string moudleId = "10" + ids[0];
                if (Singleton<GameDataCenter>.GetInstance().gUserData.GetPlayerDataByMoudleId(int.Parse(moudleId)) == null)
                {
                    PlayerData data = new PlayerData();
                    data.moudleID = int.Parse(moudleId);
                    data.level = 1;
                    Singleton<GameDataCenter>.GetInstance().gUserData.playerList.Add(data);
                }
                spname = "s" + m_lotteryData[m_GetItemIndex].ItemID.ToString();
            }
            else if (m_lotteryData[m_GetItemIndex].ItemID.ToString().Contains("57001"))
            {
                // Pets follow the same pattern, with the split on "57001" and the prefix "20"; a
                // pet that is already owned is not added again.
                string[] ids = m_lotteryData[m_GetItemIndex].ItemID.ToString().Split(new string[] { "57001" }, System.StringSplitOptions.RemoveEmptyEntries);
                string moudleId = "20" + ids[0];
                if (Singleton<GameDataCenter>.GetInstance().gUserData.GetPetInData(int.Parse(moudleId)) == null)
                {
                    PetData data = new PetData();
                    data.moudleID = int.Parse(moudleId);
                    data.level = 1;
                    Singleton<GameDataCenter>.GetInstance().gUserData.petList.Add(data);
                }
                spname = "s" + m_lotteryData[m_GetItemIndex].ItemID.ToString();
            }
            else
            {
                ItemDto itemDto = Singleton<FileMgr>.GetInstance().GetItemData(m_lotteryData[m_GetItemIndex].ItemID);
                ResourceDto resDto = Singleton<FileMgr>.GetInstance().GetResourceData(itemDto.resId);
                spname = resDto.name;
                if (spname == "none")
                {
                    spname = "s" + m_lotteryData[m_GetItemIndex].ItemID.ToString();
                }
                
                GameItemData item = new GameItemData();
                item.itemId = m_lotteryData[m_GetItemIndex].ItemID;
                item.count = m_lotteryData[m_GetItemIndex].Count;
                Singleton<GameDataCenter>.GetInstance().gUserData.AddItemData(item);
            } 
            Singleton<GlobolFun>.GetInstance().SetSound("CHEERS");
            Transform trans = m_LotteryTrans.parent.FindChild("Show/Item1/Sprite2");
            trans.GetComponent<UISprite>().atlas = m_atlas;
            trans.GetComponent<UISprite>().spriteName = spname;
            trans.GetComponent<UISprite>().MakePixelPerfect();
            trans.FindChild("Label").GetComponent<UILabel>().text = m_lotteryData[m_GetItemIndex].Count.ToString();
            m_LotteryTrans.parent.FindChild("Show").gameObject.SetActive(true);
            //转盘按钮开启
            m_LotteryTrans.parent.FindChild("LotteryClick/mid").GetComponent<UIEventListener>().isLock = false;
            return;
        }
        //当前光效倒数
        m_LotteryBoxCout--;
        float time;
        if (m_LotteryBoxCout > 15)
        {
            time = 0.1f;
        }
        else if (m_LotteryBoxCout <= 15 && m_LotteryBoxCout >= 5)
        {
            time = 0.2f;
        }
        else if (m_LotteryBoxCout == 4)
        {
            time = 0.4f;
        }
        else if (m_LotteryBoxCout == 3)
        {
            time = 0.6f;
        }
        else if (m_LotteryBoxCout == 2)
        {
            time = 0.8f;
        }
        else if (m_LotteryBoxCout == 1)
        {
            time = 0.9f;
        }
        else if (m_LotteryBoxCout == 0)
        {
            time = 1f;
        }
        else
        {
            time = 1f;
        }
        Singleton<GlobolFun>.GetInstance().SetSound("tick");
        Transform newtrans = m_LotteryTrans.FindChild("Item" + (m_curAnimItem + 1).ToString() + "/bright");
        // Resetting the tween on the current slot turns its highlight off before the next slot
        // lights up.
        newtrans.GetComponent<TweenAlpha>().ResetToBeginning();
        m_curAnimItem++;
        if (m_curAnimItem > 11)
        {
            m_curAnimItem = 0;
        }
        newtrans = m_LotteryTrans.FindChild("Item" + (m_curAnimItem + 1).ToString() + "/bright");
        // When the next slot's tween finishes, it calls GoLotteryAnim again, which keeps the chain
        // going until the step count reaches zero.
        EventDelegate.Add(newtrans.gameObject.GetComponent<TweenAlpha>().onFinished, GoLotteryAnim);
        newtrans.GetComponent<TweenAlpha>().duration = time;
        newtrans.GetComponent<TweenAlpha>().PlayForward();
    }

    /// <summary>
    /// 返回按钮
    /// </summary>
    private void ResetCost(GameObject go)
    {
        m_LotteryTrans.parent.FindChild("LotteryClick/mid/Free").gameObject.SetActive(Singleton<GameDataCenter>.GetInstance().gUserData.lotteryCount < 3);
        m_LotteryTrans.parent.FindChild("LotteryClick/mid/Buy").gameObject.SetActive(Singleton<GameDataCenter>.GetInstance().gUserData.lotteryCount >= 3);
        SetUICost(GetCost());
        m_LotteryTrans.parent.FindChild("Show").gameObject.SetActive(false);
        // Assumes every child of Parent is named Item1, Item2 and so on in order, so that each
        // highlight can be cleared.
        for (int i = 0; i < m_LotteryTrans.childCount; i++)
        {
            m_LotteryTrans.FindChild("Item" + (i + 1).ToString() + "/bright").GetComponent<TweenAlpha>().ResetToBeginning();
        }
        // Weights are recomputed after each spin is dismissed, using the spin count that
        // LotteryClick has already raised.
        SetRate();
        go.GetComponent<UIEventListener>().isLock = false;
    }
    /// <summary>
    /// 获取某一数据
    /// </summary>
    int GetCost()
    {
        // Counts above 9 use the last price in the table; for example, a count of 15 costs 2500.
        int count = Singleton<GameDataCenter>.GetInstance().gUserData.lotteryCount > 9 ? 9 : Singleton<GameDataCenter>.GetInstance().gUserData.lotteryCount;
        return m_cost[count];
    }
    void SetUICost(int cost)
    {
        m_LotteryTrans.parent.FindChild("LotteryClick/mid/Buy/Label").GetComponent<UILabel>().text = cost.ToString();
    }

    private void BackClick(GameObject go)
    {
        Singleton<GameUIMgr>.GetInstance().Destroy(UINameID.UI_NAME_LOTTERY);
        // After the wheel is destroyed, the root of the screen named by curUI is reactivated.
        Singleton<GameUIMgr>.GetInstance().GetUI(Singleton<GameUIMgr>.GetInstance().curUI).m_UITrans.gameObject.SetActive(true);
        go.GetComponent<UIEventListener>().isLock = false;
    }
}
