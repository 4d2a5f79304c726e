// Replacement for the iTween plug-in: tweens an object's position or scale over simulated time
// with linear easing. The From variants jump to the given value and go back; the Punch variants
// shake and end on the value the object had; "oncomplete" is sent as a message at the end.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween
{
    class Running
    {
        public Coroutine routine;
        public Vector3 punchBase;
        public bool punch;
    }

    static readonly Dictionary<(GameObject, bool), Running> running = new Dictionary<(GameObject, bool), Running>();

    public static Hashtable Hash(params object[] args)
    {
        Hashtable table = new Hashtable();
        // An odd count of arguments silently drops the last key here. iTween instead logs an error
        // and returns null.
        for (int i = 0; i + 1 < args.Length; i += 2)
            table[args[i]] = args[i + 1];
        return table;
    }

    public static void MoveTo(GameObject target, Vector3 position, float time)
    {
        Start(target, false, target.transform.position, position, time, null, false);
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        Vector3 from = target.transform.position;
        Start(target, false, from, Read(args, from), Seconds(args), args["oncomplete"] as string, false);
    }

    public static void MoveFrom(GameObject target, Hashtable args)
    {
        Vector3 to = target.transform.position;
        Start(target, false, Read(args, to), to, Seconds(args), args["oncomplete"] as string, false);
    }

    public static void ScaleTo(GameObject target, Vector3 scale, float time)
    {
        Start(target, true, target.transform.localScale, scale, time, null, false);
    }

    public static void ScaleFrom(GameObject target, Vector3 scale, float time)
    {
        Start(target, true, scale, target.transform.localScale, time, null, false);
    }

    public static void PunchScale(GameObject target, Vector3 amount, float time)
    {
        Start(target, true, amount, amount, time, null, true);
    }

    public static void PunchPosition(GameObject target, Vector3 amount, float time)
    {
        Start(target, false, amount, amount, time, null, true);
    }

    static Vector3 Read(Hashtable args, Vector3 value)
    {
        if (args.ContainsKey("x")) value.x = Convert.ToSingle(args["x"]);
        if (args.ContainsKey("y")) value.y = Convert.ToSingle(args["y"]);
        if (args.ContainsKey("z")) value.z = Convert.ToSingle(args["z"]);
        return value;
    }

    static float Seconds(Hashtable args)
    {
        return args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1f;
    }

    static Vector3 Get(GameObject target, bool scale)
    {
        return scale ? target.transform.localScale : target.transform.position;
    }

    static void Set(GameObject target, bool scale, Vector3 value)
    {
        if (scale)
            target.transform.localScale = value;
        else
            target.transform.position = value;
    }

    // A new tween of the same kind on an object replaces the running one; a replaced punch first
    // puts the object back where it was.
    static void Start(GameObject target, bool scale, Vector3 from, Vector3 to, float time, string oncomplete, bool punch)
    {
        if (running.TryGetValue((target, scale), out Running old) && old.routine != null && !old.routine.stopped)
        {
            old.routine.stopped = true;
            if (old.punch)
                Set(target, scale, old.punchBase);
        }
        Running now = new Running { punch = punch, punchBase = Get(target, scale) };
        running[(target, scale)] = now;
        now.routine = Engine.StartTween(target, Animate(target, scale, from, to, time, oncomplete, now));
    }

    static IEnumerator Animate(GameObject target, bool scale, Vector3 from, Vector3 to, float time, string oncomplete, Running state)
    {
        float start = Time.time;
        while (true)
        {
            float t = time <= 0 ? 1 : Mathf.Clamp01((Time.time - start) / time);
            if (state.punch)
                Set(target, scale, state.punchBase + from * ((float)Math.Sin(t * Math.PI * 4) * (1 - t)));
            else
                Set(target, scale, Vector3.Lerp(from, to, t));
            if (t >= 1)
                break;
            yield return null;
        }
        running.Remove((target, scale));
        if (oncomplete != null)
            target.SendMessage(oncomplete);
    }
}
