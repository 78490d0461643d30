/*
 * GameUIMgr keeps one UIBass component slot per UINameID, creating each component on first request
 * on GameUICommon.UI_ROOT, plus an operation list whose last two entries are read as the current
 * and previous UI. Init must run before any other call, because it sizes the slot list and
 * registers this manager for events. LoadUI can mark a UI as the one to hold back. The
 * UI_MESSAGE_ACT_FINISH_WAIT event then clears that hold and shows the UI named in the message.
 */
using UnityEngine;
using System.Collections.Generic;


public class GameUIMgr : AppUtility.Singleton<GameUIMgr>, GameEvent.IEvent
{
    //当前界面列表
    private List<UIBass> m_UIList;

    //操作UI界面列表
    private List<UINameID> m_OperationList;

    //UI是否正在播放动画
    public bool m_PlayAnim = false;

    //是否强等待信息（在正式进入游戏之必须用loading界面等待）
    bool m_isWaitForShow = false;
    //强等待此UI（仅当loading界面销毁完成后，才显示此UI）
    UINameID m_waitForShowUI;

    //操作UI界面列表
    public List<UINameID> mOperationList
    {
        get { return m_OperationList; }
        set { m_OperationList = value; }
    }

    //是否强等待界面
    public bool mIsWaitForShow
    {
        get { return m_isWaitForShow; }
        set { m_isWaitForShow = value; }
    }

    //强等待界面
    public UINameID mWaitForShowUI
    {
        get { return m_waitForShowUI; }
        set 
        {
            // Writes through this setter keep the flag in step: any real id turns waiting on, and
            // UI_NAME_NULL turns it off.
            if (UINameID.UI_NAME_NULL != value)
                mIsWaitForShow = true;
            else
                mIsWaitForShow = false;

            m_waitForShowUI = value;
        }
    }

    //初始化UI管理器
    public void Init()
    {
        int size = AppUtility.GlobolStatic.UI_TYPE_MAX_COUNT;

        m_UIList = new List<UIBass>();

        // Filling every slot with null lets lookups index directly by (int)nameId, so every id
        // used must be below UI_TYPE_MAX_COUNT.
        for (int i = 0; i < size; i++)
        {
            //空遍历
            m_UIList.Add(null);
        }

        m_OperationList = new List<UINameID>();

        //初始化数据
        GameUICommon.Init();

        //添加到事件管理层
        AppUtility.Singleton<GameEvent.EventMgr>.GetInstance().AddLinsener(this);
    }

    //更新UI管理器
    public void Update(float deltaTime)
    {

    }

    //事件派发
    public void OnMessage(GameEvent.EventMessageBase message)
    {
        if (message.eventMessageModel == GameEvent.EventMessageModel.eEventMessageModel_UI)
        {
            UIMessageAction action = (UIMessageAction)message.eventMessageAction;

            switch (action)
            {
                //只有loading界面销毁成功的话才能调用到此事件
                case UIMessageAction.UI_MESSAGE_ACT_FINISH_WAIT:
                    {
                        UIMessageFinishWait message_Result = message as UIMessageFinishWait;

                        //清空
                        mWaitForShowUI = UINameID.UI_NAME_NULL;

                        // GetUI creates the component if this UI was never requested, so the show
                        // call works even for a UI not yet added.
                        UIBass ui = GetUI(message_Result.id);

                        //显示下个主菜单
                        ui.Show();
                    }
                    break;
            }
        }
    }

    //加载UI
    public void LoadUI(UINameID nameId, bool isWait , bool playAnim = false)
    {
        UIBass ui = GetUI(nameId);

        //读取
        ui.LoadObject();

        // Only a load of the loading UI writes playAnim into m_PlayAnim; loads of other ids leave
        // the flag unchanged.
        if (nameId == UINameID.UI_NAME_LOADING)
        {
            m_PlayAnim = playAnim;
        }


        //是否等待
        if (isWait == true)
        {
            //认为是强制等待显示界面
            mWaitForShowUI = nameId;
        }
    }

    //添加UI
    public UIBass AddUI(UINameID nameId)
    {
        if (m_UIList[(int)nameId] == null)
        {
            // The component type comes from UI_NAME_LIST at the same index as the slot, and the
            // added component is stored so later calls reuse it.
            m_UIList[(int)nameId] = GameUICommon.UI_ROOT.gameObject.AddComponent(GameUICommon.UI_NAME_LIST[(int)nameId]) as UIBass;
        }

        return m_UIList[(int)nameId];
    }

    //得到UI
    public UIBass GetUI(UINameID nameId)
    {
        if (nameId == UINameID.UI_NAME_NULL)
            return null;

        if (m_UIList[(int)nameId] == null)
        {
            UIBass ui = AddUI(nameId);

            // Components created through GetUI start disabled, while AddUI called directly leaves
            // the new component as added.
            ui.enabled = false;
        }

        return m_UIList[(int)nameId];
    }

    //销毁UI
    public void Destroy(UINameID nameId)
    {
        UIBass ui = GetUI(nameId);

        // Release is called on the component, but its slot keeps the reference, so a later GetUI
        // returns the same component.
        ui.Release();
    }

    //释放所有UI
    public void Release()
    {
        for (int i = 0; i < m_UIList.Count; i++)
        {
            if (m_UIList[i] != null)
            {
                m_UIList[i].Release();
            }
        }

        // Clearing the list removes every slot, so GetUI and AddUI need Init again before they can
        // index it.
        m_UIList.Clear();
        m_OperationList.Clear();
    }

    //得到当前UI
    public UINameID curUI
    {
        get
        {
            // With [A, B, C] in the list, curUI is C and lastUI is B. When the list is empty,
            // curUI reads as UI_NAME_LOADING.
            if (mOperationList.Count > 0)
            {
                return m_OperationList[m_OperationList.Count - 1];
            }

            return UINameID.UI_NAME_LOADING;
        }
        set
        {
            // Assigning to curUI has no effect when the list is empty.
            if (mOperationList.Count > 0)
            {
                m_OperationList[m_OperationList.Count - 1] = value;
            }
        }
    }

    //得到上一个UI
    public UINameID lastUI
    {
        get
        {
            // With fewer than two entries there is no previous UI, so the getter returns
            // UI_NAME_NULL and the setter does nothing.
            if (mOperationList.Count > 1)
            {
                return m_OperationList[m_OperationList.Count - 2];
            }

            return UINameID.UI_NAME_NULL;
        }
        set
        {
            if (mOperationList.Count > 1)
            {
                m_OperationList[m_OperationList.Count - 2] = value;
            }
        }
    }
}
