using System.Collections.Generic;
using AppUtility;
using GameEnitity;
using LitJson;
using Model;
using UnityEngine;
using Xunit;

/// <summary>Endless mode (its shop, start, wave loop and result) and the level result screen (rewards, stars, cards, rebirth, retry).</summary>
public class EndlessResultTests
{
    const string SHOP = "UI/Layer3000/TopUI/IShop/ShopList/";
    const string MAP = "UI/Layer1000/UISelectLevel/";
    const string RESULT = "UI/Layer4000/Result/";
    const string CARD = RESULT + "win/Lottery/Parent/Item3";
    const string GIFT12 = "UI/Layer5000/GiftUI/small/itemlist/1/Label";

    /// <summary>From the main menu into the endless shop.</summary>
    static readonly string[] ENDLESS_SHOP = { "tap UI/Layer3000/TopUI/BotLeftAnchor/Root/Infinity/Point", "wait 1" };

    /// <summary>From the main menu through the level map into a level's fight, as far as blank prefabs allow.</summary>
    static string[] Level(int level)
    {
        return new string[] { "tap UI/Layer3000/TopUI/BotRightAnchor/Root/Level/Point", "wait 2",
            "tap " + MAP + "LevelPointList/Parent/Level" + level, "wait 1", "tap " + MAP + "ShowPoint/Fight", "wait 8" };
    }

    static LevelMgr Level()
    {
        return Singleton<LevelMgr>.GetInstance();
    }

    /// <summary>Ends the run the way the fight does: the outcome set, then the level's result state.</summary>
    static void End(bool win, float crystals)
    {
        EnitityMgr.GetInstance().GetPlayer().mCrystal = crystals;
        Level().isWin = win;
        Level().mLevelMachine.ChangeState(LevelResult.instance);
        Play.Do("wait 1");
    }

    static ResultUI Result()
    {
        return Singleton<GameUIMgr>.GetInstance().GetUI(UINameID.UI_NAME_RESULT) as ResultUI;
    }

    static int Item(JsonData user, int id)
    {
        foreach (JsonData item in user["itemList"])
        {
            if ((int)item["itemId"] == id)
            {
                return (int)item["count"];
            }
        }
        return 0;
    }

    // ---- endless ----

    [Fact]
    public void EndlessShopBuysEachItemAndStartsTheRun()
    {
        Fresh.Run(Play.StarterSave(), save =>
        {
            Play.EditSave(save, user => { user["guideStep"] = 18; user["money"] = 100; });
            // The first item at a price that is not a whole number of diamonds, set once the tables
            // are in and before the main menu's top bar fills its endless shop from them.
            Play.Start(save, "wait 1");
            while (Singleton<GameUIMgr>.GetInstance().GetUI(UINameID.UI_NAME_MAINUI).mUITrans == null)
            {
                FrameLoop.Step(Host.FRAME);
            }
            Singleton<FileMgr>.GetInstance().GetShopDataByPage((int)UI_BUY_PAGE.Inifinity)[0].costcount = 1050;
            Play.Do(Play.MENU);
            Play.Do(ENDLESS_SHOP);
            // 10.5 is charged as 10, as the shop charges costcount / 100.
            Assert.Equal("10.5", Play.Label(SHOP + "Item01/Gold"));
            Play.Do("tap " + SHOP + "Item01/5600010", "wait 1", "tap " + SHOP + "Item02/5600020", "wait 1", "tap " + SHOP + "Item03/5600030", "wait 1");
            Assert.Equal("60", Play.Label("UI/Layer3000/TopUI/TopLeftAnchor/Parent/Diamond/Label"));
            Assert.Equal("3", Play.Label(SHOP + "Item01/Icon/Label"));
            Assert.Equal("1", Play.Label(SHOP + "Item03/Icon/Label"));
            JsonData user = Play.ReadSave(save);
            Assert.Equal(60, (int)user["money"]);
            Assert.Equal(new[] { 3, 1, 1 }, new[] { Item(user, 5600010), Item(user, 5600020), Item(user, 5600030) });

            Play.Do("tap " + SHOP + "Point/Bot/Sprite", "wait 8");
            Assert.Equal(LevelType.LEVEL_INFINITE, Level().curLevelType);
            Assert.NotNull(GameObject.Find("UI/Layer3000/FightUI"));
            Assert.NotNull(EnitityMgr.GetInstance().GetPlayer());
            Assert.DoesNotContain("Exception", Play.Log.ToString());
        });
    }

    [Fact]
    public void EndlessShopWithTooFewDiamondsOpensGiftPage12()
    {
        Fresh.Run(Play.StarterSave(), save =>
        {
            Play.EditSave(save, user => { user["guideStep"] = 18; user["money"] = 15; });
            Play.Start(save, Play.MENU);
            Play.Do(ENDLESS_SHOP);
            Play.Do("tap " + SHOP + "Item03/5600030", "wait 1");
            Assert.Equal("钻石x60", Play.Label(GIFT12));
            Assert.Equal("0", Play.Label(SHOP + "Item03/Icon/Label"));
            Assert.Equal(15, (int)Play.ReadSave(save)["money"]);
        });
    }

    /// <summary>
    /// The loaded run's wave list: a boss wave from the endless boss table before every fourth
    /// source wave, all of them played; after the last a new loop with new bosses.
    /// </summary>
    [Fact]
    public void EndlessWavesPlayEveryBossThenLoopWithNewBosses()
    {
        Fresh.Run(Play.StarterSave(), save =>
        {
            Play.EditSave(save, user => user["guideStep"] = 18);
            Play.Start(save, Play.MENU);
            Play.Do(ENDLESS_SHOP);
            Play.Do("tap " + SHOP + "Point/Bot/Sprite", "wait 8");
            List<LevelWaveData> waves = Level().infinitydata.waveList;
            Assert.Equal(10, waves.Count);
            for (int i = 0; i < waves.Count; i++)
            {
                bool boss = i == 3 || i == 8;
                Assert.Equal(boss, waves[i].enemyList[0].enemyType == (int)EnemyType.ENEMY_BOSS);
                Assert.Contains(waves[i].enemyList[0].moudleId, boss ? new[] { 3020, 3030 } : new[] { 3010 });
            }
            Assert.Equal(10, Level().maxWaveCount);

            // The wave after the seventh source wave is the second boss wave, not a new loop.
            Level().curWaveNum = 7;
            Assert.True(Level().LoadNextWave());
            Assert.Equal(8, Level().curWaveNum);

            Level().curWaveNum = 9;
            Assert.False(Level().LoadNextWave());
            Assert.Equal(0, Level().curWaveNum);
            Assert.Equal(1, Level().infinityLoopcount);
            Assert.NotSame(waves, Level().infinitydata.waveList);
            waves = Level().infinitydata.waveList;
            // The bosses to come are the new loop's two, in its order.
            Assert.Equal(new[] { waves[3].enemyList[0].moudleId, waves[8].enemyList[0].moudleId },
                Level().bossWaveEnemys.ConvertAll(e => e.moudleId).ToArray());
            Assert.Equal(10, Level().dicCreateData.Count);
        });
    }

    [Fact]
    public void EndlessResultGrantsGoldBestScoreAndBoxItems()
    {
        Fresh.Run(Play.StarterSave(), save =>
        {
            Play.EditSave(save, user => { user["guideStep"] = 18; user["infinityTopScores"] = 3000; });
            Play.Start(save, Play.MENU);
            Play.Do(ENDLESS_SHOP);
            Play.Do("tap " + SHOP + "Point/Bot/Sprite", "wait 8");
            Level().m_infinityItemIds.Add("5600010#1");
            Level().m_infinityItemIds.Add("5100010#50");
            End(false, 5000);
            Play.Do("tap " + RESULT + "rebirth/noClick", "wait 2");

            Assert.Equal("5000", Play.Label(RESULT + "Iwin/ThisSocre"));
            Assert.Equal("3000", Play.Label(RESULT + "Iwin/TopSocre"));
            Assert.Equal("50", Play.Label(RESULT + "Iwin/GetDiamond"));
            JsonData user = Play.ReadSave(save);
            // 500 + 5000/100 + the box's 50 gold.
            Assert.Equal(600, (int)user["glod"]);
            Assert.Equal(5000, (int)user["infinityTopScores"]);
            Assert.Equal(3, Item(user, 5600010));
            Assert.DoesNotContain("Exception", Play.Log.ToString());
        });
    }

    // ---- the level result ----

    [Fact]
    public void WinGrantsGoldStarsNextLevelAndOneCard()
    {
        Fresh.Run(Play.StarterSave(), save =>
        {
            Play.EditSave(save, user => { user["guideStep"] = 18; user["money"] = 30; });
            Play.Start(save, Play.MENU);
            Play.Do(Level(1));
            End(true, 1200);
            // The win animation's own script, on the prefab in the game, sends the player out.
            Result().m_winAnim.gameObject.AddComponent<ResultUIWinAnimEvent>();
            Play.Do("wait 4");
            Assert.Equal("1200", Play.Label(RESULT + "win/Score"));
            Assert.Equal("12", Play.Label(RESULT + "win/GetDiamond"));
            Assert.NotNull(GameObject.Find("UI/Layer5000/Star(Clone)/3"));
            JsonData user = Play.ReadSave(save);
            Assert.Equal(512, (int)user["glod"]);
            Assert.Equal(1, user["levelList"].Count);
            Assert.Equal(3, (int)user["levelList"][0]["star"]);

            Play.Do("tap " + CARD, "wait 1");
            JsonData after = Play.ReadSave(save);
            string icon = GameObject.Find(CARD + "/Sprite2/Icon").GetComponent<UISprite>().spriteName;
            int gained = icon == "s5100010" ? (int)after["glod"] - 512 : icon == "s5200010" ? (int)after["money"] - 30 : Item(after, 5600010) - Item(user, 5600010);
            Assert.Equal(int.Parse(Play.Label(CARD + "/Sprite2/Label")), gained);

            // "Buy all" goes to the SDK; unpaid, nothing more is granted.
            Play.Do("tap " + RESULT + "win/Buy", "wait 1");
            Assert.Contains("GoPay", AndroidSdk.calls);
            Assert.Equal(after.ToJson(), Play.ReadSave(save).ToJson());

            // Back on the level map, its marker on level 2, now open.
            Play.Do("tap " + RESULT + "win/back", "wait 2");
            Assert.NotNull(GameObject.Find(MAP + "LevelPointList/Parent/Level2/Effect_UI_240070"));
            Assert.Null(GameObject.Find("UI/Layer4000/Result"));
        });
    }

    /// <summary>A replay keeps the best stars and the crown; a score under 20 still counts up to the stars.</summary>
    [Fact]
    public void ReplayWinKeepsBestStarsAndCrownAndSmallScoreCountsUp()
    {
        Fresh.Run(Play.StarterSave(), save =>
        {
            Play.EditSave(save, user =>
            {
                user["guideStep"] = 18;
                user["levelList"] = JsonMapper.ToObject("[{\"moudleID\":1,\"star\":3,\"Crown\":true}]");
            });
            Play.Start(save, Play.MENU);
            Play.Do(Level(1));
            End(true, 10);
            Result().m_winAnim.gameObject.AddComponent<ResultUIWinAnimEvent>();
            Play.Do("wait 4");
            Assert.Equal("10", Play.Label(RESULT + "win/Score"));
            Assert.NotNull(GameObject.Find("UI/Layer5000/Star(Clone)/1"));
            Assert.Null(GameObject.Find("UI/Layer5000/Star(Clone)/2"));

            Play.Do("tap " + CARD, "wait 1");
            JsonData level = Play.ReadSave(save)["levelList"];
            Assert.Equal(1, level.Count);
            Assert.Equal(3, (int)level[0]["star"]);
            Assert.True((bool)level[0]["Crown"]);
        });
    }

    [Fact]
    public void LossRebirthCostsMoreEachTimeThenUpgrade()
    {
        Fresh.Run(Play.StarterSave(), save =>
        {
            Play.EditSave(save, user => { user["guideStep"] = 18; user["money"] = 30; });
            Play.Start(save, Play.MENU);
            Play.Do(Level(1));
            End(false, 0);
            Assert.Equal("20", Play.Label(RESULT + "rebirth/Cost"));
            Play.Do("tap " + RESULT + "rebirth/yesClick", "wait 1");
            Assert.Equal(10, (int)Play.ReadSave(save)["money"]);
            Assert.Equal(AIStateType.AI_STATE_RELIVE, EnitityMgr.GetInstance().GetPlayer().mStateMachine.GetState());
            Assert.Equal(LevelStateType.LEVEL_SIMPLE_FIGHT, Level().mLevelMachine.GetState());
            Assert.Null(GameObject.Find("UI/Layer4000/Result"));

            End(false, 0);
            Assert.Equal("40", Play.Label(RESULT + "rebirth/Cost"));
            Play.Do("tap " + RESULT + "rebirth/yesClick", "wait 1");
            Assert.Equal("钻石x60", Play.Label(GIFT12));
            Assert.Equal(10, (int)Play.ReadSave(save)["money"]);

            Play.Do("tap " + RESULT + "rebirth/noClick", "wait 1");
            Assert.NotNull(GameObject.Find(RESULT + "lose/GoOn"));
            Play.Do("tap " + RESULT + "lose/Upgrade", "wait 2");
            PlayerShow hero = Singleton<GameUIMgr>.GetInstance().GetUI(UINameID.UI_NAME_PLAYER) as PlayerShow;
            Assert.True(hero != null && hero.mUITrans != null);
            Assert.Null(GameObject.Find("UI/Layer3000/FightUI"));
            Assert.NotNull(GameObject.Find("UI/Layer3000/TopUI/Bot/MainButtons"));
            Assert.Single(GameObject.Find("UI/Layer1000").GetComponentsInChildren<Transform>(true), t => t.name == "ShowPlayer");
            Assert.Single(GameObject.Find("UI/Layer3000").GetComponentsInChildren<Transform>(true), t => t.name == "PlayerUpdate");
            Assert.DoesNotContain("Exception", Play.Log.ToString());
        });
    }

    /// <summary>
    /// A retry after a loss charges one energy and starts the same level new: the countdown of a
    /// timed level, the task counters and the wave flag of the failed run are gone.
    /// </summary>
    [Fact]
    public void RetryStartsTheSameLevelNew()
    {
        Fresh.Run(Play.StarterSave(), save =>
        {
            Play.EditSave(save, user =>
            {
                user["guideStep"] = 18;
                user["levelList"] = JsonMapper.ToObject("[{\"moudleID\":1,\"star\":3},{\"moudleID\":2,\"star\":3}]");
            });
            Play.Start(save, Play.MENU);
            Play.Do(Level(3));
            Assert.Equal(120f, Level().leveldata.countdown);
            // The failed run: 40 s left, three hits (task: fewer than 3), an enemy killed, its last wave all out.
            Level().leveldata.mCountdown = 40;
            for (int i = 0; i < 3; i++)
            {
                TaskMgr.GetInstance().OnMessage(new TaskMessageHitLessThen());
            }
            TaskMgr.GetInstance().AddKillEnimy(1);
            Level().thisWaveAllEnitity = true;
            End(false, 0);
            Play.Do("tap " + RESULT + "rebirth/noClick", "wait 1", "tap " + RESULT + "lose/GoOn", "wait 8");

            Assert.Equal(3, Level().mCurLevel);
            Assert.Equal(3, (int)Play.ReadSave(save)["energy"]);
            Assert.Null(GameObject.Find("UI/Layer4000/Result"));
            Assert.NotNull(EnitityMgr.GetInstance().GetPlayer());
            Assert.Equal(120f, Level().leveldata.countdown);
            Assert.Equal(0, TaskMgr.GetInstance().GetKillEnimy());
            Assert.True(TaskMgr.GetInstance().GetTaskWin());
            Assert.False(Level().thisWaveAllEnitity);
        });
    }
}
