// Stand-in for iTween (Bob Berkebile / Pixelplacement's tween library for Unity), the calls the game makes:
// MoveTo and RotateTo with the keys x, y, z, time, easetype and oncomplete. As in iTween, the tween is a component
// added to the tweened object; over `time` seconds of the engine's frames it moves (or turns) the object to the
// target in world space with the easing named, then sends `oncomplete` to that object (no receiver needed).
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { easeInOutCubic, linear }

    string m_Type;
    Hashtable m_Args;
    Vector3 m_From, m_To;
    float m_Time, m_Elapsed;
    EaseType m_Ease;

    /// <summary>A Hashtable of the arguments given as name, value pairs.</summary>
    public static Hashtable Hash(params object[] args)
    {
        Hashtable hash = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) hash[args[i]] = args[i + 1];
        return hash;
    }

    public static void MoveTo(GameObject target, Hashtable args) { Launch(target, "move", args); }
    public static void RotateTo(GameObject target, Hashtable args) { Launch(target, "rotate", args); }

    /// <summary>Adds the tween to the object, stopping a tween of the same kind that runs there.</summary>
    static void Launch(GameObject target, string type, Hashtable args)
    {
        foreach (iTween other in target.GetComponents<iTween>())
            if (other.m_Type == type) Destroy(other);
        iTween tween = target.AddComponent<iTween>();
        tween.m_Type = type;
        tween.m_Args = args;
        tween.m_Time = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1f;
        tween.m_Ease = args.ContainsKey("easetype") ? (EaseType)args["easetype"] : EaseType.linear;
    }

    /// <summary>Takes the start values, and the target values (a missing axis stays where it is).</summary>
    void Start()
    {
        m_From = m_Type == "move" ? transform.position : transform.eulerAngles;
        m_To = new Vector3(Axis("x", m_From.x), Axis("y", m_From.y), Axis("z", m_From.z));
        if (m_Type == "rotate") m_To = new Vector3(Near(m_From.x, m_To.x), Near(m_From.y, m_To.y), Near(m_From.z, m_To.z));
    }

    /// <summary>The angle equal to <paramref name="to"/> that is nearest <paramref name="from"/>: turns take the short way.</summary>
    static float Near(float from, float to)
    {
        float d = (to - from) % 360f;
        return from + (d > 180f ? d - 360f : d < -180f ? d + 360f : d);
    }

    float Axis(string key, float current) { return m_Args.ContainsKey(key) ? Convert.ToSingle(m_Args[key]) : current; }

    void Update()
    {
        m_Elapsed += Time.deltaTime;
        float t = m_Time <= 0f ? 1f : Mathf.Clamp01(m_Elapsed / m_Time);
        Vector3 v = m_From + (m_To - m_From) * Ease(t);
        if (m_Type == "move") transform.position = v;
        else transform.eulerAngles = v;
        if (t < 1f) return;
        Destroy(this);
        if (m_Args.ContainsKey("oncomplete")) EngineHost.Send(gameObject, (string)m_Args["oncomplete"], null, false);
    }

    float Ease(float t)
    {
        if (m_Ease == EaseType.linear) return t;
        t *= 2f;
        if (t < 1f) return 0.5f * t * t * t;
        t -= 2f;
        return 0.5f * (t * t * t + 2f);
    }
}
