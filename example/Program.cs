using System;
using System.IO;

/// <summary>
/// Starts the game: --save DIR (persistent data), --data DIR (the shipped data), --sdk N (the SDK type
/// the SDK's Java side reports, 6 for AndGame), then commands on stdin.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        string save = Path.Combine(Path.GetTempPath(), "game-save");
        string data = "data";
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            if (args[i] == "--save") save = args[i + 1];
            else if (args[i] == "--data") data = args[i + 1];
            else if (args[i] == "--sdk") UnityEngine.AndroidSdk.sdkType = int.Parse(args[i + 1]);
        }
        Host.BuildScene(data, save);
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
