/*
 * Drives the new-player guide through a whole game, one fresh start per test, using Play's command
 * strings: "tap" presses a control by its scene path, "wait" lets game time run, and "show"
 * returns a dump of a scene path that the assertions search for the step's text. Each test checks
 * both the text on screen and the guideStep held in the save file or in memory. ToTheFightSteps
 * replays the menu-to-fight route, so the later tests start at the fight's steps.
 */
using UnityEngine;
using Xunit;

/// <summary>The new player's guide: 18 steps from the guide table, shown over the screens and saved in guideStep.</summary>
public class GuideTests
{
    /// <summary>
    /// The dump contains "UIGuide" only while the guide's panel is up, which is how the tests tell
    /// that the guide has closed.
    /// </summary>
    const string SHOW = "show UI/Layer6000";
    /// <summary>
    /// Tapping the guide's own panel moves on only those steps that do not wait for a screen
    /// control.
    /// </summary>
    const string OVERLAY = "tap UI/Layer6000/UIGuide/up";
    const string LEVEL_MAP = "tap UI/Layer3000/TopUI/BotRightAnchor/Root/Level/Point";
    const string LEVEL1 = "tap UI/Layer1000/UISelectLevel/LevelPointList/Parent/Level1";
    const string FIGHT = "tap UI/Layer1000/UISelectLevel/ShowPoint/Fight";

    [Fact]
    public void NewPlayerFollowsTheGuideToTheFight()
    {
        Fresh.Run(Play.NewSave(), save =>
        {
            Play.Start(save, Play.MENU);
            Assert.Contains("欢迎来到游戏", Play.Do(SHOW));
            Play.Do(OVERLAY, "wait 0.5");
            Assert.Contains("点击这里进入关卡地图", Play.Do(SHOW));
            // The "mid" child of the level-map button is switched on, marking the control that
            // this step points at.
            Assert.True(GameObject.Find("UI/Layer3000/TopUI/BotRightAnchor/Root/Level/Point/mid").activeSelf);
            // Step 2 waits for its control: a tap on the overlay does not move on.
            Play.Do(OVERLAY, "wait 0.5");
            Assert.Contains("点击这里进入关卡地图", Play.Do(SHOW));
            Play.Do(LEVEL_MAP, "wait 2");
            Assert.Contains("选择第一关", Play.Do(SHOW));
            Play.Do(LEVEL1, "wait 1");
            Assert.Contains("点击开始战斗", Play.Do(SHOW));
            // The fourth step's text is on screen while the file still holds 3.
            Assert.Equal(3, (int)Play.ReadSave(save)["guideStep"]);
            // Eight seconds lets the fight scene load; the guide hides until the fight's own
            // steps, and the file now holds 4.
            Play.Do(FIGHT, "wait 8");
            Assert.DoesNotContain("UIGuide", Play.Do(SHOW));
            Assert.NotNull(GameObject.Find("UI/Layer3000/FightUI"));
            Assert.Equal(4, (int)Play.ReadSave(save)["guideStep"]);
        });
    }

    [Fact]
    public void FightStepsMoveOnByTappingTheOverlay()
    {
        Fresh.Run(Play.NewSave(), save =>
        {
            ToTheFightSteps(save);
            Assert.Contains("这是你的血量", Play.Do(SHOW));
            // While a fight step is shown, the game's time is stopped.
            Assert.Equal(0f, Time.timeScale);
            // Two taps pass steps 5 and 6, leaving step 7's text.
            Play.Do(OVERLAY, "wait 0.5", OVERLAY, "wait 0.5");
            Assert.Contains("拾取武器升级道具", Play.Do(SHOW));
            Play.Do(OVERLAY, "wait 0.5");
            Assert.Contains("点击释放英雄技能", Play.Do(SHOW));
            // Step 8 closes the overlay and the fight goes on.
            Play.Do(OVERLAY, "wait 0.5");
            Assert.DoesNotContain("UIGuide", Play.Do(SHOW));
            Assert.Equal(1f, Time.timeScale);
        });
    }

    [Fact]
    public void AfterTheFirstWinTheGuideLeadsThroughTheScreensToTheEnd()
    {
        Fresh.Run(Play.NewSave(), save =>
        {
            ToTheFightSteps(save);
            // Four taps pass steps 5 to 8, closing the fight's guide.
            Play.Do(OVERLAY, "wait 0.5", OVERLAY, "wait 0.5", OVERLAY, "wait 0.5", OVERLAY, "wait 0.5");
            // The boss's death wins the level.
            LevelMgr.GetInstance().isWin = true;
            // isWin is set first, so the level machine finds the level won when it enters the
            // boss-kill state.
            LevelMgr.GetInstance().mLevelMachine.ChangeState(LevelKillBoss.instance);
            // The result screen needs a lottery item picked before its back button returns to the
            // menu.
            Play.Do("wait 5", "tap UI/Layer4000/Result/win/Lottery/Parent/Item1", "wait 1", "tap UI/Layer4000/Result/win/back", "wait 3");
            Assert.Contains("胜利了 返回主界面吧", Play.Do(SHOW));
            // The back button's "mid" marker shows this step's target.
            Assert.True(GameObject.Find("UI/Layer3000/TopUI/TopRightAnchor/Back/mid").activeSelf);
            Play.Do("tap UI/Layer3000/TopUI/TopRightAnchor/Back", "wait 3");
            Assert.Contains("金币可以升级英雄", Play.Do(SHOW));
            Play.Do("tap UI/Layer3000/TopUI/Bot/MainButtons/Point/1", "wait 3");
            Assert.Contains("点击升级", Play.Do(SHOW));
            // Another control than the step's target does not move on.
            Play.Do("tap UI/Layer1000/ShowPlayer/Player/PlayerShow/fight", "wait 1");
            Assert.Contains("点击升级", Play.Do(SHOW));
            Play.Do("tap UI/Layer1000/ShowPlayer/Player/PlayerDetail/upgrade", "wait 1");
            Assert.Contains("英雄变强了", Play.Do(SHOW));
            Play.Do(OVERLAY, "wait 0.5", "tap UI/Layer3000/TopUI/Bot/MainButtons/Point/3", "wait 3");
            Assert.Contains("宠物碎片可以升级宠物", Play.Do(SHOW));
            Play.Do("tap UI/Layer1000/UIShowPet/Player/PlayerDetail/upgrade/mid", "wait 0.5", "tap UI/Layer3000/TopUI/Bot/MainButtons/Point/2", "wait 3");
            Assert.Contains("点击宠物位选择出战宠物", Play.Do(SHOW));
            Play.Do("tap UI/Layer1000/MainUI/Player/Pet0/mid", "wait 0.5");
            Assert.Contains("商城里有更多好东西", Play.Do(SHOW));
            Play.Do("tap UI/Layer1000/MainUI/Shop/Point/Bot/Sprite", "wait 3");
            Assert.Contains("超值礼包在这里", Play.Do(SHOW));
            Play.Do(OVERLAY, "wait 0.5");
            // The last step is moved on by the overlay, like the steps inside the fight.
            Assert.Contains("引导结束", Play.Do(SHOW));
            Play.Do(OVERLAY, "wait 0.5");
            Assert.DoesNotContain("UIGuide", Play.Do(SHOW));
            // The file holds the step before the one shown (GoNextGuide saves first); at the next start any
            // saved step but 0 counts as done.
            Assert.Equal(18, Model.GameDataCenter.GetInstance().gUserData.guideStep);
            Assert.Equal(17, (int)Play.ReadSave(save)["guideStep"]);
        });
    }

    [Fact]
    public void FinishedProfileNeverSeesTheGuide()
    {
        Fresh.Run(Play.StarterSave(), save =>
        {
            // The save is edited before Play.Start so that the game reads 18 when it loads.
            Play.EditSave(save, user => user["guideStep"] = 18);
            Play.Start(save, Play.MENU);
            Play.Do(LEVEL_MAP, "wait 2");
            Assert.NotNull(GameObject.Find("UI/Layer1000/UISelectLevel"));
            Assert.DoesNotContain("UIGuide", Play.Do(SHOW));
            // Play.Log collects the game's log, so an exception thrown on the way to the level map
            // fails the test.
            Assert.DoesNotContain("Exception", Play.Log.ToString());
            // The file is not rewritten with another step.
            Assert.Equal(18, (int)Play.ReadSave(save)["guideStep"]);
        });
    }

    /// <summary>A new player follows steps 1 to 4 into the fight, whose ready animation ends (its Spine End sets loadStarAnim).</summary>
    static void ToTheFightSteps(string save)
    {
        Play.Start(save, Play.MENU);
        // This is the tap route of the first test, with the same waits.
        Play.Do(OVERLAY, "wait 0.5", LEVEL_MAP, "wait 2", LEVEL1, "wait 1", FIGHT, "wait 8");
        // The flag stands for the end of the ready animation, and the wait that follows gives the
        // frame loop time to act on it.
        LevelMgr.GetInstance().loadStarAnim = true;
        Play.Do("wait 1");
    }
}
