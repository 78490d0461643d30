using System;
using GameEnitity;
using UnityEngine;
using Xunit;

/// <summary>The level designer's wave preview: the start component's switch, the tool branch and the spawns.</summary>
public class WavePreviewTests
{
    [Fact]
    public void WavePreviewSpawnsTheCurWaveAtItsTimes()
    {
        Fresh.Run(Play.NewSave(), save =>
        {
            Play.Start(save);
            GameObject.Find("GameMain").GetComponent<GameMain>().isSimulate = true;
            // The chain ends in the tool branch, which reads CurWave (level 1's first wave: two
            // enemies, offerTime 1 s, deltaTime 1 s) into the spawn list.
            Assert.InRange(Frames(() => LevelMgr.GetInstance().mCreateList != null && LevelMgr.GetInstance().mCreateList.Count == 2), 1, 120);
            Assert.Null(GameObject.Find("UI/Layer4000/UILoading"));
            // The first at offerTime once the pool has loaded, the second deltaTime (30 frames) later.
            Assert.InRange(Frames(() => EnitityMgr.GetInstance().GetEnemyList().Count == 1), 30, 40);
            Assert.InRange(Frames(() => EnitityMgr.GetInstance().GetEnemyList().Count == 2), 30, 32);
            foreach (EnemyNormal enemy in EnitityMgr.GetInstance().GetEnemyList())
            {
                Assert.Equal(3010, enemy.mEnemyData.m_MoudleId);
                Assert.Equal(EnemyType.ENEMY_STAY, enemy.mEnemyData.m_enemyType);
                Assert.NotNull(GameObject.Find("SpawnPool/" + enemy.GetData().m_Id));
            }
            // The wave again, its animation still loaded from the first: it spawns without loading that again.
            LevelWaveData wave = LitJson.JsonMapper.ToObject<LevelWaveData>(System.IO.File.ReadAllText(Play.DataPath + "/Resource/ProjectResources/LevelData/CurWave"));
            LevelMgr.GetInstance().CreateSimulate(wave);
            Assert.InRange(Frames(() => EnitityMgr.GetInstance().GetEnemyList().Count == 3), 30, 40);
            Assert.DoesNotContain("Exception", Play.Log.ToString());
        });
    }

    /// <summary>The frames run until done holds (at most 300).</summary>
    static int Frames(Func<bool> done)
    {
        int frames = 0;
        while (!done() && frames < 300)
        {
            FrameLoop.Step(Host.FRAME);
            frames++;
        }
        return frames;
    }
}
