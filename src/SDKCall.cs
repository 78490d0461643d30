using UnityEngine;

public abstract class SDKCall
{
    [HideInInspector]
    public string SDK_JAVA_CLASS = "com.calnoto.fighthero.egame.UnityPlayerNativeActivity";
    public string mSessionKey;
    public string mUerID;
    public string mSdkKey;
    public uint mServerId;

    public string log = string.Empty;

    /// <summary>
    /// SDK类型
    /// </summary>
    public SDKType mSdkType;

    /// <summary>
    /// 初始化SDK
    /// </summary>
    internal abstract void InitSDK();
    /// <summary>
    /// 登录
    /// </summary>
    internal abstract void Login();
    /// <summary>
    /// 充值
    /// </summary>
    /// <param name="userID">用户ID</param>
    /// <param name="serverID">服务器ID</param>
    internal abstract void GoPay(string userID, string serverID);
    /// <summary>
    /// 充值
    /// </summary>
    /// <param name="json"></param>
    internal abstract void GoPay(string json);

    internal abstract void GoPay(SDKPayData data);

    /// <summary>
    /// 弹出帮助窗口
    /// </summary>
    internal abstract void GoHelp();
    /// <summary>
    /// 弹出评价窗口
    /// </summary>
    internal abstract void GoPraise();
    /// <summary>
    /// 粉丝评价窗口
    /// </summary>
    internal abstract void FansGoPraise();
    /// <summary>
    /// 处理登录消息
    /// </summary>
    /// <param name="msg"></param>
    internal abstract void HandleLogin(string msg);
    /// <summary>
    /// 注销重登陆
    /// </summary>
    internal abstract void HandleReLogin();

    internal abstract void HnadlePay(string msg);

    internal abstract void Exist(string msg);

    internal abstract void MoreGame();

    public SDKType sdkType
    {
        get
        {
            return mSdkType;
        }
        set
        {
            mSdkType = value;
        }
    }

    public void CallSdkApi(string apiName, params object[] args)
    {
        #if UNITY_ANDROID
        Debug.LogError("Init CallSdkApi ");
        using (AndroidJavaClass sdkClass = new AndroidJavaClass(SDK_JAVA_CLASS))
        {
            if (sdkClass == null)
            {
                log += "AndroidJavaClass is failed /n";
            }
            else
            {
                AndroidJavaObject sdkObj = sdkClass.CallStatic<AndroidJavaObject>("getInstance");
                Debug.LogError("apiName:"+apiName);
                sdkObj.Call(apiName, args);
                sdkObj.Dispose();
            }
            Debug.LogError("Init CallSdkApi over");
        }
        #endif
    }

    public void GetSdkType() {
        using (AndroidJavaClass sdkClass = new AndroidJavaClass(SDK_JAVA_CLASS))
        {
            if (sdkClass == null)
            {
                log += "AndroidJavaClass is failed \n";
                return;
            }
            int iSdkType = sdkClass.CallStatic<int>("getSdktype");
            sdkType = (SDKType)iSdkType;
            log += "sdkType is " + sdkType.ToString() + "\n";
        }
    }

    public void SdkExistGame()
    {
        Debug.LogError("Init CallSdkApi ");
        using (AndroidJavaClass sdkClass = new AndroidJavaClass(SDK_JAVA_CLASS))
        {
            if (sdkClass == null)
            {
                log += "AndroidJavaClass is failed /n";
            }
            else
            {
                AndroidJavaObject sdkObj = sdkClass.CallStatic<AndroidJavaObject>("getInstance");
                sdkObj.Call("Exist");
                sdkObj.Dispose();
            }
            Debug.LogError("Init CallSdkApi over");
        }
    }

    public void SdkMoreGame()
    {
        Debug.LogError("Init CallSdkApi ");
        using (AndroidJavaClass sdkClass = new AndroidJavaClass(SDK_JAVA_CLASS))
        {
            if (sdkClass == null)
            {
                log += "AndroidJavaClass is failed /n";
            }
            else
            {
                AndroidJavaObject sdkObj = sdkClass.CallStatic<AndroidJavaObject>("getInstance");
                sdkObj.Call("MoreGame");
                sdkObj.Dispose();
            }
            Debug.LogError("Init CallSdkApi over");
        }
    }

    public bool SdkMusicEnable()
    {
        Debug.LogError("Init CallSdkApi ");
        using (AndroidJavaClass sdkClass = new AndroidJavaClass(SDK_JAVA_CLASS))
        {
            if (sdkClass == null)
            {
                log += "AndroidJavaClass is failed /n";
                return false;
            }
            AndroidJavaObject sdkObj = sdkClass.CallStatic<AndroidJavaObject>("getInstance");
            int result = sdkObj.Call<int>("MusicEnable");
            sdkObj.Dispose();

            return result==0?false:true;
        }
    }
}
