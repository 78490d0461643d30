/*
 * Drives the level map through the live scene and checks what it shows and what it writes to the
 * save. Each test runs inside Fresh.Run on Play.StarterSave() and uses StartOnMap to rewrite the
 * save's level list and energy. It then taps levels, panels and chests by scene path. Results are
 * read back through At and Active, which reach inactive objects, and through SavedLevel and
 * SavedItem, which decrypt the save after each claim. Most tests end by requiring that the log
 * holds no exception.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>The level map: lit levels, stars, crowns and chests, a level's details, the claims, Fight.</summary>
public class LevelMapTests
{
    /// <summary>
    /// Every path constant ends with a slash, so tests append child names directly.
    /// </summary>
    const string MAP = "UI/Layer1000/UISelectLevel/";
    const string LEVELS = MAP + "LevelPointList/Parent/";
    const string SHOW = MAP + "ShowPoint/";
    const string BOX = MAP + "BoxPoint/";
    const string TOP = "UI/Layer3000/TopUI/TopLeftAnchor/Parent/";
    /// <summary>
    /// The obtained popup that each claim opens; its Button closes it, and a test closes it before
    /// opening another panel.
    /// </summary>
    const string OBTAINED = "UI/Layer5000/GiftUI/GetUI/";

    /// <summary>
    /// Writes the cleared levels ("star,crown" each: "3c" is 3 stars and a crown, rewards unclaimed),
    /// the energy (its refill clock starting now) and a finished guide, then starts to the level map.
    /// </summary>
    static void StartOnMap(string save, int energy, params string[] levels)
    {
        // EditSave decrypts the profile, applies the edit and writes it back encrypted, so this
        // must run before Play.Start reads the save.
        Play.EditSave(save, user =>
        {
            // The whole levelList is replaced, so any levels the starter save held are dropped.
            // Entry i gets moudleID i + 1, which puts level N at index N - 1 as SavedLevel
            // expects.
            LitJson.JsonData list = LitJson.JsonMapper.ToObject("[]");
            for (int i = 0; i < levels.Length; i++)
            {
                // All three claim flags start false, so every reward of a cleared level is still
                // unclaimed.
                LitJson.JsonData level = LitJson.JsonMapper.ToObject("{\"isGetFirstReward\":false,\"isGetTaskReward\":false,\"isGetBoxReward\":false}");
                level["moudleID"] = i + 1;
                // Only the first character is read as a digit: "3c" gives 3 - 0 = 3 stars.
                level["star"] = levels[i][0] - '0';
                // "3c" sets the crown and "3" leaves it off.
                level["Crown"] = levels[i].EndsWith("c");
                list.Add(level);
            }
            user["levelList"] = list;
            user["energy"] = energy;
            // Starting the refill clock now means the start-up refill adds nothing, so the energy
            // stays at the value given.
            user["lastAddEnergyTime"] = DateTime.Now.ToString();
            user["guideStep"] = 18;
        });
        Play.Start(save, Play.MENU);
        // The map button sits in the top bar's bottom-right anchor; the two-second wait lets the
        // map open before any checks run.
        Play.Do("tap UI/Layer3000/TopUI/BotRightAnchor/Root/Level/Point", "wait 2");
    }

    /// <summary>The object at a scene path under UI, active or not.</summary>
    static GameObject At(string path)
    {
        // Substring(3) drops the leading "UI/", so every path must begin with it. FindChild also
        // returns inactive children, which GameObject.Find would miss.
        return GameObject.Find("UI").transform.FindChild(path.Substring(3)).gameObject;
    }

    /// <summary>
    /// activeSelf is the object's own flag, so a child reads true here even while its parent is
    /// hidden.
    /// </summary>
    static bool Active(string path)
    {
        return At(path).activeSelf;
    }

    /// <summary>
    /// The level number is 1-based, which matches the index layout StartOnMap writes.
    /// </summary>
    static LitJson.JsonData SavedLevel(string save, int level)
    {
        return Play.ReadSave(save)["levelList"][level - 1];
    }

    /// <summary>
    /// Returns the count of the first entry with this id, or 0 when there is none, so a missing
    /// item reads the same as a count of zero.
    /// </summary>
    static int SavedItem(string save, int itemId)
    {
        foreach (LitJson.JsonData item in Play.ReadSave(save)["itemList"])
        {
            if ((int)item["itemId"] == itemId)
            {
                return (int)item["count"];
            }
        }
        return 0;
    }

    [Fact]
    public void MapLightsClearedAndNextLevelsWithStarsCrownAndChest()
    {
        Fresh.Run(Play.StarterSave(), save =>
        {
            // Only level 1 is cleared (3 stars and a crown), so level 2 is the next open level and
            // level 3 is locked.
            StartOnMap(save, 5, "3c");
            // Lit and dark points are told apart by the sprite colour's red channel: 125 on level
            // 1 and level 2, 0 on level 3.
            Assert.Equal(125f, At(LEVELS + "Level1/point/simple").GetComponent<UISprite>().color.r);
            Assert.Equal("ui_guanqiadian05", At(LEVELS + "Level1/point/simple").GetComponent<UISprite>().spriteName);
            Assert.True(Active(LEVELS + "Level1/point/Star/3"));
            // The sign shows while level 1 still has unclaimed rewards; the claims test checks
            // that it goes off once they are taken.
            Assert.True(Active(LEVELS + "Level1/point/sign"));
            Assert.Equal(125f, At(LEVELS + "Level2/point/simple").GetComponent<UISprite>().color.r);
            Assert.Equal("ui_guanqia", At(LEVELS + "Level2/point/simple").GetComponent<UISprite>().spriteName);
            // The show command prints the object's contents, and the open next level carries this
            // effect.
            Assert.Contains("Effect_UI_240070", Play.Do("show " + LEVELS + "Level2"));
            // Level 3, a boss level, is dark and cannot be opened; its chest is closed.
            Assert.Equal(0f, At(LEVELS + "Level3/point/boss").GetComponent<UISprite>().color.r);
            Assert.Contains("nothing to tap", Play.Do("tap " + LEVELS + "Level3"));
            // The chest uses "bx" when it cannot be claimed and "bx2" after a claim. Its anim
            // stays off with only 3 of 9 stars.
            Assert.Equal("bx", At(LEVELS + "Level3/Box/Sprite").GetComponent<UISprite>().spriteName);
            Assert.False(Active(LEVELS + "Level3/Box/anim"));
            Assert.DoesNotContain("Exception", Play.Log.ToString());
        });
    }

    [Fact]
    public void LevelDetailsShowNameFightRewardsDropsAndTask()
    {
        Fresh.Run(Play.StarterSave(), save =>
        {
            StartOnMap(save, 5, "3c");
            // Tapping a level point opens the ShowPoint details panel for that level.
            Play.Do("tap " + LEVELS + "Level1", "wait 1");
            Assert.Equal("初出茅庐", Play.Label(SHOW + "name"));
            // With the starter hero, MyFight is the same sum the main-menu test uses: attack 100
            // plus life 1000/10, which gives 200.
            Assert.Equal("200", Play.Label(SHOW + "LevelDetail/MyFight"));
            Assert.Equal("150", Play.Label(SHOW + "LevelDetail/LevelFight"));
            Assert.Equal("x100", Play.Label(SHOW + "LevelDetail/Descripe/1/Label"));
            Assert.Equal("x10", Play.Label(SHOW + "LevelDetail/Descripe/2/Label"));
            // The drop icon is the Sprite under the first child of drop slot 2.
            Assert.Equal("s5400010", At(SHOW + "LevelDetail/Drop/2").transform.GetChild(0).FindChild("Sprite").GetComponent<UISprite>().spriteName);
            Assert.Equal("清扫小怪", Play.Label(SHOW + "Task/Name"));
            Assert.Equal("x100", Play.Label(SHOW + "Task/Reward/IconPrefab(Clone)/Label"));
            Assert.True(Active(SHOW + "Star/3"));
            // First-clear claim offered, its tick hidden; the crown enables the task claim, and
            // its Finish mark stays off until the task is claimed.
            Assert.True(Active(SHOW + "LevelDetail/Descripe/GetButton"));
            Assert.False(Active(SHOW + "LevelDetail/Tick"));
            Assert.True(Active(SHOW + "Task/GetButton"));
            Assert.False(Active(SHOW + "Task/Finish"));
            // A level of three rewards, then one of two: the third slot is hidden again.
            Model.FileMgr.GetInstance().GetLevelDtoData(1).rewards.Add(new Model.LevelReward { id = 5500010, count = 5 });
            Play.Do("tap " + SHOW + "back", "wait 1", "tap " + LEVELS + "Level1", "wait 1");
            Assert.Equal("x5", Play.Label(SHOW + "LevelDetail/Descripe/3/Label"));
            Play.Do("tap " + SHOW + "back", "wait 1", "tap " + LEVELS + "Level2", "wait 1");
            // Level 2 has two rewards, so the third slot that level 1's panel filled has to be
            // turned off again.
            Assert.False(Active(SHOW + "LevelDetail/Descripe/3"));
            Assert.DoesNotContain("Exception", Play.Log.ToString());
        });
    }

    [Fact]
    public void ClaimsGrantSaveAndShowTheObtainedList()
    {
        Fresh.Run(Play.StarterSave(), save =>
        {
            // Levels 1 and 2 are both cleared with crowns, so each has a first-clear claim and a
            // task claim.
            StartOnMap(save, 5, "3c", "2c");
            // Row 2 of the obtained list is level 1's second first-clear reward.
            Play.Do("tap " + LEVELS + "Level1", "wait 1", "tap " + SHOW + "LevelDetail/Descripe/GetButton", "wait 1");
            Assert.Equal("钻石x10", Play.Label(OBTAINED + "GetList/2/Label"));
            Play.Do("tap " + OBTAINED + "Button", "wait 1", "tap " + SHOW + "back", "wait 1");
            // The same claim button serves level 2's panel: it must answer again.
            Play.Do("tap " + LEVELS + "Level2", "wait 1", "tap " + SHOW + "LevelDetail/Descripe/GetButton", "wait 1");
            Assert.Equal("宠物碎片x5", Play.Label(OBTAINED + "GetList/2/Label"));
            Play.Do("tap " + OBTAINED + "Button", "wait 1", "tap " + SHOW + "back", "wait 1");
            Play.Do("tap " + LEVELS + "Level1", "wait 1", "tap " + SHOW + "Task/GetButton", "wait 1");
            Assert.Equal("金币x100", Play.Label(OBTAINED + "GetList/1/Label"));
            Assert.True(Active(SHOW + "Task/Finish"));
            Assert.False(Active(LEVELS + "Level1/point/sign"));
            // The same task button serves level 2's panel too.
            Play.Do("tap " + OBTAINED + "Button", "wait 1", "tap " + SHOW + "back", "wait 1");
            Play.Do("tap " + LEVELS + "Level2", "wait 1", "tap " + SHOW + "Task/GetButton", "wait 1");
            // The starter save holds 2 skill charges (see the shop test), so 4 means level 2's
            // task granted 2.
            Assert.Equal(4, SavedItem(save, 5600010));
            // Gold 500 + 100 + 200 + 100 (level 1's task), diamonds 10, pet fragments 5 + 5.
            Assert.Equal("900", Play.Label(TOP + "Gold/Label"));
            Assert.Equal(900, (int)Play.ReadSave(save)["glod"]);
            Assert.Equal(10, (int)Play.ReadSave(save)["money"]);
            Assert.Equal(10, SavedItem(save, 5500010));
            // One flag per claim made: each claim must be written to the save, not only granted in
            // memory.
            Assert.True((bool)SavedLevel(save, 1)["isGetFirstReward"]);
            Assert.True((bool)SavedLevel(save, 1)["isGetTaskReward"]);
            Assert.True((bool)SavedLevel(save, 2)["isGetFirstReward"]);
            Assert.True((bool)SavedLevel(save, 2)["isGetTaskReward"]);
            Assert.DoesNotContain("Exception", Play.Log.ToString());
        });
    }

    [Fact]
    public void FightCutsOneEnergyAndLoadsTheLevel()
    {
        Fresh.Run(Play.StarterSave(), save =>
        {
            // With levels 1 and 2 cleared, level 3 is open; one energy is exactly enough for one
            // fight.
            StartOnMap(save, 1, "3c", "2");
            // The short wait lets the checks run while the loading screen is still up.
            Play.Do("tap " + LEVELS + "Level3", "wait 1", "tap " + SHOW + "Fight", "wait 0.5");
            Assert.Equal(0, (int)Play.ReadSave(save)["energy"]);
            // mCurLevel holds the number of the level being fought, here the tapped level 3.
            Assert.Equal(3, LevelMgr.GetInstance().mCurLevel);
            Assert.NotNull(GameObject.Find("UI/Layer4000/UILoading"));
        });
    }

    [Fact]
    public void FightWithoutEnergyOpensTheEnergyGiftAndTheItemFightsFree()
    {
        Fresh.Run(Play.StarterSave(), save =>
        {
            StartOnMap(save, 0, "3c", "2");
            Play.Do("tap " + LEVELS + "Level3", "wait 1", "tap " + SHOW + "Fight", "wait 1");
            // With zero energy, Fight opens the small gift popup instead; the test identifies it
            // by its name sprite and its first item row.
            Assert.Equal("tllb", At("UI/Layer5000/GiftUI/small/name").GetComponent<UISprite>().spriteName);
            Assert.Equal("体力x10", Play.Label("UI/Layer5000/GiftUI/small/itemlist/1/Label"));
            Assert.Equal(0, (int)Play.ReadSave(save)["energy"]);
            Assert.Null(GameObject.Find("UI/Layer4000/UILoading"));
            // The refused Fight button must not stay locked, or a later tap after the popup closes
            // would do nothing.
            Assert.False(At(SHOW + "Fight").GetComponent<UIEventListener>().isLock);
        });
        Fresh.Run(Play.StarterSave(), save =>
        {
            // StartOnMap does not replace itemList, so this added item survives its edit.
            Play.EditSave(save, user => user["itemList"].Add(LitJson.JsonMapper.ToObject("{\"itemId\":5600060,\"count\":1}")));
            StartOnMap(save, 1, "3c", "2");
            Play.Do("tap " + LEVELS + "Level3", "wait 1", "tap " + SHOW + "Fight", "wait 0.5");
            // With item 5600060 in the list, energy stays at 1 after the fight loads; the
            // main-menu test shows the same item turns the energy display to max.
            Assert.Equal(1, (int)Play.ReadSave(save)["energy"]);
            Assert.Equal(3, LevelMgr.GetInstance().mCurLevel);
        });
    }

    [Fact]
    public void ClaimsNotEarnedAreHidden()
    {
        Fresh.Run(Play.StarterSave(), save =>
        {
            // Both levels have 3 stars and no crown: level 1's first-clear claim is due, and level
            // 3 is open but not cleared.
            StartOnMap(save, 5, "3", "3");
            // Level 1 has no crown: no task claim.
            Play.Do("tap " + LEVELS + "Level1", "wait 1");
            Assert.True(Active(SHOW + "LevelDetail/Descripe/GetButton"));
            Assert.False(Active(SHOW + "Task/GetButton"));
            Assert.False(Active(SHOW + "Task/Finish"));
            // Level 3 is not cleared: neither claim.
            Play.Do("tap " + SHOW + "back", "wait 1", "tap " + LEVELS + "Level3", "wait 1");
            Assert.False(Active(SHOW + "LevelDetail/Descripe/GetButton"));
            Assert.False(Active(SHOW + "LevelDetail/Tick"));
            Assert.False(Active(SHOW + "Task/GetButton"));
            // Its chest has 6 of 9 stars: no chest claim.
            Play.Do("tap " + SHOW + "back", "wait 1", "tap " + LEVELS + "Level3/Box", "wait 1");
            // 3 + 3 + 0 = 6 of the 9 stars a chest needs.
            Assert.Equal("6/9", Play.Label(BOX + "starNum"));
            Assert.False(Active(BOX + "GetBtn"));
            // The collider is off as well, so even a tap on the hidden button cannot claim.
            Assert.False(At(BOX + "GetBtn").GetComponent<BoxCollider2D>().enabled);
            Assert.True(Active(BOX + "CloseBtn"));
            Assert.DoesNotContain("Exception", Play.Log.ToString());
        });
    }

    [Fact]
    public void NineStarChestGrantsItsRewardsOnce()
    {
        Fresh.Run(Play.StarterSave(), save =>
        {
            // Three 3-star levels give 3 + 3 + 3 = 9, enough to claim the chest.
            StartOnMap(save, 5, "3", "3", "3");
            // The chest's anim shows once it can be claimed.
            Assert.True(Active(LEVELS + "Level3/Box/anim"));
            Play.Do("tap " + LEVELS + "Level3/Box", "wait 1");
            Assert.Equal("9/9", Play.Label(BOX + "starNum"));
            Assert.True(At(BOX + "GetBtn").GetComponent<BoxCollider2D>().enabled);
            Play.Do("tap " + BOX + "GetBtn", "wait 1");
            Assert.Equal("技能充能x3", Play.Label(OBTAINED + "GetList/2/Label"));
            // Starting from 0 diamonds, the chest grants 50. Skill charges go 2 to 5, which
            // matches the 3 on the label, and pet fragments go 5 to 15.
            Assert.Equal(50, (int)Play.ReadSave(save)["money"]);
            Assert.Equal(5, SavedItem(save, 5600010));
            Assert.Equal(15, SavedItem(save, 5500010));
            Assert.True((bool)SavedLevel(save, 3)["isGetBoxReward"]);
            Assert.Equal("bx2", At(LEVELS + "Level3/Box/Sprite").GetComponent<UISprite>().spriteName);
            // Opened again, the claimed chest's button takes no tap.
            Play.Do("tap " + OBTAINED + "Button", "wait 1", "tap " + BOX + "close", "wait 1", "tap " + LEVELS + "Level3/Box", "wait 1");
            // The tick marks the chest as claimed.
            Assert.True(Active(BOX + "tick"));
            Assert.False(At(BOX + "GetBtn").GetComponent<BoxCollider2D>().enabled);
            // Diamonds stay at 50 after this tap, so the chest grants only once.
            Play.Do("tap " + BOX + "GetBtn", "wait 1");
            Assert.Equal(50, (int)Play.ReadSave(save)["money"]);
            Assert.DoesNotContain("Exception", Play.Log.ToString());
        });
    }
}
