using System;
using System.IO;

/// <summary>
/// Starts the game: --save DIR (persistent data), --data DIR (the shipped data), --sdk N (the SDK type
/// the SDK's Java side reports, 6 for AndGame), --wave (the wave preview), then commands on stdin.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        string save = Path.Combine(Path.GetTempPath(), "game-save");
        string data = "data";
        bool wave = false;
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--wave") wave = true;
            else if (args[i] == "--save") save = args[++i];
            else if (args[i] == "--data") data = args[++i];
            else if (args[i] == "--sdk") UnityEngine.AndroidSdk.sdkType = int.Parse(args[++i]);
        }
        Host.BuildScene(data, save);
        UnityEngine.GameObject.Find("GameMain").GetComponent<GameMain>().isSimulate = wave;
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (!Host.Run(line, Console.Out))
            {
                break;
            }
        }
        return 0;
    }
}
