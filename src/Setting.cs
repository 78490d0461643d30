/*
 * Builds the settings panel from the UISetting bundle and lets the player flip three stored flags:
 * messages, music and sound. Each flag is shown by a pair of sprites. LoadObject starts an
 * asynchronous load and counts it in m_loadObjectCount. LoadUICallBack stores the loaded object
 * and, once the count is back to zero, Init instantiates the panel, wires its four buttons and
 * shows it. ButtonClick then changes the user data, redraws the sprites, saves the file and clears
 * the pressed button's isLock flag.
 */
using UnityEngine;

public class Setting : UIBass
{
    public override void LoadObject()
    {
        base.LoadObject();
        // The bundle is requested only while m_UITrans is null, so calling LoadObject on a built
        // panel neither loads again nor raises the counter.
        if (m_UITrans == null)
        {
            TelsaRen.LoadUIData item = new TelsaRen.LoadUIData();
            item.packName = "UISetting";
            item.name = "Setting";
            item.LoadUICallBack = new TelsaRen.LoadUIData.LoadUIObj(LoadUICallBack);
            TelsaRen.BundleMgr.Instance.LoadUI(item);
            // Each pending load adds one here and LoadUICallBack takes one off, so Init waits for
            // every load started through this counter.
            m_loadObjectCount++;
        }
    }

    public override void Release()
    {
        TelsaRen.BundleMgr.Instance.UnloadBundle("UISetting", "Setting");
        base.Release();
    }
	
	private void LoadUICallBack(TelsaRen.LoadUIData data)
	{
		m_loadObjectCount--;
		// The object is stored only the first time its name arrives. A repeated callback for the
		// same name keeps the first object but still lowers the counter.
		if (!m_objList.ContainsKey(data.name))
		{
			m_objList.Add(data.name, data.ob);
		}
		if (m_loadObjectCount == 0) 
		{
			Init();
		}
	}

    public override void Init()
    {
        // The key must match the item.name set in LoadObject, because LoadUICallBack stored the
        // object under data.name.
        var go = Instantiate(m_objList["Setting"]) as GameObject;
        go.SetActive(false);
        go.name = "Setting";
        go.transform.parent = GameUICommon.UI_LAYER_5000;
        mUITrans = go.transform;
        SetUI();
        // Each button routes onClick to OnButtonPlay on the base class, while the setting change
        // is attached to onPlay. ButtonClick tells the buttons apart by their object names.
        UIEventListener.Get(mUITrans.FindChild("Notic").gameObject).onPlay += this.ButtonClick;
        UIEventListener.Get(mUITrans.FindChild("Notic").gameObject).onClick += this.OnButtonPlay;
        UIEventListener.Get(mUITrans.FindChild("Music").gameObject).onPlay += this.ButtonClick;
        UIEventListener.Get(mUITrans.FindChild("Music").gameObject).onClick += this.OnButtonPlay;
        UIEventListener.Get(mUITrans.FindChild("Sound").gameObject).onPlay += this.ButtonClick;
        UIEventListener.Get(mUITrans.FindChild("Sound").gameObject).onClick += this.OnButtonPlay;
        UIEventListener.Get(mUITrans.FindChild("back").gameObject).onPlay += this.ButtonClick;
        UIEventListener.Get(mUITrans.FindChild("back").gameObject).onClick += this.OnButtonPlay;
        Show();

    }

    void SetUI()
    {
        // Sprite1 is visible while a flag is true and Sprite2 while it is false, so exactly one of
        // each pair shows. For example, settingMusic false hides Music/Sprite1 and shows
        // Music/Sprite2.
        mUITrans.FindChild("Notic/Sprite1").gameObject.SetActive(AppUtility.Singleton<Model.GameDataCenter>.GetInstance().gUserData.settingMessage);
        mUITrans.FindChild("Notic/Sprite2").gameObject.SetActive(!AppUtility.Singleton<Model.GameDataCenter>.GetInstance().gUserData.settingMessage);
        mUITrans.FindChild("Music/Sprite1").gameObject.SetActive(AppUtility.Singleton<Model.GameDataCenter>.GetInstance().gUserData.settingMusic);
        mUITrans.FindChild("Music/Sprite2").gameObject.SetActive(!AppUtility.Singleton<Model.GameDataCenter>.GetInstance().gUserData.settingMusic);
        mUITrans.FindChild("Sound/Sprite1").gameObject.SetActive(AppUtility.Singleton<Model.GameDataCenter>.GetInstance().gUserData.settingSound);
        mUITrans.FindChild("Sound/Sprite2").gameObject.SetActive(!AppUtility.Singleton<Model.GameDataCenter>.GetInstance().gUserData.settingSound);
    }

    public override void Show()
    {
        // The cast result is used without a null check, so the UI registered as UI_NAME_MAINUI has
        // to be a MainUI for Show to work.
        MainUI baseUI = AppUtility.Singleton<GameUIMgr>.GetInstance().GetUI(UINameID.UI_NAME_MAINUI) as MainUI;
        baseUI.SettingClickBack();
        mUITrans.gameObject.SetActive(true);
    }

    public void ButtonClick(GameObject go)
    {
        if (go.name == "Notic")
        {
            AppUtility.Singleton<Model.GameDataCenter>.GetInstance().gUserData.settingMessage = !AppUtility.Singleton<Model.GameDataCenter>.GetInstance().gUserData.settingMessage;

            SetUI();
        }
        else if (go.name == "Music")
        {
            AppUtility.Singleton<Model.GameDataCenter>.GetInstance().gUserData.settingMusic = !AppUtility.Singleton<Model.GameDataCenter>.GetInstance().gUserData.settingMusic;
            // The new value decides the side effect: turning music on starts background music, and
            // turning it off stops it.
            if ( AppUtility.Singleton<Model.GameDataCenter>.GetInstance().gUserData.settingMusic)
            {
                AppUtility.Singleton<AppUtility.GlobolFun>.GetInstance().PlayBgMusic();
            }
            else
            {
                AppUtility.Singleton<AppUtility.GlobolFun>.GetInstance().StopBgMusic();
            }
            SetUI();
        }
        else if (go.name == "Sound")
        {
            AppUtility.Singleton<Model.GameDataCenter>.GetInstance().gUserData.settingSound = !AppUtility.Singleton<Model.GameDataCenter>.GetInstance().gUserData.settingSound;
            SetUI();
        }
        else
        {

            // Any name other than Notic, Music or Sound is treated as the back button. The
            // settings UI is destroyed and the root of the UI named by curUI is shown again.
            AppUtility.Singleton<GameUIMgr>.GetInstance().Destroy(UINameID.UI_NAME_SETTING);

            AppUtility.Singleton<GameUIMgr>.GetInstance().GetUI(AppUtility.Singleton<GameUIMgr>.GetInstance().curUI).m_UITrans.gameObject.SetActive(true);
            

        }
        // The toggles are saved at once, like every other change to the user data.
        AppUtility.Singleton<Model.FileMgr>.GetInstance().SaveDataFile();

        // Cleared at the end of every branch, the back branch included.
        go.GetComponent<UIEventListener>().isLock = false;
    }

    
}
