/*
 * Builds and runs a scrolling level-selection map. LoadObject requests two bundles, and Init runs
 * once both have arrived: it instantiates the map, then SetLevelPoint lays out one node per level
 * from the level table and styles each node from the saved progress in gUserData.levelList.
 * Clicking a node or a chest opens a detail panel through SetPointDetail or SetBoxShowDetail;
 * these set canMove to false, which freezes dragging, and record the chosen level in clickLevel or
 * boxIndex for the claim and fight handlers to read. Claim handlers grant rewards, refresh TopUI
 * counters, set flags on the progress entry and save the data file. Update drags the list
 * horizontally and, on release, tweens it back inside its bounds.
 */
using System.Collections.Generic;
using UnityEngine;
using Model;
using AppUtility;
using System;

/// <summary>
/// Registered under UINameID.UI_NAME_LEVEL. Every level is addressed by its 1-based number, both in
/// the node names "LevelN" and in the fields clickLevel and boxIndex, while gUserData.levelList is
/// indexed from 0. Its Count is treated as the number of cleared levels.
/// </summary>
public class SelectLevelUI : UIBass
{

    /// <summary>
    /// Parent of every "LevelN" node. Update scrolls it by moving this transform, and SetLevelPoint
    /// centres it on the player's progress.
    /// </summary>
    Transform m_LevelListTrans;
    Transform m_ShowPointTrans;
    Transform m_ShowBoxTrans;
    Transform m_LevelDetailTrans;
    Transform m_LevelTaskTrans;
    Transform m_FromPos;
    /// <summary>
    /// The node the list is centred on when the map is built; SetLevelPoint chooses it from the
    /// cleared-level count.
    /// </summary>
    Transform m_ToPos;
    /// <summary>
    /// The last level's node. Its position sets the right-hand limit that Update tweens back to
    /// after an over-drag.
    /// </summary>
    Transform m_EndPos;

    UIAtlas m_IconAtlas;
    Transform m_IconTrans;

    /// <summary>
    /// The chest transform of every third level, gathered in SetLevelPoint. All of them are hidden
    /// while a detail panel is open and shown again when it closes.
    /// </summary>
    List<Transform> m_ListBoxTRans;

    /// <summary>
    /// Marker that SetLevelPoint reparents onto the next playable level. The close handlers show it
    /// again only while some level is still uncleared.
    /// </summary>
    Transform m_Effect;

    /// <summary>
    /// One cached icon per chest reward slot. SetBoxShowDetail creates each icon on first use and
    /// moves it into its slot on later opens.
    /// </summary>
    GameObject[] m_BoxIcons = new GameObject[3];
    /// <summary>
    /// One cached icon per first-clear reward slot, reused by SetPointDetail in the same way.
    /// </summary>
    GameObject[] m_RewardIcons = new GameObject[3];

    Transform m_levelRewardTick;
    Transform m_levelRewardButton;

    Transform m_TaskTick;
    Transform m_TaskFinish;
    Transform m_TaskButton;


    Vector3 lastPos;
    /// <summary>
    /// 1-based level shown in the level panel. SetPointDetail sets it, and FightClick,
    /// OnGetLevelReward and OnGetLevelTask read it.
    /// </summary>
    int clickLevel;

    /// <summary>
    /// 1-based number of the level that owns the open chest. SetBoxShowDetail sets it, and
    /// OnGetBoxReward reads it.
    /// </summary>
    int boxIndex;
    /// <summary>
    /// False while a detail panel is open; Update returns at once, so the map cannot be dragged
    /// behind the panel.
    /// </summary>
    bool canMove;

    /// <summary>
    /// True from mouse-button-down until mouse-button-up while dragging the map.
    /// </summary>
    bool m_IsControling = false;
    /// <summary>
    /// Offset from the pointer's world position to the list's world position, taken at drag start,
    /// so the list keeps its grip point instead of jumping under the pointer.
    /// </summary>
    Vector3 m_OfferVec;
    /// <summary>
    /// Set on mouse release when the list has gone past its left (isLeft) or right (isRight) bound.
    /// isLeft also picks the direction of the background texture scroll during the next drag.
    /// </summary>
    bool isLeft, isRight;
    
    /// <summary>
    /// Runs only while no UI instance exists. Both bundle requests share one callback, and each
    /// request adds one to m_loadObjectCount, so Init fires only after both loads have reported
    /// back.
    /// </summary>
    public override void LoadObject()
    {
        base.LoadObject();
        if (m_UITrans == null)
        {
            TelsaRen.LoadUIData data = new TelsaRen.LoadUIData();
            data.packName = "UISelectLevel";
            data.name = "UISelectLevel";
            data.LoadUICallBack = LoadUICallBack;
            TelsaRen.BundleMgr.Instance.LoadUI(data);

            m_loadObjectCount++;

            TelsaRen.LoadUIData iconData = new TelsaRen.LoadUIData();
            iconData.packName = "IconPrefab";
            iconData.name = "IconPrefab";
            iconData.LoadUICallBack = LoadUICallBack;
            TelsaRen.BundleMgr.Instance.LoadUI(iconData);

            m_loadObjectCount++;
        }
        
    }
    /// <summary>
    /// Unloads the UISelectLevel bundle after the base release.
    /// </summary>
    public override void Release()
    {
        base.Release();
        TelsaRen.BundleMgr.Instance.UnloadBundle("UISelectLevel", "UISelectLevel");
    }
    /// <summary>
    /// Counts one finished load and stores the loaded object under its name; if a name comes in
    /// twice, the first object is kept. When the counter reaches zero, Init builds the screen from
    /// m_objList.
    /// </summary>
    void LoadUICallBack(TelsaRen.LoadUIData data)
    {
        m_loadObjectCount--;
        if (!m_objList.ContainsKey(data.name))
            m_objList.Add(data.name, data.ob);
        if (m_loadObjectCount == 0)
            Init();
    }

    public override UINameID GetID()
    {
        return UINameID.UI_NAME_LEVEL;
    }

    /// <summary>
    /// Needs both "UISelectLevel" and "IconPrefab" in m_objList, since both are indexed directly.
    /// Builds the hierarchy, decides which earlier screen to tear down, builds the level map and
    /// rebinds TopUI's back button.
    /// </summary>
    public override void Init()
    {
        base.Init();
        m_ListBoxTRans = new List<Transform>();
        
        // Instantiated inactive and parented under the UI layer; Show is what makes it visible.
        GameObject go = GameObject.Instantiate(m_objList["UISelectLevel"]) as GameObject;
        go.SetActive(false);
        go.name = "UISelectLevel";
        go.transform.parent = GameUICommon.UI_LAYER_1000;
        mUITrans = go.transform;
        m_LevelListTrans = m_UITrans.FindChild("LevelPointList/Parent");
        m_ShowPointTrans = m_UITrans.FindChild("ShowPoint");
        m_LevelDetailTrans = m_ShowPointTrans.FindChild("LevelDetail");
        m_LevelTaskTrans = m_ShowPointTrans.FindChild("Task");
        m_ShowBoxTrans = m_UITrans.FindChild("BoxPoint");

        // A single icon instance under Task/Reward that every opening of the level panel reuses
        // for the task reward.
        GameObject icon = GameObject.Instantiate(m_objList["IconPrefab"]) as GameObject;
        m_IconTrans = icon.transform;
        m_IconTrans.parent = m_LevelTaskTrans.FindChild("Reward");
        m_IconTrans.localPosition = Vector3.one;

        m_FromPos = m_LevelListTrans.FindChild("Level1");
        m_Effect = m_UITrans.FindChild("LevelPointList/Effect_UI_240070");

        lastPos = Vector3.zero;
        // While GameUIMgr is waiting to show, the screen stays hidden. When the result screen is
        // registered, TopUI is loaded as well.
        if (!GameUIMgr.GetInstance().mIsWaitForShow)
        {
            Show();
            if (GameUIMgr.GetInstance().GetUI(UINameID.UI_NAME_RESULT) != null)
            {
                GameUIMgr.GetInstance().LoadUI(UINameID.UI_NAME_TOPUI, false, false);
            }

        }

        // Tears down whichever screen led here: the loading screen if it is still live, otherwise
        // the result and fight screens if the result screen has UI, otherwise the manager's
        // lastUI. Only the non-loading path re-enables TopUI's back button.
        LoadingUI loadingUi = GameUIMgr.GetInstance().GetUI(UINameID.UI_NAME_LOADING) as LoadingUI;

        if (loadingUi != null && loadingUi.mState != UIState.UI_STATE_DESTORY && loadingUi.mState != UIState.UI_STATE_NULL)
        {
            GameUIMgr.GetInstance().Destroy(UINameID.UI_NAME_LOADING);
        }
        else
        {
            if (GameUIMgr.GetInstance().GetUI(UINameID.UI_NAME_RESULT).mUITrans != null)
            {
                GameUIMgr.GetInstance().Destroy(UINameID.UI_NAME_RESULT);
                GameUIMgr.GetInstance().Destroy(UINameID.UI_NAME_FIGHT);

            }
            else
            {
                GameUIMgr.GetInstance().Destroy(GameUIMgr.GetInstance().lastUI);
            }

            
            TopUI topUI = GameUIMgr.GetInstance().GetUI(UINameID.UI_NAME_TOPUI) as TopUI;
            if (topUI.m_UITrans != null)
            {
                topUI.SetBackButtonActive(true);
                
            }
            
            
        }
        // Must run after all the child transforms above are found, because it reads
        // m_LevelDetailTrans, m_LevelTaskTrans, m_ShowBoxTrans and m_Effect.
        SetLevelPoint();

        TopUI uitop = (TopUI)GameUIMgr.GetInstance().GetUI(UINameID.UI_NAME_TOPUI);

        // Back from this screen loads the main UI and turns TopUI's bottom items back on.
        uitop.SetBackEvent(() =>
                               {
                                   GameUIMgr.GetInstance().LoadUI(UINameID.UI_NAME_MAINUI, false, false);
                                   uitop.SetBotItemActove(true);
                               });
        
    }
    /// <summary>
    /// Builds the map in one pass over the level table. For each level it clones a node if needed,
    /// picks the boss or plain sprite, styles the node as cleared, current or locked, attaches
    /// click handlers and sets up the chest on every third level. It then places the current-level
    /// marker and scrolls the list to the player's progress.
    /// </summary>
    public void SetLevelPoint()
    {
        int allLevelCount = FileMgr.GetInstance().GetLevelCsvCount(); ;
        int onePageMaxLevel = 5;
        // One past the level count; nothing reads this value.
        int currentLevel = allLevelCount + 1;
        // Ceiling division of the level count by five, e.g. 23 levels give 4 pages; nothing reads
        // the result.
        int allPageCount = allLevelCount % onePageMaxLevel == 0 ? allLevelCount / onePageMaxLevel : allLevelCount / onePageMaxLevel + 1;

        m_Effect.gameObject.SetActive(false);

        // Each button gets OnButtonPlay on onClick, and its action on onPlay.
        m_levelRewardButton = m_LevelDetailTrans.FindChild("Descripe/GetButton");
        UIEventListener.Get(m_levelRewardButton.gameObject).onClick += OnButtonPlay;
        UIEventListener.Get(m_levelRewardButton.gameObject).onPlay += OnGetLevelReward;

        m_levelRewardTick = m_LevelDetailTrans.FindChild("Tick");


        m_TaskButton = m_LevelTaskTrans.FindChild("GetButton");
        UIEventListener.Get(m_TaskButton.gameObject).onClick += OnButtonPlay;
        UIEventListener.Get(m_TaskButton.gameObject).onPlay += OnGetLevelTask;

        m_TaskTick = m_LevelTaskTrans.FindChild("Tick");
        m_TaskFinish = m_LevelTaskTrans.FindChild("Finish");

        UIEventListener.Get(m_ShowBoxTrans.FindChild("GetBtn").gameObject).onClick += OnButtonPlay;
        UIEventListener.Get(m_ShowBoxTrans.FindChild("GetBtn").gameObject).onPlay += OnGetBoxReward;

        UIEventListener.Get(m_ShowBoxTrans.FindChild("CloseBtn").gameObject).onClick += OnButtonPlay;
        UIEventListener.Get(m_ShowBoxTrans.FindChild("CloseBtn").gameObject).onPlay += OnCloseBoxPoint;

        UIEventListener.Get(m_ShowBoxTrans.FindChild("close").gameObject).onClick += OnButtonPlay;
        UIEventListener.Get(m_ShowBoxTrans.FindChild("close").gameObject).onPlay += OnCloseBoxPoint;

        Transform currentPoint = null;

        // The prefab holds nodes Level1 to Level15; each later level is a copy of one of them, so
        // this loop must add nodes in ascending order.
        for (int i = 0; i < allLevelCount; i++)
        {
            LevelDto level = FileMgr.GetInstance().GetLevelDtoData(i + 1);

            // Each block of 15 levels is shifted right by 1332 units (444 × 3). Level 17: i = 16,
            // num = 2, referUiNum = 1, so it copies Level2 and moves it +1332. Level 30: num = 0,
            // so it copies Level15 with a shift of (2 - 1) × 1332 = 1332. Level 31: num = 1,
            // referUiNum = 2, shift 2664.
            if (i >= 15)
            {
                int num = (i + 1) % 15;
                int referUiNum = (i + 1) / 15;
                GameObject go = GameObject.Instantiate(m_LevelListTrans.FindChild("Level" + (num == 0 ? 15 : num).ToString()).gameObject) as GameObject;
                go.transform.parent = m_LevelListTrans;
                Vector3 vec = new Vector3(num == 0 ? (referUiNum - 1) * 444 * 3 : referUiNum * 444 * 3, 0f, 0f);
                go.transform.localPosition = m_LevelListTrans.FindChild("Level" + (num == 0 ? 15 : num).ToString()).localPosition + vec;
                go.name = "Level" + (i + 1).ToString();
                go.transform.FindChild("point/simple/Label").GetComponent<UILabel>().text = (i + 1).ToString();
            }


            // Exactly one of the two sprites shows when isBoss is 0 or 1; any other value hides
            // both.
            m_LevelListTrans.FindChild("Level" + (i + 1).ToString() + "/point/simple").gameObject.SetActive(level.isBoss == 0);
            m_LevelListTrans.FindChild("Level" + (i + 1).ToString() + "/point/boss").gameObject.SetActive(level.isBoss == 1);
            m_LevelListTrans.FindChild("Level" + (i + 1).ToString() + "/point/Path").gameObject.SetActive(true);
            m_LevelListTrans.FindChild("Level" + (i + 1).ToString() + "/point/sign").gameObject.SetActive(false);

            // Unlocked means cleared or the very next level. With 4 entries in levelList, levels 1
            // to 5 are unlocked; levels 1 to 4 take the cleared branch below and level 5 the
            // current branch.
            if (i < GameDataCenter.GetInstance().gUserData.levelList.Count + 1)
            {

                m_LevelListTrans.FindChild("Level" + (i + 1).ToString() + "/point/boss").GetComponent<UISprite>().color = new Color(125f, 125f, 125f);
                m_LevelListTrans.FindChild("Level" + (i + 1).ToString() + "/point/simple").GetComponent<UISprite>().color = new Color(125f, 125f, 125f);
                m_LevelListTrans.FindChild("Level" + (i + 1).ToString() + "/point/simple/Label").GetComponent<UILabel>().color = new Color(125f, 125f, 125f);

                // Cleared level. The sign shows while the first-clear reward is unclaimed; if the
                // level has a crown, the sign also shows while the task reward is unclaimed.
                if (i < GameDataCenter.GetInstance().gUserData.levelList.Count)
                {
                    m_LevelListTrans.FindChild("Level" + (i + 1).ToString() + "/point/sign").gameObject.SetActive(!GameDataCenter.GetInstance().gUserData.levelList[i].isGetFirstReward);
                    foreach (var item in m_LevelListTrans.FindChild("Level" + (i + 1).ToString() + "/point/Path").GetComponentsInChildren<UISprite>(true))
                    {
                        item.spriteName = "ui_guanqiadian02";
                    }
                    SetStar(GameDataCenter.GetInstance().gUserData.levelList[i].star, m_LevelListTrans.FindChild("Level" + (i + 1).ToString()));

                    if (GameDataCenter.GetInstance().gUserData.levelList[i].Crown)
                    {
                        m_LevelListTrans.FindChild("Level" + (i + 1).ToString() + "/point/simple").gameObject.GetComponent<UISprite>().spriteName = "ui_guanqiadian05";

                        if (!m_LevelListTrans.FindChild("Level" + (i + 1).ToString() + "/point/sign").gameObject.activeSelf)
                        {
                            m_LevelListTrans.FindChild("Level" + (i + 1).ToString() + "/point/sign").gameObject.SetActive(!GameDataCenter.GetInstance().gUserData.levelList[i].isGetTaskReward);
                        }
                    }
                    else
                    {
                        m_LevelListTrans.FindChild("Level" + (i + 1).ToString() + "/point/simple").gameObject.GetComponent<UISprite>().spriteName = "ui_guanqia";
                    }
                }
                else
                {
                    foreach (var item in m_LevelListTrans.FindChild("Level" + (i + 1).ToString() + "/point/Path").GetComponentsInChildren<UISprite>(true))
                    {
                        item.spriteName = "ui_guanqiadian021";
                    }
                    m_LevelListTrans.FindChild("Level" + (i + 1).ToString() + "/point/simple").gameObject.GetComponent<UISprite>().spriteName = "ui_guanqia";
                    SetStar(0, m_LevelListTrans.FindChild("Level" + (i + 1).ToString()));
                    currentPoint = m_LevelListTrans.FindChild("Level" + (i + 1).ToString());
                }
                // Only unlocked nodes get click handlers, so locked nodes cannot open the level
                // panel.
                UIEventListener.Get(m_LevelListTrans.FindChild("Level" + (i + 1).ToString()).gameObject).onClick += OnButtonPlay2;
                UIEventListener.Get(m_LevelListTrans.FindChild("Level" + (i + 1).ToString()).gameObject).onPlay += ShowLevelPointClick;

            }
            else
            {
                foreach (var item in m_LevelListTrans.FindChild("Level" + (i + 1).ToString() + "/point/Path").GetComponentsInChildren<UISprite>(true))
                {
                    item.spriteName = "ui_guanqiadian021";
                }
                m_LevelListTrans.FindChild("Level" + (i + 1).ToString() + "/point/boss").GetComponent<UISprite>().color = new Color(0, 0, 0);
                m_LevelListTrans.FindChild("Level" + (i + 1).ToString() + "/point/simple").GetComponent<UISprite>().color = new Color(0, 0, 0);
                m_LevelListTrans.FindChild("Level" + (i + 1).ToString() + "/point/simple/Label").GetComponent<UILabel>().color = new Color(0, 0, 0);
                SetStar(0, m_LevelListTrans.FindChild("Level" + (i + 1).ToString()));
                m_LevelListTrans.FindChild("Level" + (i + 1).ToString() + "/point/Crown").gameObject.SetActive(false);

            }
            // The final level has nothing after it, so its connecting path is hidden.
            if (i == allLevelCount - 1)
            {

                m_LevelListTrans.FindChild("Level" + (i + 1).ToString() + "/point/Path").gameObject.SetActive(false);

            }

            // i % 3 == 2 picks levels 3, 6, 9 and so on. Their chests are wired and gathered
            // whether or not the level is unlocked.
            if (i % 3 == 2)
            {
                UIEventListener.Get(m_LevelListTrans.FindChild("Level" + (i + 1).ToString() + "/Box").gameObject).onClick += OnButtonPlay2;
                UIEventListener.Get(m_LevelListTrans.FindChild("Level" + (i + 1).ToString() + "/Box").gameObject).onPlay += ShowBoxClick;
                m_ListBoxTRans.Add(m_LevelListTrans.FindChild("Level" + (i + 1).ToString() + "/Box"));
                // Sums the stars of the chest's level and the two before it. If all three levels
                // are cleared with 3 stars each (num == 9), the chest is either opened (bx2, if
                // claimed) or animated (if unclaimed). For example, stars 3, 3, 2 give 8, so it
                // shows the closed bx sprite.
                if (i < GameDataCenter.GetInstance().gUserData.levelList.Count)
                {
                    int num = 0;
                    int curLevel = i + 1;
                    for (int j = curLevel - 3; j < curLevel; j++)
                    {
                        if (j < GameDataCenter.GetInstance().gUserData.levelList.Count)
                        {
                            num += GameDataCenter.GetInstance().gUserData.levelList[j].star;
                        }
                    }
                    if (num == 9)
                    {
                        if (GameDataCenter.GetInstance().gUserData.levelList[i].isGetBoxReward)
                        {
                            m_LevelListTrans.FindChild("Level" + (i + 1).ToString() + "/Box/Sprite").gameObject.SetActive(true);
                            m_LevelListTrans.FindChild("Level" + (i + 1).ToString() + "/Box/Sprite").GetComponent<UISprite>().spriteName = "bx2";
                            m_LevelListTrans.FindChild("Level" + (i + 1).ToString() + "/Box/Sprite").GetComponent<UISprite>().MakePixelPerfect();
                            m_LevelListTrans.FindChild("Level" + (i + 1).ToString() + "/Box/anim").gameObject.SetActive(false);
                        }
                        else
                        {
                            m_LevelListTrans.FindChild("Level" + (i + 1).ToString() + "/Box/Sprite").gameObject.SetActive(false);
                            m_LevelListTrans.FindChild("Level" + (i + 1).ToString() + "/Box/anim").gameObject.SetActive(true);

                        }
                    }
                    else
                    {
                        m_LevelListTrans.FindChild("Level" + (i + 1).ToString() + "/Box/Sprite").gameObject.SetActive(true);
                        m_LevelListTrans.FindChild("Level" + (i + 1).ToString() + "/Box/Sprite").GetComponent<UISprite>().spriteName = "bx";
                        m_LevelListTrans.FindChild("Level" + (i + 1).ToString() + "/Box/Sprite").GetComponent<UISprite>().MakePixelPerfect();
                        m_LevelListTrans.FindChild("Level" + (i + 1).ToString() + "/Box/anim").gameObject.SetActive(false);
                    }

                }
                else
                {
                    m_LevelListTrans.FindChild("Level" + (i + 1).ToString() + "/Box/Sprite").gameObject.SetActive(true);
                    m_LevelListTrans.FindChild("Level" + (i + 1).ToString() + "/Box/Sprite").GetComponent<UISprite>().spriteName = "bx";
                    m_LevelListTrans.FindChild("Level" + (i + 1).ToString() + "/Box/Sprite").GetComponent<UISprite>().MakePixelPerfect();
                    m_LevelListTrans.FindChild("Level" + (i + 1).ToString() + "/Box/anim").gameObject.SetActive(false);
                }

            }

        }
        // The marker goes above the next playable level, 30 units up, unless every level in the
        // table is cleared.
        if (currentPoint != null && GameDataCenter.GetInstance().gUserData.levelList.Count != allLevelCount)
        {
            m_Effect.parent = currentPoint;
            m_Effect.localPosition = new Vector3(0, 30, 0);
            m_Effect.gameObject.SetActive(true);

        }

        UIEventListener.Get(m_ShowPointTrans.FindChild("back").gameObject).onClick += OnButtonPlay;
        UIEventListener.Get(m_ShowPointTrans.FindChild("back").gameObject).onPlay += CloseShowPoint;
        UIEventListener.Get(m_ShowPointTrans.FindChild("Fight").gameObject).onClick += OnButtonPlay;
        UIEventListener.Get(m_ShowPointTrans.FindChild("Fight").gameObject).onPlay += FightClick;

        // Resets the drag state, so the map can be dragged as soon as it is built.
        canMove = true;
        mIsControling = false;
        // Centres the view on the cleared count, with 6 as the lowest value, and prefers the node
        // one further on. For example, 3 cleared gives toPos 6 and uses Level7; 10 cleared uses
        // Level11, or Level10 if Level11 does not exist.
        int toPos = GameDataCenter.GetInstance().gUserData.levelList.Count;
        toPos = toPos < onePageMaxLevel + 1 ? onePageMaxLevel + 1 : toPos;
        if (m_LevelListTrans.FindChild("Level" + (toPos + 1).ToString()) != null)
        {
            m_ToPos = m_LevelListTrans.FindChild("Level" + (toPos + 1).ToString());
        }
        else
        {
            m_ToPos = m_LevelListTrans.FindChild("Level" + toPos.ToString());
        }
        // Moving the list by minus the node's local x puts that node at the parent's origin.
        m_LevelListTrans.localPosition = new Vector3(-1f * m_ToPos.localPosition.x, 0f, 0f);
        m_EndPos = m_LevelListTrans.FindChild("Level" + allLevelCount.ToString());

    }
    
    /// <summary>
    /// Click feedback for map nodes and chests: it tells the guide UI which object was pressed,
    /// plays the node's click animation and, if sound is enabled in the settings, plays its
    /// UIPlaySound.
    /// </summary>
    public void OnButtonPlay2(GameObject go)
    {
        (GameUIMgr.GetInstance().GetUI(UINameID.UI_NAME_GUIDE) as Guide).SetUIShow(go);
        Animator anim = go.GetComponent<Animator>();
        anim.Play("LevelButtonClickAnim");
        if (GameDataCenter.GetInstance().gUserData.settingSound)
        {
            UIPlaySound uiPlaySound = go.GetComponent<UIPlaySound>();
            uiPlaySound.Play();
        }
    }

    /// <summary>
    /// num is the 1-based level that owns the chest. The star total covers levels num - 2 to num
    /// (indices num - 3 to num - 1) and counts only cleared ones, so num = 6 sums indices 3, 4 and
    /// 5 and shows, for example, "8/9".
    /// </summary>
    public void SetBoxShowDetail(int num)
    {
        canMove = false;
        boxIndex = num;
        int curLevelStarNum = 0;
        LevelDto levelDto = FileMgr.GetInstance().GetLevelDtoData(num);
        for (int i = num - 3; i < num; i++)
        {
            if (i < GameDataCenter.GetInstance().gUserData.levelList.Count)
            {
                curLevelStarNum += GameDataCenter.GetInstance().gUserData.levelList[i].star;
            }
        }
        m_ShowBoxTrans.FindChild("starNum").GetComponent<UILabel>().text = curLevelStarNum.ToString() + "/9";
        // The claim button shows only when the chest's own level is cleared and all 9 stars are
        // earned. A claimed chest turns grey, and its collider is off.
        if (num - 1 < GameDataCenter.GetInstance().gUserData.levelList.Count)
        {
            m_ShowBoxTrans.FindChild("tick").gameObject.SetActive(curLevelStarNum == 9 ? GameDataCenter.GetInstance().gUserData.levelList[num - 1].isGetBoxReward : false);
            m_ShowBoxTrans.FindChild("GetBtn").gameObject.SetActive(curLevelStarNum == 9);
            m_ShowBoxTrans.FindChild("GetBtn").GetComponent<BoxCollider2D>().enabled = curLevelStarNum == 9 && !GameDataCenter.GetInstance().gUserData.levelList[num - 1].isGetBoxReward;
            m_ShowBoxTrans.FindChild("GetBtn").GetComponent<UISprite>().spriteName = GameDataCenter.GetInstance().gUserData.levelList[num - 1].isGetBoxReward ? "ui_guanqiajiemian_lqhuise" : "ui_guanqiajiemian_lq";
            m_ShowBoxTrans.FindChild("GetBtn/Sprite").GetComponent<UISprite>().spriteName = GameDataCenter.GetInstance().gUserData.levelList[num - 1].isGetBoxReward ? "ui_guanqiajiemian_button2" : "ui_guanqiajiemian_button1";
            m_ShowBoxTrans.FindChild("CloseBtn").gameObject.SetActive(curLevelStarNum < 9);
        }
        else
        {
            m_ShowBoxTrans.FindChild("tick").gameObject.SetActive(false);
            m_ShowBoxTrans.FindChild("GetBtn").gameObject.SetActive(false);
            m_ShowBoxTrans.FindChild("GetBtn").GetComponent<BoxCollider2D>().enabled = false;
            m_ShowBoxTrans.FindChild("CloseBtn").gameObject.SetActive(true);
        }



        // Each of up to three slots gets an icon on the first open and reuses it after. Slots
        // with no reward are hidden.
        for (int i = 0; i < 3; i++)
        {
            if (i < levelDto.boxRewards.Count)
            {
                if (m_BoxIcons[i] == null)
                {
                    m_BoxIcons[i] = GameObject.Instantiate(m_objList["IconPrefab"]) as GameObject;
                }
                GameObject go = m_BoxIcons[i];
                go.transform.parent = m_ShowBoxTrans.FindChild("RewardList/" + (i + 1).ToString());
                go.transform.localScale = Vector3.one;
                go.transform.localPosition = Vector3.one;
                // Icon sprites are named "s" followed by the reward id, and the slot's label shows
                // "x" and the count.
                go.transform.FindChild("Sprite").GetComponent<UISprite>().spriteName = "s" + levelDto.boxRewards[i].id;
                go.transform.parent.FindChild("Label").GetComponent<UILabel>().text = "x" + levelDto.boxRewards[i].count;
                m_ShowBoxTrans.FindChild("RewardList/" + (i + 1).ToString()).gameObject.SetActive(true);

            }
            else
            {
                m_ShowBoxTrans.FindChild("RewardList/" + (i + 1).ToString()).gameObject.SetActive(false);
            }

        }
        m_ShowBoxTrans.FindChild("RewardList").gameObject.SetActive(true);
        m_ShowBoxTrans.gameObject.SetActive(true);
    }
    /// <summary>
    /// num is the 1-based level. A level not yet cleared falls back to 0 stars and no crown. The
    /// panel shows stars 1 up to the count, so star = 2 shows Star/1 and Star/2 and hides Star/3.
    /// The map's SetStar, by contrast, shows one star object.
    /// </summary>
    public void SetPointDetail(int num)
    {
        canMove = false;
        clickLevel = num;
        int star = num - 1 < GameDataCenter.GetInstance().gUserData.levelList.Count ? GameDataCenter.GetInstance().gUserData.levelList[num - 1].star : 0;
        bool crown = num - 1 < GameDataCenter.GetInstance().gUserData.levelList.Count ? GameDataCenter.GetInstance().gUserData.levelList[num - 1].Crown : false;

        int i;
        for (i = 0; i < star; i++)
        {
            m_ShowPointTrans.FindChild("Star/" + (i + 1).ToString()).gameObject.SetActive(true);
        }
        for (; i < 3; i++)
        {
            m_ShowPointTrans.FindChild("Star/" + (i + 1).ToString()).gameObject.SetActive(false);
        }

        LevelDto levelDto = FileMgr.GetInstance().GetLevelDtoData(num);

        m_ShowPointTrans.FindChild("level").GetComponent<UILabel>().text = num.ToString();
        m_ShowPointTrans.FindChild("name").GetComponent<UILabel>().text = levelDto.name;

        // Shows the player's fight value next to the level's required fight value.
        m_LevelDetailTrans.FindChild("MyFight").GetComponent<UILabel>().text = GameDataCenter.GetInstance().gfinghtNum.ToString();
        m_LevelDetailTrans.FindChild("LevelFight").GetComponent<UILabel>().text = levelDto.fightNum.ToString();




        // As in the chest panel, each reward slot reuses its icon, and slots with no reward are
        // hidden.
        for (i = 0; i < 3; i++)
        {
            if (i < levelDto.rewards.Count)
            {
                if (m_RewardIcons[i] == null)
                {
                    m_RewardIcons[i] = GameObject.Instantiate(m_objList["IconPrefab"]) as GameObject;
                }
                GameObject go = m_RewardIcons[i];
                go.transform.parent = m_LevelDetailTrans.FindChild("Descripe/" + (i + 1).ToString());
                go.transform.localScale = Vector3.one * 0.5f;
                go.transform.localPosition = Vector3.one;
                go.transform.FindChild("Sprite").GetComponent<UISprite>().spriteName = "s" + levelDto.rewards[i].id;
                go.transform.parent.FindChild("Label").GetComponent<UILabel>().text = "x" + levelDto.rewards[i].count;
                go.transform.parent.gameObject.SetActive(true);
            }
            else
            {
                m_LevelDetailTrans.FindChild("Descripe/" + (i + 1).ToString()).gameObject.SetActive(false);
            }
        }




        // An uncleared level has nothing to claim, so every claim button, tick and finish mark is
        // hidden.
        if (num > GameDataCenter.GetInstance().gUserData.levelList.Count)
        {
            m_levelRewardButton.gameObject.SetActive(false);
            m_levelRewardTick.gameObject.SetActive(false);

            m_TaskButton.gameObject.SetActive(false);
            m_TaskFinish.gameObject.SetActive(false);
            m_TaskTick.gameObject.SetActive(false);
        }
        else
        {
            // The first-clear button shows until claimed, and the tick replaces it afterwards. The
            // task button needs a crown and an unclaimed task reward; Finish and its tick show
            // only once the task reward is claimed. A level without a crown and without a claimed
            // task reward shows none of the three.
            m_levelRewardButton.gameObject.SetActive(!GameDataCenter.GetInstance().gUserData.levelList[num - 1].isGetFirstReward);
            m_levelRewardTick.gameObject.SetActive(!m_levelRewardButton.gameObject.activeSelf);

            m_TaskButton.gameObject.SetActive(GameDataCenter.GetInstance().gUserData.levelList[num - 1].Crown && !GameDataCenter.GetInstance().gUserData.levelList[num - 1].isGetTaskReward);
            m_TaskFinish.gameObject.SetActive(!m_TaskButton.gameObject.activeSelf && GameDataCenter.GetInstance().gUserData.levelList[num - 1].isGetTaskReward);
            m_TaskTick.gameObject.SetActive(m_TaskFinish.gameObject.activeSelf);

        }
        // Each drop slot keeps the icon it already has as a child, or gets a new one at 0.6 scale.
        // Slots past dropIcon.Count are not touched.
        for (i = 0; i < 3; i++)
        {

            if (levelDto.dropIcon.Count > i)
            {
                GameObject go;
                ItemDto item = FileMgr.GetInstance().GetItemData(levelDto.dropIcon[i]);
                if (m_LevelDetailTrans.FindChild("Drop/" + (i + 1).ToString()).childCount == 0)
                {
                    go = GameObject.Instantiate(m_objList["IconPrefab"]) as GameObject;
                    go.transform.parent = m_LevelDetailTrans.FindChild("Drop/" + (i + 1).ToString());
                    go.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
                    go.transform.localPosition = Vector3.zero;
                }
                else
                {
                    go = m_LevelDetailTrans.FindChild("Drop/" + (i + 1).ToString()).GetChild(0).gameObject;
                }
                // Depths 10 and 11 draw the item sprite above its board.
                go.transform.FindChild("board").GetComponent<UISprite>().spriteName = "ui_tydik02";
                go.transform.FindChild("board").GetComponent<UISprite>().depth = 10;
                go.transform.FindChild("Sprite").GetComponent<UISprite>().spriteName = "s" + item.id;
                go.transform.FindChild("Sprite").GetComponent<UISprite>().depth = 11;
            }
        }

        // The task icon is found through a chain of lookups: level task id → task → drop item →
        // resource → icon name.
        TaskDto task = FileMgr.GetInstance().GetTaskDtoData(levelDto.taskid);
        ItemDto taskItem = FileMgr.GetInstance().GetItemData(task.dropIcon);
        ResourceDto resource = FileMgr.GetInstance().GetResourceData(taskItem.resId);

        m_LevelTaskTrans.FindChild("Name").GetComponent<UILabel>().text = task.name;
        m_LevelTaskTrans.FindChild("Describe").GetComponent<UILabel>().text = task.descripe;

        m_IconTrans.gameObject.SetActive(true);
        UISprite sprite = m_IconTrans.FindChild("Sprite").GetComponent<UISprite>();
        sprite.spriteName = resource.icon;
        sprite.depth = 11;
        // Restyles the shared task icon's count label: green, size 35, no effect, moved to the
        // lower right of the icon.
        m_IconTrans.FindChild("Label").GetComponent<UILabel>().text = "x" + task.dropCount;
        m_IconTrans.FindChild("Label").GetComponent<UILabel>().depth = 12;
        m_IconTrans.FindChild("Label").GetComponent<UILabel>().color = Color.green;
        m_IconTrans.FindChild("Label").GetComponent<UILabel>().fontSize = 35;
        m_IconTrans.FindChild("Label").GetComponent<UILabel>().effectStyle = UILabel.Effect.None;
        m_IconTrans.FindChild("Label").localPosition = new Vector3(26f, -33f, 0f);

        m_IconTrans.FindChild("board").GetComponent<UISprite>().depth = 10;

        m_ShowPointTrans.gameObject.SetActive(true);
    }

    /// <summary>
    /// Hides all three star objects, then shows only the one named by num. num = 2 shows only
    /// Star/2, and 0 or any value above 3 leaves all hidden.
    /// </summary>
    void SetStar(int num, Transform t)
    {
        t.FindChild("point/Star/1").gameObject.SetActive(false);
        t.FindChild("point/Star/2").gameObject.SetActive(false);
        t.FindChild("point/Star/3").gameObject.SetActive(false);
        if (num > 0 && num < 4)
        {
            t.FindChild("point/Star/" + num).gameObject.SetActive(true);

        }
    }

    /// <summary>
    /// The chest is a child of its level node, so the parent's name is used: Remove(0, 5) strips
    /// "Level", turning "Level12" into 12. Ends any drag, hides all chests and the marker, and
    /// clears the listener's isLock.
    /// </summary>
    void ShowBoxClick(GameObject go)
    {
        mIsControling = false;
        int num = int.Parse(go.transform.parent.name.Remove(0, 5));
        SetBoxShowDetail(num);
        foreach (var item in m_ListBoxTRans)
        {
            item.gameObject.SetActive(false);
        }
        UIEventListener listener = go.GetComponent<UIEventListener>();
        listener.isLock = false;
        m_Effect.gameObject.SetActive(false);
    }

    /// <summary>
    /// Same as ShowBoxClick, but reads the level number from the node's own name, for example
    /// "Level7" gives 7.
    /// </summary>
    void ShowLevelPointClick(GameObject go)
    {
        mIsControling = false;
        int num = int.Parse(go.name.Remove(0, 5));
        SetPointDetail(num);
        foreach (var item in m_ListBoxTRans)
        {
            item.gameObject.SetActive(false);
        }
        UIEventListener listener = go.GetComponent<UIEventListener>();
        listener.isLock = false;
        m_Effect.gameObject.SetActive(false);
    }

    /// <summary>
    /// Undoes ShowLevelPointClick: hides the panel, allows dragging again and shows the chests. The
    /// marker returns only while the cleared count differs from the table size.
    /// </summary>
    void CloseShowPoint(GameObject go)
    {
        m_ShowPointTrans.gameObject.SetActive(false);

        canMove = true;

        foreach (var item in m_ListBoxTRans)
        {
            item.gameObject.SetActive(true);
        }

        UIEventListener listener = go.GetComponent<UIEventListener>();
        listener.isLock = false;
        m_Effect.gameObject.SetActive(GameDataCenter.GetInstance().gUserData.levelList.Count != FileMgr.GetInstance().GetLevelCsvCount());
    }

    /// <summary>
    /// When the player has no energy item or a count below 1, the level loads only if CutEnergy(1,
    /// null) returns true; otherwise the button's isLock is cleared. With energy in hand the level
    /// loads at once, and a level past the cleared count also sends a Umeng event with the level id
    /// and the player's level.
    /// </summary>
    void FightClick(GameObject go)
    {
        if (GameDataCenter.GetInstance().gUserData.GetItemByItemId((int)ITEM_ID.ITEM_Energ) == null || GameDataCenter.GetInstance().gUserData.GetItemByItemId((int)ITEM_ID.ITEM_Energ).count < 1)
        {
            if (GlobolFun.GetInstance().CutEnergy(1, null))
            {
                LevelMgr.GetInstance().LoadScene(clickLevel);
            }
            else
            {
                go.GetComponent<UIEventListener>().isLock = false;
            }
        }
        else
        {
            
            LevelMgr.GetInstance().LoadScene(clickLevel);
            if (clickLevel > GameDataCenter.GetInstance().gUserData.levelList.Count)
            {
                Dictionary<string, string> tPara = new Dictionary<string, string>();
                tPara.Add("levelId", clickLevel.ToString());
                tPara.Add("playerLevel", Model.GameDataCenter.GetInstance().gUserData.GetcurPlayerData().level.ToString());
                SDKMgr.ME.UmengEvent(UmengEventType.event_LevelDailyOpen, tPara);
            }
        }
    }

    /// <summary>
    /// Undoes ShowBoxClick: drag on, chests shown, chest panel hidden, isLock cleared, and the
    /// marker shown while some level is uncleared.
    /// </summary>
    void OnCloseBoxPoint(GameObject go)
    {

        canMove = true;
        foreach (var item in m_ListBoxTRans)
        {
            item.gameObject.SetActive(true);
        }
        m_ShowBoxTrans.gameObject.SetActive(false);
        go.GetComponent<UIEventListener>().isLock = false;
        m_Effect.gameObject.SetActive(GameDataCenter.GetInstance().gUserData.levelList.Count != FileMgr.GetInstance().GetLevelCsvCount());
    }
    /// <summary>
    /// Grants every chest reward of boxIndex. The ids 5200010, 5100010 and 5600050 go to AddDiamon,
    /// AddGold and AddEnergy respectively, and TopUI's matching counter is refreshed when TopUI has
    /// UI; any other id is added to the inventory. All rewards are then shown together through
    /// Gift.ShowBuyGift.
    /// </summary>
    void OnGetBoxReward(GameObject go)
    {
        Gift ui = GameUIMgr.GetInstance().GetUI(UINameID.UI_NAME_GIFT) as Gift;
        List<GameItemData> lists = new List<GameItemData>();
        for (int i = 0; i < 3; i++)
        {
            if (i < FileMgr.GetInstance().GetLevelDtoData(boxIndex).boxRewards.Count)
            {
                LevelReward reward = FileMgr.GetInstance().GetLevelDtoData(boxIndex).boxRewards[i];
                GameItemData item = new GameItemData();
                item.itemId = reward.id;
                item.count = reward.count;
                TopUI tTopUi = GameUIMgr.GetInstance().GetUI(UINameID.UI_NAME_TOPUI) as TopUI;
                if (reward.id == 5200010)
                {
                    GlobolFun.GetInstance().AddDiamon(reward.count);
                    if (tTopUi.m_UITrans != null)
                    {
                        tTopUi.SetDiamon();
                    }

                }
                else if (reward.id == 5100010)
                {
                    GlobolFun.GetInstance().AddGold(reward.count);
                    if (tTopUi.m_UITrans != null)
                    {
                        tTopUi.SetGold();
                    }

                }
                else if (reward.id == 5600050)
                {
                    GlobolFun.GetInstance().AddEnergy(reward.count, false);
                    if (tTopUi.m_UITrans != null)
                    {
                        tTopUi.SetEnergy();
                    }

                }
                else
                {
                    GameDataCenter.GetInstance().gUserData.AddItemData(item);
                }
                lists.Add(item);
            }
        }
        ui.ShowBuyGift(lists);

        // Puts the panel into the claimed state that SetBoxShowDetail would show on reopening:
        // greyed button with its collider off, tick on, CloseBtn hidden.
        m_ShowBoxTrans.FindChild("tick").gameObject.SetActive(true);
        m_ShowBoxTrans.FindChild("GetBtn").gameObject.SetActive(true);
        m_ShowBoxTrans.FindChild("GetBtn").GetComponent<BoxCollider2D>().enabled = false;
        m_ShowBoxTrans.FindChild("GetBtn").GetComponent<UISprite>().spriteName = "ui_guanqiajiemian_lqhuise";
        m_ShowBoxTrans.FindChild("GetBtn/Sprite").GetComponent<UISprite>().spriteName = "ui_guanqiajiemian_button2";
        m_ShowBoxTrans.FindChild("CloseBtn").gameObject.SetActive(false);

        // The flag is set before SaveDataFile so the save includes it. The map chest then switches
        // to the opened sprite, matching what SetLevelPoint draws for a claimed chest.
        GameDataCenter.GetInstance().gUserData.levelList[boxIndex - 1].isGetBoxReward = true;
        FileMgr.GetInstance().SaveDataFile();

        m_LevelListTrans.FindChild("Level" + boxIndex + "/Box/Sprite").gameObject.SetActive(true);
        m_LevelListTrans.FindChild("Level" + boxIndex + "/Box/Sprite").GetComponent<UISprite>().spriteName = "bx2";
        m_LevelListTrans.FindChild("Level" + boxIndex + "/Box/Sprite").GetComponent<UISprite>().MakePixelPerfect();
        m_LevelListTrans.FindChild("Level" + boxIndex + "/Box/anim").gameObject.SetActive(false);


        go.GetComponent<UIEventListener>().isLock = false;

    }

    /// <summary>
    /// Grants clickLevel's first-clear rewards with the same id routing as OnGetBoxReward, then
    /// swaps the claim button for its tick.
    /// </summary>
    void OnGetLevelReward(GameObject go)
    {
        Gift ui = GameUIMgr.GetInstance().GetUI(UINameID.UI_NAME_GIFT) as Gift;
        List<GameItemData> lists = new List<GameItemData>();
        for (int i = 0; i < 3; i++)
        {
            if (i < FileMgr.GetInstance().GetLevelDtoData(clickLevel).rewards.Count)
            {
                LevelReward reward = FileMgr.GetInstance().GetLevelDtoData(clickLevel).rewards[i];
                GameItemData item = new GameItemData();
                item.itemId = reward.id;
                item.count = reward.count;
                TopUI tTopUi = GameUIMgr.GetInstance().GetUI(UINameID.UI_NAME_TOPUI) as TopUI;
                if (reward.id == 5200010)
                {
                    GlobolFun.GetInstance().AddDiamon(reward.count);
                    if (tTopUi.m_UITrans != null)
                    {
                        tTopUi.SetDiamon();
                    }

                }
                else if (reward.id == 5100010)
                {
                    GlobolFun.GetInstance().AddGold(reward.count);
                    if (tTopUi.m_UITrans != null)
                    {
                        tTopUi.SetGold();
                    }

                }
                else if (reward.id == 5600050)
                {
                    GlobolFun.GetInstance().AddEnergy(reward.count, false);
                    if (tTopUi.m_UITrans != null)
                    {
                        tTopUi.SetEnergy();
                    }

                }
                else
                {
                    GameDataCenter.GetInstance().gUserData.AddItemData(item);
                }
                lists.Add(item);
            }
        }
        ui.ShowBuyGift(lists);
        m_levelRewardButton.gameObject.SetActive(false);
        m_levelRewardTick.gameObject.SetActive(true);

        GameDataCenter.GetInstance().gUserData.levelList[clickLevel - 1].isGetFirstReward = true;
        // The map sign clears only when nothing else is left to claim here: the task reward is
        // claimed, or the level has no crown. This is the same rule SetLevelPoint uses to show the
        // sign.
        if (GameDataCenter.GetInstance().gUserData.levelList[clickLevel - 1].isGetTaskReward || !GameDataCenter.GetInstance().gUserData.levelList[clickLevel - 1].Crown)
        {
            m_LevelListTrans.FindChild("Level" + clickLevel + "/point/sign").gameObject.SetActive(false);
        }
        FileMgr.GetInstance().SaveDataFile();
        go.GetComponent<UIEventListener>().isLock = false;
    }

    /// <summary>
    /// Grants the single task drop of clickLevel, with the same id routing as the other claim
    /// handlers. When the task lookup returns null, an empty list is shown, but the task is still
    /// marked claimed and saved.
    /// </summary>
    void OnGetLevelTask(GameObject go)
    {
        Gift ui = GameUIMgr.GetInstance().GetUI(UINameID.UI_NAME_GIFT) as Gift;
        List<GameItemData> lists = new List<GameItemData>();
        TaskDto task = FileMgr.GetInstance().GetTaskDtoData(FileMgr.GetInstance().GetLevelDtoData(clickLevel).taskid);

        if (task != null)
        {

            GameItemData item = new GameItemData();
            item.itemId = task.dropIcon;
            item.count = task.dropCount;
            TopUI tTopUi = GameUIMgr.GetInstance().GetUI(UINameID.UI_NAME_TOPUI) as TopUI;
            if (item.itemId == 5200010)
            {
                GlobolFun.GetInstance().AddDiamon(item.count);
                if (tTopUi.m_UITrans != null)
                {
                    tTopUi.SetDiamon();
                }

            }
            else if (item.itemId == 5100010)
            {
                GlobolFun.GetInstance().AddGold(item.count);
                if (tTopUi.m_UITrans != null)
                {
                    tTopUi.SetGold();
                }

            }
            else if (item.itemId == 5600050)
            {
                GlobolFun.GetInstance().AddEnergy(item.count, false);
                if (tTopUi.m_UITrans != null)
                {
                    tTopUi.SetEnergy();
                }

            }
            else
            {
                GameDataCenter.GetInstance().gUserData.AddItemData(item);
            }
            lists.Add(item);
        }
        ui.ShowBuyGift(lists);

        m_TaskButton.gameObject.SetActive(false);
        m_TaskFinish.gameObject.SetActive(true);
        m_TaskTick.gameObject.SetActive(true);

        GameDataCenter.GetInstance().gUserData.levelList[clickLevel - 1].isGetTaskReward = true;
        // The map sign clears only when the first-clear reward is also claimed.
        if (GameDataCenter.GetInstance().gUserData.levelList[clickLevel - 1].isGetFirstReward)
        {
            m_LevelListTrans.FindChild("Level" + clickLevel + "/point/sign").gameObject.SetActive(false);

        }
        FileMgr.GetInstance().SaveDataFile();
        go.GetComponent<UIEventListener>().isLock = false;
    }

    public bool mIsControling
    {
        get { return m_IsControling; }
        set { m_IsControling = value; }
    }
    public Vector3 mOfferVec
    {
        get { return m_OfferVec; }
        set { m_OfferVec = value; }
    }
    /// <summary>
    /// Handles dragging the map. Mouse down starts a drag and stops any running tween. While
    /// dragging, the list follows the pointer horizontally. Mouse up tweens the list back if it
    /// ended outside its bounds.
    /// </summary>
    private void Update()
    {
        if (!canMove)
            return;

        if (!mIsControling)
        {
            if (Input.GetMouseButtonDown(0))
            {
                mIsControling = true;

                // The offset's y is set to the list's own y. During the drag the pointer's y is
                // zeroed before the offset is added, so the list's height never changes.
                Vector3 mouseDownV3 = Vector3.zero;
                lastPos = m_LevelListTrans.localPosition;
                mouseDownV3 = m_LevelListTrans.position - Camera.main.ScreenToWorldPoint(Input.mousePosition);
                mouseDownV3.y = m_LevelListTrans.position.y;
                mouseDownV3.z = 0;
                mOfferVec = mouseDownV3;

                TweenPosition tween = m_LevelListTrans.GetComponent<TweenPosition>();
                tween.enabled = false;

            }
        }
        else
        {
            if (Input.GetMouseButtonUp(0))
            {
                mIsControling = false;
                mOfferVec = Vector3.zero;

                TweenPosition tween = m_LevelListTrans.GetComponent<TweenPosition>();
                // Past the left bound means local x > 0. The right bound is minus the end node's x
                // in the list's local space, so x below that value is past the right end.
                isLeft = m_LevelListTrans.localPosition.x > 0;
                isRight = m_LevelListTrans.localPosition.x < (m_LevelListTrans.InverseTransformPoint(m_EndPos.position) * -1).x;

                tween.from = m_LevelListTrans.localPosition;
                if (isLeft)
                {
                    tween.to = Vector3.zero;
                }
                else if (isRight)
                {
                    tween.to = m_LevelListTrans.InverseTransformPoint(m_EndPos.position) * -1;
                }
                
                // Tween speed is 1000 units per second, with the distance capped at 1024. Released
                // at x = 300: 0.3 s back to 0. An over-drag of 1500: 1.024 s. Moves of 2 units or
                // less are not tweened.
                if (isLeft || isRight)
                {
                    tween.to.y = 0;
                    float distance = Mathf.Abs(tween.from.x - tween.to.x);
                    distance = distance > 1024f ? 1024f : distance;

                    if (distance > 2f)
                    {
                        tween.ResetToBeginning();
                        tween.duration = distance / 1000f;
                        tween.PlayForward();
                    }
                }
            }
            if (GameDataCenter.GetInstance().gUserData.guideStep != 19 && GameUIMgr.GetInstance().GetUI(UINameID.UI_NAME_GUIDE) != null)
            {
                Guide guideUi = GameUIMgr.GetInstance().GetUI(UINameID.UI_NAME_GUIDE) as Guide;
            }

        }
        // Also runs in the same frame as mouse-down, so the list snaps to pointer + offset
        // straight away.
        if (mIsControling)
        {
            Vector3 mPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            mPos.z = 0;
            mPos.y = 0;
            mPos += mOfferVec;

            // Each frame the list moves, the background texture's UV x shifts by 0.001, for
            // example 0.1 over 100 frames. The direction follows isLeft from the last release.
            // Width and height are reset to 1.
            if (m_LevelListTrans.position != mPos)
            {
                Rect rect = mUITrans.FindChild("Texture").GetComponent<UITexture>().uvRect;
                rect = new Rect(rect.x + (isLeft ? -0.001f : 0.001f), 0, 1, 1f);
                mUITrans.FindChild("Texture").GetComponent<UITexture>().uvRect = rect;
            }
            m_LevelListTrans.position = mPos;
        }
    }
}
