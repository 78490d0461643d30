using System;
using System.IO;
using System.Text;
using UnityEngine;

/// <summary>Starts the game through the example's own scene set-up and drives it with the example's commands.</summary>
public static class Play
{
    /// <summary>From the start to the main menu: the logo and loading, then a tap on the loading screen's click word.</summary>
    public static readonly string[] MENU = { "wait 4", "tap UI/Layer4000/UILoading/clickWord", "wait 1" };

    /// <summary>What the game logged since the start (the engine stand-in's Debug writes to standard error).</summary>
    public static StringWriter Log;

    public static string DataPath
    {
        get
        {
            string dir = AppContext.BaseDirectory;
            while (!Directory.Exists(Path.Combine(dir, "data", "assets")))
            {
                dir = Path.GetDirectoryName(dir);
            }
            return Path.Combine(dir, "data");
        }
    }

    /// <summary>A new empty save folder.</summary>
    public static string NewSave()
    {
        string save = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(save);
        return save;
    }

    /// <summary>A save folder holding the starter profile that a first start writes.</summary>
    public static string StarterSave()
    {
        string save = NewSave();
        Fresh.Run(save, s => Start(s, "wait 4"));
        return save;
    }

    /// <summary>Builds the scene with the given save folder and runs the commands; returns what they printed.</summary>
    public static string Start(string save, params string[] commands)
    {
        Console.SetError(Log = new StringWriter());
        Host.BuildScene(DataPath, save);
        return Do(commands);
    }

    public static string Do(params string[] commands)
    {
        StringWriter output = new StringWriter();
        foreach (string command in commands)
        {
            Host.Run(command, output);
        }
        return output.ToString();
    }

    /// <summary>The label text at a scene path.</summary>
    public static string Label(string path)
    {
        return GameObject.Find(path).GetComponent<UILabel>().text;
    }

    /// <summary>
    /// The profile in the save file, decrypted as the game reads it. It stays JSON: UserData's
    /// setters reach the screens, which are not there before the start.
    /// </summary>
    public static LitJson.JsonData ReadSave(string save)
    {
        EncryptionMgr.GetInstance().SymmetricMethod();
        return LitJson.JsonMapper.ToObject(EncryptionMgr.GetInstance().Decrypto(File.ReadAllText(Path.Combine(save, "data"))));
    }

    /// <summary>Changes the profile in the save file, written as the game writes it.</summary>
    public static void EditSave(string save, Action<LitJson.JsonData> edit)
    {
        LitJson.JsonData user = ReadSave(save);
        edit(user);
        string text = EncryptionMgr.GetInstance().Encrypto(user.ToJson());
        File.WriteAllBytes(Path.Combine(save, "data"), Encoding.Default.GetBytes(text));
    }
}
