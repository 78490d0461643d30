using UnityEngine;
/// <summary>
/// 广告服务对应类型
/// </summary>
public enum SDKType
{
    /// <summary>
    /// Same names carry different numbers than in SDKPayType (TV is 4 here, 5 there), so a cast
    /// between the two enums lands on the wrong member.
    /// </summary>
    WASABII = 1,
    INGAME = 2,
    UMENG = 3,
    TV = 4,
    EGAME = 5,
    ANDGAME = 6
}
/// <summary>
/// 计费通道类型
/// </summary>
public enum SDKPayType
{
    WASABII = 1,
    GOOGLE_ANDROID_PAY = 2,
    APP_STORE_PAY = 3,
    InGame = 4,
    TV = 5,
    EGAME = 6,
    ANDGAME = 7
}


public enum FightUIScreenType
{
	FIGHT_UI_SCREEN_NULL = 0,
	FIGHT_UI_SCREEN_START,
	FIGHT_UI_SCREEN_END,
}



public enum BuildPlatform
{
	WebPlayer,
	Standalones,
	IOS,
	Android,
	WP8,
}

public enum ObjAmbig
{
	None = 0,
	U3dObj = 1,
	NetObj = 2,
	/// <summary>
	/// Flags: All is U3dObj | NetObj, that is 3.
	/// </summary>
	All = (U3dObj | NetObj)
}



public enum UIState
{
	UI_STATE_NULL = 0,
	UI_STATE_LOADING,
	UI_STATE_WAITING_SHOW,
	UI_STATE_SHOWDING,
	UI_STATE_ON_SHOW,
	UI_STATE_WAITING_HIDE,
	UI_STATE_HIDING,
	UI_STATE_DESTORY
}

public enum BulletType
{
	BULLET_TYPE_NORMAL = 0,
	BULLET_TYPE_STRIKE,       //穿透
	BULLET_TYPE_CHAIN,        //连锁
	BULLET_TYPE_CARRAY_BOOM,  //携带爆炸
	BULLET_TYPE_CARRY_REFLECT,//携带反弹
	BULLET_TYPE_BOOM,         //爆炸
	BULLET_TYPE_REFLECT,      //反射
}

public enum ItemType
{
	ITEM_TYPE_NULL = 0,
	ITEM_TYPE_MONEY,
	ITEM_TYPE_GLOD,
	ITEM_TYPE_CRYSTAL,
	TIEM_TYPE_EQUIP,
}

public enum ItemMachineType
{
	ITEM_NULL = 0,
	ITEM_OPEN,
	ITEM_MOVE_DIRECT,
	ITEM_MOVE_RANDOM,
	ITEM_GET,
}

public enum EnemyType
{
	ENEMY_BULLET = 0,
	ENEMY_PATROL,
	ENEMY_STAY,
	ENEMY_ELITE,
	ENEMY_BOSS
}

public enum LevelType
{
	LEVEL_NORMAL = 0,
	LEVEL_BOSS,
	LEVEL_RUN,
	LEVEL_DEATH,	//只有每墙
	LEVEL_EXIST,	//存在墙和升级点
	LEVEL_INFINITE,	//无限
};

public enum LevelStateType{
	/// <summary>
	/// Members take consecutive values from 0 in declaration order, so inserting one renumbers
	/// every member after it.
	/// </summary>
	LEVEL_NULL = 0,
	LEVEL_LOAD_OBJECT,
	LEVEL_INFINITY_LOAD,
	LEVEL_STAR_ANIMATION,
	LEVEL_READY_DETAIL,
	LEVEL_READY_ANIMATION,
	LEVEL_SIMPLE_FIGHT,
	LEVEL_BOSS_ANIMATION,
	LEVEL_BOSS_FIGHT,
	LEVEL_BOSS_UPGRADE,
	LEVEL_END_ANIMATE,
	LEVEL_END_RESULT,
	LEVEL_STOP_TIME,
	LEVEL_RESULT,
	LEVEL_KILL_BOSS,
}

public enum NormalEnemySateType
{
	NORMAL_NULL = 0,
	NORMAL_CRASH,
}

public enum UINameID
{
	UI_NAME_NULL = 0,
	UI_NAME_LOADING = 1,
	UI_NAME_LOGIN,
	UI_NAME_CREATE_PLAYER,
	UI_NAME_MAINUI,
	UI_NAME_PLAYER,
	UI_NAME_PET,
	UI_NAME_TOPUI,
	UI_NAME_FIGHT,
	UI_NAME_LEVEL,
	UI_NAME_RESULT,
	UI_NAME_LOTTERY,
	UI_NAME_SETTING,
	UI_NAME_SHOP,
	UI_NAME_GIFT,
	UI_NAME_GUIDE,
	/// <summary>
	/// UI_NUM is 16, one past UI_NAME_GUIDE; new ids go before it to keep that.
	/// </summary>
	UI_NUM
}

/// <summary>
/// 回调执行操作
/// </summary>
public enum UIMessageAction
{
	UI_MESSAGE_ACT_SET_OBJECT = 0,
	UI_MESSAGE_ACT_FINISH_WAIT,
}
/// <summary>
/// 移动状态操作枚举
/// </summary>
public enum EnitityMessageAction
{
	ENITITY_MESSAGE_ACT_BULLET_COLLIDER = 0, //子弹碰撞操作
	ENITITY_MESSAGE_ACT_BULLET_EXIT_COLLIDER, //子弹死亡操作
	ENITITY_MESSAGE_ACT_BULLET_COLLIDER_PLAYER, //子弹碰撞人物操作
	ENITITY_MESSAGE_ACT_ENEMY_COLLIDER_PLAYER,//怪物碰撞人物操作
	ENITITY_MESSAGE_ACT_ENEMY_SHOOT, //怪物射击操作
	ENITITY_MESSAGE_ACT_ENEMY_SKILL,//怪物使用技能
	ENITITY_MESSAGE_ACT_ENEMY_BE_HIT,
	ENITITY_MESSAGE_DROP_ITEM, //投掷物品操作
	ENITITY_MESSAGE_GET_CRYSTAL,
	ENITITY_MESSAGE_GET_ITEM, //拾取物品
	ENITITY_MESSAGE_SKILL_START, //技能开始
	ENITITY_MESSAGE_SKILL_ATTACK,//执行技能效果
	ENITITY_MESSAGE_SKILL_END, //技能结束
	ENITITY_MESSAGE_SHOOT_END,
	ENITITY_MESSAGE_GO_IN_END,
}

public enum TaskMessageAction
{
	TASK_NULL = 0,
	TASK_BEHIT_LESSTHEN,//减速
	TASK_BEHIT_MORETHEN,//加速
	TASK_HIT_ENEMY,//击杀
	TASK_HIT_BOSS,//击败boss
	TASK_TIME_RESTICT,//限定时间
	TASK_BEHIT_MISSILE,//复仇
	TASK_PET_FIGHT,
    TASK_KILL_NORMALENEMY,
}

public enum UmengEventType{
	//每天充值金额(单位美分)【event_DailyPayAmount】 amount
	event_DailyPayAmount=0,
	//每天充值次数【event_DailyPayAccount】 amount
	event_DailyPayAccount=1,
	//每天打开游戏次数【event_DailyOpenTimes】 openTimes
	event_DailyOpenTimes=2,
	//打开商城中某个商品比例(不包含广告)【event_ShopItemPay】  itemID
	event_ShopItemPay=3,
	//关卡死亡比例【event_LevelDieCount】  levelID
	event_LevelDieCount=4,
	//每天进入关卡次数【event_LevelDailyOpen】  levelID
	event_LevelDailyOpen=5,
	//无限关中位置奖励【event_InfinityTime】 position
	event_InfinityTime=6,
	//宠物最后阶段【event_PetAllocation】  petID
	event_PetAllocation=7,
	//角色最后阶段【event_PlayerAllocation】  exp
	event_PlayerAllocation=8
	
}


public enum PlayerAnim
{
	ANIM_CRAZY = 0,
	ANIM_DEATH,
	ANIM_HITED,
	ANIM_RUN,
	ANIM_SKILL,
	ANIM_STAND,
	ANIM_ATTACK_FORWARD,
	ANIM_ATTACK_BACK
};



public enum MetaOp
{
	/// <summary>
	/// Bit flags, one bit per operation; ALL sets 1+2+4+8+0x10+0x20, which is 0x3F (63).
	/// </summary>
	None = 0,
	Add  = 1,
	Sub  = 2,
	Mul  = 4,
	Div  = 8,
	Eq   = 0x10,
	Neg  = 0x20,
	ALL  = Add | Sub | Mul | Div | Eq | Neg
}

public enum VersionManagerState
{
    /// <summary>
    /// VersionManager sets FINISH on success, on any load or download failure, and when upgrade
    /// checking is off, so FINISH alone does not mean new resources were applied.
    /// </summary>
    VERSION_MANAGER_DOWNLOAD_GAME_CONFIG = 0,
    VERSION_MANAGER_COMPAER_GAME_CONFIG,
    VERSION_MANAGER_DOWNLOAD_RES_CONFIG,
    VERSION_MANAGER_COMPAER_RES_CONFIG,
    VERSION_MANAGER_FINISH,
}

/// <summary>
/// Shop table pages; the page number is the shop row's page column.
/// </summary>
public enum UI_BUY_PAGE
{
    // The endless mode's shop: a page no other screen uses.
    Inifinity = 13,
}

/// <summary>
/// Item ids the code names.
/// </summary>
public enum ITEM_ID
{
    // Pet fragments, spent on pet upgrades.
    ITEM_Piece = 5500010,
    // While held, the energy bar shows "max".
    ITEM_Energ = 5600060,
}

public enum MapType
{
    // LevelMgr.LoadScene takes -1 as endless mode.
    MAP_Infinity = -1,
}
