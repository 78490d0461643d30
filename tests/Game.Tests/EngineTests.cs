using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>The stand-ins as the game's own code uses them: the frame loop, buttons, Spine ends, the pool.</summary>
public class EngineTests
{
    [Fact]
    public void LogoFadesOutAndDestroysItself()
    {
        Fresh.Run(() =>
        {
            GameObject logo = new GameObject("Logo");
            UITexture texture = logo.AddComponent<UITexture>();
            logo.AddComponent<Logo>();
            FrameLoop.Step(Host.FRAME);
            Assert.True(texture.color.a < 1f && texture.color.a > 0.9f);
            for (int i = 0; i < 20; i++)
            {
                FrameLoop.Step(Host.FRAME);
            }
            Assert.True(logo == null);
        });
    }

    /// <summary>A click plays the button, its action follows after the click animation, and a click in between is held.</summary>
    [Fact]
    public void ButtonActsAfterItsAnimationAndHoldsClicksMeanwhile()
    {
        Fresh.Run(Play.StarterSave(), save =>
        {
            Play.EditSave(save, user => user["guideStep"] = 18);
            Play.Start(save, Play.MENU);
            Play.Do("tap UI/Layer1000/MainUI/Topringht/root/Setting", "wait 1");
            UserData user = Model.GameDataCenter.GetInstance().gUserData;
            Play.Do("tap UI/Layer5000/Setting/Notic", "tap UI/Layer5000/Setting/Notic");
            Assert.True(user.settingMessage);
            Play.Do("wait 0.3");
            Assert.False(user.settingMessage);
            Play.Do("tap UI/Layer5000/Setting/Notic", "wait 0.3");
            Assert.True(user.settingMessage);
        });
    }

    /// <summary>An enemy's attack animation ends and its handler, reading the ending name, loops the run.</summary>
    [Fact]
    public void SpineEndReachesTheGamesHandler()
    {
        Fresh.Run(() =>
        {
            GameObject creature = new GameObject("creature");
            SkeletonAnimation skeleton = creature.AddComponent<SkeletonAnimation>();
            creature.AddComponent<EnemyAnimEvent>();
            FrameLoop.Step(Host.FRAME);
            skeleton.state.SetAnimation(0, "attack", false);
            FrameLoop.Step(Host.FRAME);
            Assert.Equal("run", skeleton.AnimationName);
            FrameLoop.Step(Host.FRAME);
            Assert.Equal("run", skeleton.AnimationName);
        });
    }

    [Fact]
    public void PooledObjectComesBackAsTheSameInstance()
    {
        Fresh.Run(Play.NewSave(), save =>
        {
            Play.Start(save, "wait 0.1");
            Pool pool = Pool.GetInstance();
            bool loaded = false;
            pool.LoadPoolObject(new Dictionary<string, List<string>> { { "Bullet", new List<string> { "Bullet_150010" } } }, () => loaded = true);
            Play.Do("wait 0.2");
            Assert.True(loaded);
            GameObject first = pool.GetPoolObject("Bullet_150010");
            Assert.True(first.activeSelf);
            pool.ClosePoolObject(first.transform);
            Assert.False(first.activeSelf);
            Assert.Same(first, pool.GetPoolObject("Bullet_150010"));
        });
    }
}
