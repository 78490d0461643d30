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
            // The starter pet set to fight, as the pet screen would.
            GameDataCenter.GetInstance().gUserData.petList[0].isFight = true;
            // A gun set of two: the player must still be registered once (one entry to remove at the end).
            List<EmitterBulletDto> guns = GameDataCenter.GetInstance().gUserData.GetCurPlayerEmitterIds()[0];
            guns.Add(guns[0]);
            Play.Log.GetStringBuilder().Clear();

            Play.Do("tap " + MAP + "ShowPoint/Fight", "wait 8");
            Assert.False(Shown("UI/Layer4000/UILoading"));
            Assert.Equal(taskType.TASK_KILL_NORMALENEMY, LevelMgr.GetInstance().leveldata.taskType);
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
            Assert.DoesNotContain("Exception", Play.Log.ToString());
        });
        // A level whose entries have no animation to preload still ends its loading.
        Fresh.Run(FightSave(), save =>
        {
            Play.Start(save, Play.MENU);
            LevelMgr.GetInstance().LoadScene(1);
            Until(() => LevelMgr.GetInstance().leveldata != null);
            foreach (LevelWaveData wave in LevelMgr.GetInstance().leveldata.waveList)
            {
                wave.enemyList.ForEach(enemy => enemy.animId = 0);
            }
            Until(() => LevelMgr.GetInstance().mLevelMachine.GetState() == LevelStateType.LEVEL_STAR_ANIMATION);
            Assert.False(Shown("UI/Layer4000/UILoading"));
        });
    }

    [Fact]
    public void BulletKillsAnEnemyThatCountsAndDropsItsRow()
    {
        Fresh.Run(FightSave(), save =>
        {
            Play.Start(save, Play.MENU);
            Fight(1);
            Until(() => Enemies().Count == 1);
            EnemyNormal enemy = Enemies()[0];
            Player player = EnitityMgr.GetInstance().GetPlayer();
            // One shot takes it to 0.
            Assert.Equal(enemy.mBlood, player.mAttack);
            // With this seed the drop's first item roll (200 per mille) hits.
            UnityEngine.Random.seed = 14;
            Hit(enemy);

            Assert.Empty(Enemies());
            Assert.Equal(1, TaskMgr.GetInstance().GetKillEnimy());
            // A staying enemy's score, then drop row 6001: 300 crystals as six small ones, and item1.
            Assert.Equal(200f, player.mCrystal);
            Assert.Equal(new[] { 5300001, 5300001, 5300001, 5300001, 5300001, 5300001, 5400010 }, Items().OrderBy(id => id));
            // The crystals fly to the player and are picked up at 50 each.
            Until(() => !Items().Contains(5300001));
            Assert.Equal(500f, player.mCrystal);
            Assert.Equal("500", Play.Label(FIGHT + "TopCenter/Point/Label"));
            Assert.DoesNotContain("Exception", Play.Log.ToString());
        });
    }

    [Fact]
    public void LastEnemyOfAWaveLoadsTheNext()
    {
        Fresh.Run(FightSave(), save =>
        {
            Play.Start(save, Play.MENU);
            Fight(1);
            Until(() => LevelMgr.GetInstance().thisWaveAllEnitity);
            Assert.Equal(2, Enemies().Count);
            Hit(Enemies()[0]);
            Assert.Equal(0, LevelMgr.GetInstance().curWaveNum);
            Hit(Enemies()[0]);
            Assert.Equal(1, LevelMgr.GetInstance().curWaveNum);
            Until(() => LevelMgr.GetInstance().thisWaveAllEnitity);
            Assert.Equal(3, Enemies().Count);
        });
    }

    [Fact]
    public void BulletKindsAndACrashingEnemy()
    {
        Fresh.Run(FightSave(), save =>
        {
            Play.Start(save, Play.MENU);
            Fight(1);
            Until(() => LevelMgr.GetInstance().thisWaveAllEnitity);
            EnemyNormal a = Enemies()[0], b = Enemies()[1];
            a.GetData().m_GameObjectTran.position = new Vector3(500, 300, 0);
            b.GetData().m_GameObjectTran.position = new Vector3(600, 300, 0);
            a.mBlood = b.mBlood = 10000f;
            // A skill clip event with no shoot id after its animation name keeps the shoot id.
            a.mEnemyData.m_shootId = 7;
            a.Message(new EnitityMessageEnemySkill { parameter = "attack1" });
            Assert.Equal(7, a.mEnemyData.m_shootId);

            // A reflecting bullet splits on a: its copies take the next target and bounce off the top on y.
            BulletDto dto = FileMgr.GetInstance().GetBulletData(150010);
            Player player = EnitityMgr.GetInstance().GetPlayer();
            dto.type = 4;
            dto.parameter = "2#1";
            List<Bullet> before = Bullets("m_BulletArr");
            Trigger(Bullet(player.GetData().m_Id, 150010, 1f), a.GetData().m_GameObjectTran.FindChild("root"));
            List<Bullet> copies = Bullets("m_BulletArr").Except(before).Where(c => c.mBulletData.m_bulletType == BulletType.BULLET_TYPE_REFLECT).ToList();
            Assert.Equal(2, copies.Count);
            Assert.All(copies, c => Assert.Equal(b.GetData().m_Id, c.mBulletData.m_curAttackTargetId));
            copies[0].mBulletData.m_GameObjectTran.position = new Vector3(1000, 730, 0);
            copies[0].mBulletData.m_vec = new Vector3(1, 1, 0);
            BulletReflectMoveState.Instance.ChangeVec(copies[0]);
            Assert.Equal(new Vector3(1, -1, 0), copies[0].mBulletData.m_vec);

            // A chain bullet hops from a to b; b is gone before the hop: the bullet goes.
            dto.type = 2;
            dto.parameter = "3#0";
            Transform chain = Bullet(player.GetData().m_Id, 150010, 1f);
            Bullet chainBullet = EnitityMgr.GetInstance().GetBullet(int.Parse(chain.parent.name));
            Trigger(chain, a.GetData().m_GameObjectTran.FindChild("root"));
            Assert.Equal(b.GetData().m_Id, chainBullet.mBulletData.m_curAttackTargetId);
            EnitityMgr.GetInstance().DestroyEnitity(EnitityType.ENITITY_ENEMY, b.GetData().m_Id);
            Until(() => chainBullet.mBulletData == null);
            dto.type = 0;

            // A ring volley: the mirror bullets are the player's too.
            CircleEmitter ring = new GameObject("ring").AddComponent<CircleEmitter>();
            ring.m_ownnerId = player.GetData().m_Id;
            ring.m_lineCount = 2;
            ring.m_count = 1;
            ring.m_modelPath = "Bullet_150010";
            ring.m_bulletId = 150010;
            ring.Shoot();
            FrameLoop.Step(Host.FRAME);
            Assert.Empty(Bullets("m_EnemyBulletArr"));

            // A rushing enemy, turned and scaled, keeps its root's place and flies along its own right.
            Transform body = a.GetData().m_GameObjectTran;
            body.localRotation = Quaternion.Euler(0, 0, 90);
            body.localScale = new Vector3(2, 2, 1);
            body.FindChild("root").localPosition = new Vector3(10, 0, 0);
            Vector3 root = body.FindChild("root").position;
            a.mNormalMachine.ChangeState(NormalCrashStat.Instance, a);
            Assert.True((body.position - root).magnitude < 0.01f);
            NormalCrashStat.Instance.Execute(0.1f, a);
            Assert.True((body.position - root - body.right * 60f).magnitude < 0.01f);
            Assert.DoesNotContain("Exception", Play.Log.ToString());
        });
    }

    [Fact]
    public void BossAtZeroBloodWinsTheLevel()
    {
        Fresh.Run(FightSave(), save =>
        {
            Play.Start(save, Play.MENU);
            Fight(1);
            // Four of the five small enemies (the level's task) are shot; the last of wave 1 leaves by itself.
            for (int wave = 0; wave < 2; wave++)
            {
                Until(() => LevelMgr.GetInstance().thisWaveAllEnitity);
                Hit(Enemies()[0]);
                Hit(Enemies()[0]);
            }
            // The boss entry shows the warning and stops the level; the warning's Spine End brings the boss in.
            Until(() => LevelMgr.GetInstance().curWaveNum == 2);
            Until(() => LevelMgr.GetInstance().mLevelMachine.GetState() == LevelStateType.LEVEL_STOP_TIME);
            Until(() => Enemies().Count == 1 && Enemies()[0] is EnemyBoss);
            EnemyBoss boss = (EnemyBoss)Enemies()[0];
            Assert.False(LevelMgr.GetInstance().canUpgrade);

            // The boss path's Animator clip event ends the entrance (ShootEvent.In, 0.1 s later).
            Call(boss.GetData().m_GameObjectTran.FindChild("root").GetComponent<ShootEvent>(), "GoInEnd");
            Until(() => LevelMgr.GetInstance().mLevelMachine.GetState() == LevelStateType.LEVEL_SIMPLE_FIGHT);
            Assert.True(LevelMgr.GetInstance().canUpgrade);
            // A skill clip event with an animation name and no shoot id.
            Call(boss.GetData().m_GameObjectTran.FindChild("root").GetComponent<ShootEvent>(), "Skill", "attack1");
            Hit(boss);
            Assert.Equal(2000f - 100f, boss.mBlood);

            // Down to its last hit, past its power-up.
            boss.mEnemyData.m_blood = 100f;
            Hit(boss);
            Assert.True(LevelMgr.GetInstance().isWin);
            Assert.Equal(LevelStateType.LEVEL_KILL_BOSS, LevelMgr.GetInstance().mLevelMachine.GetState());
            // The boss hits are no small-enemy kills: the task (kill five) is not done.
            Assert.False(TaskMgr.GetInstance().GetTaskWin());
            Assert.DoesNotContain("Exception", Play.Log.ToString());
            Until(() => LevelMgr.GetInstance().mLevelMachine.GetState() == LevelStateType.LEVEL_RESULT);
        });
    }

    [Fact]
    public void PlayerAtZeroBloodLoses()
    {
        Fresh.Run(FightSave(), save =>
        {
            Play.Start(save, Play.MENU);
            Fight(1);
            Until(() => Enemies().Count == 1);
            EnemyNormal enemy = Enemies()[0];
            Player player = EnitityMgr.GetInstance().GetPlayer();
            player.mBlood = enemy.mEnemyData.m_attack;
            HitPlayer(enemy);

            Assert.Equal(0f, player.mBlood);
            Assert.Equal(AIStateType.AI_STATE_DEATH, player.mStateMachine.GetState());
            Assert.False(LevelMgr.GetInstance().isWin);
            Assert.Equal(LevelStateType.LEVEL_KILL_BOSS, LevelMgr.GetInstance().mLevelMachine.GetState());
            Assert.DoesNotContain("Exception", Play.Log.ToString());
            Until(() => LevelMgr.GetInstance().mLevelMachine.GetState() == LevelStateType.LEVEL_RESULT);
        });
    }

    [Fact]
    public void TimedLevelsEndWithTheirCountdown()
    {
        // Level 3 is a DEATH level: its waves spawn while the countdown runs, and its end loses.
        Fresh.Run(FightSave(), save =>
        {
            Play.Start(save, Play.MENU);
            // 2000 over the level's fight number: the player starts 3 times as strong, as in the other level types.
            FileMgr.GetInstance().GetLevelDtoData(3).fightNum = GameDataCenter.GetInstance().gfinghtNum - 2000;
            Fight(3);
            Assert.Equal(3f * GameDataCenter.GetInstance().gUserData.GetcurPlayerLvCsvData().attack, EnitityMgr.GetInstance().GetPlayer().mAttack);
            Until(() => LevelMgr.GetInstance().thisWaveAllEnitity);
            Assert.Equal(3, Enemies().Count);
            // Its last two seconds (the 120 would reach the boss, whose entrance waits for its path's clip event).
            LevelMgr.GetInstance().leveldata.mCountdown = 2f;
            Until(() => LevelMgr.GetInstance().mLevelMachine.GetState() == LevelStateType.LEVEL_KILL_BOSS);
            Assert.False(LevelMgr.GetInstance().isWin);
            Assert.True(LevelMgr.GetInstance().leveldata.mCountdown < 0);
            Assert.DoesNotContain("Exception", Play.Log.ToString());
        });
        // No shipped level is an EXIST level: level 3 read as one starts with its boss, and its end wins.
        Fresh.Run(FightSave(), save =>
        {
            Play.Start(save, Play.MENU);
            FileMgr.GetInstance().GetLevelDtoData(3).type = (int)LevelType.LEVEL_EXIST;
            Fight(3);
            Assert.IsType<EnemyBoss>(EnitityMgr.GetInstance().GetEnemy(LevelMgr.GetInstance().BossId));
            LevelMgr.GetInstance().leveldata.mCountdown = 2f;
            Until(() => LevelMgr.GetInstance().mLevelMachine.GetState() == LevelStateType.LEVEL_KILL_BOSS);
            Assert.True(LevelMgr.GetInstance().isWin);
            Assert.DoesNotContain("Exception", Play.Log.ToString());
        });
    }

    [Fact]
    public void SkillAnimationMessagesCarryPetAndPlayerThrough()
    {
        Fresh.Run(FightSave(), save =>
        {
            Play.Start(save, Play.MENU);
            GameDataCenter.GetInstance().gUserData.petList[0].isFight = true;
            Fight(1);
            Player player = EnitityMgr.GetInstance().GetPlayer();
            Pet pet = (Pet)EnitityMgr.GetInstance().GetPetList()[0];
            PetAnimEvent petAnim = pet.GetData().m_AnimTran.gameObject.AddComponent<PetAnimEvent>();
            PlayerAnimEvent playerAnim = player.GetData().m_AnimTran.gameObject.AddComponent<PlayerAnimEvent>();
            // The skill hint on the fight screen carries its script, as its art would.
            GameObject.Find("UI/Layer3000/FightUI").transform.FindChild("SkillDes").gameObject.AddComponent<BuffDes>();
            Until(() => LevelMgr.GetInstance().thisWaveAllEnitity && pet.mAIMachine.GetState() == AIStateType.AI_STATE_FOLLOW_TARGET);

            // The pet's skill: its button, then its skill animation's Spine events.
            Click(FIGHT + "BottomRight/PetSkill/0");
            Assert.Equal(AIStateType.AI_STATE_SKILL_START, pet.mAIMachine.GetState());
            petAnim.PetEvent(null, 0, new Spine.Event("skillstart"));
            Assert.IsType<PetSkillAttack>(pet.mAIMachine.mState);
            petAnim.PetEvent(null, 0, new Spine.Event("skillattack"));
            Assert.Empty(Enemies());
            petAnim.PetEvent(null, 0, new Spine.Event("skillend"));
            Assert.Equal(AIStateType.AI_STATE_DEATH, pet.mAIMachine.GetState());
            Until(() => player.mStateMachine.GetState() == AIStateType.AI_STATE_MOVE);

            // The player's skill: its button, the Spine event "skill", then the animation's End next frame.
            Until(() => LevelMgr.GetInstance().thisWaveAllEnitity);
            Click(FIGHT + "BottomRight/PlayerSkill");
            Assert.False(LevelMgr.GetInstance().canUpgrade);
            playerAnim.PlayerEvent(null, 0, new Spine.Event("skill"));
            Assert.Equal(AIStateType.AI_STATE_SKILL, player.mStateMachine.GetState());
            FrameLoop.Step(Host.FRAME);
            Assert.Equal(AIStateType.AI_STATE_MOVE, player.mStateMachine.GetState());
            Assert.True(LevelMgr.GetInstance().canUpgrade);
            Assert.Equal(1f, EnitityMgr.GetInstance().mEffectData.enemyMoveSpeedPer);
            Assert.Empty(Enemies());
            Assert.DoesNotContain("Exception", Play.Log.ToString());
        });
    }

    [Fact]
    public void TaskWinForEachKind()
    {
        Fresh.Run(FightSave(), save =>
        {
            Play.Start(save, Play.MENU);
            TaskMgr tasks = TaskMgr.GetInstance();
            LevelMgr.GetInstance().leveldata = new LevelData();

            // Level 3's task: hit fewer than 3 times.
            LevelMgr.GetInstance().leveldata.id = 3;
            tasks.SetTaskType(taskType.TASK_BEHIT_LESSTHEN);
            tasks.OnMessage(new TaskMessageHitLessThen());
            tasks.OnMessage(new TaskMessageHitLessThen());
            tasks.OnMessage(new TaskMessageKillEnemy());
            Assert.True(tasks.GetTaskWin());
            tasks.OnMessage(new TaskMessageHitLessThen());
            Assert.False(tasks.GetTaskWin());

            // Level 2's task: done in under 60 s (a normal level's countdown counts up).
            LevelMgr.GetInstance().leveldata.id = 2;
            tasks.SetTaskType(taskType.TASK_TIME_RESTICT);
            LevelMgr.GetInstance().leveldata.countdown = 59f;
            Assert.True(tasks.GetTaskWin());
            LevelMgr.GetInstance().leveldata.countdown = 60f;
            Assert.False(tasks.GetTaskWin());

            // A pet task against level 3's count: at least 3 fighting pets.
            LevelMgr.GetInstance().leveldata.id = 3;
            tasks.SetTaskType(taskType.TASK_PET_FIGHT);
            List<PetData> pets = GameDataCenter.GetInstance().gUserData.petList;
            pets[0].isFight = true;
            pets.Add(new PetData { moudleID = 2020, level = 1, pos = 1, isFight = true });
            Assert.False(tasks.GetTaskWin());
            pets.Add(new PetData { moudleID = 2020, level = 1, pos = 2, isFight = true });
            Assert.True(tasks.GetTaskWin());

            // Level 1's task, any other kind: at least 5 small enemies killed.
            LevelMgr.GetInstance().leveldata.id = 1;
            tasks.SetTaskType(taskType.TASK_KILL_NORMALENEMY);
            for (int i = 0; i < 4; i++)
            {
                tasks.OnMessage(new TaskMessageKillEnemy());
            }
            tasks.OnMessage(new TaskMessageHitBoss());
            Assert.False(tasks.GetTaskWin());
            tasks.OnMessage(new TaskMessageKillEnemy());
            Assert.True(tasks.GetTaskWin());
        });
    }

    /// <summary>
    /// Starts the level as the map's Fight does and runs it into the fight: the loading (then the
    /// pool's prefabs get their art, see Art), the player's entrance, the ReadyGo effect's Spine End.
    /// </summary>
    static void Fight(int level)
    {
        // Drops and item paths are drawn at random: the same draws each run.
        UnityEngine.Random.seed = 1;
        LevelMgr.GetInstance().LoadScene(level);
        Until(() => LevelMgr.GetInstance().leveldata != null && LevelMgr.GetInstance().mLevelMachine.GetState() == LevelStateType.LEVEL_STAR_ANIMATION);
        Art();
        Until(() => LevelMgr.GetInstance().mLevelMachine.GetState() == LevelStateType.LEVEL_SIMPLE_FIGHT);
    }

    /// <summary>Runs frames until the condition holds, for at most two minutes of game time.</summary>
    static void Until(Func<bool> done)
    {
        for (int i = 0; i < 3600 && !done(); i++)
        {
            FrameLoop.Step(Host.FRAME);
        }
        Assert.True(done());
    }

    /// <summary>
    /// Gives the pool's blank prefabs the scripts their art carries: the ReadyGo and warning effects
    /// play one Spine animation whose End reaches ReadyEvent / WarningEvent, the boss entrance effect
    /// closes itself, bullets carry their trigger script on a collider child, the boss's path root
    /// takes the Animator's clip events, and the player's and enemies' guns carry their emitter.
    /// </summary>
    static void Art()
    {
        Prefab("Emitter_140010").AddComponent<LineEmitter>();
        Prefab("Emitter_140030").AddComponent<LineEmitter>();
        Prefab("Emitter_140040").AddComponent<LineEmitter>();
        OneShot("Effect_ReadyGo").AddComponent<ReadyEvent>();
        OneShot("Warning").AddComponent<WarningEvent>();
        Prefab("Effect_Boss_240110").AddComponent<EffectEvent>();
        Prefab("Bullet_150010").transform.FindChild("collider").gameObject.AddComponent<ColliderCheckEnemy>();
        Prefab("Bullet_150030").transform.FindChild("collider").gameObject.AddComponent<ColliderCheckFriend>();
        Prefab("Boss_3020").transform.FindChild("root").gameObject.AddComponent<ShootEvent>();
    }

    static GameObject OneShot(string name)
    {
        GameObject anim = Prefab(name).transform.FindChild("anim").gameObject;
        anim.GetComponent<SkeletonAnimation>().AnimationName = "animation";
        return anim;
    }

    /// <summary>The pool's prefab of that name, as the bundle cache (the internal BundleMgr on GameMain) hands it out.</summary>
    static GameObject Prefab(string name)
    {
        GameObject prefab = null;
        LoadCreatureData data = new LoadCreatureData();
        data.name = name;
        data.fun = (ob, d) => prefab = (GameObject)ob;
        Component bundles = GameObject.Find("GameMain").GetComponent("BundleMgr");
        bundles.GetType().GetMethod("LoadBullet").Invoke(bundles, new object[] { data });
        return prefab;
    }

    /// <summary>
    /// A bullet of the player's gun meets the enemy's body: made as the player's emitter makes it,
    /// then its collider's OnTriggerEnter called as the engine would.
    /// </summary>
    static void Hit(EnemyNormal enemy)
    {
        Player player = EnitityMgr.GetInstance().GetPlayer();
        Trigger(Bullet(player.GetData().m_Id, 150010, player.mAttack), enemy.GetData().m_GameObjectTran.FindChild("root"));
    }

    /// <summary>
    /// A bullet of the enemy's gun meets the player's body (a collider child of the player, made
    /// here: the player's own children were filled by the game before a lookup could make it).
    /// </summary>
    static void HitPlayer(EnemyNormal enemy)
    {
        Transform body = new GameObject("collider").transform;
        body.parent = EnitityMgr.GetInstance().GetPlayer().GetData().m_GameObjectTran;
        body.gameObject.AddComponent<BoxCollider>();
        Trigger(Bullet(enemy.GetData().m_Id, 150030, enemy.mEnemyData.m_attack), body);
    }

    static Transform Bullet(int owner, int bulletId, float attack)
    {
        BulletEnitityData bullet = new BulletEnitityData();
        bullet.m_ownnerId = owner;
        bullet.m_MoudleId = bulletId;
        bullet.modelName = "Bullet_" + bulletId;
        bullet.m_attack = attack;
        EnitityMgr.GetInstance().CreateEnitity(EnitityType.ENITITY_BULLET, bullet);
        return bullet.m_GameObjectTran.FindChild("collider");
    }

    /// <summary>The engine's trigger call: OnTriggerEnter on the collider's scripts, with the other's collider.</summary>
    static void Trigger(Transform self, Transform other)
    {
        foreach (MonoBehaviour script in self.GetComponents<MonoBehaviour>())
        {
            Call(script, "OnTriggerEnter", other.GetComponent<BoxCollider>());
        }
    }

    /// <summary>An engine message (trigger, clip event) sent to a script's private method.</summary>
    static void Call(MonoBehaviour script, string method, params object[] args)
    {
        MethodInfo m = script.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
        if (m != null)
        {
            m.Invoke(script, args);
        }
    }

    static List<EnemyNormal> Enemies()
    {
        return EnitityMgr.GetInstance().GetEnemyList().Cast<EnemyNormal>().ToList();
    }

    /// <summary>The bullets in one of the manager's lists (it has no getter for them).</summary>
    static List<Bullet> Bullets(string list)
    {
        FieldInfo field = typeof(EnitityMgr).GetField(list, BindingFlags.NonPublic | BindingFlags.Instance);
        return ((List<BaseEnitity>)field.GetValue(EnitityMgr.GetInstance())).Cast<Bullet>().Where(b => b.mBulletData != null).ToList();
    }

    /// <summary>The module ids of the items lying in the level (the manager has no getter for them).</summary>
    static List<int> Items()
    {
        FieldInfo items = typeof(EnitityMgr).GetField("m_ItemArr", BindingFlags.NonPublic | BindingFlags.Instance);
        return ((List<BaseEnitity>)items.GetValue(EnitityMgr.GetInstance())).Select(item => item.GetData().m_MoudleId).ToList();
    }

    /// <summary>A click whose button animation ends at once (no frame passes for the animations to end).</summary>
    static void Click(string path)
    {
        UIEventListener button = GameObject.Find(path).GetComponent<UIEventListener>();
        button.OnClick();
        button.OnPlay();
    }

    static bool Shown(string path)
    {
        GameObject go = GameObject.Find(path);
        return go != null && go.activeInHierarchy;
    }
}
