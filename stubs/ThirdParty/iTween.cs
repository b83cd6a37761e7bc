// Stand-in for the iTween tweening plug-in: MoveTo, RotateTo and AudioTo run linearly in world space over "time"
// seconds of scaled time (advanced by the frame loop after Update), then send "oncomplete" to the tweened object.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class iTween
{
    public enum EaseType { linear }

    enum Kind { Move, Rotate, Audio }

    class Tween
    {
        public GameObject target;
        public Kind kind;
        public Vector3 fromV, toV;
        public float fromF, toF;
        public AudioSource source;
        public float duration, elapsed;
        public string oncomplete;
    }

    static List<Tween> tweens = new List<Tween>();

    public static Hashtable Hash(params object[] args)
    {
        var h = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
        return h;
    }

    /// <summary>Moves to "position" (world, Vector3) over "time" seconds.</summary>
    public static void MoveTo(GameObject target, Hashtable args)
    {
        Start(target, args, Kind.Move, t =>
        {
            t.fromV = target.transform.position;
            t.toV = (Vector3)args["position"];
        });
    }

    /// <summary>Turns to the world Euler angles "rotation" (Vector3) over "time" seconds, each axis the short way.</summary>
    public static void RotateTo(GameObject target, Hashtable args)
    {
        Start(target, args, Kind.Rotate, t =>
        {
            t.fromV = target.transform.eulerAngles;
            Vector3 to = (Vector3)args["rotation"];
            t.toV = new Vector3(t.fromV.x + Mathf.DeltaAngle(t.fromV.x, to.x), t.fromV.y + Mathf.DeltaAngle(t.fromV.y, to.y), t.fromV.z + Mathf.DeltaAngle(t.fromV.z, to.z));
        });
    }

    /// <summary>Fades the volume of the object's AudioSource to "volume" over "time" seconds.</summary>
    public static void AudioTo(GameObject target, Hashtable args)
    {
        Start(target, args, Kind.Audio, t =>
        {
            t.source = target.GetComponent<AudioSource>();
            t.fromF = t.source.volume;
            t.toF = Convert.ToSingle(args["volume"]);
        });
    }

    static void Start(GameObject target, Hashtable args, Kind kind, Action<Tween> setup)
    {
        // A new tween of a kind replaces the running one of that kind on the same object.
        tweens.RemoveAll(x => ReferenceEquals(x.target, target) && x.kind == kind);
        var t = new Tween
        {
            target = target,
            kind = kind,
            duration = Convert.ToSingle(args["time"]),
            oncomplete = args["oncomplete"] as string,
        };
        setup(t);
        tweens.Add(t);
    }

    /// <summary>Advances every tween by Time.deltaTime; tweens on inactive objects wait, on destroyed objects end.</summary>
    internal static void Step()
    {
        foreach (Tween t in tweens.ToArray())
        {
            if (t.target == null) { tweens.Remove(t); continue; }
            if (!t.target.activeInHierarchy) continue;
            t.elapsed += Time.deltaTime;
            float k = t.duration <= 0f ? 1f : Mathf.Clamp01(t.elapsed / t.duration);
            switch (t.kind)
            {
                case Kind.Move: t.target.transform.position = Vector3.LerpUnclamped(t.fromV, t.toV, k); break;
                case Kind.Rotate: t.target.transform.rotation = Quaternion.Euler(Vector3.LerpUnclamped(t.fromV, t.toV, k)); break;
                case Kind.Audio: t.source.volume = t.fromF + (t.toF - t.fromF) * k; break;
            }
            if (k >= 1f)
            {
                tweens.Remove(t);
                if (!string.IsNullOrEmpty(t.oncomplete)) EngineLoop.SendToObject(t.target, t.oncomplete);
            }
        }
    }

    internal static void Reset() => tweens = new List<Tween>();
}
