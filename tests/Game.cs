using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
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
        // A new file name for each fresh run, so no test reads another's save; Restart alone keeps
        // the same file.
        PrefsPath = Path.Combine(Path.GetTempPath(), "zbowl-" + Guid.NewGuid().ToString("N") + ".json");
        Restart();
    }

    /// <summary>The throw's swipe: touch, pull down, flick up, follow through, let go.</summary>
    public static readonly string[] Swipe = { "touch 240 600", "move 240 400", "move 240 500", "move 240 600", "move 240 700", "release" };

    /// <summary>Runs the host's commands in turn.</summary>
    public static void Run(Host host, params string[] lines)
    {
        foreach (string line in lines) host.Do(line);
    }

    /// <summary>A first run (what <paramref name="save"/> writes is in the save before the start), booted and past
    /// the title (its first tap skips the intro): the start menu.</summary>
    public static Host AtStartMenu(Action save = null)
    {
        Fresh();
        if (save != null) save();
        Host host = new Host();
        Run(host, "tap TapToStart", "tap TapToStart", "wait 1");
        return host;
    }

    /// <summary>From the start menu (a fresh save, with what <paramref name="save"/> writes) to the first throw of
    /// stage 1's first game, past its two tutorials (a tap each).</summary>
    public static Host AtFirstThrow(Action save = null)
    {
        Host host = AtStartMenu(save);
        Run(host, "tap SinglePlayButton", "wait 1", "tap Button0", "wait 0.5", "tap Game_0", "wait 4",
            "tap TapToContinue", "wait 0.5", "tap TapToContinue", "wait 0.5");
        return host;
    }

    /// <summary>One ball: the swipe (touch, pull down, flick up, follow through, let go), then the standing pins
    /// first..last knocked over (none if 0). Returns the screen just after the score is taken (the direction shows).</summary>
    public static string Throw(Host host, int first, int last)
    {
        StringBuilder knock = new StringBuilder("knock");
        // first 0 appends nothing, since i > 0 fails at once; first 1, last 10 gives "knock 1 2 3
        // 4 5 6 7 8 9 10".
        for (int i = first; i > 0 && i <= last; i++) knock.Append(" " + i);
        Run(host, Swipe);
        Run(host, knock.ToString(), "wait 3");
        return Host.Screen();
    }

    /// <summary>Plays the balls, then lets the last one be scored and runs to the result.</summary>
    public static string[] Play(Host host, params int[] knocks)
    {
        // The knocks come in (first, last) pairs, one per ball; an odd last number is dropped by
        // the integer division.
        string[] screens = new string[knocks.Length / 2];
        for (int b = 0; b < screens.Length; b++)
        {
            screens[b] = Throw(host, knocks[2 * b], knocks[2 * b + 1]);
            // There is no wait after the last ball: the loop below steps frame by frame so the
            // board can be caught in GOTO_RESULT_WAIT, before the result screen replaces it.
            if (b + 1 < screens.Length) host.Do("wait 6");
        }
        // At most 300 frames. Board is set only while the game state is GOTO_RESULT_WAIT, and
        // otherwise keeps its earlier value.
        for (int i = 0; i < 300 && GameManager.GetState() != STATE.RESULT; i++)
        {
            Host.Step();
            if (GameManager.GetGameState() == GAME_STATE.GOTO_RESULT_WAIT) Board = ReadBoard();
        }
        return screens;
    }

    /// <summary>The score board as it stood just before the last game went to the result.</summary>
    public static string Board;

    /// <summary>The HUD's score board (it shows while the player aims): each frame's marks, then its total.</summary>
    public static string ReadBoard()
    {
        StringBuilder sb = new StringBuilder();
        foreach (Transform frame in GameManager.Instance.GameMainScore.transform)
            foreach (Transform mark in frame)
            {
                exSpriteFont font = mark.GetComponent<exSpriteFont>();
                // "Sum" closes a frame with "|", so a strike frame reads "W 30|".
                if (font != null && !string.IsNullOrEmpty(font.text)) sb.Append(font.text + (mark.name == "Sum" ? "|" : " "));
            }
        return sb.ToString();
    }

    /// <summary>A new process with the same save file.</summary>
    public static void Restart()
    {
        // This file holds the PlayerPrefs (see the class summary), so a Restart without Fresh
        // reopens the same save.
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
        // The initial values are taken on the first call only, while every static still holds what
        // its type initialiser gave it.
        if (s_Initial == null)
        {
            s_Initial = new Dictionary<FieldInfo, object>();
            HashSet<Type> types = new HashSet<Type>();
            foreach (Type t in game.GetTypes())
                for (Type b = t; b != null && b.Assembly == game; b = b.BaseType)
                    if (!b.ContainsGenericParameters) types.Add(b);
            foreach (Type t in types)
            {
                // Runs the initialiser now, so that types no test has touched yet still give their
                // initial values.
                RuntimeHelpers.RunClassConstructor(t.TypeHandle);
                foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsLiteral && !f.IsInitOnly) s_Initial[f] = Copy(f.GetValue(null));
            }
        }
        // A fresh copy is made on every restore, so what a test does to a restored list or array
        // never reaches the stored initial value.
        foreach (var pair in s_Initial) pair.Key.SetValue(null, Copy(pair.Value));
    }

    static object Copy(object v)
    {
        // Strings and value types need no copy. Engine objects are kept by reference, not cloned.
        if (v == null || v is string || v.GetType().IsValueType || v is UnityEngine.Object) return v;
        if (v is Array a)
        {
            Array c = (Array)a.Clone();
            // Element by element, because Clone alone would share the elements between the stored
            // value and the copy.
            for (int i = 0; i < c.Length; i++) c.SetValue(Copy(a.GetValue(i)), i);
            return c;
        }
        if (v is Delegate) return v;
        if (v is System.Collections.IList || v is System.Collections.IDictionary)
        {
            // This needs a public parameterless constructor, since Activator throws for a
            // collection type without one.
            object c = Activator.CreateInstance(v.GetType());
            if (v is System.Collections.IList l) foreach (object e in l) ((System.Collections.IList)c).Add(Copy(e));
            else foreach (System.Collections.DictionaryEntry e in (System.Collections.IDictionary)v) ((System.Collections.IDictionary)c)[e.Key] = Copy(e.Value);
            return c;
        }
        // Any other object gets a shallow copy: its fields are new, but the objects they point to
        // are shared.
        return typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(v, null);
    }
}
