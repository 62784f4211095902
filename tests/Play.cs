using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the example scene as a new process would and collects what it prints.</summary>
static class Play
{
    public static readonly List<string> Out = new List<string>();
    public static readonly string[] AllRings = Enumerable.Range(1, 6).Select(i => "hit Pool/Ring#" + i).ToArray();

    /// <summary>The static fields of the stand-ins and the game, with the values a new process gives them.</summary>
    static readonly (FieldInfo Field, object Value)[] NewProcess = new[] { typeof(Engine).Assembly, typeof(GameManager).Assembly }
        .SelectMany(a => a.GetTypes()).Where(t => !t.ContainsGenericParameters)
        .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
        .Where(f => !f.IsLiteral).Select(f => (f, f.GetValue(null))).ToArray();

    /// <summary>Ends the last scene, starts over as a new process with no saved data, lets <paramref name="saved"/> write some, and launches.</summary>
    public static void Start(string flags = "", Action saved = null)
    {
        Engine.BuildScene = null;
        Engine.LoadScene();
        foreach (var (field, value) in NewProcess)
            if (field.IsInitOnly)
                value?.GetType().GetMethod("Clear", Type.EmptyTypes)?.Invoke(value, null); // its collections start empty
            else
                field.SetValue(null, value);
        saved?.Invoke();
        Launch(flags);
    }

    /// <summary>Launches again, keeping the saved data.</summary>
    public static void Launch(string flags = "")
    {
        Out.Clear();
        Engine.Output = Out.Add;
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

    /// <summary>Delivers a rewarded-video event as the ad SDK would: RaiseClosed or RaiseReceivedReward.</summary>
    public static void Raise(string ev, params object[] args) =>
        typeof(MoPubManager).GetMethod(ev, BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, args);
}
