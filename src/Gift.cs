/*
 * Loads and drives a gift-pack purchase popup. LoadObject requests two UI bundles, LoadUICallBack
 * counts them down, and Init builds the panel once both have arrived. SetActive picks a page,
 * either at random among packs 6 to 9 not yet recorded as bought or as given by the caller, and
 * fills the "big" layout (pages up to 9) or the "small" one from the first ShopDto of that page.
 * The buy button starts an SDK payment for the current page; on success the purchase is recorded,
 * the rewards are granted and listed in the GetList panel, and the save file is written. Back
 * hides everything, restores the underlying UI and runs the stored callback once; page and action
 * are the state these steps share.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using TelsaRen;
using AppUtility;
using Model;

/// <summary>
/// Builds on UIBass's m_UITrans, m_objList and m_loadObjectCount. Init must have run before
/// SetActive, ShowBuyGift or BuyGift, since each of them reads transforms that Init finds.
/// </summary>
public class Gift : UIBass
{

    /// <summary>
    /// Slot container of the layout SetActive last filled. Its child slots are named 1, 2, 3 and so
    /// on, and each holds IconPrefab/board, IconPrefab/Sprite and Label.
    /// </summary>
    Transform m_ItemList;
    /// <summary>
    /// Grid of reward slots 1 to 4 in the purchase-result panel. Its parent is the panel itself,
    /// which also holds the close Button wired in Init.
    /// </summary>
    Transform m_GetList;
    /// <summary>
    /// Either the big or the small layout, as chosen by SetActive. Back hides it only once it has
    /// been set.
    /// </summary>
    Transform m_GiftShow;
    /// <summary>
    /// Atlas taken from the loaded IconPrefab in Init. It is assigned to every board and icon
    /// sprite before that sprite's name is set.
    /// </summary>
    UIAtlas m_Atlas;
    /// <summary>
    /// Written by SetActive or SetRandomPage and read again by BuyGift when the button is tapped,
    /// so a purchase uses whatever page was set last.
    /// </summary>
    int page;//当前页码
    /// <summary>
    /// Stored by SetActive and run at most once per stored value. It runs at once when no random
    /// pack is left; otherwise Back runs it and then clears it.
    /// </summary>
    public  Action action;//回调

	/// <summary>
	/// Only when the panel has not been built does this request the two bundles. It raises
	/// m_loadObjectCount once per request, and LoadUICallBack counts the value back down.
	/// </summary>
	public override void LoadObject()
	{
		base.LoadObject();
		if(m_UITrans == null)
		{
            //资源加载赋值
			LoadIconData giftData = new LoadIconData();
			giftData.packName = "UIGift";
			giftData.name = "GiftUI";
			giftData.LoadIconCallBack = LoadUICallBack;
			BundleMgr.Instance.LoadUIIcon(giftData);
			m_loadObjectCount += 1;

			LoadIconData iconData = new LoadIconData();
			iconData.packName = "IconPrefab";
			iconData.name = "IconPrefab";
			iconData.LoadIconCallBack = LoadUICallBack;
			BundleMgr.Instance.LoadUIIcon(iconData);
			m_loadObjectCount += 1;
		}
	}
    public override void Release()
	{

	}

    //资源加载回调
	void LoadUICallBack(LoadIconData data)
	{
		// Each arriving bundle lowers the count and is stored under its name, so Init can index
		// m_objList by "GiftUI" and "IconPrefab". A name already present keeps its first object.
		m_loadObjectCount -= 1;
		if(!m_objList.ContainsKey(data.name))
			m_objList.Add(data.name,data.ob);

		// Init runs when the last outstanding load returns: the count goes from 2 to 1 after the
		// first callback and from 1 to 0 after the second.
		if(m_loadObjectCount == 0)
			Init();
	}
    //初始化ui
	public override void Init()
	{
		// The root is instantiated and then set inactive, so nothing shows until SetActive or a
		// ShowBuyGift overload activates it.
		GameObject giftObject = Instantiate(m_objList["GiftUI"]) as GameObject;
		giftObject.SetActive(false);
		giftObject.name = "GiftUI";
		giftObject.transform.parent = GameUICommon.UI_LAYER_5000;
		mUITrans = giftObject.transform;
		// GetList is looked up here once and reused by every method that lists rewards.
		m_GetList = m_UITrans.FindChild("GetUI/GetList");
		GameObject go = m_objList["IconPrefab"] as GameObject;
		// The atlas is read from the IconPrefab asset as loaded; that asset is never instantiated
		// here.
		m_Atlas = go.transform.FindChild("Sprite").GetComponent<UISprite>().atlas;

		// Each button gets its action on onPlay and OnButtonPlay on onClick. BuyGift and Back
		// later clear the listener's isLock on that same button.
		UIEventListener.Get(m_UITrans.FindChild("big/button").gameObject).onPlay += BuyGift;
		UIEventListener.Get(m_UITrans.FindChild("big/button").gameObject).onClick += OnButtonPlay;

		UIEventListener.Get(m_UITrans.FindChild("small/button").gameObject).onPlay += BuyGift;
		UIEventListener.Get(m_UITrans.FindChild("small/button").gameObject).onClick += OnButtonPlay;

		UIEventListener.Get(m_UITrans.FindChild("big/back").gameObject).onPlay += Back;
		UIEventListener.Get(m_UITrans.FindChild("big/back").gameObject).onClick += OnButtonPlay;

		UIEventListener.Get(m_UITrans.FindChild("small/back").gameObject).onPlay += Back;
		UIEventListener.Get(m_UITrans.FindChild("small/back").gameObject).onClick += OnButtonPlay;

		// The result panel's Button, a sibling of GetList, closes the popup through Back just like
		// the two back buttons.
		UIEventListener.Get(m_GetList.parent.FindChild("Button").gameObject).onPlay += Back;
		UIEventListener.Get(m_GetList.parent.FindChild("Button").gameObject).onClick += OnButtonPlay;
	}
    /// <summary>
    /// 显示礼包
    /// </summary>
    /// <param name="random">是否随机页码</param>
    /// <param name="GiftIDPage">前端确定页码</param>
    /// <param name="act">确认回调</param>
	public void SetActive(bool random = true, int GiftIDPage = 0, Action act = null)
	{
        // The callback is stored before any branch, so both the early return below and Back see
        // it.
        action = act;//回调
        if (random)
        {
            // With random set, page comes from SetRandomPage. When that returns false nothing is
            // shown, and the callback runs at once and is cleared.
            if (!SetRandomPage())//是否需要弹礼包 页码大于0则显示 
            {
                if (act != null)
                {
                    act() ;//回调
                    action = null;
                }
                return;
            }
        }
        else
        {
            // An explicit page is used as given, without being checked against the purchase
            // record.
            page = GiftIDPage;//设置page
        }
		// Only the first entry of the page's shop list is read by everything below.
		List<ShopDto> m_ShopList = FileMgr.GetInstance().GetShopDataByPage(page);
		// Pages up to 9 use the big layout with five slots; higher pages use the small layout with
		// three.
		if(page <= 9)
		{
			m_GiftShow = m_UITrans.FindChild("big");
			m_ItemList = m_GiftShow.FindChild("itemlist");
			// The layout is hidden while its slots are rewritten and shown again at the end of the
			// method.
			m_GiftShow.gameObject.SetActive(false);
            //设置礼包item内容
			for(int i = 0;i<m_ShopList[0].gettype.Count;i++)
			{
				m_ItemList.FindChild((i+1).ToString() + "/IconPrefab/board").GetComponent<UISprite>().atlas = m_Atlas;
				m_ItemList.FindChild((i+1).ToString() + "/IconPrefab/board").GetComponent<UISprite>().spriteName = "ui_tydik02";
				if(m_ShopList[0].gettype[i] == 2 || m_ShopList[0].gettype[i] == 5200010)
				{
					m_ItemList.FindChild((i+1).ToString() + "/IconPrefab/Sprite").GetComponent<UISprite>().atlas = m_Atlas;
					m_ItemList.FindChild((i+1).ToString() + "/IconPrefab/Sprite").GetComponent<UISprite>().spriteName = "s5200010";
					m_ItemList.FindChild((i+1).ToString() + "/Label").GetComponent<UILabel>().text = "钻石x" + m_ShopList[0].getcount[i]; 
				}
				else if(m_ShopList[0].gettype[i] == 3 || m_ShopList[0].gettype[i] == 5100010)
				{
					m_ItemList.FindChild((i+1).ToString() + "/IconPrefab/Sprite").GetComponent<UISprite>().atlas = m_Atlas;
					m_ItemList.FindChild((i+1).ToString() + "/IconPrefab/Sprite").GetComponent<UISprite>().spriteName = "s5100010";
					m_ItemList.FindChild((i+1).ToString() + "/Label").GetComponent<UILabel>().text = "金币x" + m_ShopList[0].getcount[i]; 
				}
				else if(m_ShopList[0].gettype[i] == 5600050)
				{
					m_ItemList.FindChild((i+1).ToString() + "/IconPrefab/Sprite").GetComponent<UISprite>().atlas = m_Atlas;
					m_ItemList.FindChild((i+1).ToString() + "/IconPrefab/Sprite").GetComponent<UISprite>().spriteName = "s5600050";
					m_ItemList.FindChild((i+1).ToString() + "/Label").GetComponent<UILabel>().text = "体力x" + m_ShopList[0].getcount[i]; 
				}
				else
				{
					m_ItemList.FindChild((i+1).ToString() + "/IconPrefab/Sprite").GetComponent<UISprite>().atlas = m_Atlas;
					m_ItemList.FindChild((i+1).ToString() + "/IconPrefab/Sprite").GetComponent<UISprite>().spriteName = "s" + m_ShopList[0].gettype[i];
					ItemDto dto_item = FileMgr.GetInstance().GetItemData(m_ShopList[0].gettype[i]);
					m_ItemList.FindChild((i+1).ToString() + "/Label").GetComponent<UILabel>().text = dto_item.name + "x" + m_ShopList[0].getcount[i]; 
				}
				m_ItemList.FindChild((i+1).ToString()).gameObject.SetActive(true);
			}
			// Slots past the reward count, up to 5, are hidden so that a smaller pack shows none
			// of a previous pack's rewards. For example, 3 rewards hide slots 4 and 5.
			for(int i = m_ShopList[0].gettype.Count;i<5;i++)
			{
				m_ItemList.FindChild((i+1).ToString()).gameObject.SetActive(false);
			}
			
			
			// costcount is divided by 100 and formatted with one optional decimal, so 600 gives
			// "6" and 650 gives "6.5". The same text, with 元 appended, goes to the "new" label.
			m_GiftShow.FindChild("button/Label").GetComponent<UILabel>().text = (m_ShopList[0].costcount / 100f).ToString("0.#");
			m_GiftShow.FindChild("old").GetComponent<UILabel>().text = m_ShopList[0].describe;
			m_GiftShow.FindChild("new").GetComponent<UILabel>().text = (m_ShopList[0].costcount / 100f).ToString("0.#") + "元";
			//是否是第一个礼包显示相应文字
			m_GiftShow.FindChild("S1").gameObject.SetActive(page == 6);
			// S1 to S4 together: exactly one of them is active when page is 6 to 9, the four pages
			// SetRandomPage can return. Any other page up to 9 hides all four.
			m_GiftShow.FindChild("S2").gameObject.SetActive(page == 7);
			m_GiftShow.FindChild("S3").gameObject.SetActive(page == 8);
			m_GiftShow.FindChild("S4").gameObject.SetActive(page == 9);
			//ui背景图
			m_GiftShow.FindChild("name").GetComponent<UISprite>().spriteName = GetGiftUIName(page);
			// GiftIDPage is 0 on a random call with default arguments, so MainUI.GiftClickBack
			// runs there but not when a page was passed. This call exists only in the big layout.
			if(GiftIDPage == 0 )
			{
				MainUI _mainUI = GameUIMgr.GetInstance().GetUI(UINameID.UI_NAME_MAINUI) as MainUI;
				_mainUI.GiftClickBack ();
			}
		}
		else
		{
			// The small layout repeats the same filling with three slots, without the S1 to S4
			// markers and without the MainUI call.
			m_GiftShow = m_UITrans.FindChild("small");
			m_ItemList = m_GiftShow.FindChild("itemlist");
			m_GiftShow.gameObject.SetActive(false);
			#region 减小了item个数
			for(int i = 0;i<m_ShopList[0].gettype.Count;i++)
			{
				m_ItemList.FindChild((i+1).ToString() + "/IconPrefab/board").GetComponent<UISprite>().atlas = m_Atlas;
				m_ItemList.FindChild((i+1).ToString() + "/IconPrefab/board").GetComponent<UISprite>().spriteName = "ui_tydik02";
				if(m_ShopList[0].gettype[i] == 2 || m_ShopList[0].gettype[i] == 5200010)
				{
					m_ItemList.FindChild((i+1).ToString() + "/IconPrefab/Sprite").GetComponent<UISprite>().atlas = m_Atlas;
					m_ItemList.FindChild((i+1).ToString() + "/IconPrefab/Sprite").GetComponent<UISprite>().spriteName = "s5200010";
					m_ItemList.FindChild((i+1).ToString() + "/Label").GetComponent<UILabel>().text = "钻石x" + m_ShopList[0].getcount[i]; 
				}
				else if(m_ShopList[0].gettype[i] == 3 || m_ShopList[0].gettype[i] == 5100010)
				{
					m_ItemList.FindChild((i+1).ToString() + "/IconPrefab/Sprite").GetComponent<UISprite>().atlas = m_Atlas;
					m_ItemList.FindChild((i+1).ToString() + "/IconPrefab/Sprite").GetComponent<UISprite>().spriteName = "s5100010";
					m_ItemList.FindChild((i+1).ToString() + "/Label").GetComponent<UILabel>().text = "金币x" + m_ShopList[0].getcount[i]; 
				}
				else if(m_ShopList[0].gettype[i] == 5600050)
				{
					m_ItemList.FindChild((i+1).ToString() + "/IconPrefab/Sprite").GetComponent<UISprite>().atlas = m_Atlas;
					m_ItemList.FindChild((i+1).ToString() + "/IconPrefab/Sprite").GetComponent<UISprite>().spriteName = "s5600050";
					m_ItemList.FindChild((i+1).ToString() + "/Label").GetComponent<UILabel>().text = "体力x" + m_ShopList[0].getcount[i]; 
				}
				else
				{
					m_ItemList.FindChild((i+1).ToString() + "/IconPrefab/Sprite").GetComponent<UISprite>().atlas = m_Atlas;
					m_ItemList.FindChild((i+1).ToString() + "/IconPrefab/Sprite").GetComponent<UISprite>().spriteName = "s" + m_ShopList[0].gettype[i];
					ItemDto dto_item = FileMgr.GetInstance().GetItemData(m_ShopList[0].gettype[i]);
					m_ItemList.FindChild((i+1).ToString() + "/Label").GetComponent<UILabel>().text = dto_item.name + "x" + m_ShopList[0].getcount[i]; 
				}
				m_ItemList.FindChild((i+1).ToString()).gameObject.SetActive(true);
			}
			// Slots past the reward count, up to slot 3, are hidden.
			for(int i = m_ShopList[0].gettype.Count;i<3;i++)
			{
				m_ItemList.FindChild((i+1).ToString()).gameObject.SetActive(false);
			}
			#endregion
						
			m_GiftShow.FindChild("button/Label").GetComponent<UILabel>().text = (m_ShopList[0].costcount / 100f).ToString("0.#");
			m_GiftShow.FindChild("old").GetComponent<UILabel>().text = m_ShopList[0].describe;
			m_GiftShow.FindChild("new").GetComponent<UILabel>().text = (m_ShopList[0].costcount / 100f).ToString("0.#") + "元";

			// Here GetGiftUIName supplies names for pages 10, 11, 12 and 14; any other page above
			// 9 gets null.
			m_GiftShow.FindChild("name").GetComponent<UISprite>().spriteName = GetGiftUIName(page);
		}
		// The chosen layout is activated and then the root; the other layout is left in whatever
		// state it had.
		m_GiftShow.gameObject.SetActive(true);
		mUITrans.gameObject.SetActive(true);
	}

	//随机页码，true有可显示的礼包
    /// <summary>
    /// 是否有礼包可显示
    /// </summary>
    public bool SetRandomPage()
    {
        // A null purchase record is replaced with an empty string and saved at once, so the Split
        // here never sees null. A page passed to SetActive skips this, so BuyGift checks for null.
        if (GameDataCenter.GetInstance().gUserData.HaveBuyGift == null)
        {	
            GameDataCenter.GetInstance().gUserData.HaveBuyGift = string.Empty;
            FileMgr.GetInstance().SaveDataFile();
        }
        // The record is a #-joined list of bought page ids. Empty pieces, such as the one before a
        // leading #, are dropped.
        string[] strHaveBuyEquip = GameDataCenter.GetInstance().gUserData.HaveBuyGift.Split(new string[] { "#" },System.StringSplitOptions.RemoveEmptyEntries);
        // The candidate pages start as the four ids 6 to 9, and each bought id is removed by text
        // replacement.
        string hasBuyGift = "6#7#8#9";
        for (int i = 0; i < strHaveBuyEquip.Length; i++)
        {
            // Example: the record "#6#8" gives pieces 6 and 8, and "6#7#8#9" becomes "#7##9".
            hasBuyGift = hasBuyGift.Replace(strHaveBuyEquip[i],string.Empty);
        }
        // Splitting again without empty entries leaves the unbought pages, 7 and 9 in the example.
        // With all four bought nothing remains, and the method returns false.
        string[] strHasArrey = hasBuyGift.Split(new string[] { "#" }, System.StringSplitOptions.RemoveEmptyEntries);
        if (strHasArrey.Length > 0)
        {
            // The int overload of Random.Range excludes its upper bound, so each remaining page
            // has an equal chance of being picked.
            int pageIndex = UnityEngine.Random.Range(0,strHasArrey.Length);
            page = int.Parse(strHasArrey[pageIndex]);
            return true;
        }
        return false;
    }
    /// <summary>
    /// 根据页码显示对应的ui名
    /// </summary>
    string GetGiftUIName(int page)
    {
        // Maps a page to the sprite name of its layout title. Pages not listed here, such as 13,
        // get null.
        if (page == 6)
            return "ui_libao033";
        if (page == 7)
            return "ui_libao01";
        if (page == 8)
            return "ui_libao02";
        if (page == 9)
            return "ui_libao44";
        if (page == 11)
            return "djlb";
        if (page == 10)
            return "cllb";
        if (page == 12)
            return "zylb";
        if (page == 14)
            return "tllb";
        return null;
    }
    /// <summary>
    /// 购买礼包
    /// </summary>
	void BuyGift(GameObject go)
	{
		// The pack is looked up from page at tap time, and both payment callbacks capture this
		// dto.
		ShopDto dto = FileMgr.GetInstance().GetShopDataByPage(page)[0];

        // Both outcomes clear isLock on the tapped button, so it can be pressed again however the
        // payment ends.
        GlobolFun.GetInstance().GoToSDKPay(dto, () =>
        {
            // Only pages 6–9 are recorded as bought, so only they drop out of the random pool.
            // Other pages can be bought again. The page is the tapped pack's, whatever shows now.
            if (dto.page == 6 || dto.page == 7 || dto.page == 8 || dto.page == 9)
            {
                // Contains is a substring test on the joined string, and the id is appended only
                // when it is not already there; a record still null takes the id as its first.
                if (GameDataCenter.GetInstance().gUserData.HaveBuyGift == null || !GameDataCenter.GetInstance().gUserData.HaveBuyGift.Contains(dto.page.ToString()))
                {
                    GameDataCenter.GetInstance().gUserData.HaveBuyGift += "#" + dto.page;
                }	
            }
            // Grants the rewards and fills GetList before the save, so the saved file holds both
            // the record and the rewards.
            BuyGift(dto);
            
            FileMgr.GetInstance().SaveDataFile();
            // The result panel is shown and its grid repositioned after BuyGift has toggled the
            // slots.
            m_GetList.parent.gameObject.SetActive(true);
            m_GetList.GetComponent<UIGrid>().Reposition();
            go.GetComponent<UIEventListener>().isLock = false;
        }, () =>
        {
            BuyGiftFail();
            go.GetComponent<UIEventListener>().isLock = false;
        } );
	}
    /// <summary>
    /// 显示购买礼包ui
    /// </summary>
	public void ShowBuyGift(ShopDto dto)
	{
		// Fills the result panel for display only; nothing is granted. There are four slots, so
		// rewards past the fourth are not shown, and unused slots are hidden in the same loop.
		for(int i = 0;i<4;i++)
		{
		    if (i < dto.gettype.Count)
		    {
				m_GetList.FindChild((i+1).ToString() + "/IconPrefab/board").GetComponent<UISprite>().atlas = m_Atlas;
				m_GetList.FindChild((i+1).ToString() + "/IconPrefab/board").GetComponent<UISprite>().spriteName = "ui_tydik02";
				if(dto.gettype[i] == 2 || dto.gettype[i] == 5200010)
				{
					m_GetList.FindChild((i+1).ToString() + "/Label").GetComponent<UILabel>().text = "钻石x" + (dto.getcount[i] + dto.externalcount); 
					m_GetList.FindChild((i+1).ToString() + "/IconPrefab/Sprite").GetComponent<UISprite>().atlas = m_Atlas;
					m_GetList.FindChild((i+1).ToString() + "/IconPrefab/Sprite").GetComponent<UISprite>().spriteName = "s5200010";
				}
				else if(dto.gettype[i] == 3 || dto.gettype[i] == 5100010)
				{
					m_GetList.FindChild((i+1).ToString() + "/Label").GetComponent<UILabel>().text = "金币x" + (dto.getcount[i] + dto.externalcount); 
					m_GetList.FindChild((i+1).ToString() + "/IconPrefab/Sprite").GetComponent<UISprite>().atlas = m_Atlas;
					m_GetList.FindChild((i+1).ToString() + "/IconPrefab/Sprite").GetComponent<UISprite>().spriteName = "s5100010";
				}
				else if(dto.gettype[i] == 5600050)
				{
					m_GetList.FindChild((i+1).ToString() + "/IconPrefab/Sprite").GetComponent<UISprite>().atlas = m_Atlas;
					m_GetList.FindChild((i+1).ToString() + "/IconPrefab/Sprite").GetComponent<UISprite>().spriteName = "s5600050";
					m_GetList.FindChild((i+1).ToString() + "/Label").GetComponent<UILabel>().text = "体力x" + dto.getcount[i];
				}
				else
				{
					m_GetList.FindChild((i+1).ToString() + "/IconPrefab/Sprite").GetComponent<UISprite>().atlas = m_Atlas;
					m_GetList.FindChild((i+1).ToString() + "/IconPrefab/Sprite").GetComponent<UISprite>().spriteName = "s" + dto.gettype[i];
					ItemDto dto_item = FileMgr.GetInstance().GetItemData(dto.gettype[i]);
					m_GetList.FindChild((i+1).ToString() + "/Label").GetComponent<UILabel>().text = dto_item.name + "x" + dto.getcount[i]; 
				}		
				m_GetList.FindChild((i+1).ToString()).gameObject.SetActive(true);
			}
			else
			{
				m_GetList.FindChild((i+1).ToString()).gameObject.SetActive(false);
			}
		}
		// Both gift layouts are hidden, so only the result panel shows over the root.
		m_GetList.parent.gameObject.SetActive(true);
		m_UITrans.FindChild("big").gameObject.SetActive(false);
		m_UITrans.FindChild("small").gameObject.SetActive(false);
		m_UITrans.gameObject.SetActive(true);
		m_GetList.GetComponent<UIGrid>().Reposition();	
	}
    /// <summary>
    /// 显示获取的物品ui
    /// </summary>
	public void ShowBuyGift(List<GameItemData> list)
	{
		// Same display as the ShopDto overload, but ids and counts come from the GameItemData
		// entries, and every label shows the entry's count alone.
		for(int i = 0;i<4;i++)
		{
		    if (i < list.Count)
		    {
				m_GetList.FindChild((i+1).ToString() + "/IconPrefab/board").GetComponent<UISprite>().atlas = m_Atlas;
				m_GetList.FindChild((i+1).ToString() + "/IconPrefab/board").GetComponent<UISprite>().spriteName = "ui_tydik02";
				if(list[i].itemId == 2 || list[i].itemId == 5200010)
				{
					m_GetList.FindChild((i+1).ToString() + "/Label").GetComponent<UILabel>().text = "钻石x" + list[i].count; 
					m_GetList.FindChild((i+1).ToString() + "/IconPrefab/Sprite").GetComponent<UISprite>().atlas = m_Atlas;
					m_GetList.FindChild((i+1).ToString() + "/IconPrefab/Sprite").GetComponent<UISprite>().spriteName = "s5200010";
				}
				else if(list[i].itemId == 3 || list[i].itemId == 5100010)
				{
					m_GetList.FindChild((i+1).ToString() + "/Label").GetComponent<UILabel>().text = "金币x" + list[i].count; 
					m_GetList.FindChild((i+1).ToString() + "/IconPrefab/Sprite").GetComponent<UISprite>().atlas = m_Atlas;
					m_GetList.FindChild((i+1).ToString() + "/IconPrefab/Sprite").GetComponent<UISprite>().spriteName = "s5100010";
				}
				else if(list[i].itemId == 5600050)
				{
					m_GetList.FindChild((i+1).ToString() + "/IconPrefab/Sprite").GetComponent<UISprite>().atlas = m_Atlas;
					m_GetList.FindChild((i+1).ToString() + "/IconPrefab/Sprite").GetComponent<UISprite>().spriteName = "s5600050";
					m_GetList.FindChild((i+1).ToString() + "/Label").GetComponent<UILabel>().text = "体力x" + list[i].count;
				}
				else
				{
					m_GetList.FindChild((i+1).ToString() + "/IconPrefab/Sprite").GetComponent<UISprite>().atlas = m_Atlas;
					m_GetList.FindChild((i+1).ToString() + "/IconPrefab/Sprite").GetComponent<UISprite>().spriteName = "s" + list[i].itemId;
					ItemDto dto_item = FileMgr.GetInstance().GetItemData(list[i].itemId);
					m_GetList.FindChild((i+1).ToString() + "/Label").GetComponent<UILabel>().text = dto_item.name + "x" + list[i].count; 
				}		
				m_GetList.FindChild((i+1).ToString()).gameObject.SetActive(true);
			}
			else
			{
				m_GetList.FindChild((i+1).ToString()).gameObject.SetActive(false);
			}
		}
		m_GetList.parent.gameObject.SetActive(true);
		m_UITrans.FindChild("big").gameObject.SetActive(false);
		m_UITrans.FindChild("small").gameObject.SetActive(false);
		m_UITrans.gameObject.SetActive(true);
		m_GetList.GetComponent<UIGrid>().Reposition();	
	}

	public void BuyGiftFail()
	{

	}
	public void BuyGift(ShopDto dto)
	{
		// i is declared outside the loop so the second loop continues from the first unfilled
		// slot. For example, 2 rewards fill slots 1 and 2 and hide slots 3 and 4.
		int i = 0;
		for(; i < 4; i++)
		{
		    // Stops once i passes the last reward index. With zero rewards it breaks at once, and
		    // all four slots are then hidden.
		    if (i > dto.gettype.Count - 1)
		    {
				break; 	
			}
			m_GetList.FindChild((i+1).ToString() + "/IconPrefab/board").GetComponent<UISprite>().atlas = m_Atlas;
			m_GetList.FindChild((i+1).ToString() + "/IconPrefab/board").GetComponent<UISprite>().spriteName = "ui_tydik02";

			// TopUI is looked up for each reward and refreshed only when it and its transform
			// exist, so granting still works when that UI is not built.
			TopUI _topUI = GameUIMgr.GetInstance().GetUI(UINameID.UI_NAME_TOPUI) as TopUI;
			if(dto.gettype[i] == 2 || dto.gettype[i] == 5200010)
			{
				// Adds getcount to the player's currency through GlobolFun, then refreshes the top
				// bar's figure.
				GlobolFun.GetInstance().AddDiamon(dto.getcount[i]);
				m_GetList.FindChild((i+1).ToString() + "/Label").GetComponent<UILabel>().text = "钻石x" + (dto.getcount[i] + dto.externalcount); 
				m_GetList.FindChild((i+1).ToString() + "/IconPrefab/Sprite").GetComponent<UISprite>().atlas = m_Atlas;
				m_GetList.FindChild((i+1).ToString() + "/IconPrefab/Sprite").GetComponent<UISprite>().spriteName = "s5200010";
				if (_topUI != null && _topUI.mUITrans != null)
				{
				    _topUI.SetDiamon();
				}
                
			}
			else if(dto.gettype[i] == 3 || dto.gettype[i] == 5100010)
			{
				GlobolFun.GetInstance().AddGold(dto.getcount[i]);
				m_GetList.FindChild((i+1).ToString() + "/Label").GetComponent<UILabel>().text = "金币x" + (dto.getcount[i] + dto.externalcount); 
				m_GetList.FindChild((i+1).ToString() + "/IconPrefab/Sprite").GetComponent<UISprite>().atlas = m_Atlas;
				m_GetList.FindChild((i+1).ToString() + "/IconPrefab/Sprite").GetComponent<UISprite>().spriteName = "s5100010";
				if (_topUI != null && _topUI.mUITrans != null)
				{
				    _topUI.SetGold();
				}
			}
			else if(dto.gettype[i] == 5600050)
			{
				GlobolFun.GetInstance().AddEnergy(dto.getcount[i],true);
				m_GetList.FindChild((i+1).ToString() + "/IconPrefab/Sprite").GetComponent<UISprite>().atlas = m_Atlas;
				m_GetList.FindChild((i+1).ToString() + "/IconPrefab/Sprite").GetComponent<UISprite>().spriteName = "s5600050";
				m_GetList.FindChild((i+1).ToString() + "/Label").GetComponent<UILabel>().text = "体力x" + dto.getcount[i];
				if (_topUI != null && _topUI.mUITrans != null)
				{
				    _topUI.SetEnergy();
				}
			}
			else
			{
                m_GetList.FindChild((i + 1).ToString() + "/IconPrefab/Sprite").GetComponent<UISprite>().atlas = m_Atlas;
                m_GetList.FindChild((i + 1).ToString() + "/IconPrefab/Sprite").GetComponent<UISprite>().spriteName = "s" + dto.gettype[i];
                ItemDto dto_item = FileMgr.GetInstance().GetItemData(dto.gettype[i]);
                m_GetList.FindChild((i + 1).ToString() + "/Label").GetComponent<UILabel>().text = dto_item.name + "x" + dto.getcount[i];
                //侠客
                if (dto.gettype[i].ToString().Contains("57000"))
				{
                    string[] tempstr =  dto.gettype[i].ToString().Split(new string[]{"57000"},System.StringSplitOptions.RemoveEmptyEntries );
					string moudleId = "10" + tempstr[0];
					// An entry is added at level 1 only when no player with that moudleId exists,
					// so a repeat purchase adds nothing here.
					if (GameDataCenter.GetInstance().gUserData.GetPlayerDataByMoudleId(int.Parse(moudleId)) == null)
					{
						PlayerData _playerData = new PlayerData();
						_playerData.moudleID = int.Parse (moudleId);	
						_playerData.level = 1;
						GameDataCenter.GetInstance().gUserData.playerList.Add (_playerData);
					}
					
				}//宠物
                else if (dto.gettype[i].ToString().Contains("57001"))
                {
                    string[] tempstr = dto.gettype[i].ToString().Split(new string[] { "57001" }, System.StringSplitOptions.RemoveEmptyEntries);
                    string moudleId = "20" + tempstr[0];
                    // A pet is added at level 1 only when GetPetInData finds none for that id.
                    if (GameDataCenter.GetInstance().gUserData.GetPetInData(int.Parse(moudleId)) == null)
                    {
                        PetData _petData = new PetData();
                        _petData.moudleID = int.Parse(moudleId);
                        _petData.level = 1;
                        GameDataCenter.GetInstance().gUserData.petList.Add(_petData);
                    }

                }//item类
                else
                {
                    // Any other id is added to the item data with its count and announced through
                    // AddGetText under the item's name.
                    GameItemData _itemData = new GameItemData();
                    _itemData.itemId = dto.gettype[i];
                    _itemData.count = dto.getcount[i];
                    GameDataCenter.GetInstance().gUserData.AddItemData(_itemData);
                    ItemDto _dto = FileMgr.GetInstance().GetItemData(dto.gettype[i]);
                    GlobolFun.GetInstance().AddGetText(_dto.name, dto.getcount[i]);
                    if (_topUI != null && _topUI.mUITrans != null)
                    {
                        _topUI.SetEnergy();
                    }
                }
			}
			m_GetList.FindChild((i+1).ToString()).gameObject.SetActive(true);
		}
		// Hides the slots left over after the break, up to slot 4.
		for(;i<4;i++)
		{
			m_GetList.FindChild((i+1).ToString()).gameObject.SetActive(false);
		}
	}
    /// <summary>
    /// 返回ui
    /// </summary>
	void Back(GameObject go)
	{
		// Hides the root and the result panel together, so the same handler serves the gift
		// layouts and the result panel's Button.
		m_UITrans.gameObject.SetActive(false);
		m_GetList.parent.gameObject.SetActive(false);
		
        if (m_GiftShow != null)
        {		
	        m_GiftShow.gameObject.SetActive(false);
        }
        //返回展示ui
		Shop _shopUI = GameUIMgr.GetInstance().GetUI(UINameID.UI_NAME_SHOP) as Shop;
		if(_shopUI.m_UITrans != null && _shopUI.gameObject.activeSelf)
		{
			MainUI _mainUI = GameUIMgr.GetInstance().GetUI(UINameID.UI_NAME_MAINUI) as MainUI;
			if(_mainUI != null && _mainUI.mUITrans != null)
			{
				_mainUI.ShowGift();
			}
		}
        else
        {
            GameUIMgr.GetInstance().GetUI(GameUIMgr.GetInstance().curUI).m_UITrans.gameObject.SetActive(true);
            if (GameUIMgr.GetInstance().curUI == UINameID.UI_NAME_MAINUI)
            {
            
                MainUI _mainUI = GameUIMgr.GetInstance().GetUI(GameUIMgr.GetInstance().curUI) as MainUI;
                _mainUI.SetShop();
                _mainUI.ShowGift();
            }
        }
            
		// Unlocks the pressed button, then runs the callback stored by SetActive once and clears
		// it, so a later Back does not repeat it.
		go.GetComponent<UIEventListener>().isLock = false; 
        //回调
        if( action != null)
        {
            action();
            action = null ;
        }
	}

}
