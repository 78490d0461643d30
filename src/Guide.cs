/*
 * Drives a step-by-step tutorial overlay. LoadObject asks BundleMgr for the "UIGuide" prefab, and
 * when that load returns, Init places a copy under GameUICommon.UI_LAYER_6000, hooks the hole and
 * the four panels around it to BoardClick, and reads the record for the step after the saved
 * gUserData.guideStep. SetGuide lays out the speaker panel, the hole ("mid"), the arrow and the
 * four panels from the current GuideDto, then increments the saved guideStep, so after Init or
 * GoNextGuide it leaves guideStep equal to step. BoardClick, SetUIShow and ModifyUI check the
 * saved step, the local step and the clicked object or the screen being opened. From these they
 * either advance (GoNextGuide, then SetGuide), hide the overlay or do nothing. Saved steps 18 and
 * 19 skip loading altogether.
 */
using UnityEngine;
using TelsaRen;
using Model;
using GameEnitity;
using Common;

/// <summary>
/// Relies on members inherited from UIBass (m_UITrans, mUITrans, m_objList, m_loadObjectCount), so
/// the load, the callback and Init must run in that order before any other method is called.
/// </summary>
public class Guide : UIBass
{
    /// <summary>
    /// 新手引到的阶段
    /// </summary>
    public int step = 0;
    /// <summary>
    /// 引导的信息提示
    /// </summary>
    public GuideDto guidDto = null;
    /// <summary>
    /// ui的大root
    /// </summary>
    private Transform rootUI;
    /// <summary>
    /// 中间的镂空
    /// </summary>
    private Transform mid;
    /// <summary>
    /// 箭头
    /// </summary>
    private Transform arrow;
    private int isClick;


    /// <summary>
    /// 加载UI界面的资源
    /// </summary>
    public override void LoadObject()
    {
        // Saved steps 18 and 19 disable this component and return before base.LoadObject runs, so
        // no overlay is ever created.
        if (AppUtility.Singleton<GameDataCenter>.GetInstance().gUserData.guideStep == 18 ||
            AppUtility.Singleton<GameDataCenter>.GetInstance().gUserData.guideStep == 19)
        {
            enabled = false;
            return;
        }
        base.LoadObject();
        // The prefab is requested only when no screen transform exists yet. The increment pairs
        // with the decrement in LoadUICallBack.
        if (m_UITrans == null)
        {
            LoadIconData data = new LoadIconData();
            data.packName = "UIGuide";
            data.name = "UIGuide";
            data.LoadIconCallBack = LoadUICallBack;
            BundleMgr.Instance.LoadUIIcon(data);
            ++m_loadObjectCount;
        }
    }

    /// <summary>
    /// 资源界面加载完成
    /// </summary>
    /// <param name="data"></param>
    private void LoadUICallBack(LoadIconData data)
    {
        --m_loadObjectCount;
        // If a name arrives twice, the first loaded object is kept, so Add never throws on a
        // duplicate key.
        if (!m_objList.ContainsKey(data.name))
        {
            m_objList.Add(data.name, data.ob);
        }
        // Init runs only after every pending request has come back; with the single request made
        // by LoadObject, the count goes from 1 to 0 here.
        if (m_loadObjectCount == 0)
        {
            Init();
        }
    }

    /// <summary>
    /// 初始化界面
    /// </summary>
    public override void Init()
    {
        GameObject obj = GameObject.Instantiate(m_objList["UIGuide"]) as GameObject;
        // The overlay starts hidden; only SetGuide and the show branches in the handlers make it
        // visible.
        obj.SetActive(false);
        obj.name = "UIGuide";
        obj.transform.parent = GameUICommon.UI_LAYER_6000;
        mUITrans = obj.transform;
        mid = m_UITrans.transform.FindChild("mid");
        arrow = m_UITrans.transform.FindChild("arrow");
        // rootUI is the overlay's grandparent, which is the parent of the layer it was placed in.
        // Paths from the guide records for other screens are looked up under it.
        rootUI = mUITrans.parent.parent;

        // The hole and all four panels share one handler, so a click inside or outside the hole
        // reaches BoardClick the same way.
        UIEventListener.Get(mid.gameObject).onClick += BoardClick;
        UIEventListener.Get(m_UITrans.transform.FindChild("up").gameObject).onClick += BoardClick;
        UIEventListener.Get(m_UITrans.transform.FindChild("down").gameObject).onClick += BoardClick;
        UIEventListener.Get(m_UITrans.transform.FindChild("left").gameObject).onClick += BoardClick;
        UIEventListener.Get(m_UITrans.transform.FindChild("right").gameObject).onClick += BoardClick;
        // Example: a saved guideStep of 5 gives step 6 and loads record 6; nothing is shown until
        // SetGuide is called.
        step = AppUtility.Singleton<GameDataCenter>.GetInstance().gUserData.guideStep;
        guidDto = AppUtility.Singleton<FileMgr>.GetInstance().GetGuideData((++step));
    }

    public void GoNextGuide()
    {
        // Saving comes first, so the guideStep increment from the previous SetGuide is written
        // before the next record is read.
        AppUtility.Singleton<FileMgr>.GetInstance().SaveDataFile();
        step = AppUtility.Singleton<GameDataCenter>.GetInstance().gUserData.guideStep;
        step++;

        // Step 19 ends the guide. No record is read, and the null guidDto makes the other methods
        // do nothing.
        if (step == 19)
        {
            guidDto = null;
            return;
        }

        guidDto = AppUtility.Singleton<FileMgr>.GetInstance().GetGuideData(step);
    }

    public void SetGuide()
    {
        if (guidDto != null)
        {
            // Saved step 18 leaves the layout alone and does not increment guideStep.
            if (AppUtility.Singleton<GameDataCenter>.GetInstance().gUserData.guideStep == 18)
            {
                return;
            }

            // isShowGirl picks the speaker panel. A value other than 1 or 2 hides both panels, yet
            // the else branch still writes the text into Girl2's label.
            m_UITrans.FindChild("Girl1").gameObject.SetActive(guidDto.isShowGirl == 1);
            m_UITrans.FindChild("Girl2").gameObject.SetActive(guidDto.isShowGirl == 2);

            if (guidDto.isShowGirl == 1)
            {
                m_UITrans.FindChild("Girl1/Describe/Label").GetComponent<UILabel>().text = guidDto.describe;
            }
            else
            {
                m_UITrans.FindChild("Girl2/Describe/Label").GetComponent<UILabel>().text = guidDto.describe;
            }

            // An arrow.z of 0 hides the arrow. arrow.w picks the vertical flip used below: 0 keeps
            // a y scale of 1, and any other value gives -1.
            arrow.gameObject.SetActive(guidDto.arrow.z != 0);

            // An isBoard of 0 means there is no hole; the else branch then shows only the up and
            // down panels, each 360 tall.
            if (guidDto.isBoard != 0)
            {
                // Transforms holds the hole's position in x, y and its width and height in z, w.
                // width1 and height1 keep the whole-number sizes for the panel math below.
                mid.GetComponent<UISprite>().width = (int)guidDto.Transforms.z;        //设置镂空宽
                int width1 = (int)guidDto.Transforms.z;
                mid.GetComponent<UISprite>().height = (int)guidDto.Transforms.w;       //设置镂空高
                int height1 = (int)guidDto.Transforms.w;

                int x, y;
                //使用全局的相对坐标
                if (guidDto.UseWidgetPos == 0)
                {
                    // With UseWidgetPos 0, the hole and arrow are placed directly in the overlay's
                    // local space, and x, y are taken from Transforms unchanged.
                    mid.localPosition = new Vector3((int)guidDto.Transforms.x, (int)guidDto.Transforms.y, 0);
                    x = (int)guidDto.Transforms.x;
                    y = (int)guidDto.Transforms.y;

                    arrow.localPosition = new Vector3(guidDto.arrow.x, guidDto.arrow.y, 0);
                    arrow.localScale = new Vector3(1, guidDto.arrow.w == 0 ? 1 : -1, 0);
                }
                else
                {
                    Transform target;
                    // Records 6 and 7 anchor to a child of the player's game object, found by
                    // path. The offsets are added to that child's world position, and x, y are
                    // then read back from the hole's resulting local position.
                    if (guidDto.id == 6 || guidDto.id == 7)
                    {
                        target = AppUtility.Singleton<EnitityMgr>.GetInstance().GetPlayer().GetData().m_GameObjectTran.FindChild(guidDto.path);

                        Vector3 targetPos = target.transform.position;
                        mid.position = new Vector3(guidDto.Transforms.x + targetPos.x, guidDto.Transforms.y + targetPos.y, 0);
                        x = (int)mid.localPosition.x;
                        y = (int)mid.localPosition.y;

                        arrow.position = new Vector3(guidDto.arrow.x + targetPos.x, guidDto.arrow.y + targetPos.y, 0);
                        arrow.localScale = new Vector3(1, guidDto.arrow.w == 0 ? 1 : -1, 0);
                    }
                    else
                    {
                        // Records 5, 8, 11 and 17 use the same offset anchoring, but against a
                        // transform found under rootUI.
                        if (guidDto.id == 5 || guidDto.id == 8 || guidDto.id == 11 || guidDto.id == 17)
                        {
                            target = rootUI.FindChild(guidDto.path);
                            Vector3 targetPos = target.transform.position;
                            mid.position = new Vector3(guidDto.Transforms.x + targetPos.x, guidDto.Transforms.y + targetPos.y, 0);
                            x = (int)mid.localPosition.x;
                            y = (int)mid.localPosition.y;

                            arrow.position = new Vector3(guidDto.arrow.x + targetPos.x, guidDto.arrow.y + targetPos.y, 0);
                            arrow.localScale = new Vector3(1, guidDto.arrow.w == 0 ? 1 : -1, 0);
                        }
                        else
                        {
                            // Every other record moves the hole and the arrow under the target
                            // itself, so offsets become local to that target. The hole's world
                            // position is then converted back into overlay space to get x, y for
                            // the panels.
                            target = rootUI.FindChild(guidDto.path);

                            mid.parent = target;
                            arrow.parent = target;

                            mid.localPosition = new Vector3(guidDto.Transforms.x, guidDto.Transforms.y, 0);
                            //因为位置移动使用的是parent的localPosition 需要转换
                            Vector3 localPosition = m_UITrans.transform.InverseTransformPoint(mid.position);

                            {
                                // Step 3 takes 50 off x. This changes only the widths of the left
                                // and right panels, not where the hole itself sits.
                                if (step == 3)
                                {
                                    x = (int)localPosition.x - 50;
                                }
                                else
                                {
                                    x = (int)localPosition.x;
                                }
                                y = (int)localPosition.y;

                            }
                            arrow.localPosition = new Vector3(guidDto.arrow.x, guidDto.arrow.y, 0);
                            arrow.localScale = new Vector3(1, guidDto.arrow.w == 0 ? 1 : -1, 0);
                        }
                    }
                }
                mid.gameObject.SetActive(true);
                // At steps 2 to 4 the hole's collider is turned off, so the hole itself reports no
                // click. At other steps it takes clicks only when isBoard is 1.
                if (step == 2 || step == 3 || step == 4)
                {
                    mid.GetComponent<BoxCollider2D>().enabled = false;
                }
                else
                {
                    mid.GetComponent<BoxCollider2D>().enabled = guidDto.isBoard == 1;
                }
                // Each panel edge sits 20 inside the hole's edge. Example: a 200x100 hole at
                // x=100, y=50 gives width2 80 and height2 30. So up is 360-50-30=280 tall, down
                // 360+50-30=380, left 570+100-80=590 wide, right 570-100-80=390, and both side
                // panels are 60 tall. Odd sizes are rounded down by integer division.
                int height2 = (height1 - 40) / 2;
                int width2 = (width1 - 40) / 2;


                m_UITrans.FindChild("up").GetComponent<UISprite>().height = 360 - y - height2;
                m_UITrans.FindChild("down").GetComponent<UISprite>().height = 360 + y - height2;
                // The four panels are shown and block clicks only when isBoard is 1 or 3. Any
                // other nonzero value leaves just the hole.
                m_UITrans.FindChild("up").gameObject.SetActive(guidDto.isBoard == 1 || guidDto.isBoard == 3);
                m_UITrans.FindChild("up").GetComponent<BoxCollider2D>().enabled = (guidDto.isBoard == 1 || guidDto.isBoard == 3);
                m_UITrans.FindChild("down").gameObject.SetActive(guidDto.isBoard == 1 || guidDto.isBoard == 3);
                m_UITrans.FindChild("down").GetComponent<BoxCollider2D>().enabled = (guidDto.isBoard == 1 || guidDto.isBoard == 3);


                m_UITrans.FindChild("left").GetComponent<UISprite>().width = 570 + x - width2;
                m_UITrans.FindChild("left").GetComponent<UISprite>().height = height2 * 2;
                // The side panels are placed at x of -570 and 570, at the hole's y. Their widths
                // above are worked out from these fixed x positions.
                m_UITrans.FindChild("left").localPosition = new Vector3(-570, y);
                m_UITrans.FindChild("left").gameObject.SetActive(guidDto.isBoard == 1 || guidDto.isBoard == 3);
                m_UITrans.FindChild("left").GetComponent<BoxCollider2D>().enabled = (guidDto.isBoard == 1 || guidDto.isBoard == 3);

                m_UITrans.FindChild("right").GetComponent<UISprite>().width = 570 - x - width2;
                m_UITrans.FindChild("right").GetComponent<UISprite>().height = height2 * 2;
                m_UITrans.FindChild("right").localPosition = new Vector3(570, y);
                m_UITrans.FindChild("right").gameObject.SetActive(guidDto.isBoard == 1 || guidDto.isBoard == 3);
                m_UITrans.FindChild("right").GetComponent<BoxCollider2D>().enabled = (guidDto.isBoard == 1 || guidDto.isBoard == 3);

            }
            else
            {
                mid.gameObject.SetActive(false);
                m_UITrans.FindChild("up").GetComponent<UISprite>().height = 360;
                m_UITrans.FindChild("down").GetComponent<UISprite>().height = 360;
                m_UITrans.FindChild("up").gameObject.SetActive(true);
                m_UITrans.FindChild("up").GetComponent<BoxCollider2D>().enabled = true;
                m_UITrans.FindChild("down").gameObject.SetActive(true);
                m_UITrans.FindChild("down").GetComponent<BoxCollider2D>().enabled = true;
                m_UITrans.FindChild("left").gameObject.SetActive(false);
                m_UITrans.FindChild("right").gameObject.SetActive(false);
            }


            // Colliders are resized to match the new sprite sizes in both branches, after every
            // size has been set.
            NGUITools.UpdateWidgetCollider(m_UITrans.FindChild("up").gameObject);
            NGUITools.UpdateWidgetCollider(m_UITrans.FindChild("down").gameObject);
            NGUITools.UpdateWidgetCollider(m_UITrans.FindChild("left").gameObject);
            NGUITools.UpdateWidgetCollider(m_UITrans.FindChild("right").gameObject);
            // Every record that gets this far shows the overlay and increments the saved step.
            // That increment is what the handlers' guideStep checks read afterwards.
            m_UITrans.gameObject.SetActive(true);
            AppUtility.Singleton<GameDataCenter>.GetInstance().gUserData.guideStep++;
            // For ids other than 5, 6, 7, 8, 11 and 17, hidden copies of the current hole and
            // arrow are made under the overlay and become the new fields, and BoardClick is hooked
            // onto the copied hole. Where the originals had been moved under a target, they stay
            // there, and SetUIShow later hides them by path plus "/mid" and "/arrow".
            if (guidDto.id != 5 && guidDto.id != 6 && guidDto.id != 7 && guidDto.id != 8 && guidDto.id != 11 && guidDto.id != 17)
            {
                GameObject o = GameObject.Instantiate(mid.gameObject) as GameObject;
                o.name = "mid";
                o.SetActive(false);
                o.transform.parent = m_UITrans;
                o.transform.localScale = Vector3.one;
                mid = o.transform;
                UIEventListener.Get(mid.gameObject).onClick += BoardClick;

                GameObject o1 = GameObject.Instantiate(arrow.gameObject) as GameObject;
                o1.name = "arrow";
                o1.SetActive(false);
                o1.transform.parent = m_UITrans;
                o1.transform.localScale = Vector3.one;
                arrow = o1.transform;
            }
        }
    }

    /// <summary>
    /// 镂空的点击处理
    /// </summary>
    /// <param name="go"></param>
    public void BoardClick(GameObject go)
    {
        if (guidDto != null)
        {
            // Steps 2 to 4 only unlock the listener and ignore the click; the advance logic for
            // saved steps 3 and 4 is in SetUIShow.
            if (step == 2 || step == 3 || step == 4)
            {
                go.GetComponent<UIEventListener>().isLock = false;
                return;
            }
            go.GetComponent<UIEventListener>().isLock = false;
            // At step 8 the overlay hides and the fight continues, unless record 9 exists and its
            // UIName matches the current screen's transform name; in that case the click changes
            // nothing.
            if (step == 8)
            {
                GuideDto guide = AppUtility.Singleton<FileMgr>.GetInstance().GetGuideData(9);
                if (guide == null || guide.UIName != AppUtility.Singleton<GameUIMgr>.GetInstance().GetUI(AppUtility.Singleton<GameUIMgr>.GetInstance().curUI).m_UITrans.name)
                {
                    m_UITrans.gameObject.SetActive(false);
                    FightUI fight = AppUtility.Singleton<GameUIMgr>.GetInstance().GetUI(UINameID.UI_NAME_FIGHT) as FightUI;
                    fight.LevelContinue();
                }
            }
            else if (AppUtility.Singleton<GameDataCenter>.GetInstance().gUserData.guideStep == 11)
            {
                // From here the saved guideStep decides. At 11 the click is ignored, because that
                // stage advances in SetUIShow when its target object is passed.
                return;
            }
            else if (AppUtility.Singleton<GameDataCenter>.GetInstance().gUserData.guideStep == 12)
            {
                m_UITrans.gameObject.SetActive(false);
            }
            else if (AppUtility.Singleton<GameDataCenter>.GetInstance().gUserData.guideStep == 13)
            {
                // At saved step 13 the next record is laid out, which raises guideStep to 14, and
                // the overlay is then hidden. SetUIShow's guideStep 14 branch can show it again.
                GoNextGuide();
                SetGuide();
                m_UITrans.gameObject.SetActive(false);
            }
            else if (AppUtility.Singleton<GameDataCenter>.GetInstance().gUserData.guideStep == 14)
            {
                // At saved step 14 only the next record is read, with no SetGuide, so guideStep
                // stays 14 until ModifyUI calls GoNextGuide and SetGuide.
                GoNextGuide();
                m_UITrans.gameObject.SetActive(false);
            }
            else if (AppUtility.Singleton<GameDataCenter>.GetInstance().gUserData.guideStep == 18)
            {
                m_UITrans.gameObject.SetActive(false);
            }
            else
            {
                // For every other step, the guide moves one record forward and shows it at once.
                GoNextGuide();
                SetGuide();
            }
        }
        // Every path through this method clears isLock, including when guidDto is null.
        go.GetComponent<UIEventListener>().isLock = false;
    }

    /// <summary>
    /// 当前引导所在的界面名称
    /// </summary>
    /// <returns>The guide UI name.</returns>
    public string GetGuideUI()
    {
        // ModifyUI compares this value with the name of the screen being opened; an empty string
        // matches no screen name.
        if (guidDto != null)
        {
            return guidDto.UIName;
        }
        return string.Empty;
    }

    /// <summary>
    /// 切换UI用
    /// 设置是否显示
    /// </summary>
    public void SetUIShow(GameObject go = null)
    {
        if (guidDto != null)
        {
            // At saved step 3, any call hides the overlay. It advances only when go is the
            // transform at record 3's path, and the hole and arrow left under that target are then
            // hidden.
            if (AppUtility.Singleton<GameDataCenter>.GetInstance().gUserData.guideStep == 3)
            {
                m_UITrans.gameObject.SetActive(false);
                GuideDto guide = AppUtility.Singleton<FileMgr>.GetInstance().GetGuideData(3);              //3档代表人物
                if (go != null && rootUI.FindChild(guide.path) != null && go.transform == rootUI.FindChild(guide.path).gameObject.transform)
                {
                    GoNextGuide();
                    SetGuide();
                    rootUI.FindChild(guide.path + "/mid").gameObject.SetActive(false);
                    rootUI.FindChild(guide.path + "/arrow").gameObject.SetActive(false);
                    return;
                }
            }
            // Saved steps 4, 9, 10 and 16 follow one pattern: if go is the target at that step's
            // record path, the overlay and the hole and arrow under the target are hidden, and the
            // guide does not advance.
            if (AppUtility.Singleton<GameDataCenter>.GetInstance().gUserData.guideStep == 4 && go != null)
            {
                GuideDto guide = AppUtility.Singleton<FileMgr>.GetInstance().GetGuideData(3);              //3档代表人物
                GuideDto guide2 = AppUtility.Singleton<FileMgr>.GetInstance().GetGuideData(4);
                if (guide != null && go.transform == rootUI.FindChild(guide2.path))
                {
                    rootUI.FindChild(guide2.path + "/mid").gameObject.SetActive(false);
                    rootUI.FindChild(guide2.path + "/arrow").gameObject.SetActive(false);
                    m_UITrans.gameObject.SetActive(false);
                    return;
                }
            }
            if (AppUtility.Singleton<GameDataCenter>.GetInstance().gUserData.guideStep == 9 && go != null)
            {
                GuideDto guide1 = AppUtility.Singleton<FileMgr>.GetInstance().GetGuideData(9);
                if (guide1 != null && go.transform == rootUI.FindChild(guide1.path))
                {
                    rootUI.FindChild(guide1.path + "/mid").gameObject.SetActive(false);
                    rootUI.FindChild(guide1.path + "/arrow").gameObject.SetActive(false);
                    m_UITrans.gameObject.SetActive(false);
                    return;
                }
            }
            if (AppUtility.Singleton<GameDataCenter>.GetInstance().gUserData.guideStep == 10 && go != null)
            {
                GuideDto guide1 = AppUtility.Singleton<FileMgr>.GetInstance().GetGuideData(10);
                if (guide1 != null && go.transform == rootUI.FindChild(guide1.path))
                {
                    rootUI.FindChild(guide1.path + "/mid").gameObject.SetActive(false);
                    rootUI.FindChild(guide1.path + "/arrow").gameObject.SetActive(false);
                    m_UITrans.gameObject.SetActive(false);
                    return;
                }
            }
            // Saved step 11 advances only when go is the object at the current record's path.
            if (AppUtility.Singleton<GameDataCenter>.GetInstance().gUserData.guideStep == 11 && go != null && rootUI.FindChild(guidDto.path).gameObject == go)
            {
                GoNextGuide();
                SetGuide();
                return;
            }
            // Saved step 13 hides the overlay on every call, even when go is null.
            if (AppUtility.Singleton<GameDataCenter>.GetInstance().gUserData.guideStep == 13)
            {
                m_UITrans.gameObject.SetActive(false);
                return;
            }
            if (AppUtility.Singleton<GameDataCenter>.GetInstance().gUserData.guideStep == 14 && go != null)
            {
                // At saved step 14, an object that is not directly under the overlay shows the
                // overlay again and hides record 14's hole and arrow. Objects on the overlay fall
                // through to the checks below.
                if (go.transform.parent != m_UITrans && go != null)
                {
                    m_UITrans.gameObject.SetActive(true);

                    GuideDto guide1 = AppUtility.Singleton<FileMgr>.GetInstance().GetGuideData(14);
                    if (guide1 != null)
                    {
                        rootUI.FindChild(guide1.path + "/mid").gameObject.SetActive(false);
                        rootUI.FindChild(guide1.path + "/arrow").gameObject.SetActive(false);
                        return;
                    }
                }
            }
            if (AppUtility.Singleton<GameDataCenter>.GetInstance().gUserData.guideStep == 16 && go != null)
            {
                GuideDto guide1 = AppUtility.Singleton<FileMgr>.GetInstance().GetGuideData(16);
                if (guide1 != null && go.transform == rootUI.FindChild(guide1.path))
                {
                    rootUI.FindChild(guide1.path + "/mid").gameObject.SetActive(false);
                    rootUI.FindChild(guide1.path + "/arrow").gameObject.SetActive(false);
                    m_UITrans.gameObject.SetActive(false);
                    return;
                }
            }

            // These final checks use the local step. At 14 an active overlay is hidden. At 19 it
            // is hidden and 18 is written back to the saved step, which LoadObject treats as the
            // end of the guide.
            if (step == 14)
            {
                if (m_UITrans.gameObject.activeSelf)
                {
                    m_UITrans.gameObject.SetActive(false);
                }
            }
            if (step == 19)
            {
                if (m_UITrans.gameObject.activeSelf)
                {
                    m_UITrans.gameObject.SetActive(false);
                    AppUtility.Singleton<GameDataCenter>.GetInstance().gUserData.guideStep = 18;
                }
            }
        }
    }

    /// <summary>
    /// 调整UI上面的显示和层级
    /// </summary>
    /// <param name="uitrans">Uitrans.</param>
    public void ModifyUI(Transform uitrans)
    {
        LoadingUI loadingUI = AppUtility.Singleton<GameUIMgr>.GetInstance().GetUI(UINameID.UI_NAME_LOADING) as LoadingUI;
        // Nothing changes while the loading screen has a transform.
        if (loadingUI.m_UITrans != null)
        {
            return;
        }
        // Below saved step 8, every screen except MainUI and FightUI advances the guide, and at
        // saved step 2 only UISelectLevel does. MainUI skips both branches and goes straight to
        // the visibility checks at the end.
        if (AppUtility.Singleton<GameDataCenter>.GetInstance().gUserData.guideStep < 8 && uitrans.name != "MainUI")
        {
            if (uitrans.name == "FightUI")
            {
                return;
            }
            if (AppUtility.Singleton<GameDataCenter>.GetInstance().gUserData.guideStep == 2 && uitrans.name != "UISelectLevel")
            {
                return;
            }
            GoNextGuide();
            SetGuide();
        }
        else if (AppUtility.Singleton<GameDataCenter>.GetInstance().gUserData.guideStep >= 8)
        {
            // From saved step 8 on, any screen advances the guide, with two exceptions.
            // UISelectLevel and Result are ignored at steps 8 and 9, and MainUI at step 15 only
            // shows the overlay.
            if (AppUtility.Singleton<GameDataCenter>.GetInstance().gUserData.guideStep == 8 || AppUtility.Singleton<GameDataCenter>.GetInstance().gUserData.guideStep == 9)
            {
                if (uitrans.name == "UISelectLevel" || uitrans.name == "Result")
                {
                    return;
                }
            }
            if (AppUtility.Singleton<GameDataCenter>.GetInstance().gUserData.guideStep == 15 && uitrans.name == "MainUI")
            {
                m_UITrans.gameObject.SetActive(true);
                return;
            }
            GoNextGuide();
            SetGuide();
        }

        // Example: at saved step 5, opening UISelectLevel reads record 6, lays it out and sets
        // guideStep to 6. If record 6 names another screen, the overlay is then hidden, except
        // when step is 9.
        if (GetGuideUI() != uitrans.name)
        {
            if (step == 9)
            {
                return;
            }
            m_UITrans.gameObject.SetActive(false);
        }
        // At step 10 the overlay is shown again when both the current record and the opened screen
        // are MainUI.
        if (step == 10 && GetGuideUI() == uitrans.name && uitrans.name == "MainUI")
        {
            m_UITrans.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// The body is empty, so a call has no effect.
    /// </summary>
    public void ResetMidAndArrow()
    {
    }
}
