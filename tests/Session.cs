using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A scene played through the host with the commands a user types, its PlayerPrefs in a folder of
/// its own unless it shares one with an earlier session.
/// </summary>
public class Session
{
    private readonly StringWriter output = new StringWriter();
    public readonly Host Host;
    public readonly string DataFolder;

    public Session(string scene, int seed = 1, string dataFolder = null)
    {
        DataFolder = dataFolder ?? Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString());
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", DataFolder);
        Host = new Host(output);
        Assert.True(Host.Load(scene, seed));
    }

    /// <summary>Runs the commands and returns what the host printed for them.</summary>
    public string Do(params string[] commands)
    {
        output.GetStringBuilder().Clear();
        foreach (string command in commands)
            Host.Execute(command);
        return output.ToString();
    }

    public string Show() => Do("show");

    public GameObject Find(string path) => Host.Find(path, false);

    public T Get<T>(string path) => Find(path).GetComponent<T>();

    public string Text(string path) => Get<UnityEngine.UI.Text>(path).text;

    /// <summary>The clips the level HUD has played, by name.</summary>
    public List<string> Sounds() => Get<AudioSource>("Hud").played.Select(c => c.name).ToList();
}
