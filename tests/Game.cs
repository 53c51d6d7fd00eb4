using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;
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

    /// <summary>A new process with the same save file.</summary>
    public static void Restart()
    {
        Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", PrefsPath);
        EngineHost.Reset();
        Log.Clear();
        EngineHost.LogWriter = Log.Add;
        ResetStatics(Assembly.Load("Assembly-CSharp"));
    }

    static void ResetStatics(Assembly game)
    {
        HashSet<Type> types = new HashSet<Type>();
        foreach (Type t in game.GetTypes())
            for (Type b = t; b != null && b.Assembly == game; b = b.BaseType)
                if (!b.ContainsGenericParameters) types.Add(b);
        foreach (Type t in types)
        {
            foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
            if (t.TypeInitializer == null) continue;
            // Reflection no longer runs a type initializer twice; a call emitted by hand does.
            DynamicMethod rerun = new DynamicMethod("rerun", null, Type.EmptyTypes, t.Module, true);
            ILGenerator il = rerun.GetILGenerator();
            il.Emit(OpCodes.Call, t.TypeInitializer);
            il.Emit(OpCodes.Ret);
            rerun.Invoke(null, null);
        }
    }
}
