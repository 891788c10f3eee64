using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A fresh play session through the host's scene and commands. It starts clean, as after the engine's
/// domain reload: the game's static events and TutorialController's static maps are cleared, and
/// PlayerPrefs get a new file in a folder of their own (reused by Restart, so a second start finds the first one's progress).
/// </summary>
public sealed class Play : IDisposable
{
    public readonly string prefsPath;
    public StringWriter output;
    public Session session;

    public Play(int seed = 1, Action<Play> beforeStart = null)
    {
        string folder = Path.Combine(Path.GetTempPath(), "coinpusher-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(folder);
        prefsPath = Path.Combine(folder, "playerprefs.json");
        UnityEngine.Random.InitState(seed);
        Start(beforeStart);
    }

    public GameController game { get { return session.game; } }

    // Starts the game again on the same PlayerPrefs file; beforeStart may change the saved values.
    public void Start(Action<Play> beforeStart = null)
    {
        ReloadDomain();
        if (beforeStart != null)
        {
            PlayerLoop.NewSession(prefsPath);
            PlayerData.InitSaves();
            beforeStart(this);
            PlayerPrefs.Save();
        }
        output = new StringWriter();
        session = new Session(prefsPath, output);
    }

    public void Restart(Action<Play> beforeStart = null)
    {
        PlayerLoop.Quit();
        Start(beforeStart);
    }

    static void ReloadDomain()
    {
        foreach (Type type in typeof(GameController).Assembly.GetTypes())
            foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                if (typeof(Delegate).IsAssignableFrom(field.FieldType) && !field.IsInitOnly) field.SetValue(null, null);
        TutorialController.TutorialMaps.Clear();
        TutorialController.showList.Clear();
    }

    // Runs the commands and returns what they printed.
    public string Run(params string[] commands)
    {
        int from = output.GetStringBuilder().Length;
        foreach (string command in commands) session.Run(command);
        return output.ToString().Substring(from);
    }

    public string Label(string path)
    {
        string text;
        return session.labelsOnScreen().TryGetValue(path, out text) ? text : null;
    }

    public void Dispose()
    {
        Directory.Delete(Path.GetDirectoryName(prefsPath), true);
    }
}
