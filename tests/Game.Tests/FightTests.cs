using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using GameEnitity;
using Model;
using TelsaRen;
using UnityEngine;
using Xunit;

/// <summary>
/// A normal level from the level map to a result. The fight's prefabs are blank here, so the rule
/// tests give the pool's prefabs the parts their art would hold (Art) and call the handlers the
/// engine would call: a collider's OnTriggerEnter, an Animator clip event, a Spine event.
/// </summary>
public class FightTests
{
    const string MAP = "UI/Layer1000/UISelectLevel/";
    const string FIGHT = "UI/Layer3000/FightUI/";

    /// <summary>A save past the guide.</summary>
    static string FightSave()
    {
        string save = Play.StarterSave();
        Play.EditSave(save, user => user["guideStep"] = 18);
        return save;
    }

    [Fact]
    public void LevelFromTheMapStartsPausesAndQuits()
    {
        Fresh.Run(FightSave(), save =>
        {
            Play.Start(save, Play.MENU);
            Play.Do("tap UI/Layer3000/TopUI/BotRightAnchor/Root/Level/Point", "wait 1", "tap " + MAP + "LevelPointList/Parent/Level1", "wait 1");
            // A gun set of two: the player must still be registered once (one entry to remove at the end).
            // The starter pet set to fight, as the pet screen would.
            GameDataCenter.GetInstance().gUserData.petList[0].isFight = true;
            List<EmitterBulletDto> guns = GameDataCenter.GetInstance().gUserData.GetCurPlayerEmitterIds()[0];
            guns.Add(guns[0]);
            FrameLoop.exceptions.Clear();

            Play.Do("tap " + MAP + "ShowPoint/Fight", "wait 8");
            
            Assert.False(Shown("UI/Layer4000/UILoading"));
            Assert.True(Shown(FIGHT + "TopLeft/PlayerBlood"));
            Player player = EnitityMgr.GetInstance().GetPlayer();
            Assert.Equal(AIStateType.AI_STATE_MOVE, player.mStateMachine.GetState());
            // The fighting pet went in on the player's go-in end and got its skill button.
            Assert.Single(EnitityMgr.GetInstance().GetPetList());
            Assert.True(Shown(FIGHT + "BottomRight/PetSkill/0"));

            Play.Do("tap " + FIGHT + "TopRight/Button", "wait 1");
            Assert.Equal(0f, Time.timeScale);
            Assert.Equal(0f, Time.deltaTime);
            Assert.True(Shown(FIGHT + "Center/FightUIStop"));
            Play.Do("tap " + FIGHT + "Center/FightUIStop/ContinueButton", "wait 1");
            Assert.Equal(1f, Time.timeScale);
            Assert.False(Shown(FIGHT + "Center/FightUIStop"));

            Play.Do("tap " + FIGHT + "TopRight/Button", "wait 1", "tap " + FIGHT + "Center/FightUIStop/OutButton", "wait 1");
            Assert.True(Shown(MAP + "LevelPointList"));
            Assert.Null(EnitityMgr.GetInstance().GetPlayer());
            Assert.Empty(FrameLoop.exceptions);
        });
    }

    static bool Shown(string path)
    {
        GameObject go = GameObject.Find(path);
        return go != null && go.activeInHierarchy;
    }
}
