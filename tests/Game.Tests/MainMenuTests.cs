/*
 * Checks the main menu, the top bar and its popups. Each test edits the starter profile, starts to
 * the menu and reads scene objects by path. Shown counts only objects GameObject.Find returns, so
 * an inactive object reads as not shown; Pip reads one energy pip sprite. The energy tests set
 * lastAddEnergyTime relative to now and rely on the refill running at start. The SDK tests read
 * AndroidSdk.calls, the list of calls the game made.
 */
using System;
using System.IO;
using AppUtility;
using Model;
using UnityEngine;
using Xunit;

/// <summary>The main menu, the top bar, energy regeneration, settings, about, more games and exit.</summary>
public class MainMenuTests
{
    const string MAIN = "UI/Layer1000/MainUI/";
    const string TOP = "UI/Layer3000/TopUI/";
    const string ENERGY = "UI/Layer3000/TopUI/TopLeftAnchor/Parent/Energy/";

    /// <summary>
    /// GameObject.Find skips inactive objects, so this is false for an object that is hidden as
    /// well as for one that is absent.
    /// </summary>
    static bool Shown(string path)
    {
        return GameObject.Find(path) != null;
    }

    /// <summary>
    /// Pips are numbered 1 to 5. In these tests ui_zhuji03 marks a filled pip and ui_zhuji05 an
    /// empty one: four energy gives four 03 pips and one 05.
    /// </summary>
    static string Pip(int i)
    {
        return GameObject.Find(ENERGY + "Sprite/" + i).GetComponent<UISprite>().spriteName;
    }

    [Fact]
    public void MainMenuShowsHeroFightingPetsAndCards()
    {
        Fresh.Run(Play.StarterSave(), save =>
        {
            Play.EditSave(save, user =>
            {
                // The pet's pos of 1 places it under Pet1, not Pet0, and level 3 lights three of
                // the seven level marks.
                user["petList"][0]["isFight"] = true;
                user["petList"][0]["pos"] = 1;
                user["petList"][0]["level"] = 3;
                // HaveBuyGift is a string of bought gift numbers, each prefixed with "#"; buying
                // gift 7 next makes it "#6#7".
                user["HaveBuyGift"] = "#6";
                // Four draws is past the three free ones, so the lottery tip stays hidden.
                user["lotteryCount"] = 4;
            });
            Play.Start(save, Play.MENU);
            Assert.True(Shown(MAIN + "Player/Point/Player_1010(Clone)"));
            Assert.Equal("赤焰", Play.Label(MAIN + "Player/name"));
            Assert.Equal("1", Play.Label(MAIN + "Player/level"));
            // Attack 100 + life 1000/10, plus the level-3 fox's attack 120.
            Assert.Equal("320", Play.Label(MAIN + "Player/finghtnum"));
            Assert.True(Shown(MAIN + "Player/Pet1/Pet_2010(Clone)"));
            Assert.False(Shown(MAIN + "Player/Pet0/Pet_2010(Clone)"));
            for (int j = 1; j <= 7; j++)
            {
                Assert.Equal(j <= 3, Shown(MAIN + "Player/Pet1/Sprite/Level/" + j));
            }
            // Gift 6 bought: its card Item01 is gone and Item04 comes in.
            Assert.False(Shown(MAIN + "Shop/ShopList/Item01"));
            Assert.Equal("超值礼包", Play.Label(MAIN + "Shop/ShopList/Item02/Descripe"));
            Assert.Equal("6", Play.Label(MAIN + "Shop/ShopList/Item02/Gold"));
            Assert.True(Shown(MAIN + "Shop/ShopList/Item04"));
            Assert.False(Shown(MAIN + "Topringht/root/Lottery/tip"));
            Assert.True(Shown(MAIN + "Topringht/root/Gift"));
            Assert.DoesNotContain("Exception", Play.Log.ToString());
        });
    }

    [Fact]
    public void AboutOpensAboveTheMenuAndCloses()
    {
        Fresh.Run(Play.StarterSave(), save =>
        {
            Play.Start(save, Play.MENU);
            Play.Do("tap " + MAIN + "Topringht/root/About", "wait 0.5");
            Assert.True(Shown("UI/Layer5000/AboutGameUI"));
            Play.Do("tap UI/Layer5000/AboutGameUI/close", "wait 0.5");
            // The closed popup is looked up under MainUI with FindChild, which also finds inactive
            // children, and it has to be inactive there.
            Transform about = GameObject.Find("UI/Layer1000/MainUI").transform.FindChild("AboutGameUI");
            Assert.False(about.gameObject.activeSelf);
        });
    }

    [Fact]
    public void MoreGamesReachesTheSdk()
    {
        Fresh.Run(Play.StarterSave(), save =>
        {
            Play.Start(save, Play.MENU);
            Play.Do("tap " + MAIN + "Topringht/root/MoreGame", "wait 0.5");
            // AndroidSdk.calls records each call by name, so the test only needs to find the name
            // in the list.
            Assert.Contains("MoreGame", AndroidSdk.calls);
        });
    }

    [Fact]
    public void EscapeAsksTheSdkToExitAndTheGameQuits()
    {
        Fresh.Run(Play.StarterSave(), save =>
        {
            Play.Start(save, Play.MENU);
            // Host.Run returns true while the game is still running.
            Assert.True(Host.Run("key Escape", TextWriter.Null));
            Assert.Contains("Exist", AndroidSdk.calls);
            // The SDK's Exist reply comes on the next frame and quits: the host ends.
            Assert.False(Host.Run("wait 1", TextWriter.Null));
        });
    }

    [Fact]
    public void TopBarShowsCurrenciesAndItsButtonsOpenTheirScreens()
    {
        Fresh.Run(Play.StarterSave(), save =>
        {
            Play.EditSave(save, user => user["money"] = 77);
            Play.Start(save, Play.MENU);
            Assert.Equal("77", Play.Label(TOP + "TopLeftAnchor/Parent/Diamond/Label"));
            // 500 is the starter gold.
            Assert.Equal("500", Play.Label(TOP + "TopLeftAnchor/Parent/Gold/Label"));
            // Bottom buttons 1, 3 and 2 open the hero, pet and menu screens, in that order.
            Play.Do("tap " + TOP + "Bot/MainButtons/Point/1", "wait 2");
            Assert.True(Shown("UI/Layer1000/ShowPlayer"));
            Play.Do("tap " + TOP + "Bot/MainButtons/Point/3", "wait 2");
            Assert.True(Shown("UI/Layer1000/UIShowPet"));
            Play.Do("tap " + TOP + "Bot/MainButtons/Point/2", "wait 2");
            Assert.True(Shown("UI/Layer1000/MainUI"));
            // Back closes the pet picker that a pet slot opens.
            Play.Do("tap " + MAIN + "Player/Pet0", "wait 1");
            Assert.True(Shown(MAIN + "SelectPet"));
            Play.Do("tap " + TOP + "TopRightAnchor/Back", "wait 1");
            Assert.False(Shown(MAIN + "SelectPet"));
            Assert.True(Shown(MAIN + "Player"));
            // Buttons are indexed page - 1: Diamond opens Page1, Gold Page2 and Energy Page3.
            string[] buttons = { "Diamond", "Gold", "Energy" };
            for (int page = 1; page <= 3; page++)
            {
                Play.Do("tap " + TOP + "TopLeftAnchor/Parent/" + buttons[page - 1], "wait 2");
                Assert.True(Shown("UI/Layer1000/UIShop/List/Page" + page));
                Play.Do("tap UI/Layer1000/UIShop/Buttons/Back", "wait 2");
            }
            Assert.DoesNotContain("Exception", Play.Log.ToString());
        });
    }

    [Fact]
    public void EnergyComesBackOnePointPerSixMinutesAndIsSaved()
    {
        Fresh.Run(Play.StarterSave(), save =>
        {
            Play.EditSave(save, user =>
            {
                // 13 minutes at one point per six minutes gives 2 whole intervals, so energy goes
                // from 2 to 4; the leftover minute is dropped.
                user["energy"] = 2;
                user["lastAddEnergyTime"] = DateTime.Now.AddMinutes(-13).ToString();
            });
            Play.Start(save, Play.MENU);
            Assert.Equal(new[] { "ui_zhuji03", "ui_zhuji03", "ui_zhuji03", "ui_zhuji03", "ui_zhuji05" },
                new[] { Pip(1), Pip(2), Pip(3), Pip(4), Pip(5) });
            Assert.Equal(4, (int)Play.ReadSave(save)["energy"]);
            // The clock restarts from now: a full interval to the next point.
            Assert.StartsWith("05:", Play.Label(ENERGY + "time"));
        });
    }

    // Rules of the refill (TopUI.Update) and of the energy display (TopUI.SetEnergy).

    [Fact]
    public void RefillStopsAtFiveAndWaitsForAWholeInterval()
    {
        Fresh.Run(Play.StarterSave(), save =>
        {
            Play.EditSave(save, user =>
            {
                // 20 minutes is 3 intervals and would give 7, but the refill stops at 5.
                user["energy"] = 4;
                user["lastAddEnergyTime"] = DateTime.Now.AddMinutes(-20).ToString();
            });
            Play.Start(save, Play.MENU);
            Assert.Equal(5, Singleton<GameDataCenter>.GetInstance().gUserData.energy);
        });
        Fresh.Run(Play.StarterSave(), save =>
        {
            Play.EditSave(save, user =>
            {
                // 5 minutes is less than one interval, so energy stays at 3, and the one minute
                // left shows as 00:xx.
                user["energy"] = 3;
                user["lastAddEnergyTime"] = DateTime.Now.AddMinutes(-5).ToString();
            });
            Play.Start(save, Play.MENU);
            Assert.Equal(3, Singleton<GameDataCenter>.GetInstance().gUserData.energy);
            Assert.StartsWith("00:", Play.Label(ENERGY + "time"));
        });
    }

    [Fact]
    public void EnergySpentAfterSittingFullIsNotRefunded()
    {
        Fresh.Run(Play.StarterSave(), save =>
        {
            // The starter save holds full energy; the clock is moved back ten minutes while energy
            // is full.
            Play.EditSave(save, user => user["lastAddEnergyTime"] = DateTime.Now.AddMinutes(-10).ToString());
            Play.Start(save, Play.MENU);
            // Full for ten minutes, then one point spent on a level from the level map.
            Play.Do("tap " + TOP + "BotRightAnchor/Root/Level/Point", "wait 2", "tap UI/Layer1000/UISelectLevel/LevelPointList/Parent/Level1", "wait 1",
                "tap UI/Layer1000/UISelectLevel/ShowPoint/Fight", "wait 1");
            // Energy in memory and in the save both read 4, so the ten minutes spent full do not
            // refund the point just spent.
            Assert.Equal(4, Singleton<GameDataCenter>.GetInstance().gUserData.energy);
            Assert.Equal(4, (int)Play.ReadSave(save)["energy"]);
        });
    }

    [Fact]
    public void UnlimitedEnergyShowsMaxAndExtraEnergyShowsTheSurplus()
    {
        Fresh.Run(Play.StarterSave(), save =>
        {
            // Turning the first item into 5600060 switches the display to the max sprite and hides
            // the pips.
            Play.EditSave(save, user => user["itemList"][0]["itemId"] = 5600060);
            Play.Start(save, Play.MENU);
            Assert.True(Shown(ENERGY + "Sprite/max"));
            Assert.False(Shown(ENERGY + "Sprite/1"));
        });
        Fresh.Run(Play.StarterSave(), save =>
        {
            // 7 is above the cap of 5: the surplus of 2 goes to the more label, and pip 5 still
            // shows filled.
            Play.EditSave(save, user => user["energy"] = 7);
            Play.Start(save, Play.MENU);
            Assert.Equal("额外+2", Play.Label(ENERGY + "more"));
            Assert.Equal("ui_zhuji03", Pip(5));
        });
    }

    [Fact]
    public void SettingsTogglesFlipSpritesSaveAndStopTheMusic()
    {
        Fresh.Run(Play.StarterSave(), save =>
        {
            Play.Start(save, Play.MENU);
            // The menu's music clip comes from Resources, which has no art here: give the camera one.
            AudioSource music = Camera.main.GetComponent<AudioSource>();
            // The clip lets music.Play() run, so isPlaying can show whether the toggle stopped the
            // music.
            music.clip = new AudioClip();
            music.Play();
            Play.Do("tap " + MAIN + "Topringht/root/Setting", "wait 1");
            Transform setting = GameObject.Find("UI/Layer5000/Setting").transform;
            Play.Do("tap UI/Layer5000/Setting/Music", "wait 0.5");
            Assert.False(music.isPlaying);
            Play.Do("tap UI/Layer5000/Setting/Sound", "wait 0.5", "tap UI/Layer5000/Setting/Notic", "wait 0.5");
            // Each toggle has been tapped once, so each shows Sprite2 instead of Sprite1.
            foreach (string toggle in new[] { "Music", "Sound", "Notic" })
            {
                Assert.False(setting.FindChild(toggle + "/Sprite1").gameObject.activeSelf);
                Assert.True(setting.FindChild(toggle + "/Sprite2").gameObject.activeSelf);
            }
            UserData user = Singleton<GameDataCenter>.GetInstance().gUserData;
            // The Notic toggle maps to settingMessage; all three flags must be off in memory and
            // in the save.
            Assert.False(user.settingMusic || user.settingSound || user.settingMessage);
            Assert.False((bool)Play.ReadSave(save)["settingMusic"]);
            // A second tap on Music starts the music again and restores Sprite1.
            Play.Do("tap UI/Layer5000/Setting/Music", "wait 0.5");
            Assert.True(music.isPlaying);
            Assert.True(setting.FindChild("Music/Sprite1").gameObject.activeSelf);
        });
    }
}
