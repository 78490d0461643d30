using System;
using System.IO;
using UnityEngine;

/// <summary>Starts the game through the example's own scene set-up and drives it with the example's commands.</summary>
public static class Play
{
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

    /// <summary>Builds the scene with the given save folder and runs the commands; returns what they printed.</summary>
    public static string Start(string save, params string[] commands)
    {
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
}
