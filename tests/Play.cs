// Test helpers: each test starts the host in a fresh data folder and drives it with the host's own commands.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Play
{
    public static string Data;

    /// <summary>A fresh start: new data folder (unless kept), the scene loaded and its first frames run.</summary>
    public static void Start(string scene, int frames = 30, bool keepData = false)
    {
        if (keepData) PlayerPrefs.Save();
        if (!keepData || Data == null)
            Data = Path.Combine(Path.GetTempPath(), "seq-tests", Guid.NewGuid().ToString("N"));
        Host.Setup(Data, Path.Combine(Data, "Resources"), 1, SystemLanguage.English);
        Host.Start(scene);
        Engine.Frames(frames);
    }

    public static string Do(string line)
    {
        string r = Host.Execute(line);
        Assert.False(r.StartsWith("error"), line + ": " + r);
        return r;
    }

    public static GameObject Find(string path)
    {
        GameObject go = Host.Find(path);
        Assert.True(go != null, "no object " + path);
        return go;
    }

    public static T Get<T>(string path) { return Find(path).GetComponent<T>(); }

    public static void NoErrors() { Assert.Empty(Engine.Errors); }

    /// <summary>Runs the steps while the ad service reports every rewarded video as not shown.</summary>
    public static void WithoutVideo(Action steps)
    {
        AdMob.VideoUnavailable = true;
        try { steps(); }
        finally { AdMob.VideoUnavailable = false; }
    }
}
