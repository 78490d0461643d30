using System;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;

/// <summary>
/// The host's part of the game: builds the scene objects the code finds by name (as Unity
/// would load the scene), runs the frame loop and carries out typed commands.
/// </summary>
public static class Host
{
    public const float FRAME = 1f / 30f;

    /// <summary>The frames a swipe takes to move from its first point to its second.</summary>
    const int SWIPE_FRAMES = 10;

    /// <summary>Sets the paths and builds the scene: GameMain, UI and its layers, the main camera, SpawnPool, the logo.</summary>
    public static void BuildScene(string dataPath, string savePath)
    {
        Application.dataPath = Path.GetFullPath(dataPath);
        Application.persistentDataPath = Path.GetFullPath(savePath);
        Directory.CreateDirectory(Application.persistentDataPath);

        GameObject camera = new GameObject("Main Camera");
        camera.tag = "MainCamera";
        // Orthographic, as the fight's zoom (PlayerState) takes it, at the size that zoom settles on.
        Camera view = camera.AddComponent<Camera>();
        view.orthographic = true;
        view.orthographicSize = 320f;
        camera.AddComponent<AudioSource>();
        camera.AddComponent<AudioListener>();

        GameObject ui = new GameObject("UI");
        foreach (string layer in new string[] { "Layer0", "Layer1000", "Layer2000", "Layer3000", "Layer4000", "Layer5000", "Layer6000" })
        {
            new GameObject(layer).transform.parent = ui.transform;
        }
        // The timed levels' countdown label (GlobolFun.SetTime), a scene object under Layer4000.
        GameObject time = new GameObject("Time");
        time.transform.parent = ui.transform.FindChild("Layer4000");
        GameObject timeLabel = new GameObject("Lable");
        timeLabel.AddComponent<UILabel>();
        timeLabel.transform.parent = time.transform;

        // The pool registers itself under its name when it wakes, as the scene's inspector value would have it.
        GameObject pool = new GameObject("SpawnPool");
        pool.SetActive(false);
        pool.AddComponent<PathologicalGames.SpawnPool>().poolName = "Pool";
        pool.SetActive(true);

        GameObject logo = new GameObject("Logo");
        logo.AddComponent<UITexture>();
        logo.AddComponent<Logo>();

        GameObject main = new GameObject("GameMain");
        main.AddComponent<Common.common>().mainCamera = camera;
        main.AddComponent<GameMain>();
    }

    /// <summary>Carries out one command; false when the game has quit or was told to.</summary>
    public static bool Run(string line, TextWriter output)
    {
        string[] words = line.Trim().Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return true;
        }
        switch (words[0])
        {
            case "quit":
                return false;
            case "wait":
                int frames = (int)Math.Ceiling(float.Parse(words[1], CultureInfo.InvariantCulture) / FRAME);
                for (int i = 0; i < frames && !Application.quitRequested; i++)
                {
                    FrameLoop.Step(FRAME);
                }
                break;
            case "avatar":
                Avatar.Combine(output);
                break;
            case "show":
                Show(words.Length > 1 ? words[1] : "UI", output);
                break;
            case "key":
                Input.SetKeyDown((KeyCode)Enum.Parse(typeof(KeyCode), words[1]));
                FrameLoop.Step(FRAME);
                break;
            case "swipe":
                // The mouse goes down at the first screen point, moves to the second and is released there.
                Vector3 from = new Vector3(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture), 0f);
                Vector3 to = new Vector3(float.Parse(words[3], CultureInfo.InvariantCulture), float.Parse(words[4], CultureInfo.InvariantCulture), 0f);
                for (int i = 0; i <= SWIPE_FRAMES + 1; i++)
                {
                    Input.mousePosition = from + (to - from) * ((float)Math.Min(i, SWIPE_FRAMES) / SWIPE_FRAMES);
                    Input.SetMouseButton(i == 0, i > SWIPE_FRAMES);
                    FrameLoop.Step(FRAME);
                }
                break;
            default:
                UIEventListener listener = Listener(words.Length > 1 ? words[1] : "", output);
                if (listener == null)
                {
                    break;
                }
                try
                {
                    if (words[0] == "tap")
                    {
                        listener.OnClick();
                    }
                    else if (words[0] == "press")
                    {
                        listener.OnPress(true);
                        FrameLoop.Step(FRAME);
                        listener.OnPress(false);
                    }
                    else if (words[0] == "drag")
                    {
                        listener.OnDrag(new Vector2(float.Parse(words[2], CultureInfo.InvariantCulture), float.Parse(words[3], CultureInfo.InvariantCulture)));
                    }
                    else
                    {
                        output.WriteLine("unknown command: " + words[0]);
                        break;
                    }
                }
                catch (Exception e)
                {
                    // Unity logs an exception from an event handler and goes on with the next frame.
                    Debug.LogError(e.ToString());
                }
                FrameLoop.Step(FRAME);
                break;
        }
        return !Application.quitRequested;
    }

    static UIEventListener Listener(string path, TextWriter output)
    {
        GameObject go = GameObject.Find(path);
        UIEventListener listener = go == null ? null : go.GetComponent<UIEventListener>();
        // NGUI sends its events only to an object whose collider is enabled.
        if (listener != null && Array.Exists(go.GetComponents<Collider2D>(), collider => !collider.enabled))
        {
            listener = null;
        }
        if (listener == null)
        {
            output.WriteLine("nothing to tap at " + path);
        }
        return listener;
    }

    /// <summary>Prints the active objects under the path (UI without one), with their label texts, and the local position of the one at the path.</summary>
    public static void Show(string path, TextWriter output)
    {
        GameObject go = GameObject.Find(path);
        if (go == null)
        {
            output.WriteLine("nothing at " + path);
            return;
        }
        Show(go.transform, 0, output);
    }

    static void Show(Transform t, int depth, TextWriter output)
    {
        if (!t.gameObject.activeSelf)
        {
            return;
        }
        StringBuilder line = new StringBuilder(new string(' ', depth * 2)).Append(t.name);
        // GetComponents finds only what is there: a lookup would add a blank label to a placeholder.
        foreach (UILabel label in t.GetComponents<UILabel>())
        {
            if (!string.IsNullOrEmpty(label.text))
            {
                line.Append(": ").Append(label.text.Replace("\n", " "));
            }
        }
        if (depth == 0)
        {
            // The object asked for gives its local position, e.g. the level map's list as it is dragged.
            line.Append(" at ").Append(t.localPosition);
        }
        output.WriteLine(line);
        for (int i = 0; i < t.childCount; i++)
        {
            Show(t.GetChild(i), depth + 1, output);
        }
    }
}
