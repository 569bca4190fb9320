using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Puts the engine stand-in, the saved preferences and the game's static state back to a
/// fresh start, as a new run of the game would find them.</summary>
public static class Fresh
{
    static readonly List<KeyValuePair<FieldInfo, object>> initialStatics = new List<KeyValuePair<FieldInfo, object>>();

    static Fresh()
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", Path.Combine(Path.GetTempPath(), "pinboard-tests-" + Environment.ProcessId + ".txt"));
        foreach (Type type in typeof(Globals).Assembly.GetTypes())
        {
            if (type.ContainsGenericParameters) continue;
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(type.TypeHandle);
            foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                if (!f.IsLiteral && !f.IsInitOnly) initialStatics.Add(new KeyValuePair<FieldInfo, object>(f, f.GetValue(null)));
        }
    }

    public static void Start()
    {
        Restart();
        PlayerPrefs.DeleteAll();
    }

    /// <summary>A new start of the game that keeps what the last one saved.</summary>
    public static void Restart()
    {
        Host.Reset();
        foreach (var pair in initialStatics) pair.Key.SetValue(null, pair.Value);
    }

    /// <summary>A scene object whose components get Awake only when the builder returns, so their
    /// inspector fields are set first.</summary>
    public static T Add<T>(GameObject go, Action<T> setup = null) where T : Component
    {
        var c = go.AddComponent<T>();
        setup?.Invoke(c);
        return c;
    }
}
