/*
 * Runs the update check and the avatar combiner inside Fresh.Run sessions, each on its own save
 * folder. CheckOn builds the fixture the update tests share: an edited config in the save folder
 * that points at a sibling server folder, which holds a version list and two bundle files. Each
 * update test then starts the game and checks which bundles and configs appear under the save
 * folder's AssetBundle directory, and what state VersionManager ends in. Part builds single-colour
 * atlas parts, which the avatar test combines to check region coordinates, pixels and the written
 * png.
 */
using System.IO;
using Spine;
using UnityEngine;
using Xunit;

/// <summary>
/// The update check against a local update server (a folder, <c>save + "-server"</c>, read over file://),
/// and the avatar combiner as its callers would use it.
/// </summary>
public class UpdateAvatarTests
{
    const string NAME = "UI/Layer1000/MainUI/Player/name";

    /// <summary>
    /// Writes a config into the save folder that turns the check on with the given resVersion and points at
    /// the server folder, whose BundleVersion.txt lists UIMain changed and UINew new; returns the server folder.
    /// </summary>
    static string CheckOn(string save, string resVersion)
    {
        // The server folder is a sibling of the save folder: a save at "/tmp/x" gives
        // "/tmp/x-server".
        string server = save + "-server";
        // The packaged config is the starting point, so every key except the four set below keeps
        // its shipped value.
        LitJson.JsonData config = LitJson.JsonMapper.ToObject(File.ReadAllText(Path.Combine(Play.DataPath, "assets/config/config.txt")));
        config["IsCheckUpgrade"] = true;
        config["resVersion"] = resVersion;
        config["serverConfigIp"] = "file://" + server;
        // "cfg" matches the server subfolder created below that holds BundleVersion.txt.
        config["serverConfigPath"] = "cfg";
        Directory.CreateDirectory(Path.Combine(save, "config"));
        File.WriteAllText(Path.Combine(save, "config/config.txt"), config.ToJson());
        Directory.CreateDirectory(Path.Combine(server, "cfg"));
        Directory.CreateDirectory(Path.Combine(server, "Android/AssetBundle"));
        // Each Size is the length of the file written for it: "changed" has 7 characters and "new"
        // has 3.
        File.WriteAllText(Path.Combine(server, "cfg/BundleVersion.txt"),
            "{\"bundlesItemData\":[{\"Name\":\"Android/AssetBundle/UIMain.assetBundle\",\"MD5\":\"changed\",\"Size\":7}," +
            "{\"Name\":\"Android/AssetBundle/UINew.assetBundle\",\"MD5\":\"new\",\"Size\":3}]}");
        File.WriteAllText(Path.Combine(server, "Android/AssetBundle/UIMain.assetBundle"), "changed");
        File.WriteAllText(Path.Combine(server, "Android/AssetBundle/UINew.assetBundle"), "new");
        return server;
    }

    [Fact]
    public void NewVersionDownloadsChangedAndNewBundlesWhichTheGameThenLoads()
    {
        // The save path is kept so that the second Fresh.Run reopens the same folder, with the
        // first run's downloads still in it.
        string save = Play.NewSave();
        Fresh.Run(save, s =>
        {
            // Version "2" is what starts the downloads; the unchanged-version test passes "1" and
            // nothing is fetched.
            CheckOn(s, "2");
            // The save folder holds the whole bundle set (BundleMgr reads it from there when a "monster"
            // folder marks it), as the shipped package has it.
            Directory.CreateDirectory(Path.Combine(s, "monster"));
            Directory.CreateDirectory(Path.Combine(s, "AssetBundle"));
            // Every packaged bundle is copied, so the set is complete; the download then
            // overwrites the UIMain copy and adds UINew.
            foreach (string file in Directory.GetFiles(Path.Combine(Play.DataPath, "assets/Android/AssetBundle")))
            {
                File.Copy(file, Path.Combine(s, "AssetBundle", Path.GetFileName(file)));
            }
            Play.Start(s, "wait 4");
            Assert.Equal("changed", File.ReadAllText(Path.Combine(s, "AssetBundle/UIMain.assetBundle")));
            Assert.Equal("new", File.ReadAllText(Path.Combine(s, "AssetBundle/UINew.assetBundle")));
            // A finished update records the new resVersion in the save folder's own
            // GameConfig.txt.
            Assert.Equal("2", (string)LitJson.JsonMapper.ToObject(File.ReadAllText(Path.Combine(s, "AssetBundle/Config/GameConfig.txt")))["resVersion"]);
            string versions = File.ReadAllText(Path.Combine(s, "AssetBundle/Config/BundleVersion.txt"));
            Assert.Contains("\"MD5\":\"changed\"", versions);
            Assert.Contains("UINew.assetBundle", versions);
            // Bullet is not in the server's list, so finding it shows that the recorded list keeps
            // the packaged entries next to the downloaded ones.
            Assert.Contains("Bullet.assetBundle", versions);
        });
        Fresh.Run(save, s =>
        {
            // With UINew removed, the second start shows whether anything is downloaded again.
            File.Delete(Path.Combine(s, "AssetBundle/UINew.assetBundle"));
            // The menu's bundles are read from the save folder: the changed UIMain among them.
            Play.Start(s, Play.MENU);
            Assert.Equal("赤焰", Play.Label(NAME));
            // The recorded version matches: nothing is fetched again.
            Assert.False(File.Exists(Path.Combine(s, "AssetBundle/UINew.assetBundle")));
            Assert.DoesNotContain("Exception", Play.Log.ToString());
        });
    }

    [Fact]
    public void UnchangedVersionDownloadsNothing()
    {
        Fresh.Run(Play.NewSave(), save =>
        {
            CheckOn(save, "1");
            Play.Start(save, Play.MENU);
            Assert.Equal("赤焰", Play.Label(NAME));
            // With matching versions, neither a bundle nor a GameConfig.txt is written into the
            // save folder.
            Assert.False(File.Exists(Path.Combine(save, "AssetBundle/UIMain.assetBundle")));
            Assert.False(File.Exists(Path.Combine(save, "AssetBundle/Config/GameConfig.txt")));
        });
    }

    [Fact]
    public void FailedDownloadsEndTheCheckWithoutRecordingTheNewVersion()
    {
        Fresh.Run(Play.NewSave(), save =>
        {
            // CheckOn returns the server folder, so this removes UINew on the server: UIMain still
            // downloads, but the UINew download fails.
            File.Delete(Path.Combine(CheckOn(save, "2"), "Android/AssetBundle/UINew.assetBundle"));
            Play.Start(save, "wait 4");
            Assert.Equal("changed", File.ReadAllText(Path.Combine(save, "AssetBundle/UIMain.assetBundle")));
            // One failed file is enough to leave the new version unrecorded, although the check
            // still reaches FINISH.
            Assert.False(File.Exists(Path.Combine(save, "AssetBundle/Config/GameConfig.txt")));
            Assert.Equal(VersionManagerState.VERSION_MANAGER_FINISH, VersionManager.Me.ManagerState);
        });
        Fresh.Run(Play.NewSave(), save =>
        {
            // Without the server's version list there is nothing to compare against, and the check
            // must still finish.
            File.Delete(Path.Combine(CheckOn(save, "2"), "cfg/BundleVersion.txt"));
            Play.Start(save, "wait 4");
            Assert.Equal(VersionManagerState.VERSION_MANAGER_FINISH, VersionManager.Me.ManagerState);
        });
        Fresh.Run(Play.NewSave(), save =>
        {
            // A package without its GameConfig.txt.
            CheckOn(save, "2");
            // The whole data folder is copied beside the save so that one file can be removed
            // without touching Play.DataPath.
            string data = save + "-data";
            foreach (string file in Directory.GetFiles(Play.DataPath, "*", SearchOption.AllDirectories))
            {
                string copy = Path.Combine(data, Path.GetRelativePath(Play.DataPath, file));
                Directory.CreateDirectory(Path.GetDirectoryName(copy));
                File.Copy(file, copy);
            }
            File.Delete(Path.Combine(data, "assets/Android/AssetBundle/Config/GameConfig.txt"));
            // The scene is built from the altered copy instead of through Play.Start, so the
            // frames are then run by hand.
            Host.BuildScene(data, save);
            Play.Do("wait 4");
            Assert.Equal(VersionManagerState.VERSION_MANAGER_FINISH, VersionManager.Me.ManagerState);
        });
    }

    [Fact]
    public void TablesInTheSaveFolderAreReadInsteadOfThePackaged()
    {
        Fresh.Run(Play.NewSave(), save =>
        {
            string csv = Path.Combine(Play.DataPath, "assets/csv");
            foreach (string file in Directory.GetFiles(csv, "*.csv", SearchOption.AllDirectories))
            {
                string copy = Path.Combine(save, "csv", Path.GetRelativePath(csv, file));
                Directory.CreateDirectory(Path.GetDirectoryName(copy));
                File.Copy(file, copy);
            }
            // Only row 1010's name changes, so the label shows which table was read: "烈焰" comes
            // only from the save folder's copy.
            File.WriteAllText(Path.Combine(save, "csv/player.csv"), File.ReadAllText(Path.Combine(csv, "player.csv")).Replace("1010,赤焰,", "1010,烈焰,"));
            // The dictionary table's presence in the save folder is what switches every table to it.
            File.WriteAllText(Path.Combine(save, "csv/dictionary.csv"), "");
            LitJson.JsonData config = LitJson.JsonMapper.ToObject(File.ReadAllText(Path.Combine(Play.DataPath, "assets/config/config.txt")));
            // The config names the empty file written above as the dictionary table.
            config["dictionaryCsv"] = "dictionary.csv";
            Directory.CreateDirectory(Path.Combine(save, "config"));
            File.WriteAllText(Path.Combine(save, "config/config.txt"), config.ToJson());
            Play.Start(save, Play.MENU);
            Assert.Equal("烈焰", Play.Label(NAME));
        });
    }

    /// <summary>
    /// Builds an AtlasAsset with one material on a size × size texture filled with a single colour,
    /// one page of the same size, and the given regions.
    /// </summary>
    static AtlasAsset Part(Color color, int size, params AtlasRegion[] regions)
    {
        Texture2D texture = new Texture2D(size, size);
        Color[] pixels = new Color[size * size];
        for (int i = 0; i < pixels.Length; i++)
        {
            pixels[i] = color;
        }
        texture.SetPixels(0, 0, size, size, pixels);
        AtlasAsset part = new AtlasAsset();
        part.materials = new[] { new Material(null) { mainTexture = texture } };
        part.GetAtlas().mPages.Add(new AtlasPage { width = size, height = size });
        part.mAtlas.mRegions.AddRange(regions);
        return part;
    }

    [Fact]
    public void AvatarPartsCombineIntoOneAtlasAndTexture()
    {
        Fresh.Run(Play.NewSave(), dir =>
        {
            // The combined texture is written to Application.dataPath, so it is pointed at the
            // run's folder where sdf.png is then looked for.
            Application.dataPath = dir;
            Color red = new Color(1, 0, 0, 1);
            Color green = new Color(0, 1, 0, 1);
            AvatarSkeletonDataAsset avatar = new AvatarSkeletonDataAsset();
            // Both parts have a "head" region, yet the combined list has one head, at x 512, as
            // the assertions show.
            avatar.partAtlasAsset = new[]
            {
                Part(red, 4, new AtlasRegion { name = "head", x = 0, y = 0, width = 2, height = 2 },
                             new AtlasRegion { name = "arm", x = 2, y = 1, width = 2, height = 3 }),
                Part(green, 2, new AtlasRegion { name = "head", x = 0, y = 0, width = 2, height = 2 },
                               new AtlasRegion { name = "hat", x = 1, y = 1, width = 1, height = 1, rotate = true }),
            };
            avatar.skeletonJSON = new TextAsset();
            // The three arrays are read by index: idle to run over 0.3 s, and "" to attack over
            // 0.5 s.
            avatar.fromAnimation = new[] { "idle", "" };
            avatar.toAnimation = new[] { "run", "attack" };
            avatar.duration = new[] { 0.3f, 0.5f };
            avatar.defaultMix = 0.1f;
            avatar.Init();
            avatar.CombineAsset();

            // Body at RECT_MAIN_BODY (0, 0); head part at RECT_HEAD (512, 0) of the 1024 x 1024 texture.
            Assert.Equal(new[] { "head", "arm", "hat" }, avatar.m_atlas.mRegions.ConvertAll(r => r.name).ToArray());
            AtlasRegion arm = avatar.m_atlas.mRegions[1];
            // The arm keeps its place from the body part at (0, 0): u = 2/1024, v = 1/1024, u2 =
            // (2 + 2)/1024, v2 = (1 + 3)/1024.
            Assert.Equal((2, 1, 2 / 1024f, 1 / 1024f, 4 / 1024f, 4 / 1024f), (arm.x, arm.y, arm.u, arm.v, arm.u2, arm.v2));
            AtlasRegion head = avatar.m_atlas.mRegions[0];
            // The head moves to 512: u = 512/1024 = 0.5 and u2 = (512 + 2)/1024.
            Assert.Equal((512, 0, 0.5f, 0f, 514 / 1024f, 2 / 1024f), (head.x, head.y, head.u, head.v, head.u2, head.v2));
            AtlasRegion hat = avatar.m_atlas.mRegions[2];
            // The rotated hat moves by the same 512: x = 1 + 512 = 513, u2 = (513 + 1)/1024, v2 =
            // (1 + 1)/1024.
            Assert.Equal((513, 1, 513 / 1024f, 1 / 1024f, 514 / 1024f, 2 / 1024f), (hat.x, hat.y, hat.u, hat.v, hat.u2, hat.v2));

            // Rows count from the bottom: the parts' top rows are row 1023.
            Texture2D combined = (Texture2D)avatar.material.mainTexture;
            Color[] pixels = combined.GetPixels();
            // A pixel's index is row × 1024 + column. The 4 × 4 red part covers rows 1020 to 1023
            // in columns 0 to 3, and the 2 × 2 green part covers rows 1022 to 1023 in columns 512
            // to 513.
            Assert.Equal(red, pixels[1020 * 1024 + 3]);
            Assert.Equal(green, pixels[1022 * 1024 + 513]);
            // Each of these is the row just below a part, and both are transparent.
            Assert.Equal(new Color(0, 0, 0, 0), pixels[1019 * 1024 + 0]);
            Assert.Equal(new Color(0, 0, 0, 0), pixels[1021 * 1024 + 513]);
            Assert.True(File.Exists(Path.Combine(dir, "sdf.png")));

            Assert.NotNull(avatar.GetSkeletonData(true));

            // Each case removes one input and restores the one before it, so a null result comes
            // from that input alone.
            avatar.skeletonJSON = null;
            Assert.Null(avatar.GetSkeletonData(true));
            avatar.skeletonJSON = new TextAsset();
            avatar.partAtlasAsset[0] = null;
            Assert.Null(avatar.GetSkeletonData(true));
        });
    }
}
