/*
 * Base view for UI screens, driving each screen through states kept in mState. LoadObject clears
 * the object dictionary and marks loading, LoadObjectCallBack marks it ready to show, then Show,
 * ShowEnd, Hide and Release move it on to showing, shown, hiding and destroyed. Show also
 * registers the view with GameUIMgr and lets the Guide view adjust it before activation. Back
 * reloads the view that GameUIMgr recorded as lastUI, and the button helpers play an Animator
 * state plus an optional sound that depends on the user's sound setting.
 */
using UnityEngine;
using System.Collections.Generic;

//UI基类
public class UIBass : MonoBehaviour
{
    public Transform m_UITrans;
    public Transform mUITrans
    {
        get{ return m_UITrans;}
        set{ m_UITrans=value;}
    }

    public UIState m_state;
    public UIState mState { 
		get{ return m_state;} 
		set{ m_state=value;}
	}

	protected int m_loadObjectCount=0;
	public Dictionary<string,Object> m_objList=new Dictionary<string,Object> ();


    public virtual UINameID GetID() { return UINameID.UI_NAME_NULL; }
    //加载界面相关组件
    public virtual void LoadObject()
    {
		// A new dictionary replaces the old one on every load, so objects stored by an earlier
		// load are no longer reachable from this view.
		m_objList=new Dictionary<string,Object> ();
        mState = UIState.UI_STATE_LOADING;
    }
	public virtual void LoadObjectCallBack(object ob)
	{
		mState = UIState.UI_STATE_WAITING_SHOW;
	}
    //引用初始化
    public virtual void Init() { }
    //显示界面
    public virtual void Show()
    {
        mState = UIState.UI_STATE_SHOWDING;
        enabled = true;
		Guide ui=AppUtility.Singleton<GameUIMgr>.GetInstance().GetUI(UINameID.UI_NAME_GUIDE) as Guide;
		// Views whose GetID returns UI_NAME_NULL are not added to GameUIMgr's operation list.
		if (GetID () != UINameID.UI_NAME_NULL) {
			AppUtility.Singleton<GameUIMgr>.GetInstance ().mOperationList.Add (GetID ());
		}
		// The guide view gets this view's transform only when the guide exists and has its own
		// transform loaded.
		if (ui!=null && ui.m_UITrans!=null){
			ui.ModifyUI(m_UITrans);
		}
		m_UITrans.gameObject.SetActive(true);
    }
    //显示完成回调
    public virtual void ShowEnd() { mState = UIState.UI_STATE_ON_SHOW; }
    //隐藏界面
    public virtual void Hide()
    {
        mState = UIState.UI_STATE_HIDING;
        // Hide only disables this component and leaves the view's game object active, unlike Show
        // which activates it.
        enabled = false;

    }
    //释放引用
    public virtual void Release()
    {
        mState = UIState.UI_STATE_DESTORY;
		// The state becomes destroyed even without a transform, in which case only an error is
		// logged and nothing is destroyed.
		if (mUITrans == null) 
		{
			Debug.LogError("mUITrans == null");
		}
		else
        Destroy(m_UITrans.gameObject);
        enabled = false;
    }
    //消息接收
    public virtual void OnMessage(GameEvent.EventMessageBase message) { }

	public virtual void Back() {
		if (AppUtility.Singleton<GameUIMgr>.GetInstance ().lastUI != UINameID.UI_NAME_NULL) {

			if(m_UITrans==null){
			
				Guide ui=AppUtility.Singleton<GameUIMgr>.GetInstance().GetUI(UINameID.UI_NAME_GUIDE) as Guide;
				if (ui!=null)
					ui.ResetMidAndArrow();
				Debug.Break();
			}
			// Back neither hides nor releases this view; it only starts loading the view recorded
			// as lastUI, and does nothing when lastUI is UI_NAME_NULL.
			AppUtility.Singleton<GameUIMgr>.GetInstance ().GetUI (AppUtility.Singleton<GameUIMgr>.GetInstance ().lastUI).LoadObject ();
		}
		
    }

	#region button 动画

	public virtual void OnButtonPlay(GameObject go){
        (AppUtility.Singleton<GameUIMgr>.GetInstance().GetUI(UINameID.UI_NAME_GUIDE) as Guide).SetUIShow(go);

        // With timeScale at zero the UIEventListener's OnPlay is called as well as the Animator
        // play below.
        if (Time.timeScale == 0)
        {
            go.GetComponent<UIEventListener>().OnPlay();

        }
        Animator anim=go.GetComponent<Animator>();
		anim.Play( GameUICommon.ANIM_BUTTON_NAME);

        // Sound plays only when the user's settingSound flag is on, using the button's own
        // UIPlaySound component.
        if ((AppUtility.Singleton<Model.GameDataCenter>.GetInstance().gUserData.settingSound) )
        {
            UIPlaySound ps = go.GetComponent<UIPlaySound>();
            ps.Play();
        }
	}

	/// <summary>
	/// Plays the named Animator state instead of the standard button animation, without the guide
	/// call or paused-time handling of OnButtonPlay.
	/// </summary>
	public virtual void OnButtonStringPlay(GameObject go ,string name){

		Animator anim=go.GetComponent<Animator>();
		anim.Play( name);

		if ((AppUtility.Singleton<Model.GameDataCenter>.GetInstance().gUserData.settingSound))
        {
            UIPlaySound ps = go.GetComponent<UIPlaySound>();
            ps.Play();
        }
	}
	#endregion
}
