// Stand-in for the iTween tween library: ValueTo, ScaleTo, ScaleFrom and StopByName, advanced by the engine's frame loop.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    /// <summary>
    /// Only seven of iTween's ease types exist here, so any other ease name does not compile
    /// against this stub.
    /// </summary>
    public enum EaseType { linear, easeOutQuad, easeInSine, easeOutSine, easeInOutSine, easeInBack, easeOutBack }
    /// <summary>
    /// The library also has a loop type that restarts each cycle; this stub lacks it.
    /// </summary>
    public enum LoopType { none, pingPong }

    private Hashtable args;
    private string tweenName;
    private bool isScale, running, done;
    private float time, delay, from, to;
    private double clock;
    private Vector3 startScale, endScale;
    private EaseType ease;
    private LoopType loop;

    public static Hashtable Hash(params object[] args)
    {
        if (args.Length % 2 != 0)
        {
            throw new ArgumentException("iTween.Hash needs key/value pairs");
        }
        var table = new Hashtable(args.Length / 2);
        for (int i = 0; i < args.Length; i += 2)
        {
            table[args[i]] = args[i + 1];
        }
        return table;
    }

    public static void ValueTo(GameObject target, Hashtable args)
    {
        Launch(target, args, false);
    }

    public static void ScaleTo(GameObject target, Hashtable args)
    {
        Launch(target, args, true);
    }

    /// <summary>Jumps to the given scale now and tweens back to the scale the object had.</summary>
    public static void ScaleFrom(GameObject target, Hashtable args)
    {
        var original = target.transform.localScale;
        var back = new Hashtable(args);
        back.Remove("x");
        back.Remove("y");
        back.Remove("z");
        back["scale"] = original;
        target.transform.localScale = ScaleArg(args, original);
        Launch(target, back, true);
    }

    /// <summary>Stops the tweens of that name on the object, running or still in their delay.</summary>
    public static void StopByName(GameObject target, string name)
    {
        foreach (var tween in TweensOn(target))
        {
            if (tween.tweenName == name)
            {
                tween.Stop();
            }
        }
    }

    private static void Launch(GameObject target, Hashtable args, bool scale)
    {
        var tween = target.AddComponent<iTween>();
        tween.args = args;
        tween.isScale = scale;
        tween.tweenName = args["name"] as string;
        tween.time = Number(args, "time", 1f);
        tween.delay = Number(args, "delay", 0f);
        tween.from = Number(args, "from", 0f);
        tween.to = Number(args, "to", 0f);
        // A string such as "easeOutQuad" fails the cast in Parse here, while iTween also accepts
        // ease and loop types given as strings.
        tween.ease = Parse(args["easetype"], EaseType.linear);
        tween.loop = Parse(args["looptype"], LoopType.none);
    }

    private void Update()
    {
        if (done)
        {
            return;
        }
        clock += Time.deltaTime;
        if (clock < delay - 1e-6)
        {
            return;
        }
        if (!running)
        {
            Begin();
            if (done)
            {
                return;
            }
        }
        float phase = time > 0f ? (float)((clock - delay) / time) : 1f;
        bool end = loop == LoopType.none && phase >= 1f - 1e-6f;
        float p = end ? 1f : loop == LoopType.none ? phase : PingPong(phase);
        float e = Ease(ease, p);
        if (isScale)
        {
            transform.localScale = startScale + (endScale - startScale) * e;
        }
        else
        {
            // ValueTo here tweens floats only (Number converts with Convert.ToSingle), where
            // iTween also tweens vectors, colours and rects.
            Send("onupdate", from + (to - from) * e);
        }
        if (end && !done)
        {
            Stop();
            Send("oncomplete", null);
        }
    }

    /// <summary>Runs once the delay is over; a scale tween stops the other running scale tweens here.</summary>
    private void Begin()
    {
        // Onstart and oncomplete always receive null here, while iTween passes the onstartparams
        // and oncompleteparams values when they are given.
        Send("onstart", null);
        if (done)
        {
            return;
        }
        if (isScale)
        {
            foreach (var other in TweensOn(gameObject))
            {
                if (other != this && other.isScale && other.running)
                {
                    other.Stop();
                }
            }
            startScale = transform.localScale;
            endScale = ScaleArg(args, startScale);
        }
        running = true;
    }

    private void Stop()
    {
        done = true;
        Destroy(this);
    }

    private void Send(string key, object value)
    {
        if (args[key] is string method)
        {
            var target = args[key + "target"] as GameObject ?? gameObject;
            target.SendMessage(method, value);
        }
    }

    private static System.Collections.Generic.List<iTween> TweensOn(GameObject target)
    {
        var list = new System.Collections.Generic.List<iTween>();
        foreach (var tween in target.GetComponentsInChildren<iTween>(true))
        {
            if (tween.gameObject == target && !tween.done)
            {
                list.Add(tween);
            }
        }
        return list;
    }

    private static Vector3 ScaleArg(Hashtable args, Vector3 current)
    {
        if (args["scale"] is Vector3 scale)
        {
            return scale;
        }
        return new Vector3(Number(args, "x", current.x), Number(args, "y", current.y), Number(args, "z", current.z));
    }

    private static float Number(Hashtable args, string key, float fallback)
    {
        return args.ContainsKey(key) ? Convert.ToSingle(args[key], System.Globalization.CultureInfo.InvariantCulture) : fallback;
    }

    private static T Parse<T>(object value, T fallback) where T : struct
    {
        return value == null ? fallback : (T)value;
    }

    private static float PingPong(float phase)
    {
        float c = phase % 2f;
        return c <= 1f ? c : 2f - c;
    }

    /// <summary>The standard public easing equations, mapping 0..1 to 0..1.</summary>
    private static float Ease(EaseType type, float v)
    {
        const float s = 1.70158f;
        switch (type)
        {
            case EaseType.easeOutQuad: return -v * (v - 2f);
            case EaseType.easeInSine: return 1f - (float)Math.Cos(v * Math.PI / 2);
            case EaseType.easeOutSine: return (float)Math.Sin(v * Math.PI / 2);
            case EaseType.easeInOutSine: return -0.5f * ((float)Math.Cos(Math.PI * v) - 1f);
            case EaseType.easeInBack: return v * v * ((s + 1f) * v - s);
            case EaseType.easeOutBack: v -= 1f; return v * v * ((s + 1f) * v + s) + 1f;
            default: return v;
        }
    }
}
