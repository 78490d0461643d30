/*
 * Holds one player's data: currencies, energy, settings, progress and lists of owned players,
 * pets, levels and items. The money, gold and energy setters store the value and then refresh
 * TopUI when that view is loaded. Lookups scan their list linearly and return the first match or
 * null, some also logging an error. Item entries are keyed by itemId and their counts are merged
 * or reduced in place.
 */
using UnityEngine;
using System.Collections.Generic;
using Model;
using Common;
/// <summary>
/// 游戏数据 和 UserData_back 组合使用 统一管理用户数据
/// </summary>
public class UserData
{
	/// <summary>
	/// 用户 id
	/// </summary>
	public string userGUID;


	/// <summary>
	/// 魔法石
	/// </summary>
	private int m_money;
    /// <summary>
    /// 铜币
    /// </summary>
	private int m_gold;
	/// <summary>
	/// 体力
	/// </summary>
	private int m_Energy;

	/// <summary>
	/// Setting money refreshes the diamond display on TopUI only when that view exists and has its
	/// transform loaded; otherwise the value is just stored.
	/// </summary>
	public int money 
	{ 
		get{return m_money;}
		set{
			m_money=value;
			TopUI topui=AppUtility.Singleton<GameUIMgr>.GetInstance ().GetUI (UINameID.UI_NAME_TOPUI) as TopUI;
			if (topui!=null && topui.m_UITrans!=null)topui.SetDiamon();
		}  
	}
	/// <summary>
	/// Same pattern as money, refreshing the gold display through SetGold.
	/// </summary>
	public int glod
	{ 
		get{return m_gold;} 
		set{
			m_gold=value;
			TopUI topui=AppUtility.Singleton<GameUIMgr>.GetInstance ().GetUI (UINameID.UI_NAME_TOPUI) as TopUI;
			if (topui!=null && topui.m_UITrans!=null)topui.SetGold();
		}
	}

	public int maxEnergy;
	/// <summary>
	/// The setter refreshes TopUI through SetEnergy; maxEnergy and curEnergy are separate fields
	/// that it leaves unchanged.
	/// </summary>
	public int energy
	{ 
		get{return m_Energy;} 
		set{
			m_Energy=value;
			TopUI topui=AppUtility.Singleton<GameUIMgr>.GetInstance ().GetUI (UINameID.UI_NAME_TOPUI) as TopUI;
			if (topui!=null && topui.m_UITrans!=null)topui.SetEnergy();
		}
	}

	public int curEnergy;
	public string lastAddEnergyTime;
	/// <summary>
	/// 当前 选择关卡
	/// </summary>
	public int levelIndex;
	/// <summary>
	/// 主角模型 moudle id
	/// </summary>
	public int curPlayerMoudleId=0;
	public int lotteryDay;
	public int lotteryCount;
	public int lotteryRate;
	public int infinityTopScores=0;
    /// <summary>
    /// 设置的消息
    /// </summary>
	public bool settingMessage=false;
    /// <summary>
    /// 设置的音乐
    /// </summary>
	public bool settingMusic=false;
    /// <summary>
    /// 设置的音效
    /// </summary>
	public bool settingSound=false;


	public int guideStep=0;

	public string HaveBuyGift=null;
	/// <summary>
	/// 获取到的 主角列表
	/// </summary>
	public List<PlayerData> playerList;
	/// <summary>
	/// 获取到的 宠物列表
	/// </summary>
	public List<PetData> petList;
	/// <summary>
	/// 游戏关卡数据 【 成功结束 才能解锁】
	/// </summary>
	public List<GameLevelData> levelList;
	/// <summary>
	/// 道具列表
	/// </summary>
	public List<GameItemData> itemList;



	public UserData(){
		playerList=new List<PlayerData> ();
		petList=new List<PetData> ();
		levelList=new List<GameLevelData> ();
		itemList = new List<GameItemData> ();
	}


	/// <summary>
	/// Returns the first player with a matching moudleID, or null without logging, unlike
	/// GetcurPlayerData.
	/// </summary>
	public PlayerData GetPlayerDataByMoudleId(int moudle){
		foreach (PlayerData pd in playerList) {
			if(pd.moudleID==moudle)return pd;
		}
		return null;
	}

	public PlayerData GetcurPlayerData(){
		foreach (PlayerData pd in playerList) {
			if (pd.moudleID == curPlayerMoudleId)
				return pd;
		}
		AppUtility.Singleton<EngineDebug>.GetInstance ().Error ("moudleId is not contain in UserData.playerList");
		return null;
	}

	public Model.PlayerLVDto GetcurPlayerLvCsvData(){
		foreach (PlayerData pd in playerList) {
			if (pd.moudleID == curPlayerMoudleId) {
				// The level table key combines module and level: module 3 at level 5 gives 3 * 100
				// + 5 = 305.
				Model.PlayerLVDto pld = AppUtility.Singleton<Model.FileMgr>.GetInstance ().GetPlayerLvDtoData (curPlayerMoudleId * 100 + pd.level);
				return pld;
			}
		}
		AppUtility.Singleton<EngineDebug>.GetInstance ().Error ("moudleId is not contain in UserData.playerList");
		return null;

	}

	public Dictionary<int,List<Model.EmitterBulletDto>> GetCurPlayerEmitterIds(){

		// Reads the current player of the GameDataCenter singleton's gUserData rather than this
		// object, then returns that level entry's bulletdic.
		Model.PlayerLVDto pldto =AppUtility.Singleton<Model.GameDataCenter>.GetInstance ().gUserData.GetcurPlayerLvCsvData();
    return pldto.bulletdic;
	}
	/// <summary>
	/// Replaces the matching entry at the same index, keeping list order; an unknown module only
	/// logs an error and adds nothing.
	/// </summary>
	public void SetPlayerDataByMoudleId(int moudle,PlayerData playerdata){
		for (int i = 0; i < playerList.Count; i++) {
			if(playerList[i].moudleID==moudle){
				playerList[i]=playerdata;
				return;
			}
		}

		AppUtility.Singleton<EngineDebug>.GetInstance ().Error ("moudleId is not contain in UserData.playerList");
	}

	/// <summary>
	/// If the module is already present an error is logged and the list stays unchanged, so
	/// moudleID stays unique within playerList.
	/// </summary>
	public void AddPlayerDataByMoudleId(int moudle,PlayerData playerdata){
		for (int i = 0; i < playerList.Count; i++) {
			if(playerList[i].moudleID==moudle){
				AppUtility.Singleton<EngineDebug>.GetInstance ().Error ("moudleId is contain in UserData.playerList");
				return;
			}
		}

		playerList.Add (playerdata);
	}

	/// <summary>
	/// Builds a new list of the pets with isFight set, in petList order; it is empty when no pet
	/// fights.
	/// </summary>
	public List<PetData> GetFightPetList(){

		List<PetData> back=new List<PetData>();
		for (int i = 0; i < petList.Count; i++) {
			if(petList[i].isFight){
		
				back.Add(petList[i]);
			}
		}
		return back;
	}

    public PetData GetPetInData(int moudleId)
    {
        for (int i = 0; i < petList.Count; i++)
        {

            if (petList[i].moudleID == moudleId)
            {

                return petList[i];
            }
        }
        return null;
    }

	public GameItemData GetItemByItemId(int id){

		for (int i = 0; i < itemList.Count; i++) {
			if(itemList[i].itemId==id){
				return itemList[i];
			}
		}

		return null;
	}

	public GameItemData GetItemByPetId(int Petid){

		// Maps the pet id to its item id through the pet table, then returns the first item with
		// that id.
		Model.PetDto petcsvdata = AppUtility.Singleton<Model.FileMgr>.GetInstance ().GetPetData (Petid);
		for (int i = 0; i < itemList.Count; i++) {
			if(itemList[i].itemId==petcsvdata.itemid){
				return itemList[i];
			}
		}
		
		return null;
	}

	public GameItemData GetItemByPlayerId(int Playerid){
		
		Model.PlayerDto playercsvdata = AppUtility.Singleton<Model.FileMgr>.GetInstance ().GetPlayerDtoData (Playerid);
		for (int i = 0; i < itemList.Count; i++) {
			if(itemList[i].itemId==playercsvdata.itemid){
				return itemList[i];
			}
		}
		
		return null;
	}
	/// <summary>
	/// An existing entry gains the incoming count and the passed object is not stored, e.g. 3 held
	/// plus 2 gives 5; an unknown id stores the passed object itself.
	/// </summary>
	public void AddItemData(GameItemData itemdata){
		foreach (GameItemData gid in itemList) {
			if(gid.itemId==itemdata.itemId){
				gid.count+= itemdata.count;
				return;
			}
		}
		itemList.Add (itemdata);
	}

    public void AddItemCount(int itemid,int count)
    {
        foreach (GameItemData gid in itemList)
        {
            if (gid.itemId == itemid)
            {
                gid.count += count;
                return;
            }
        }
        // An unknown id gets a new entry holding the given count.
        GameItemData tgid = new GameItemData();
        tgid.itemId = itemid;
        tgid.count = count;
        itemList.Add(tgid);
    }
    public bool CutItemCount(int itemid, int count)
    {
        foreach (GameItemData gid in itemList)
        {
            if (gid.itemId == itemid)
            {
                // Subtracts only when enough is held: with 5 held, cutting 5 leaves 0 and returns
                // true, while cutting 6 returns false and changes nothing; a missing item also
                // returns false.
                if (gid.count >= count)
                {
                    gid.count -= count;
                    return true;
                }
                else
                {
                    return false;
                }

            }
        }

        return false;
    }



}

public class PlayerData{
	/// <summary>
	/// mini-mouse模型表 数据库 的moudleId 对应 playerModeling表格
	/// </summary>
	public bool isLock;
	/// <summary>
	/// Key matched by the player lookup, set and add methods in UserData.
	/// </summary>
	public int moudleID;
	public int level;
}

public class PetData{

	/// <summary>
	/// mini-mouse模型表 数据库 的id 对应 petmodeling表格
	/// </summary>
	public int moudleID;
	public int level;
	/// <summary>
	/// 1,2,3
	/// </summary>
	public int pos;
	/// <summary>
	/// GetFightPetList selects pets by this flag.
	/// </summary>
	public bool isFight;
}

public class GameLevelData{
	public int moudleID;
	public int star;
	public bool Crown;
	public bool isGetFirstReward;
	public bool isGetTaskReward;
	public bool isGetBoxReward;
}

public class GameItemData{
	/// <summary>
	/// Key on which AddItemData, AddItemCount and CutItemCount find an entry before changing count
	/// in place.
	/// </summary>
	public int itemId;
	public int count;
}
