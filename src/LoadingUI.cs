/*
 * Shows the loading screen, fades in its progress bar, and then starts config loading. LoadObject
 * requests the "UILoading" bundle, and LoadUICallBack instantiates it and calls Init. Init resets
 * the bar and calls Show unless the UI manager is holding screens back. Show sets the music,
 * freezes or runs the Spine animations, and closes the previous screen and the top bar. Update
 * then fades the bar in while the state is UI_STATE_SHOWDING and calls ShowEnd once it is opaque,
 * and ShowEnd calls FileMgr.LoadConfig. Callers feed progress through SetLoadingVaule and
 * SetLoadingString, and ShowClickWord swaps the tip label for a tap-to-continue prompt.
 */
using UnityEngine;
using Spine.Unity;
using AppUtility;

/// <summary>
/// Loading页面
/// </summary>
public class LoadingUI : UIBass
{
    UIProgressBar m_bar;
    UILabel m_label;
    public LoadingUI()
    {
    }

    public override void Init()
    {
        base.Init();
        // The progress bar sits on the root transform; both value and alpha start at zero, and
        // Update raises alpha.
        m_bar = mUITrans.GetComponent<UIProgressBar>();
        m_bar.value = 0;
        m_bar.alpha = 0;
        m_label = mUITrans.FindChild("Label").GetComponent<UILabel>();
        m_label.gameObject.SetActive(true);
        m_label.transform.parent.FindChild("Sprite2").gameObject.SetActive(true);
        // When the manager is waiting to show screens, Init leaves the screen hidden and Show is
        // expected to be called later.
        if (!Singleton<GameUIMgr>.GetInstance().mIsWaitForShow)
        {
            Show();
        }
    }

    /// <summary>
    /// 加载ui资源对象
    /// </summary>
    public override void LoadObject()
    {
        base.LoadObject();
        // The bundle is requested only while no instance exists; LoadUICallBack fills mUITrans and
        // runs Init.
        if (mUITrans == null)
        {
            TelsaRen.LoadUIData data = new TelsaRen.LoadUIData();
            data.packName = "UILoading";
            data.name = "UILoading";
            data.LoadUICallBack = new TelsaRen.LoadUIData.LoadUIObj(LoadUICallBack);
            TelsaRen.BundleMgr.Instance.LoadUI(data);
        }
    }
    /// <summary>
    /// 加载UI结束回调。
    /// </summary>
    private void LoadUICallBack(TelsaRen.LoadUIData data)
    {
        // The instance stays inactive under UI_LAYER_4000 until Show activates it through the base
        // class.
        GameObject g = (GameObject)GameObject.Instantiate(data.ob);
        g.SetActive(false);
        g.name = data.packName;
        g.transform.parent = GameUICommon.UI_LAYER_4000;
        mUITrans = g.transform;
        Init();
    }
    /// <summary>
    /// 显示
    /// </summary>
    public override void Show()
    {
        base.Show();
        Singleton<GlobolFun>.GetInstance().SetBgMusic("Main");
        SkeletonAnimation[] anims = m_UITrans.FindChild("GameObject").GetComponentsInChildren<SkeletonAnimation>();
        // m_PlayAnim picks timeScale 1 so the Spine animations play, or timeScale 0 so they freeze
        // on their current frame.
        if (Singleton<GameUIMgr>.GetInstance().m_PlayAnim)
            foreach (SkeletonAnimation anim in anims)
                anim.timeScale = 1f;
        else
            foreach (SkeletonAnimation anim in anims)
                anim.timeScale = 0f;
        // The last screen and the top bar are destroyed only after the loading screen is up, so
        // something is always drawn.
        UIBass lastScreen = Singleton<GameUIMgr>.GetInstance().GetUI(Singleton<GameUIMgr>.GetInstance().lastUI);
        if (lastScreen != null)
        {
            Singleton<GameUIMgr>.GetInstance().Destroy(lastScreen.GetID());
        }
        UIBass topUI = Singleton<GameUIMgr>.GetInstance().GetUI(UINameID.UI_NAME_TOPUI);
        if (topUI.mUITrans != null)
        {
            Singleton<GameUIMgr>.GetInstance().Destroy(UINameID.UI_NAME_TOPUI);
        }
    }
    public void ShowClickWord(System.Action act)
    {
        m_UITrans.FindChild("clickWord").gameObject.SetActive(true);
        m_label.gameObject.SetActive(false);
        m_label.transform.parent.FindChild("Sprite2").gameObject.SetActive(false);
        // On a tap, the loading screen is destroyed before act runs, and a pending guide step
        // aimed at "MainUI" is then advanced.
        UIEventListener.Get(m_UITrans.FindChild("clickWord").gameObject).onClick += (go) =>
        {
            Singleton<GameUIMgr>.GetInstance().Destroy(UINameID.UI_NAME_LOADING);
            act();
            Guide g = Singleton<GameUIMgr>.GetInstance().GetUI(UINameID.UI_NAME_GUIDE) as Guide;
            if (g != null && g.guidDto != null && g.guidDto.UIName == "MainUI")
            {
                g.GoNextGuide();
                g.SetGuide();
            }
        };
    }
    /// <summary>
    /// 隐藏
    /// </summary>
    public override void Hide()
    {
        base.Hide();
    }
    /// <summary>
    /// 释放内存
    /// </summary>
    public override void Release()
    {
        TelsaRen.BundleMgr.Instance.UnloadBundle("UILoading", "UILoading");
        base.Release();
    }

    public void Update()
    {
        if (mState == UIState.UI_STATE_SHOWDING)
        {
            // Alpha grows by 0.5 per second, so a fade from 0 to 1 takes about two seconds;
            // ShowEnd runs on the first frame that finds alpha at or above 1.
            if (m_bar.alpha < 1f)
            {
                m_bar.alpha += UnityEngine.Time.deltaTime * 0.5f;
            }
            else
            {
                ShowEnd();
            }
        }
    }
    public override UINameID GetID()
    {
        return UINameID.UI_NAME_LOADING;
    }

    /// <summary>
    /// 給ProgressBar赋值
    /// </summary>
    public void SetLoadingVaule(float data)
    {
        // The value is added, not assigned; for example, four calls with 0.25 move the bar from 0
        // to 1.
        m_bar.value += data;
    }
    /// <summary>
    /// 给提示文本赋值
    /// </summary>
    public void SetLoadingString(string str)
    {
        m_label.text = str;
    }

    public override void ShowEnd()
    {
        base.ShowEnd();
        Singleton<Model.FileMgr>.GetInstance().LoadConfig();
    }
}
