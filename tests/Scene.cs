using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the example does, in a fresh data folder, and reads what it shows.
/// </summary>
public abstract class Scene : IDisposable
{
    protected readonly string dataPath = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

    protected Scene()
    {
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", dataPath);
    }

    /// <summary>Starts the game; a save given as JSON is written first.</summary>
    protected void Start(string save = null)
    {
        if (save != null)
        {
            Directory.CreateDirectory(dataPath);
            File.WriteAllText(Path.Combine(dataPath, "UserData.json"), save);
        }
        // Tables load into a static singleton; each start reads them afresh, as a new process would.
        typeof(Singleton<TableManager>).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        Host.Build();
        FrameRunner.Run(0);
    }

    protected static string Run(string command) => Host.Execute(command);
    protected static UserDataManager User => Immortal<UserDataManager>.instance;
    protected static string Text(string path) => Host.Find(path).GetComponent<Text>().text;
    protected static bool Active(string path) => Host.Find(path).activeInHierarchy;

    /// <summary>A save with the given gold, the starter characters at the given levels and cards, and extra JSON fields.</summary>
    protected static string Save(int gold, string characters = "{\"characterNo\":1,\"lv\":1,\"amount\":0},{\"characterNo\":2,\"lv\":1,\"amount\":0}", string extra = "", string etc = "") =>
        "{\"userData\":{\"UserKey\":\"me\",\"goldList\":[{\"value\":" + gold + "}],\"characterList\":[" + characters + "]" + extra + "},\"etcInfo\":{" + etc + "}}";

    public void Dispose()
    {
        if (Directory.Exists(dataPath))
            Directory.Delete(dataPath, true);
    }
}
