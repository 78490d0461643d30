/*
 * Exercises the hero screen, the pet screen and the main menu's pet slots, each test in a fresh
 * game built from Play.StarterSave and sometimes changed with Play.EditSave before Play.Start. The
 * checks read labels by scene path with Play.Label, the stored profile with Play.ReadSave, and
 * game singletons directly. TwoGuns changes the loaded level data and must run before the hero
 * screen opens. GunArt changes that screen's loaded art, so it runs after. FiredGuns then counts
 * the emitters the screen keeps, reading PlayerShow's private emitterList by reflection.
 */
using System.Collections.Generic;
using System.Reflection;
using AppUtility;
using GameEnitity;
using Model;
using UnityEngine;
using Xunit;

/// <summary>The hero screen, the pet screen and putting pets into the fight from the main menu's slots.</summary>
public class HeroPetTests
{
    const string HERO = "UI/Layer1000/ShowPlayer/Player/";
    const string PET = "UI/Layer1000/UIShowPet/Player/";
    const string MAIN = "UI/Layer1000/MainUI/Player/";
    const string LIST = "UI/Layer1000/MainUI/SelectPet/Camera/PetList/Parent/";
    /// <summary>
    /// The top bar's gold label; the starter profile shows 500 here, since 400 is left after a
    /// 100-gold upgrade.
    /// </summary>
    const string GOLD = "UI/Layer3000/TopUI/TopLeftAnchor/Parent/Gold/Label";
    /// <summary>
    /// The first item label of the small gift popup; its text tells which gift page opened.
    /// </summary>
    const string GIFT = "UI/Layer5000/GiftUI/small/itemlist/1/Label";
    /// <summary>
    /// The upgrade board, which exists only while it is showing: the tests check its absence with
    /// GameObject.Find.
    /// </summary>
    const string BOARD = "UI/Layer3000/PlayerUpdate";
    const string HERO_TAB = "tap UI/Layer3000/TopUI/Bot/MainButtons/Point/1";
    const string PET_TAB = "tap UI/Layer3000/TopUI/Bot/MainButtons/Point/3";

    [Fact]
    public void HeroUpgradesWithGoldAndTooDearHeroOpensGift()
    {
        Fresh.Run(Play.StarterSave(), save =>
        {
            Play.Start(save, Play.MENU);
            Play.Do(HERO_TAB, "wait 2");
            // Going from level 1 to 2 costs 100 gold.
            Assert.Equal("100", Play.Label(HERO + "PlayerDetail/upLevel/Label"));
            Play.Do("tap " + HERO + "PlayerDetail/upgrade", "wait 1");
            // After the upgrade, Level is 2, Attack is 110 and Level2 shows the next level, 3.
            Assert.Equal("2", Play.Label(HERO + "PlayerDetail/Level"));
            Assert.Equal("110", Play.Label(HERO + "PlayerDetail/Attack"));
            Assert.Equal("3", Play.Label(HERO + "PlayerDetail/Level2"));
            Assert.Equal("400", Play.Label(GOLD));
            // The save's first hero is stored at the new level.
            Assert.Equal(2, (int)Play.ReadSave(save)["playerList"][0]["level"]);

            // Hero 1020 costs 1000 gold: the gift popup opens on page 12 and nothing is bought.
            Play.Do("tap " + HERO + "PlayerShow/RightArrow", "wait 1");
            Assert.Equal("1000", Play.Label(HERO + "PlayerDetail/buyGold/Label"));
            Play.Do("tap " + HERO + "PlayerDetail/buyGold", "wait 1");
            // The diamond gift label shows that the popup opened, while gold stays 400 on screen
            // and in "glod", and playerList still holds one hero.
            Assert.Equal("钻石x60", Play.Label(GIFT));
            Assert.Equal("400", Play.Label(GOLD));
            Assert.Equal(400, (int)Play.ReadSave(save)["glod"]);
            Assert.Equal(1, Play.ReadSave(save)["playerList"].Count);
            Assert.DoesNotContain("Exception", Play.Log.ToString());
        });
    }

    [Fact]
    public void PetUpgradesWithFragments()
    {
        Fresh.Run(Play.StarterSave(), save =>
        {
            Play.Start(save, Play.MENU);
            Play.Do(PET_TAB, "wait 2");
            // The pet's emitter is the bundle's asset under its own name.
            Assert.Equal("Emitter_140020(Clone)", GameObject.Find(PET + "PlayerDetail/PlayerList/Pet_2010(Clone)/root/pao0").transform.GetChild(0).name);
            // Five fragments held, five needed for level 2.
            Assert.Equal("5/5", Play.Label(PET + "PlayerDetail/Progress/Label"));
            // Level 3 given pet 2020's skill: the upgrade panel's next column shows it.
            AppUtility.Singleton<Model.FileMgr>.GetInstance().GetPetLevelData(201003).skillID = 200201;
            Play.Do("tap " + PET + "PlayerDetail/upgrade", "wait 1");
            // Transform.FindChild also reaches an inactive child, unlike GameObject.Find, so the
            // board's labels can be read whether or not it is showing.
            Transform board = GameObject.Find("UI/Layer3000").transform.FindChild("PlayerUpdate");
            // Specail holds the current level's skill text and Specail2 the next one's, here the
            // skill set above.
            Assert.StartsWith("火狐之怒", board.FindChild("Specail").GetComponent<UILabel>().text);
            Assert.StartsWith("雪鸮祝福", board.FindChild("Specail2").GetComponent<UILabel>().text);
            Assert.Equal("80", Play.Label(PET + "PlayerDetail/Attack"));
            // The five fragments are spent and level 3 needs ten.
            Assert.Equal("0/10", Play.Label(PET + "PlayerDetail/Progress/Label"));
            // The star at index 2 takes sprite "s1" for level 2.
            Assert.Equal("s1", GameObject.Find(PET + "PlayerShow/level/2").GetComponent<UISprite>().spriteName);
            LitJson.JsonData user = Play.ReadSave(save);
            Assert.Equal(2, (int)user["petList"][0]["level"]);
            // The second item entry holds the pet fragments: 5 minus 5 leaves 0.
            Assert.Equal(0, (int)user["itemList"][1]["count"]);
            Assert.DoesNotContain("Exception", Play.Log.ToString());
        });
    }

    [Fact]
    public void PetGoesIntoSlotAndFightPowerFollows()
    {
        Fresh.Run(Play.StarterSave(), save =>
        {
            Play.Start(save, Play.MENU);
            // Slot Pet0 opens the pet list, and LFight on pet 2010's row sends it into that slot.
            Play.Do("tap " + MAIN + "Pet0", "wait 1", "tap " + LIST + "2010/Button/LFight", "wait 1");
            // Hero 100 + 1000/10, pet 2010 at level 1 attack 50.
            Assert.Equal("250", Play.Label(MAIN + "finghtnum"));
            Assert.NotNull(GameObject.Find(MAIN + "Pet0/Pet_2010(Clone)"));
            Assert.NotNull(GameObject.Find(MAIN + "Pet0/Sprite/Level/1"));
            // The pet is stored as fighting, at pos 0, which matches slot Pet0.
            LitJson.JsonData pet = Play.ReadSave(save)["petList"][0];
            Assert.True((bool)pet["isFight"]);
            Assert.Equal(0, (int)pet["pos"]);
            Assert.DoesNotContain("Exception", Play.Log.ToString());
        });
    }

    /// <summary>The hero with two guns on every level and tier.</summary>
    static void TwoGuns(int hero)
    {
        // Tiers are keyed hero times 100 plus level, e.g. 1010 * 100 + 20 = 101020, for levels 1
        // to 60.
        for (int level = 1; level <= 60; level++)
        {
            foreach (List<EmitterBulletDto> guns in FileMgr.GetInstance().GetPlayerLvDtoData(hero * 100 + level).bulletdic.Values)
            {
                // Each tier's gun list gets its first entry again, so every list holds two guns.
                guns.Add(guns[0]);
            }
        }
    }

    /// <summary>Gives hero 1010's gun and bullet art, as the hero screen loaded it, the scripts the art carries.</summary>
    static void GunArt()
    {
        // m_objList holds the assets the hero screen loaded, keyed by asset name.
        Dictionary<string, Object> art = Singleton<GameUIMgr>.GetInstance().GetUI(UINameID.UI_NAME_PLAYER).m_objList;
        ((GameObject)art["Emitter_140010"]).AddComponent<LineEmitter>();
        ((GameObject)art["Bullet_150010"]).transform.FindChild("root/creature").gameObject.AddComponent<ElvaLia.StaticSprite>();
    }

    /// <summary>The emitters that the hero screen fires and stops for hero 1010.</summary>
    static int FiredGuns()
    {
        UIBass ui = Singleton<GameUIMgr>.GetInstance().GetUI(UINameID.UI_NAME_PLAYER);
        FieldInfo field = typeof(PlayerShow).GetField("emitterList", BindingFlags.NonPublic | BindingFlags.Instance);
        // Key 0 of emitterList holds the emitters this count reports.
        return ((Dictionary<int, List<BaseEmitter>>)field.GetValue(ui))[0].Count;
    }

    [Fact]
    public void HeroesBrowseByArrowsAndDragging()
    {
        Fresh.Run(Play.StarterSave(), save =>
        {
            Play.Start(save, Play.MENU);
            // Both heroes get two guns before the hero tab opens, so the screen builds from the
            // changed data.
            TwoGuns(1010);
            TwoGuns(1020);
            Play.Do(HERO_TAB, "wait 2");
            GunArt();
            // The next tier's six guns (the list's, the board's now and next) are all fired.
            Play.Do("wait 4");
            // Three places with two guns each make 6.
            Assert.Equal(6, FiredGuns());
            Play.Do("tap " + HERO + "PlayerShow/RightArrow", "wait 1");
            Assert.Equal("冰霜", Play.Label(HERO + "PlayerShow/Descripe/Name"));
            // On the last hero the right arrow is gone, and there is no fight button for a hero
            // not owned.
            Assert.Null(GameObject.Find(HERO + "PlayerShow/RightArrow"));
            Assert.Null(GameObject.Find(HERO + "PlayerShow/fight"));
            Play.Do("tap " + HERO + "PlayerShow/LeftArrow", "wait 1");
            Assert.Equal("赤焰", Play.Label(HERO + "PlayerShow/Descripe/Name"));
            // Dragging the first hero's point 40 to the left moves to the next hero; dragging the
            // second one right moves back.
            Play.Do("drag " + HERO + "PlayerShow/Point/0 -40 0", "wait 1");
            Assert.Equal("冰霜", Play.Label(HERO + "PlayerShow/Descripe/Name"));
            Play.Do("drag " + HERO + "PlayerShow/Point/1 40 0", "wait 1");
            Assert.Equal("赤焰", Play.Label(HERO + "PlayerShow/Descripe/Name"));
            // Each hero was built once: coming back shows the clones already there.
            Assert.Equal(2, GameObject.Find(HERO + "PlayerShow/Point").transform.childCount);
            Assert.DoesNotContain("Exception", Play.Log.ToString());
        });
    }

    [Fact]
    public void BoughtHeroBecomesTheFightingOne()
    {
        Fresh.Run(Play.StarterSave(), save =>
        {
            // 1500 gold buys the 1000-gold hero and leaves 500.
            Play.EditSave(save, user => user["glod"] = 1500);
            Play.Start(save, Play.MENU);
            Play.Do(HERO_TAB, "wait 2", "tap " + HERO + "PlayerShow/RightArrow", "wait 1");
            Play.Do("tap " + HERO + "PlayerDetail/buyGold", "wait 1");
            Assert.Equal("500", Play.Label(GOLD));
            // The bought hero is added as the second entry of playerList.
            Assert.Equal(1020, (int)Play.ReadSave(save)["playerList"][1]["moudleID"]);
            // Upgrading a hero that does not fight leaves the fight number to hero 1010.
            Play.Do("tap " + HERO + "PlayerDetail/upgrade", "wait 1");
            // The fight number stays 200: hero 1010's attack 100 plus its life 1000 / 10.
            Assert.Equal(200, Singleton<GameDataCenter>.GetInstance().gfinghtNum);
            Play.Do("tap " + HERO + "PlayerShow/fight", "wait 1");
            // The fight button goes away once its hero is the fighting one.
            Assert.Null(GameObject.Find(HERO + "PlayerShow/fight"));
            // The save now names hero 1020 as the current hero.
            Assert.Equal(1020, (int)Play.ReadSave(save)["curPlayerMoudleId"]);
            Play.Do("tap UI/Layer3000/TopUI/Bot/MainButtons/Point/2", "wait 2");
            // Hero 1020 at level 2: attack 130 + life 950/10.
            Assert.Equal("225", Play.Label(MAIN + "finghtnum"));
        });
    }

    [Fact]
    public void UpgradeWithoutEnoughGoldOpensGiftAndChangesNothing()
    {
        Fresh.Run(Play.StarterSave(), save =>
        {
            // 99 gold is one short of the 100-gold upgrade.
            Play.EditSave(save, user => user["glod"] = 99);
            Play.Start(save, Play.MENU);
            Play.Do(HERO_TAB, "wait 2", "tap " + HERO + "PlayerDetail/upgrade", "wait 1");
            Assert.Equal("钻石x60", Play.Label(GIFT));
            Assert.Equal("1", Play.Label(HERO + "PlayerDetail/Level"));
            Assert.Equal(99, (int)Play.ReadSave(save)["glod"]);
            Assert.Equal(1, (int)Play.ReadSave(save)["playerList"][0]["level"]);
        });
    }

    [Fact]
    public void UpgradeBoardOpensOnlyOnReachingATierLevel()
    {
        Fresh.Run(Play.StarterSave(), save =>
        {
            // Level 18 with plenty of gold: the first upgrade reaches 19 without the board, and
            // the second reaches 20, a tier level.
            Play.EditSave(save, user => { user["glod"] = 100000; user["playerList"][0]["level"] = 18; });
            Play.Start(save, Play.MENU);
            TwoGuns(1010);
            Play.Do(HERO_TAB, "wait 2");
            GunArt();
            Play.Do("tap " + HERO + "PlayerDetail/upgrade", "wait 3");
            Assert.Null(GameObject.Find(BOARD));
            Play.Do("tap " + HERO + "PlayerDetail/upgrade", "wait 3");
            // From 19 to 20: the board shows the level left and the level reached.
            Assert.Equal("19", Play.Label(BOARD + "/Board/Level"));
            Assert.Equal("20", Play.Label(BOARD + "/Board/Level2"));
            // The hero's show panel is hidden while the board is up.
            Assert.Null(GameObject.Find(HERO + "PlayerShow"));
            // The list's two guns, remade at the level left, are the ones fired.
            Assert.Equal(2, FiredGuns());
            Play.Do("tap " + BOARD + "/Board/upgrade", "wait 1");
            Assert.Null(GameObject.Find(BOARD));
            // The board's own upgrade button closes it, and the detail panel shows level 20.
            Assert.Equal("20", Play.Label(HERO + "PlayerDetail/Level"));
            // UpgradeLv now shows 40.
            Assert.Equal("40", Play.Label(HERO + "PlayerShow/UpgradeLv"));
        });
    }

    [Fact]
    public void HeroStopsAtLevel60()
    {
        Fresh.Run(Play.StarterSave(), save =>
        {
            // Level 59, so one upgrade reaches the top level.
            Play.EditSave(save, user => { user["glod"] = 100000; user["playerList"][0]["level"] = 59; });
            Play.Start(save, Play.MENU);
            Play.Do(HERO_TAB, "wait 2", "tap " + HERO + "PlayerDetail/upgrade", "wait 3");
            Assert.Equal(60, (int)Play.ReadSave(save)["playerList"][0]["level"]);
            Assert.Equal("60", Play.Label(BOARD + "/Board/Level2"));
            // The board's close sprite brings back both panels.
            Play.Do("tap " + BOARD + "/Board/Sprite", "wait 1");
            Assert.NotNull(GameObject.Find(HERO + "PlayerShow"));
            Assert.Equal("60", Play.Label(HERO + "PlayerDetail/Level"));
            // At level 60 the next-level column shows "--", and the upgrade button and its cost
            // label are removed.
            Assert.Equal("--", Play.Label(HERO + "PlayerDetail/Level2"));
            Assert.Null(GameObject.Find(HERO + "PlayerDetail/upgrade"));
            Assert.Null(GameObject.Find(HERO + "PlayerDetail/upLevel"));
        });
    }

    [Fact]
    public void PetUpgradeWithTooFewFragmentsOpensGiftAndChangesNothing()
    {
        Fresh.Run(Play.StarterSave(), save =>
        {
            // Four fragments, one short of the five needed.
            Play.EditSave(save, user => user["itemList"][1]["count"] = 4);
            Play.Start(save, Play.MENU);
            Play.Do(PET_TAB, "wait 2", "tap " + PET + "PlayerDetail/upgrade", "wait 1");
            // The fragment gift page opens instead of the diamond one, and the progress keeps 4/5.
            Assert.Equal("宠物碎片x20", Play.Label(GIFT));
            Assert.Equal("4/5", Play.Label(PET + "PlayerDetail/Progress/Label"));
            LitJson.JsonData user = Play.ReadSave(save);
            Assert.Equal(1, (int)user["petList"][0]["level"]);
            Assert.Equal(4, (int)user["itemList"][1]["count"]);
        });
    }

    [Fact]
    public void PetsBrowseByArrowsAndDragging()
    {
        Fresh.Run(Play.StarterSave(), save =>
        {
            Play.Start(save, Play.MENU);
            Play.Do(PET_TAB, "wait 2", "tap " + PET + "PlayerShow/RightArrow", "wait 1");
            Assert.Equal("雪鸮", Play.Label(PET + "PlayerShow/name"));
            // Pet 2020 is not owned and costs 300 gold.
            Assert.Equal("300", Play.Label(PET + "PlayerDetail/buyGold/Label"));
            // Dragging a pet's clone 40 to the right goes back to the previous pet, and 40 to the
            // left goes forward.
            Play.Do("drag " + PET + "PlayerShow/Point/Pet_2020(Clone) 40 0", "wait 1");
            Assert.Equal("火狐", Play.Label(PET + "PlayerShow/name"));
            Play.Do("drag " + PET + "PlayerShow/Point/Pet_2010(Clone) -40 0", "wait 1");
            Assert.Equal("雪鸮", Play.Label(PET + "PlayerShow/name"));
            // Each pet's model is cloned once under Point.
            Assert.Equal(2, GameObject.Find(PET + "PlayerShow/Point").transform.childCount);
            Assert.DoesNotContain("Exception", Play.Log.ToString());
        });
    }

    [Fact]
    public void SlotTakesIdlePetWithoutTakingItsAttackOff()
    {
        // 2010 fights in slot 1; 2020, bought on the pet screen, is idle with the default pos 0.
        Fresh.Run(Play.StarterSave(), save =>
        {
            Play.EditSave(save, user =>
            {
                // Pet 2010 fights in slot 1, so the starting fight number is 200 + 50 = 250.
                user["petList"][0]["isFight"] = true;
                user["petList"][0]["pos"] = 1;
                LitJson.JsonData pet = new LitJson.JsonData();
                pet["moudleID"] = 2020;
                pet["level"] = 1;
                // This idle pet's pos of 0 matches slot 0's number.
                pet["pos"] = 0;
                pet["isFight"] = false;
                user["petList"].Add(pet);
            });
            Play.Start(save, Play.MENU);
            Assert.Equal("250", Play.Label(MAIN + "finghtnum"));
            Play.Do("tap " + MAIN + "Pet0", "wait 1", "tap " + LIST + "2020/Button/LFight", "wait 1");
            // 200 + 50 (2010) + 60 (2020).
            Assert.Equal("310", Play.Label(MAIN + "finghtnum"));
        });
    }

    [Fact]
    public void PetReplacedInASlotLeavesOnlyTheNewModel()
    {
        // 2010 fights in slot 0; 2020 takes its place.
        Fresh.Run(Play.StarterSave(), save =>
        {
            Play.EditSave(save, user =>
            {
                user["petList"][0]["isFight"] = true;
                LitJson.JsonData pet = new LitJson.JsonData();
                pet["moudleID"] = 2020;
                pet["level"] = 1;
                // An idle pet stored with pos -1, as the main menu stores a bought pet.
                pet["pos"] = -1;
                pet["isFight"] = false;
                user["petList"].Add(pet);
            });
            Play.Start(save, Play.MENU);
            Play.Do("tap " + MAIN + "Pet0", "wait 1", "tap " + LIST + "2020/Button/LFight", "wait 1");
            // 200 + 60: pet 2020 is counted and pet 2010's 50 is removed.
            Assert.Equal("260", Play.Label(MAIN + "finghtnum"));
            // The slot's dump lists the models under Pet0.
            string slot = Play.Do("show " + MAIN + "Pet0");
            Assert.Contains("Pet_2020(Clone)", slot);
            Assert.DoesNotContain("Pet_2010(Clone)", slot);
        });
    }

    [Fact]
    public void MainMenuBuysPetWithGoldButNotWithoutDiamonds()
    {
        Fresh.Run(Play.StarterSave(), save =>
        {
            Play.Start(save, Play.MENU);
            // The diamond price is not met, so the gift popup opens and no pet is added.
            Play.Do("tap " + MAIN + "Pet2", "wait 1", "tap " + LIST + "2020/Button/LDiamond", "wait 1");
            Assert.Equal("钻石x60", Play.Label(GIFT));
            Assert.Equal(1, Play.ReadSave(save)["petList"].Count);
            // Closing the gift popup leads back to the list, and the gold price is paid: 500 - 300
            // = 200.
            Play.Do("tap UI/Layer5000/GiftUI/small/back", "wait 1", "tap " + LIST + "2020/Button/LGold", "wait 1");
            Assert.Equal("200", Play.Label(GOLD));
            // Once the pet is owned, its row shows the fight button.
            Assert.NotNull(GameObject.Find(LIST + "2020/Button/LFight"));
            LitJson.JsonData pet = Play.ReadSave(save)["petList"][1];
            Assert.Equal(2020, (int)pet["moudleID"]);
            // The bought pet is stored idle with pos -1.
            Assert.Equal(-1, (int)pet["pos"]);
            Assert.False((bool)pet["isFight"]);
            Play.Do("tap " + LIST + "2020/Button/LFight", "wait 1");
            // Sending it to fight adds its 60 to 200.
            Assert.Equal("260", Play.Label(MAIN + "finghtnum"));
        });
    }
}
