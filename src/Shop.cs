/*
 * Builds the shop screen with four tabbed pages, fills each page from the shop table and handles
 * purchases. LoadObject loads the ShopUI bundle; its callback instantiates the screen and then
 * loads IconPrefab. That second callback keeps the prefab and its atlas and calls Init. Init
 * clones one item per shop entry onto each page, opens the page stored in GameDataCenter.shopPage
 * and hides the current and top UIs. pageIndex holds the visible page and is what BuyShop uses to
 * find the tapped entry. Pages 2 and 3 are paid with diamonds in place, pages 1 and 4 through
 * GoToSDKPay, and every granted purchase goes through GetBuyItem, which saves the user data.
 */
using System.Collections.Generic;
using UnityEngine;
using Model;

public class Shop : UIBass
{

    /// <summary>
    /// Parent of the tab buttons. ButtonsClick reads their child order, taking child pageIndex-1 as
    /// the tab of page pageIndex, so the order must be Diamon, Gold, item, Gift.
    /// </summary>
    private Transform m_buttonsTrans;
    /// <summary>
    /// Parent of the Page1 to Page4 containers, each holding an Item template that Init clones.
    /// </summary>
    private Transform m_ListTrans;
    /// <summary>
    /// Number of the page on screen, 1 to 4. It is set to 1 when the screen is built and changed
    /// afterwards only by ButtonsClick.
    /// </summary>
    private int pageIndex;
    /// <summary>
    /// Zero-based position of the last tapped entry within its page, parsed by BuyShop from the
    /// item's object name.
    /// </summary>
    private int itemIndex;
    /// <summary>
    /// Atlas of the IconPrefab's Sprite, applied to item-page and gift icons so their sprite names
    /// of "s" followed by an id resolve.
    /// </summary>
    private UIAtlas iconAtlas;

	public override void LoadObject () 
    {
		// No load counter is used here. The two loads are chained, ShopUI first and IconPrefab
		// from its callback, and Init runs only after the second arrives.
		base.LoadObject();
        if (mUITrans == null)
        {
            TelsaRen.LoadUIData item = new TelsaRen.LoadUIData();
            item.packName = "UIShop";
            item.name = "ShopUI";
            item.LoadUICallBack = new TelsaRen.LoadUIData.LoadUIObj(LoadUICallBack);
            TelsaRen.BundleMgr.Instance.LoadUI(item);
        }
	}
	
	private void LoadUICallBack(TelsaRen.LoadUIData data)
	{
        var go = Instantiate(data.ob) as GameObject;
        go.SetActive(false);
        // The root is named after the bundle (UIShop), not after the prefab name used in the
        // request.
        go.name = data.packName;
        go.transform.parent = GameUICommon.UI_LAYER_1000;
        mUITrans = go.transform;
        m_buttonsTrans = mUITrans.FindChild("Buttons");
        m_ListTrans = mUITrans.FindChild("List");
        // Page 1 is the default. Init may switch it through ButtonsClick when shopPage names
        // another page.
        pageIndex = 1;

        TelsaRen.LoadUIData item = new TelsaRen.LoadUIData();
        item.packName = "IconPrefab";
        item.name = "IconPrefab";
        item.LoadUICallBack = new TelsaRen.LoadUIData.LoadUIObj(LoadIconPrefabCallBack);
        TelsaRen.BundleMgr.Instance.LoadUI(item);
	}
	
	private void LoadIconPrefabCallBack(TelsaRen.LoadUIData data)
	{
		GameObject go= data.ob as GameObject;
		// Kept under the key IconPrefab so Init can instantiate one icon per gift reward.
		m_objList.Add(data.name,data.ob);
		iconAtlas = go.transform.FindChild("Sprite").GetComponent<UISprite>().atlas;
		Init();
	}

    public override void Init()
    {
        UIEventListener.Get(m_buttonsTrans.FindChild("Diamon").gameObject).onPlay += this.ButtonsClick;
        UIEventListener.Get(m_buttonsTrans.FindChild("Diamon").gameObject).onClick += this.OnButtonPlay;

        UIEventListener.Get(m_buttonsTrans.FindChild("Gold").gameObject).onPlay += this.ButtonsClick;
        UIEventListener.Get(m_buttonsTrans.FindChild("Gold").gameObject).onClick += this.OnButtonPlay;

        UIEventListener.Get(m_buttonsTrans.FindChild("item").gameObject).onPlay += this.ButtonsClick;
        UIEventListener.Get(m_buttonsTrans.FindChild("item").gameObject).onClick += this.OnButtonPlay;

        UIEventListener.Get(m_buttonsTrans.FindChild("Gift").gameObject).onPlay += this.ButtonsClick;
        UIEventListener.Get(m_buttonsTrans.FindChild("Gift").gameObject).onClick += this.OnButtonPlay;

        UIEventListener.Get(m_buttonsTrans.FindChild("Back").gameObject).onPlay += this.ButtonsClick;
        UIEventListener.Get(m_buttonsTrans.FindChild("Back").gameObject).onClick += this.OnButtonPlay;

        // All pages start hidden; one of them is turned on after the loop, based on shopPage.
        m_ListTrans.FindChild("Page1").gameObject.SetActive(false);
        m_ListTrans.FindChild("Page2").gameObject.SetActive(false);
        m_ListTrans.FindChild("Page3").gameObject.SetActive(false);
        m_ListTrans.FindChild("Page4").gameObject.SetActive(false);

        // i covers pages 1 to 4 as i+1, because GetShopDataByPage takes the one-based page number.
        for (int i = 0; i < 4; i++)
        {
            
            
            List<ShopDto> shopList=AppUtility.Singleton<Model.FileMgr>.GetInstance().GetShopDataByPage(i+1);
            for (int j = 0; j < shopList.Count; j++)
            {
                

                // The Item template of page i+1 is cloned once per entry. Clones share its parent
                // and are laid out 250 units apart on x, so entry j=2 sits at x=500.
                Transform grid = m_ListTrans.FindChild("Page" + (i+1).ToString() + "/Item");
                var go = Instantiate(grid.gameObject) as GameObject;
                Transform itemTrans=go.transform;
                itemTrans.parent = grid.parent;
                itemTrans.localScale = grid.localScale;
                itemTrans.localPosition = new Vector3(j * 250, 9, 0);
                // The name encodes the entry for BuyShop, which strips the first five characters.
                // Item01 gives 1, and Item010 for j=9 gives 10, which is index 9.
                go.name = "Item0" + (j+1).ToString();
                go.SetActive(true);
                //price,extra,detail
                itemTrans.FindChild("button/buy").GetComponent<UILabel>().text = (shopList[j].costcount/100.0f).ToString("0.#");
                // Buy buttons get the same onPlay/onClick pair as the tabs, with BuyShop doing the
                // purchase.
                UIEventListener.Get(itemTrans.FindChild("button").gameObject).onPlay += this.BuyShop;
                UIEventListener.Get(itemTrans.FindChild("button").gameObject).onClick += this.OnButtonPlay;


                // Page 4 holds the gifts and is built differently. Pages 1 to 3 show a single
                // reward taken from index 0 of gettype and getcount.
                if (i != 3)
                {
                    
                    // An externalcount of zero leaves the extra label empty rather than showing 0.
                    if (shopList[j].externalcount != 0)
                    {
                        itemTrans.FindChild("Ex").GetComponent<UILabel>().text="" + shopList[j].externalcount;
                    }
                    else
                    {
                        itemTrans.FindChild("Ex").GetComponent<UILabel>().text = string.Empty;
                    }
                    // Page 3 entries are looked up in the item table for their name, and their
                    // icon uses iconAtlas with "s" plus the item id. Pages 1 and 2 keep the
                    // template's atlas and take the sprite name from iconname.
                    if (i == 2)
                    {
                        ItemDto itemDto = AppUtility.Singleton<Model.FileMgr>.GetInstance().GetItemData(shopList[j].gettype[0]);

                        itemTrans.FindChild("des").GetComponent<UILabel>().text = itemDto.name;

                        itemTrans.FindChild("icon/Sprite").GetComponent<UISprite>().atlas = iconAtlas;
                        itemTrans.FindChild("icon/Sprite").GetComponent<UISprite>().spriteName = "s" + itemDto.id;
                        
                        itemTrans.FindChild("count").GetComponent<UILabel>().text = "x" + shopList[j].getcount[0];
                    }
                    else
                    {
                        itemTrans.FindChild("count").GetComponent<UILabel>().text = ""+shopList[j].getcount[0];
                        itemTrans.FindChild("icon/Sprite").GetComponent<UISprite>().spriteName = shopList[j].iconname;
                    }
                    
                    
                }
                else //礼包
                {
                   
                    itemTrans.FindChild("icon/Sprite").GetComponent<UISprite>().spriteName = shopList[j].iconname;
                    // IsHaveBuy is indexed by position j, so the order of page 4 entries must stay
                    // in step with gift ids 6 to 9 there. A bought gift shows its have marker
                    // instead of the buy button.
                    itemTrans.FindChild("have").gameObject.SetActive(IsHaveBuy(j));
                    itemTrans.FindChild("button").gameObject.SetActive(!IsHaveBuy(j));
			
                    for (int k = 0; k < shopList[j].gettype.Count; k++)
                    {
                        string name;
                        string count;
                        GameObject prefab = Instantiate(m_objList["IconPrefab"]) as GameObject;
                        prefab.transform.FindChild("Sprite").GetComponent<UISprite>().atlas = iconAtlas;
                        // Ids 2 and 5200010 are the reward GetBuyItem adds with AddDiamon, 3 and
                        // 5100010 the one it adds with AddGold, and 5600050 energy. Each maps to a
                        // fixed sprite.
                        if (shopList[j].gettype[k] == 2 || shopList[j].gettype[k] == 5200010)
                        {
                            name = "钻石";
                            count = "x" + shopList[j].getcount[k];
                            prefab.transform.FindChild("Sprite").GetComponent<UISprite>().spriteName = "s5200010";
                        }
                        else if (shopList[j].gettype[k] == 3 || shopList[j].gettype[k] == 5100010)
                        {
                            name = "金币";
                            count = "x" + shopList[j].getcount[k];
                            prefab.transform.FindChild("Sprite").GetComponent<UISprite>().spriteName = "s5100010";
                        }
                        else if (shopList[j].gettype[k] == 5600050)
                        {
                            name = "体力";
                            count = "x" + shopList[j].getcount[k];
                            prefab.transform.FindChild("Sprite").GetComponent<UISprite>().spriteName = "s5600050";
                        }
                        else
                        {
                            // Any other id is looked up in the item table for its name, and its
                            // sprite is "s" followed by the id.
                            ItemDto itemDto = AppUtility.Singleton<Model.FileMgr>.GetInstance().GetItemData(shopList[j].gettype[k]);
                            name = itemDto.name;
                            count = "x" + shopList[j].getcount[k];
                            prefab.transform.FindChild("Sprite").GetComponent<UISprite>().spriteName = "s" +  shopList[j].gettype[k].ToString();
                        }
                        prefab.transform.FindChild("board").GetComponent<UISprite>().atlas = iconAtlas;
                        prefab.transform.FindChild("board").GetComponent<UISprite>().spriteName = "ui_tydik02";
                        // The square-bracket hex codes are NGUI label color tags, so the name and
                        // the count are drawn in two colors.
                        prefab.transform.FindChild("Label").GetComponent<UILabel>().text = "[ff69e8]" + name + "[00e020]" + count;
                        prefab.transform.FindChild("Label").localPosition = new Vector3(0f, -77f, 0f);
                        prefab.transform.parent = itemTrans.FindChild("Point");
                        prefab.transform.localPosition = Vector3.zero;
                        prefab.transform.localScale = Vector3.one * 0.8f;
                        // Repositioning after each added icon lays the rewards out in the Point
                        // grid as they arrive.
                        prefab.transform.parent.GetComponent<UIGrid>().Reposition();
                    }
                    
                    itemTrans.FindChild("des").GetComponent<UILabel>().text = string.Empty;
			
                }
                
            }
            
            
        }
        // The Diamon tab starts marked as selected, matching pageIndex 1.
        m_buttonsTrans.FindChild("Diamon/Sprite").GetComponent<UISprite>().spriteName="ui_libao02";
        // A shopPage of -1 opens page 1. Otherwise page shopPage is shown and its tab is pressed
        // through ButtonsClick, which updates pageIndex and the tab sprites. Values 1, 2 and 4
        // pick their tabs, and every other value picks the item tab of page 3.
        if (AppUtility.Singleton<Model.GameDataCenter>.GetInstance().shopPage == -1)
        {
            m_ListTrans.FindChild("Page1").gameObject.SetActive(true);
        }else
        {
            m_ListTrans.FindChild("Page"+AppUtility.Singleton<Model.GameDataCenter>.GetInstance().shopPage).gameObject.SetActive(true);
            if (AppUtility.Singleton<Model.GameDataCenter>.GetInstance().shopPage == 1)
            {
                ButtonsClick(m_UITrans.FindChild("Buttons/Diamon").gameObject);
            }else if (AppUtility.Singleton<Model.GameDataCenter>.GetInstance().shopPage == 2)
            {
                ButtonsClick(m_UITrans.FindChild("Buttons/Gold").gameObject);
            }else if (AppUtility.Singleton<Model.GameDataCenter>.GetInstance().shopPage == 4)
            {
                ButtonsClick(m_UITrans.FindChild("Buttons/Gift").gameObject);
            }else{
                ButtonsClick(m_UITrans.FindChild("Buttons/item").gameObject);
            }
        }
        
		// The shop covers the current UI and the top UI by hiding their roots; the Back branch of
		// ButtonsClick shows them again.
		if(AppUtility.Singleton<GameUIMgr>.GetInstance().GetUI(AppUtility.Singleton<GameUIMgr>.GetInstance().curUI).m_UITrans!=null)
        AppUtility.Singleton<GameUIMgr>.GetInstance().GetUI(AppUtility.Singleton<GameUIMgr>.GetInstance().curUI).m_UITrans.gameObject.SetActive(false);
		if(AppUtility.Singleton<GameUIMgr>.GetInstance().GetUI(UINameID.UI_NAME_TOPUI).m_UITrans!=null)
        AppUtility.Singleton<GameUIMgr>.GetInstance().GetUI(UINameID.UI_NAME_TOPUI).m_UITrans.gameObject.SetActive(false);
        Show();
    }

    private bool IsHaveBuy(int index)
    {
        // A missing record is replaced by an empty string and saved at once, so the Split below
        // always has a string.
        if (AppUtility.Singleton<Model.GameDataCenter>.GetInstance().gUserData.HaveBuyGift == null)
        {
            AppUtility.Singleton<Model.GameDataCenter>.GetInstance().gUserData.HaveBuyGift = string.Empty;
            AppUtility.Singleton<Model.FileMgr>.GetInstance().SaveDataFile();
        }

        // Each recorded gift id is removed from the list of all gift ids, and an id that survives
        // has not been bought. For example, HaveBuyGift "#7" leaves "6##8#9", so index 1 returns
        // true and indexes 0, 2 and 3 return false.
        string[] giftId = AppUtility.Singleton<Model.GameDataCenter>.GetInstance().gUserData.HaveBuyGift.Split(new string[] { "#" }, System.StringSplitOptions.RemoveEmptyEntries);
        string tmpstr = "6#7#8#9";
        for (int i = 0; i < giftId.Length; i++)
        {
            tmpstr=tmpstr.Replace(giftId[i],string.Empty);
        }
        // Positions 0 to 3 map to gift ids 6 to 9; any other index falls through and returns true.
        switch (index)
        {
            case 0:
                if (tmpstr.Contains("6"))
                    return false;
                break;
            case 1:
                if (tmpstr.Contains("7"))
                    return false;
                break;
            case 2:
                if (tmpstr.Contains("8"))
                    return false;
                break;
            case 3:
                if (tmpstr.Contains("9"))
                    return false;
                break;
        }
        return true;
    }

    private void ButtonsClick(UnityEngine.GameObject go)
    {
        // Back restores the UIs that Init hid, calls SetShop when the current UI is the main UI,
        // then destroys the shop.
        if (go.name.Equals("Back"))
        {
			if(AppUtility.Singleton<GameUIMgr>.GetInstance().GetUI(AppUtility.Singleton<GameUIMgr>.GetInstance().curUI).m_UITrans!=null)
			{
            AppUtility.Singleton<GameUIMgr>.GetInstance().GetUI(AppUtility.Singleton<GameUIMgr>.GetInstance().curUI).m_UITrans.gameObject.SetActive(true);
			if(AppUtility.Singleton<GameUIMgr>.GetInstance().curUI==UINameID.UI_NAME_MAINUI)
			{
				MainUI mainUI=AppUtility.Singleton<GameUIMgr>.GetInstance().GetUI(AppUtility.Singleton<GameUIMgr>.GetInstance().curUI) as MainUI;
				mainUI.SetShop();
			}
			}
			if(AppUtility.Singleton<GameUIMgr>.GetInstance().GetUI(UINameID.UI_NAME_TOPUI).m_UITrans!=null)
			AppUtility.Singleton<GameUIMgr>.GetInstance().GetUI(UINameID.UI_NAME_TOPUI).m_UITrans.gameObject.SetActive(true);
            
			AppUtility.Singleton<GameUIMgr>.GetInstance().Destroy(UINameID.UI_NAME_SHOP);
            go.GetComponent<UIEventListener>().isLock = false;
            
        }else
        {
            // Hides the open page and resets its tab's sprite, found by child position, before the
            // tapped tab becomes current.
            m_ListTrans.FindChild("Page"+pageIndex).gameObject.SetActive(false);
            m_buttonsTrans.GetChild(pageIndex-1).FindChild("Sprite").gameObject.GetComponent<UISprite>().spriteName ="ui_libao01";
            // Tab names map to pages: Diamon 1, Gold 2, item 3, Gift 4. An unmatched name keeps
            // pageIndex, so the same page is shown again.
            if (go.name.Equals("Gold"))
            {
                pageIndex = 2;
                go.GetComponent<UIEventListener>().isLock = false;
                go.transform.FindChild("Sprite").GetComponent<UISprite>().spriteName ="ui_libao02";
            }
            else if (go.name.Equals("Diamon"))
            {
                pageIndex = 1;
                go.GetComponent<UIEventListener>().isLock = false;
                go.transform.FindChild("Sprite").GetComponent<UISprite>().spriteName ="ui_libao02";
            }
            else if (go.name.Equals("item"))
            {
                pageIndex = 3;
                go.GetComponent<UIEventListener>().isLock = false;
                go.transform.FindChild("Sprite").GetComponent<UISprite>().spriteName ="ui_libao02";
            }
            else if (go.name.Equals("Gift"))
            {
                pageIndex = 4;
                go.GetComponent<UIEventListener>().isLock = false;
                go.transform.FindChild("Sprite").GetComponent<UISprite>().spriteName ="ui_libao02";
            }
            m_ListTrans.FindChild("Page"+pageIndex).gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// Lets other code clear isLock on the Back button's listener.
    /// </summary>
    public void SetBackButtonCallBack()
    {
        m_buttonsTrans.FindChild("Back").gameObject.GetComponent<UIEventListener>().isLock = false;
    }
    public void BuyShop(GameObject go)
    {
        // The parent is the cloned item, so Item03 gives 3 and itemIndex 2. The entry is then
        // taken from the page held in pageIndex.
        itemIndex = int.Parse(go.transform.parent.name.Remove(0, 5)) - 1;
        ShopDto shopdata = AppUtility.Singleton<Model.FileMgr>.GetInstance().GetShopDataByPage(pageIndex)[itemIndex];
        // Same guard as in IsHaveBuy; the payment success callback splits this string.
        if (AppUtility.Singleton<Model.GameDataCenter>.GetInstance().gUserData.HaveBuyGift == null)
        {
            AppUtility.Singleton<Model.GameDataCenter>.GetInstance().gUserData.HaveBuyGift = string.Empty;
            AppUtility.Singleton<Model.FileMgr>.GetInstance().SaveDataFile();
        }
        // Pages 2 and 3 cost diamonds. costcount/100 uses integer division, so 1000 costs 10 and
        // 1050 also costs 10. If CutDiamon returns false, nothing is granted and only the lock is
        // cleared.
        if (pageIndex == 2 || pageIndex == 3)
        {
            if (!AppUtility.Singleton<AppUtility.GlobolFun>.GetInstance().CutDiamon(shopdata.costcount / 100, null))
            {
                go.GetComponent<UIEventListener>().isLock = false;
                return;
            }
            GetBuyItem(shopdata);
            go.GetComponent<UIEventListener>().isLock = false;
        }
        else
        {
            // The reply comes later: it records the page and item tapped now, not those shown then.
            int page = pageIndex, item = itemIndex;
            // Every other page goes through GoToSDKPay with a success and a failure callback; both
            // clear the button's lock.
            AppUtility.Singleton<AppUtility.GlobolFun>.GetInstance().GoToSDKPay(shopdata, () =>
            {
                // The bought set is rebuilt inside the callback, as in IsHaveBuy, so a gift
                // already recorded is not appended twice.
                string[] giftId = AppUtility.Singleton<Model.GameDataCenter>.GetInstance().gUserData.HaveBuyGift.Split(new string[] { "#" }, System.StringSplitOptions.RemoveEmptyEntries);
                string tmpstr = "6#7#8#9";
                for (int i = 0; i < giftId.Length; i++)
                {
                    tmpstr = tmpstr.Replace(giftId[i], string.Empty);
                }
                // Only entries 0 to 3 of page 4 are recorded. The append comes before GetBuyItem,
                // whose SaveDataFile then stores it. The tapped button is hidden and its sibling
                // have marker shown, matching what Init does for gifts already bought.
                if (page == 4)
                {
                    switch (item)
                    {
                        case 0:
                            if (tmpstr.Contains("6"))
                            {
                                AppUtility.Singleton<Model.GameDataCenter>.GetInstance().gUserData.HaveBuyGift += "#6";
                                go.gameObject.SetActive(false);
                                go.transform.parent.FindChild("have").gameObject.SetActive(true);
                            }
                            break;
                        case 1:
                            if (tmpstr.Contains("7"))
                            {
                                AppUtility.Singleton<Model.GameDataCenter>.GetInstance().gUserData.HaveBuyGift += "#7";
                                go.gameObject.SetActive(false);
                                go.transform.parent.FindChild("have").gameObject.SetActive(true);
                            }
                            break;
                        case 2:
                            if (tmpstr.Contains("8"))
                            {
                                AppUtility.Singleton<Model.GameDataCenter>.GetInstance().gUserData.HaveBuyGift += "#8";
                                go.gameObject.SetActive(false);
                                go.transform.parent.FindChild("have").gameObject.SetActive(true);
                            }
                            break;
                        case 3:
                            if (tmpstr.Contains("9"))
                            {
                                AppUtility.Singleton<Model.GameDataCenter>.GetInstance().gUserData.HaveBuyGift += "#9";
                                go.gameObject.SetActive(false);
                                go.transform.parent.FindChild("have").gameObject.SetActive(true);
                            }
                            break;
                    }
                }
                // Rewards are granted on every payment success, whether or not a gift id was
                // recorded above.
                GetBuyItem(shopdata);
                go.GetComponent<UIEventListener>().isLock = false;
            
            }, () => { 
                GetBuyItemFail();
                go.GetComponent<UIEventListener>().isLock = false;
            });
        }
        
    }

    public void GetBuyItemFail()
    {
     
    }
	
	
	/// <summary>
	/// Grants each reward of a shop entry, pairing gettype[i] with getcount[i], then saves and
	/// hands the entry to the Gift UI. Top UI counters are refreshed only when that UI and its root
	/// exist.
	/// </summary>
	public void GetBuyItem(ShopDto dto)
    { 
        TopUI topui = AppUtility.Singleton<GameUIMgr>.GetInstance().GetUI(UINameID.UI_NAME_TOPUI) as TopUI;
        for (int i = 0; i < dto.gettype.Count; i++)
        {
            if (dto.gettype[i] == 2 || dto.gettype[i] == 5200010)
            {
                // externalcount is added to each diamond and gold entry, so getcount 60 with
                // externalcount 6 gives 66.
                AppUtility.Singleton<AppUtility.GlobolFun>.GetInstance().AddDiamon(dto.getcount[i]+dto.externalcount);
                if(topui!=null&&topui.mUITrans!=null)
                    topui.SetDiamon();
            }
            else if (dto.gettype[i] == 3 || dto.gettype[i] == 5100010)
            {
                AppUtility.Singleton<AppUtility.GlobolFun>.GetInstance().AddGold(dto.getcount[i]+dto.externalcount);
                if(topui!=null && topui.mUITrans!=null)
                    topui.SetGold();
            }
            else if (dto.gettype[i] == 5600050)
            {
                // Energy is granted from getcount alone, without externalcount.
                AppUtility.Singleton<AppUtility.GlobolFun>.GetInstance().AddEnergy(dto.getcount[i],true);
                if(topui!=null && topui.mUITrans!=null)
                    topui.SetEnergy();                
            }
            else if (dto.gettype[i].ToString().Contains("57000"))
            {
                string[] ids=dto.gettype[i].ToString().Split(new string[]{"57000"},System.StringSplitOptions.RemoveEmptyEntries);
                string hero="10"+ids[0];
                if (AppUtility.Singleton<GameDataCenter>.GetInstance().gUserData.GetPlayerDataByMoudleId(int.Parse(hero)) == null)
                {
                    PlayerData pp = new PlayerData();
                    pp.moudleID = int.Parse(hero); ;
                    pp.level = 1;
                    AppUtility.Singleton<GameDataCenter>.GetInstance().gUserData.playerList.Add(pp);
                }
            }
            else if (dto.gettype[i].ToString().Contains("57001"))
            {
                string[] ids = dto.gettype[i].ToString().Split(new string[] { "57001" }, System.StringSplitOptions.RemoveEmptyEntries);
                string pet="20"+ids[0];
                if (AppUtility.Singleton<GameDataCenter>.GetInstance().gUserData.GetPetInData(int.Parse(pet)) == null)
                {
                    PetData pp= new PetData();
                    pp.moudleID = int.Parse(pet); ;
                    pp.level = 1;
                    AppUtility.Singleton<GameDataCenter>.GetInstance().gUserData.petList.Add(pp);
                }
            }
            else 
            {
                // Every other id becomes an inventory item with getcount, and a gain text names it
                // from the item table.
                GameItemData game = new GameItemData();
                game.itemId = dto.gettype[i];
                game.count = dto.getcount[i];
                AppUtility.Singleton<Model.GameDataCenter>.GetInstance().gUserData.AddItemData(game);
                ItemDto itemDto = AppUtility.Singleton<Model.FileMgr>.GetInstance().GetItemData(dto.gettype[i]);
                AppUtility.Singleton<AppUtility.GlobolFun>.GetInstance().AddGetText(itemDto.name, dto.getcount[i]);
                if(topui!=null && topui.mUITrans!=null)
                    topui.SetEnergy();
            }
        }
        // One save covers every reward, plus any gift id appended in BuyShop's success callback.
        AppUtility.Singleton<Model.FileMgr>.GetInstance().SaveDataFile();

        // Used without a null check, so the UI registered as UI_NAME_GIFT has to be a Gift for
        // this call to succeed.
        Gift gift = AppUtility.Singleton<GameUIMgr>.GetInstance().GetUI(UINameID.UI_NAME_GIFT) as Gift;
        gift.ShowBuyGift(dto);
    }

    public override void Release()
	{
		// Unloads the UIShop bundle that LoadObject requested, then runs the base release.
		TelsaRen.BundleMgr.Instance.UnloadBundle("UIShop","ShopUI");
		base.Release();
	}
}
