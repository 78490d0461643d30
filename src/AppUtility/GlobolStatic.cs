/*
 * Holds the UI type count and Chinese UI text used in the game. The text covers loading messages,
 * the diamond, gold and energy labels with and without an "x" count suffix, the currency unit, a
 * pet-not-bought notice and an "extra +" prefix.
 */
using AppUtility;
using UnityEngine;

namespace AppUtility
{
internal class GlobolStatic : Singleton<GlobolStatic>
{
	public const int UI_TYPE_MAX_COUNT = 16; // (int)UINameID.UI_NUM: the length of GameUICommon.UI_NAME_LIST
	/// <summary>
	/// 界面用文字
	/// </summary>
	public static string LOAD_FIGHT_PERFAB = "加载战斗预制";

	public static string LOAD_FIGHT_UI = "加载战斗UI";

	public static string LOAD_UI = "加载界面UI";
	
	public static string LOAD_RESOURCE = "正在加载资源";
	
	public static string ZhuanShiX = "钻石x";
	
	public static string ZhuanShi = "钻石";

	public static string JinBiX = "金币x";
	
	public static string JinBi = "金币";

	public static string TiLiX = "体力x";
	
	public static string TiLi = "体力";

	public static string Yuan = "元";

	public static string ChongWuWeiGouMai = "宠物未购买";

	public static string EWai = "额外+";
}
}
