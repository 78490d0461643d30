/*
 * Keeps shared references to the UI hierarchy, a lookup table of UI names and button animation
 * settings in static fields. Init fills the root and layer fields and must run before any code
 * reads them. UI_SCENE is not assigned by Init. SetFootPoint moves a transform under a given
 * parent.
 */
using UnityEngine;
using AppUtility;

public class GameUICommon {
    public static Transform UI_ROOT;
    public static Transform UI_LAYER_0;             //后面的场景效果
    public static Transform UI_LAYER_1000;          //剧情动画效果
    public static Transform UI_LAYER_2000;          //主界面
    public static Transform UI_LAYER_3000;          //战斗界面
    public static Transform UI_LAYER_4000;          //结束界面
    public static Transform UI_LAYER_5000;
    public static Transform UI_LAYER_6000;
    public static Transform UI_SCENE;               //角色等

    public static string ANIM_BUTTON_NAME = "ButtonClickAnim";
    public static float ANIM_BUTTON_EVENT_TIME = 0.25f;

    /// <summary>
    /// The array is sized by GlobolStatic.UI_TYPE_MAX_COUNT, so the initializer must list exactly
    /// that many names or it will not compile. Entries follow the UINameID order given in the
    /// comments, so a name is found by using the id as the index. Index 0 holds the text "null",
    /// not a null reference.
    /// </summary>
    public static string[] UI_NAME_LIST = new string[GlobolStatic.UI_TYPE_MAX_COUNT]
    {
        "null",             //UINameID.UI_NAME_EMPTY
        "LoadingUI",        //UINameID.UI_NAME_LOADING
        "SelectGameUI",     //UINameID.UI_NAME_SELECT
        "UILogin_new",      //UINameID.UI_NAME_LOGIN
        "MainUI",           //UINameID.UI_NAME_MAIN
        "PlayerShow",       //UINameID.UI_NAME_PLAYER
        "PetShow",          //UINameID.UI_NAME_PET
        "TopUI",            //UINameID.UI_NAME_TOPUI
        "FightUI",          //UINameID.UI_NAME_FIGHT
        "SelectLevelUI",    //UINameID.UI_NAME_LEVEL
        "ResultUI",         //UINameID.UI_NAME_RESULT
        "LotteryUI",        //UINameID.UI_NAME_LOTTERY
        "Setting",          //UI_NAME_SETTING
		"Shop",				//UI_NAME_SHOP
		"Gift",             //UI_NAME_GIFT
        "Guide"             //UI_NAME_GUIDE
    };

    public static void Init()
    {
        // GameObject.Find returns null when no active object matches the path, so each .transform
        // here throws unless the "UI" object and all seven layer children exist and are active.
        UI_ROOT = GameObject.Find("UI").transform;
        UI_LAYER_0 = GameObject.Find("UI/Layer0").transform;
        UI_LAYER_1000 = GameObject.Find("UI/Layer1000").transform;
        UI_LAYER_2000 = GameObject.Find("UI/Layer2000").transform;
        UI_LAYER_3000 = GameObject.Find("UI/Layer3000").transform;
        UI_LAYER_4000 = GameObject.Find("UI/Layer4000").transform;
        UI_LAYER_5000 = GameObject.Find("UI/Layer5000").transform;
        UI_LAYER_6000 = GameObject.Find("UI/Layer6000").transform;
    }

    public static void SetFootPoint(Transform Parent, Transform item)
    {
        // Setting parent keeps the item's world position, so the local position is reset next to
        // place it at the parent's origin.
        item.parent = Parent;
        item.localPosition = Vector3.zero;
        Vector3 newVector = new Vector3(0, Parent.position.y - item.position.y, 0);
        item.position -= newVector;
    }
}
