/*
 * Drives the shop, the gift popups, the main-menu gift cards, payment through AndroidSdk and the
 * lottery wheel. In these tests a pay request grants nothing until AndroidSdk.answerPaid is set,
 * so both the unpaid path and the paid path are checked. User is the live profile in
 * GameDataCenter; Shown requires a found object to be active in the hierarchy, and Locked reads a
 * button's isLock flag. Some tests call Shop, Gift and LotteryUI directly, or change table rows in
 * memory, to force a result.
 */
using System;
using System.IO;
using Model;
using UnityEngine;
using Xunit;

/// <summary>The shop, the gift popups and cards, paying through the SDK, and the lottery wheel.</summary>
public class ShopLotteryTests
{
    const string MAIN = "UI/Layer1000/MainUI/";
    const string SHOP = "UI/Layer1000/UIShop/";
    const string GIFT = "UI/Layer5000/GiftUI/";
    const string LOTTERY = "UI/Layer5000/LotteryUI/";

    /// <summary>
    /// The in-memory profile. Tests read it directly, and also set fields on it to set up the next
    /// step.
    /// </summary>
    static UserData User
    {
        get { return AppUtility.Singleton<GameDataCenter>.GetInstance().gUserData; }
    }

    /// <summary>
    /// Null is checked first, so a missing object gives false instead of throwing.
    /// </summary>
    static bool Shown(string path)
    {
        GameObject go = GameObject.Find(path);
        return go != null && go.activeInHierarchy;
    }

    /// <summary>
    /// Tests use this to check that a refused purchase or draw leaves its button able to take taps
    /// again.
    /// </summary>
    static bool Locked(string path)
    {
        return GameObject.Find(path).GetComponent<UIEventListener>().isLock;
    }

    [Fact]
    public void ShopSellsGoldForDiamondsAndOffersThePackWhenShort()
    {
        Fresh.Run(Play.StarterSave(), save =>
        {
            Play.EditSave(save, user => user["money"] = 100);
            Play.Start(save, Play.MENU);
            // The menu's shop card opens the shop, and the Gold tab shows Page2.
            Play.Do("tap " + MAIN + "Shop/Point/Bot/Sprite", "wait 1", "tap " + SHOP + "Buttons/Gold", "wait 1");
            // Row 201: 1000 gold for costcount 1000, that is 10 diamonds.
            Play.Do("tap " + SHOP + "List/Page2/Item01/button", "wait 1");
            // Diamonds go 100 - 10 = 90 and gold goes 500 + 1000 = 1500.
            Assert.Equal(90, (int)Play.ReadSave(save)["money"]);
            Assert.Equal(1500, (int)Play.ReadSave(save)["glod"]);
            Assert.Equal("金币x1000", Play.Label(GIFT + "GetUI/GetList/1/Label"));
            Play.Do("tap " + GIFT + "GetUI/Button", "wait 1");
            // Row 304 costs 200 diamonds: gift page 12 (row 1201) opens instead, nothing is cut.
            Play.Do("tap " + SHOP + "Buttons/item", "wait 1", "tap " + SHOP + "List/Page3/Item04/button", "wait 1");
            // The small gift popup opens instead of cutting diamonds, and money stays at 90.
            Assert.True(Shown(GIFT + "small"));
            Assert.Equal("zylb", GameObject.Find(GIFT + "small/name").GetComponent<UISprite>().spriteName);
            Assert.Equal(90, User.money);
            Assert.False(Locked(SHOP + "List/Page3/Item04/button"));
            // Opened again on the gift page: only that page shows, under its own tab.
            Play.Do("tap " + GIFT + "small/back", "wait 1", "tap " + SHOP + "Buttons/Back", "wait 1");
            // shopPage is set before LoadUI, so the shop opens with only page 4 shown and its Gift
            // tab selected.
            AppUtility.Singleton<GameDataCenter>.GetInstance().shopPage = 4;
            AppUtility.Singleton<GameUIMgr>.GetInstance().LoadUI(UINameID.UI_NAME_SHOP, false, false);
            Play.Do("wait 1");
            Assert.True(Shown(SHOP + "List/Page4"));
            Assert.False(Shown(SHOP + "List/Page3"));
            Assert.Equal("ui_libao02", GameObject.Find(SHOP + "Buttons/Gift/Sprite").GetComponent<UISprite>().spriteName);
            Assert.DoesNotContain("Exception", Play.Log.ToString());
        });
    }

    [Fact]
    public void UnpaidDiamondPackGrantsNothingAndTheButtonWorksAgain()
    {
        Fresh.Run(Play.StarterSave(), save =>
        {
            Play.Start(save, Play.MENU);
            Play.Do("tap " + MAIN + "Shop/Point/Bot/Sprite", "wait 1");
            // The save text is taken before the tap; an unpaid buy must leave it unchanged.
            string before = File.ReadAllText(Path.Combine(save, "data"));
            Play.Do("tap " + SHOP + "List/Page1/Item01/button", "wait 1");
            // One tap makes exactly one GoPay call.
            Assert.Single(AndroidSdk.calls.FindAll(c => c == "GoPay"));
            Assert.Equal(0, User.money);
            Assert.Equal(500, User.glod);
            Assert.Equal(before, File.ReadAllText(Path.Combine(save, "data")));
            // UmengEvent is only sent after a paid buy, as the gift card test shows.
            Assert.DoesNotContain("UmengEvent", AndroidSdk.calls);
            // The second tap reaches GoPay again, so the button was not left locked.
            Play.Do("tap " + SHOP + "List/Page1/Item01/button", "wait 1");
            Assert.Equal(2, AndroidSdk.calls.FindAll(c => c == "GoPay").Count);
            Assert.DoesNotContain("Exception", Play.Log.ToString());
        });
    }

    /// <summary>The Java side reports the AndGame SDK (the host's --sdk 6): its pay call and reply.</summary>
    [Fact]
    public void AndGamePayIsAnsweredUnpaidAndGrantsOnlyWhenPaid()
    {
        Fresh.Run(Play.StarterSave(), save =>
        {
            // sdkType is set before Play.Start so SDKMgr picks it up while the scene is built.
            AndroidSdk.sdkType = (int)SDKType.ANDGAME;
            Play.Start(save, Play.MENU);
            Assert.Equal(SDKType.ANDGAME, SDKMgr.ME.sdkType);
            Play.Do("tap " + MAIN + "Shop/Point/Bot/Sprite", "wait 1", "tap " + SHOP + "List/Page1/Item01/button", "wait 1");
            Assert.Single(AndroidSdk.calls.FindAll(c => c == "GoPay"));
            Assert.Equal(0, User.money);
            AndroidSdk.answerPaid = true;
            // Row 101: 60 diamonds.
            Play.Do("tap " + SHOP + "List/Page1/Item01/button", "wait 1");
            // 0 + 60 = 60, written to the save.
            Assert.Equal(60, (int)Play.ReadSave(save)["money"]);
            Assert.DoesNotContain("Exception", Play.Log.ToString());
        });
    }

    [Fact]
    public void PaidGiftCardGrantsThePackAndRecordsIt()
    {
        Fresh.Run(Play.StarterSave(), save =>
        {
            Play.Start(save, Play.MENU);
            // Payment is answered as paid before the card is tapped.
            AndroidSdk.answerPaid = true;
            // Card 1 is row 501: 20 diamonds, 2000 gold, 3 skill charges (the starter has 2); it is gift 6.
            Play.Do("tap " + MAIN + "Shop/ShopList/Item01/Buy", "wait 1");
            LitJson.JsonData user = Play.ReadSave(save);
            Assert.Equal(20, (int)user["money"]);
            // 500 + 2000 = 2500.
            Assert.Equal(2500, (int)user["glod"]);
            Assert.Equal("#6", (string)user["HaveBuyGift"]);
            Assert.Equal(2 + 3, User.GetItemByItemId(5600010).count);
            // With gift 6 bought, card Item01 goes away and Item04 takes its place.
            Assert.False(Shown(MAIN + "Shop/ShopList/Item01"));
            Assert.True(Shown(MAIN + "Shop/ShopList/Item04"));
            Assert.True(Shown(GIFT + "GetUI"));
            Assert.Contains("UmengEvent", AndroidSdk.calls);
            // Card 2 is row 502: 60 diamonds, 6000 gold, 10 pet fragments (the starter has 5); it is gift 7.
            Play.Do("tap " + GIFT + "GetUI/Button", "wait 1", "tap " + MAIN + "Shop/ShopList/Item02/Buy", "wait 1");
            user = Play.ReadSave(save);
            // Diamonds 20 + 60 = 80 and gold 2500 + 6000 = 8500; the gift record gains "#7".
            Assert.Equal(80, (int)user["money"]);
            Assert.Equal(8500, (int)user["glod"]);
            Assert.Equal(5 + 10, User.GetItemByItemId(5500010).count);
            Assert.Equal("#6#7", (string)user["HaveBuyGift"]);
            Assert.Equal("金币x6000", Play.Label(GIFT + "GetUI/GetList/2/Label"));
            Assert.DoesNotContain("Exception", Play.Log.ToString());
        });
    }

    [Fact]
    public void GiftPopupShowsItsPageAndBackRunsTheWaitingCallback()
    {
        Fresh.Run(Play.StarterSave(), save =>
        {
            Play.Start(save, Play.MENU);
            // Pet 2020 costs 30 diamonds; with none the picker hides and gift page 12 waits to re-show it.
            Play.Do("tap " + MAIN + "Player/Pet0", "wait 1", "tap " + MAIN + "SelectPet/Camera/PetList/Parent/2020/Button/LDiamond", "wait 1");
            Assert.False(Shown(MAIN + "SelectPet"));
            Assert.Equal("钻石x60", Play.Label(GIFT + "small/itemlist/1/Label"));
            Assert.Equal("金币x6000", Play.Label(GIFT + "small/itemlist/2/Label"));
            Assert.Equal("6元", Play.Label(GIFT + "small/new"));
            // Back closes GiftUI and runs the waiting callback, which shows the picker again.
            Play.Do("tap " + GIFT + "small/back", "wait 1");
            Assert.False(Shown("UI/Layer5000/GiftUI"));
            Assert.True(Shown(MAIN + "SelectPet"));
            Assert.DoesNotContain("Exception", Play.Log.ToString());
        });
    }

    [Fact]
    public void GiftEntryOffersOnlyUnboughtPacks()
    {
        Fresh.Run(Play.StarterSave(), save =>
        {
            Play.EditSave(save, user => user["HaveBuyGift"] = "#6#7#8");
            Play.Start(save, Play.MENU);
            Play.Do("tap " + MAIN + "Topringht/root/Gift", "wait 1");
            // Only gift 9 (row 901: pet 5700120 and 20 pet fragments) is left.
            Assert.True(Shown(GIFT + "big/S4"));
            Assert.False(Shown(GIFT + "big/itemlist/3"));
            Assert.False(Locked(MAIN + "Topringht/root/Gift"));
            Play.Do("tap " + GIFT + "big/back", "wait 1");
            // With all four bought, the popup stays shut and its callback runs at once.
            User.HaveBuyGift = "#6#7#8#9";
            bool[] ran = { false };
            // GetUI returns the Gift screen object, so SetActive can be called on it directly.
            Gift gift = AppUtility.Singleton<GameUIMgr>.GetInstance().GetUI(UINameID.UI_NAME_GIFT) as Gift;
            // The bool array lets the lambda record that it ran.
            gift.SetActive(true, 0, () => ran[0] = true);
            Assert.True(ran[0]);
            Assert.False(Shown("UI/Layer5000/GiftUI"));
            // The callback is cleared after running, so it cannot run a second time.
            Assert.Null(gift.action);
            // A page passed in, with no record yet: the paid pack is granted and recorded.
            User.HaveBuyGift = null;
            // A null record and page 6 passed in: the popup shows gift 6, whose row 501 grants 20
            // diamonds.
            gift.SetActive(false, 6);
            AndroidSdk.answerPaid = true;
            Play.Do("tap " + GIFT + "big/button", "wait 1");
            Assert.Equal("#6", (string)Play.ReadSave(save)["HaveBuyGift"]);
            Assert.Equal(20, User.money);
            Assert.DoesNotContain("Exception", Play.Log.ToString());
        });
    }

    [Fact]
    public void ShopGrantsEachKindOfReward()
    {
        Fresh.Run(Play.StarterSave(), save =>
        {
            Play.Start(save, Play.MENU);
            FileMgr files = AppUtility.Singleton<FileMgr>.GetInstance();
            Shop shop = AppUtility.Singleton<GameUIMgr>.GetInstance().GetUI(UINameID.UI_NAME_SHOP) as Shop;
            // GetBuyItem grants a shop row without any payment step; each index picks a row within
            // that page.
            shop.GetBuyItem(files.GetShopDataByPage(1)[1]);  // 120 diamonds + 10 extra
            shop.GetBuyItem(files.GetShopDataByPage(2)[1]);  // 5000 gold + 500 extra
            shop.GetBuyItem(files.GetShopDataByPage(3)[0]);  // 5 energy, past the cap of 5
            shop.GetBuyItem(files.GetShopDataByPage(4)[2]);  // hero 1020 and 100 diamonds
            shop.GetBuyItem(files.GetShopDataByPage(4)[3]);  // pet 2020 and 20 pet fragments (the starter has 5)
            shop.GetBuyItem(files.GetShopDataByPage(4)[3]);  // the pet again: not added twice
            LitJson.JsonData user = Play.ReadSave(save);
            // Diamonds 0 + 130 + 100 = 230, gold 500 + 5500 = 6000, and energy 5 + 5 = 10, so
            // bought energy is not capped at 5.
            Assert.Equal(230, (int)user["money"]);
            Assert.Equal(6000, (int)user["glod"]);
            Assert.Equal(10, (int)user["energy"]);
            Assert.NotNull(User.GetPlayerDataByMoudleId(1020));
            // Buying the pet twice keeps one pet but grants fragments both times: 5 + 20 + 20 =
            // 45.
            Assert.Single(User.petList.FindAll(p => p.moudleID == 2020));
            Assert.Equal(5 + 40, User.GetItemByItemId(5500010).count);
            Assert.DoesNotContain("Exception", Play.Log.ToString());
        });
    }

    /// <summary>Spins once and returns the prize shown (its sprite and count), then closes the prize.</summary>
    static string Draw()
    {
        // The twelve-second wait covers the spin before the prize shows.
        Play.Do("tap " + LOTTERY + "LotteryClick/mid", "wait 12");
        Assert.True(Shown(LOTTERY + "Show"));
        // The prize string is the sprite name, a space, then the count label.
        string prize = GameObject.Find(LOTTERY + "Show/Item1/Sprite2").GetComponent<UISprite>().spriteName + " " + Play.Label(LOTTERY + "Show/Item1/Sprite2/Label");
        Play.Do("tap " + LOTTERY + "Show/Back", "wait 1");
        return prize;
    }

    static int GoldWon(string prize)
    {
        // "s5100010 " is nine characters, so "s5100010 500" gives 500; any other prize counts as
        // 0.
        return prize.StartsWith("s5100010 ") ? int.Parse(prize.Substring(9)) : 0;
    }

    [Fact]
    public void LotteryGivesThreeFreeDrawsThenCharges()
    {
        Fresh.Run(Play.StarterSave(), save =>
        {
            Play.Start(save, Play.MENU);
            Play.Do("tap " + MAIN + "Topringht/root/Lottery", "wait 1");
            // Starter gold.
            int gold = 500;
            for (int i = 1; i <= 3; i++)
            {
                // Free draws cost nothing, so gold changes only by the prize.
                gold += GoldWon(Draw());
                Assert.Equal(gold, User.glod);
            }
            Assert.Equal(3, (int)Play.ReadSave(save)["lotteryCount"]);
            Assert.Equal("200", Play.Label(LOTTERY + "LotteryClick/mid/Buy/Label"));
            // The fourth draw costs 200 on top of whatever it wins.
            gold += GoldWon(Draw()) - 200;
            Assert.Equal(gold, (int)Play.ReadSave(save)["glod"]);
            Assert.Equal(4, User.lotteryCount);
            // Too little gold for the next draw: gift page 12, nothing cut, the button works again.
            User.glod = 150;
            Play.Do("tap " + LOTTERY + "LotteryClick/mid", "wait 1");
            Assert.True(Shown(GIFT + "small"));
            Assert.False(Shown(LOTTERY + "Show"));
            Assert.Equal(150, User.glod);
            Assert.Equal(4, User.lotteryCount);
            Assert.False(Locked(LOTTERY + "LotteryClick/mid"));
            // Each close sets the odds anew from the table: hero and pet up 12.5 a rate step, the rest down 2.5.
            User.glod = 500;
            Play.Do("tap " + GIFT + "small/back", "wait 1");
            Draw();
            object lottery = AppUtility.Singleton<GameUIMgr>.GetInstance().GetUI(UINameID.UI_NAME_LOTTERY);
            // m_lotteryRates is private, so it is read by reflection from the live LotteryUI.
            int[] rates = (int[])typeof(LotteryUI).GetField("m_lotteryRates", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(lottery);
            var wheel = AppUtility.Singleton<FileMgr>.GetInstance().GetLotteryByGroupId(2)[1];
            // With lotteryRate 2, wheel[4] gains 2 * 12.5 = 25 and wheel[0] loses 2 * 2.5 = 5; the
            // int cast drops any fraction.
            Assert.Equal((int)(wheel[4].rate + User.lotteryRate * 12.5f), rates[4]);
            Assert.Equal((int)(wheel[0].rate - User.lotteryRate * 2.5f), rates[0]);
            Assert.DoesNotContain("Exception", Play.Log.ToString());
        });
    }

    [Fact]
    public void LotteryCostFollowsTheDaysCountAndANewDayResetsIt()
    {
        Fresh.Run(Play.StarterSave(), save =>
        {
            Play.EditSave(save, user =>
            {
                // lotteryDay is stored as a yyyyMMdd number. With today's date and 5 draws already
                // made, the next draw costs 800 and none is free.
                user["lotteryDay"] = int.Parse(DateTime.Now.ToString("yyyyMMdd"));
                user["lotteryCount"] = 5;
            });
            Play.Start(save, Play.MENU);
            Play.Do("tap " + MAIN + "Topringht/root/Lottery", "wait 1");
            Assert.Equal("800", Play.Label(LOTTERY + "LotteryClick/mid/Buy/Label"));
            Assert.False(Shown(LOTTERY + "LotteryClick/mid/Free"));
            Play.Do("tap " + LOTTERY + "Back", "wait 1");
            // Yesterday's date makes the next opening reset the count to 0, store today's date and
            // offer a free draw.
            User.lotteryDay = int.Parse(DateTime.Now.AddDays(-1).ToString("yyyyMMdd"));
            Play.Do("tap " + MAIN + "Topringht/root/Lottery", "wait 1");
            Assert.True(Shown(LOTTERY + "LotteryClick/mid/Free"));
            Assert.False(Shown(LOTTERY + "LotteryClick/mid/Buy"));
            Assert.Equal(0, (int)Play.ReadSave(save)["lotteryCount"]);
            Assert.Equal(int.Parse(DateTime.Now.ToString("yyyyMMdd")), (int)Play.ReadSave(save)["lotteryDay"]);
        });
    }

    [Fact]
    public void LotteryDrawIsPickedByTheRatesAndGrantsEachKind()
    {
        Fresh.Run(Play.StarterSave(), save =>
        {
            Play.Start(save, Play.MENU);
            // The loop's rate changes reach the draw, so this list is the one the lottery reads.
            var wheel = AppUtility.Singleton<FileMgr>.GetInstance().GetLotteryByGroupId(2)[1];
            // The rates left after the lottery raised its odds need not add up to the roll's 10000.
            // Wheel items: 7 gold 500, 8 diamonds 5, 6 energy 1, 10 item 5600020, 5 hero 1020, 12 pet 2020.
            int[] items = { 7, 8, 6, 10, 5, 12 };
            foreach (int item in items)
            {
                for (int i = 0; i < wheel.Count; i++)
                {
                    // Item numbers are 1-based: only slot item - 1 keeps a rate of 1, which forces
                    // that prize.
                    wheel[i].rate = i == item - 1 ? 1 : 0;
                }
                // Resetting the count keeps every draw free, so gold changes only through prizes:
                // 500 + 500 = 1000.
                User.lotteryCount = 0;
                Play.Do("tap " + MAIN + "Topringht/root/Lottery", "wait 1");
                // The count shown on the prize must equal the table row's count.
                Assert.Equal(wheel[item - 1].Count.ToString(), Draw().Split(' ')[1]);
                Play.Do("tap " + LOTTERY + "Back", "wait 1");
            }
            Assert.Equal(1000, User.glod);
            Assert.Equal(5, User.money);
            // Starter energy 5 plus the wheel's 1 gives 6.
            Assert.Equal(6, User.energy);
            Assert.Equal(1, User.GetItemByItemId(5600020).count);
            Assert.NotNull(User.GetPlayerDataByMoudleId(1020));
            Assert.NotNull(User.GetPetInData(2020));
            Assert.DoesNotContain("Exception", Play.Log.ToString());
        });
    }
}
