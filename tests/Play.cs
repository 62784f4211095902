using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the example scene with fresh saved data and collects what it prints.</summary>
static class Play
{
    public static readonly List<string> Out = new List<string>();
    public static readonly string[] AllRings = Enumerable.Range(1, 6).Select(i => "hit Pool/Ring#" + i).ToArray();

    /// <summary>Clears the saved data, lets <paramref name="saved"/> write some, and launches.</summary>
    public static void Start(string flags = "", Action saved = null)
    {
        PlayerPrefs.DeleteAll();
        saved?.Invoke();
        Launch(flags);
    }

    /// <summary>Launches again, keeping the saved data.</summary>
    public static void Launch(string flags = "")
    {
        Out.Clear();
        Engine.Output = Out.Add;
        // The ad stand-in keeps its loaded videos in a static set that outlives a scene: empty it as a new process would.
        ((HashSet<string>)typeof(MoPub).GetField("loaded", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null)).Clear();
        Host.Start(flags.Split(' ', StringSplitOptions.RemoveEmptyEntries));
    }

    /// <summary>Runs the commands; returns what they printed.</summary>
    public static List<string> Run(params string[] commands)
    {
        Out.Clear();
        foreach (string command in commands)
            Host.Execute(command);
        return Out.ToList();
    }

    public static List<string> Shown() => Run("screen");

    public static T Field<T>(object target, string name) =>
        (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);

    public static void SetStatic(Type type, string name, object value) =>
        type.GetField(name, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, value);

    /// <summary>Undoes Billing.SetOwned, which has no undo of its own.</summary>
    public static void ClearPurchases() =>
        ((List<string>)typeof(Billing).GetField("owned", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null)).Clear();

    /// <summary>Delivers a rewarded-video event as the ad SDK would: RaiseClosed or RaiseReceivedReward.</summary>
    public static void Raise(string ev, params object[] args) =>
        typeof(MoPubManager).GetMethod(ev, BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, args);
}
