/*
 * Connects the game to a native Android payment SDK through the inherited CallSdkApi. InitSDK
 * starts the SDK and records the pay type. GoPay(SDKPayData) sends a purchase to the native GoPay
 * method as JSON. HnadlePay turns the native reply into a call to the shared GlobolFun success or
 * failure handler. The other GoPay overloads, Login and the help and praise hooks are empty.
 */
using System.Collections.Generic;
using UnityEngine;

public class EGameAndroid : SDKCall
{

    internal override void InitSDK()
    {
        CallSdkApi("InitSDK");
        // Stores ANDGAME as the shop pay type on the shared SDKMgr instance once the native init
        // call returns.
        SDKMgr.ME.mShopPaySDKType = SDKPayType.ANDGAME;
        Debug.LogError("Call SDK Init");
    }
    internal override void Login()
    {

    }

    #region Pay

    internal override void GoPay(string gameID, string serverID)
    {
    }

    internal override void GoPay(string json)
    {
    }
    internal override void GoPay(SDKPayData data)
    {
        Dictionary<string, string> dic = new Dictionary<string, string>();
        // When data is null, no native call is made.
        if (data != null)
        {
            dic.Add("name", data.subgjectName);
            dic.Add("des", data.subjectDescribe);
            dic.Add("produc", data.productId);
            // double.ToString turns an amount of 12.5 into "12.5" and 6.0 into "6".
            dic.Add("amout", data.amout.ToString());
            Debug.Log("GoPay dic:"+dic);
            string json = AppUtility.Json.Serialize(dic);

            CallSdkApi("GoPay",json);
        }
    }

    #endregion

    #region CommActivity
    internal override void GoHelp()
    {
    }

    internal override void GoPraise()
    {
    }

    internal override void FansGoPraise()
    {
    }

    #endregion

    #region SDKMessage
    internal override void HandleLogin(string msg)
    {
    }

    internal override void HandleReLogin()
    {
    }

    internal override void HnadlePay(string msg)
    {
        // Anything other than a JSON object deserializes to null here.
        Dictionary<string, object> jsonMsg = AppUtility.Json.Deserialize(msg) as Dictionary<string,object>;
        object obj = null;

        Debug.LogError("SDK onMessage PayHandle egame:");
        if (jsonMsg != null)
        {
            Debug.LogError("SDK onMessage PayHandle egame:Jsn" + jsonMsg);
            // Reading "result" throws if the key is absent; a value that is not a string gives
            // null.
            obj = jsonMsg["result"] as string;
            Debug.LogError("SDK onMessage PayHandle egame:result"+obj);
        }

        // A null result is not equal to the empty string, so it falls to the default branch and
        // reports failure; an empty result calls no handler.
        if(obj!=string.Empty) {
            Debug.LogError("SDK onMessage PayHandle egame result:" + obj);
            string iresult = obj as string;
            Debug.LogError("SDK onMessage PayHandle egame iresult:" + iresult);
            switch (iresult)
            {
                // A result of "0" grants the paid item; any other text is a failed payment.
                case "0":
                    AppUtility.Singleton<AppUtility.GlobolFun>.GetInstance().GetPayItem();
                    Debug.LogError("SDK onMessage PayHandle egame:GetItem");
                    break;
                default:
                    Debug.Log(iresult);
                    AppUtility.Singleton<AppUtility.GlobolFun>.GetInstance().GetPayFailes();
                    break;
            }
        }
    }

    internal override void MoreGame() {
        CallSdkApi("MoreGame");
    }
    #endregion

    internal override void Exist(string msg)
    {
        // The app quits without using msg.
        Application.Quit();
    }
}
