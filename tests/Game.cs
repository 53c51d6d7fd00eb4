using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;

/// <summary>
/// Starts the program for a test as a new process would: the engine stand-in forgets its scene, time, input and
/// cached assets, the game's static fields go back to their initial values, and PlayerPrefs live in a file of the
/// test's own.
/// </summary>
public static class Game
{
    public static string PrefsPath;
    public static readonly List<string> Log = new List<string>();

    /// <summary>A first run: a new, empty save file.</summary>
    public static void Fresh()
    {
        PrefsPath = Path.Combine(Path.GetTempPath(), "zbowl-" + Guid.NewGuid().ToString("N") + ".json");
        Restart();
    }

    /// <summary>A first run, booted and past the title (its first tap skips the intro): the start menu.</summary>
    public static Host AtStartMenu()
    {
        Fresh();
        Host host = new Host();
        host.Do("tap TapToStart");
        host.Do("tap TapToStart");
        host.Do("wait 1");
        return host;
    }

    /// <summary>A new process with the same save file.</summary>
    public static void Restart()
    {
        Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", PrefsPath);
        EngineHost.Reset();
        Log.Clear();
        EngineHost.LogWriter = Log.Add;
        ResetStatics(Assembly.Load("Assembly-CSharp"));
    }

    static Dictionary<FieldInfo, object> s_Initial;

    /// <summary>Puts every static field of the game back to the value its type initialiser gave it (a type
    /// initialiser runs once per process, so the values are taken once, before any test changes them).</summary>
    static void ResetStatics(Assembly game)
    {
        if (s_Initial == null)
        {
            s_Initial = new Dictionary<FieldInfo, object>();
            HashSet<Type> types = new HashSet<Type>();
            foreach (Type t in game.GetTypes())
                for (Type b = t; b != null && b.Assembly == game; b = b.BaseType)
                    if (!b.ContainsGenericParameters) types.Add(b);
            foreach (Type t in types)
            {
                RuntimeHelpers.RunClassConstructor(t.TypeHandle);
                foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsLiteral && !f.IsInitOnly) s_Initial[f] = Copy(f.GetValue(null));
            }
        }
        foreach (var pair in s_Initial) pair.Key.SetValue(null, Copy(pair.Value));
    }

    static object Copy(object v)
    {
        if (v == null || v is string || v.GetType().IsValueType || v is UnityEngine.Object) return v;
        if (v is Array a)
        {
            Array c = (Array)a.Clone();
            for (int i = 0; i < c.Length; i++) c.SetValue(Copy(a.GetValue(i)), i);
            return c;
        }
        if (v is Delegate) return v;
        if (v is System.Collections.IList || v is System.Collections.IDictionary)
        {
            object c = Activator.CreateInstance(v.GetType());
            if (v is System.Collections.IList l) foreach (object e in l) ((System.Collections.IList)c).Add(Copy(e));
            else foreach (System.Collections.DictionaryEntry e in (System.Collections.IDictionary)v) ((System.Collections.IDictionary)c)[e.Key] = Copy(e.Value);
            return c;
        }
        return typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(v, null);
    }
}
