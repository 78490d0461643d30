using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's face to the billing SDK, on the object GameMain. It makes the SDKCall for the
/// SDK type the Java side reports, and takes the Java side's replies (UnitySendMessage to
/// GameMain, method names in SDKMessage) on to it.
/// </summary>
public class SDKMgr : MonoBehaviour
{
    public static SDKMgr ME;

    /// <summary>
    /// The pay channel the shop shows, set by the SDKCall's InitSDK.
    /// </summary>
    public SDKPayType mShopPaySDKType;

    private SDKCall m_sdk;

    public SDKType sdkType
    {
        get { return m_sdk.sdkType; }
    }

    void Awake()
    {
        // Set first: InitSDK writes mShopPaySDKType through ME.
        ME = this;
        // The Java class named in SDKCall is the egame build's, so every type but ANDGAME uses
        // the egame calls.
        m_sdk = new EGameAndroid();
        m_sdk.GetSdkType();
        if (m_sdk.sdkType == SDKType.ANDGAME)
        {
            m_sdk = new AndGameAndroid();
            m_sdk.sdkType = SDKType.ANDGAME;
        }
        m_sdk.InitSDK();
    }

    public void GoPay(SDKPayData data)
    {
        m_sdk.GoPay(data);
    }

    /// <summary>
    /// Analytics: the event and its parameters (as a JSON object) go to the Java side.
    /// </summary>
    public void UmengEvent(UmengEventType type, Dictionary<string, string> parameters)
    {
        string json = parameters != null ? AppUtility.Json.Serialize(parameters) : "{}";
        m_sdk.CallSdkApi("UmengEvent", type.ToString(), json);
    }

    public void MoreGame()
    {
        m_sdk.MoreGame();
    }

    /// <summary>
    /// Asks the Java side to leave the game.
    /// </summary>
    public void Exict()
    {
        m_sdk.SdkExistGame();
    }

    /// <summary>
    /// Whether the SDK lets the game play sound and music.
    /// </summary>
    public bool IsSoundNMusicEnabled()
    {
        return m_sdk.SdkMusicEnable();
    }

    // Replies of the Java side.

    public void Login(string msg)
    {
        m_sdk.HandleLogin(msg);
    }

    public void Pay(string msg)
    {
        m_sdk.HnadlePay(msg);
    }

    public void Exist(string msg)
    {
        m_sdk.Exist(msg);
    }
}
