using System.IO;
using UnityEngine;
using Xunit;

/// <summary>The start: logo, loading, the tables and the save, up to the main menu.</summary>
public class StartTests
{
    const string MAIN = "UI/Layer1000/MainUI/Player/";
    const string TOP = "UI/Layer3000/TopUI/TopLeftAnchor/Parent/";

    static Object s_loaded;

    [Fact]
    public void NewPlayerReachesMainMenuAndIsSaved()
    {
        Fresh.Run(Play.NewSave(), save =>
        {
            Play.Start(save, "wait 4");
            // The logo has faded out and destroyed itself.
            Assert.Null(GameObject.Find("Logo"));
            Assert.Contains("clickWord", Play.Do("show UI/Layer4000"));
            Play.Do("tap UI/Layer4000/UILoading/clickWord", "wait 1");
            Assert.Equal("赤焰", Play.Label(MAIN + "name"));
            Assert.Equal("1", Play.Label(MAIN + "level"));
            // Attack 100 + life 1000/10 at level 1, and no pet fighting yet.
            Assert.Equal("200", Play.Label(MAIN + "finghtnum"));
            Assert.Equal("500", Play.Label(TOP + "Gold/Label"));
            for (int i = 1; i <= 5; i++)
            {
                Assert.True(GameObject.Find(TOP + "Energy/Sprite/" + i).activeSelf);
            }
            Assert.DoesNotContain("Exception", Play.Log.ToString());
            Assert.Equal(500, (int)Play.ReadSave(save)["glod"]);
            Assert.Equal(1010, (int)Play.ReadSave(save)["curPlayerMoudleId"]);

            // The main menu's two loads from UIMain given back, the pack is freed with the pet item
            // it cached: the next request for that item loads it again.
            // (BundleMgr is internal: its members are reached by name.)
            Component bundles = GameObject.Find("GameMain").GetComponent("BundleMgr");
            bundles.GetType().GetMethod("UnloadBundle").Invoke(bundles, new object[] { "UIMain", "MainUI" });
            bundles.GetType().GetMethod("UnloadBundle").Invoke(bundles, new object[] { "UIMain", "PetItem" });
            bundles.GetType().GetMethod("DisposeAssets").Invoke(bundles, null);
            TelsaRen.LoadCreatureData item = new TelsaRen.LoadCreatureData();
            item.packName = "UIMain";
            item.name = "PetItem";
            item.fun = (ob, data) => s_loaded = ob;
            bundles.GetType().GetMethod("LoadCharcter").Invoke(bundles, new object[] { item });
            Play.Do("wait 1");
            Assert.True(s_loaded != null);
        });
    }

    [Fact]
    public void SecondStartLoadsTheSave()
    {
        Fresh.Run(Play.StarterSave(), save =>
        {
            Play.EditSave(save, user => user["glod"] = 321);
            Play.Start(save, Play.MENU);
            Assert.Equal("321", Play.Label(TOP + "Gold/Label"));
        });
    }

    [Fact]
    public void GarbledSaveStartsWithTheStarterProfile()
    {
        Fresh.Run(Play.NewSave(), save =>
        {
            File.WriteAllText(Path.Combine(save, "data"), "not a save");
            Play.Start(save, Play.MENU);
            Assert.Equal("500", Play.Label(TOP + "Gold/Label"));
            Assert.Equal(500, (int)Play.ReadSave(save)["glod"]);
        });
    }
}
