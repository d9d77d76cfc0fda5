// Replacement for the iTween plug-in (a MonoBehaviour-based tweener), written from the game's calls.
// Each call adds an iTween component to the target that moves, rotates or scales it over frames
// ("time" or "speed", after "delay", "islocal", "looptype"), linearly whatever the "easetype", and
// then sends "oncomplete" with "oncompleteparams" to "oncompletetarget" (default: the target).
using System;
using System.Collections;
using System.Globalization;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { linear }

    public enum LoopType { none, loop }

    string kind;
    Hashtable args;
    LoopType loopType;
    float launchTime, beginTime, delay, duration;
    bool running;
    Vector3 from, to;

    public static Hashtable Hash(params object[] args)
    {
        var hash = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) hash[args[i]] = args[i + 1];
        return hash;
    }

    /// <summary>To "position", or to "x"/"y"/"z" with the other axes kept; local with "islocal".</summary>
    public static void MoveTo(GameObject target, Hashtable args) { Launch(target, "move", args); }

    /// <summary>By "x"/"y"/"z" full turns (times 360 degrees) of the local angles.</summary>
    public static void RotateBy(GameObject target, Hashtable args) { Launch(target, "rotate", args); }

    /// <summary>To "scale", or to "x"/"y"/"z" with the other axes kept.</summary>
    public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, "scale", args); }

    static void Launch(GameObject target, string kind, Hashtable args)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.kind = kind;
        tween.args = args;
        tween.launchTime = Time.time;
        tween.delay = tween.Number("delay", 0);
        tween.loopType = Enum.TryParse(args["looptype"]?.ToString(), out LoopType parsed) ? parsed : LoopType.none;
    }

    float Number(string key, float otherwise)
    {
        return args.ContainsKey(key) ? Convert.ToSingle(args[key], CultureInfo.InvariantCulture) : otherwise;
    }

    bool Local { get { return args["islocal"] is bool b && b; } }

    Vector3 Current()
    {
        switch (kind)
        {
            case "move": return Local ? transform.localPosition : transform.position;
            case "scale": return transform.localScale;
            default: return transform.localEulerAngles;
        }
    }

    void Apply(Vector3 v)
    {
        switch (kind)
        {
            case "move":
                if (Local) transform.localPosition = v;
                else transform.position = v;
                break;
            case "scale": transform.localScale = v; break;
            default: transform.localEulerAngles = v; break;
        }
    }

    Vector3 Target(Vector3 start)
    {
        if (kind == "rotate") return start + new Vector3(Number("x", 0), Number("y", 0), Number("z", 0)) * 360;
        string whole = kind == "move" ? "position" : "scale";
        if (args[whole] is Vector3 v) return v;
        return new Vector3(Number("x", start.x), Number("y", start.y), Number("z", start.z));
    }

    // Starts after the delay: a running tween of the same kind on the object is dropped, as iTween does.
    void Begin()
    {
        foreach (iTween other in GetComponents<iTween>())
            if (other != this && other.running && other.kind == kind)
            {
                other.enabled = false;
                Destroy(other);
            }
        running = true;
        beginTime = Time.time;
        from = Current();
        to = Target(from);
        duration = args.ContainsKey("speed") ? Vector3.Distance(from, to) / Number("speed", 1) : Number("time", 1);
    }

    void Update()
    {
        if (!running)
        {
            if (Time.time < launchTime + delay) return;
            Begin();
        }
        float p = duration <= 0 ? 1 : (Time.time - beginTime) / duration;
        if (p < 1)
        {
            Apply(Vector3.Lerp(from, to, p));
            return;
        }
        Apply(to);
        if (loopType == LoopType.none)
        {
            enabled = false;
            Destroy(this);
        }
        else beginTime = Time.time;
        if (args["oncomplete"] is string method)
            (args["oncompletetarget"] as GameObject ?? gameObject).SendMessage(method, args["oncompleteparams"]);
    }
}
