// Stand-in of the iTween library: each tween is an iTween component on the tweened object, run by its Update over game time.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    // Families of three (in, out, in-out) first, so that the family and the mode follow from the value.
    public enum EaseType
    {
        easeInQuad, easeOutQuad, easeInOutQuad, easeInCubic, easeOutCubic, easeInOutCubic, easeInQuart, easeOutQuart, easeInOutQuart,
        easeInQuint, easeOutQuint, easeInOutQuint, easeInSine, easeOutSine, easeInOutSine, easeInExpo, easeOutExpo, easeInOutExpo,
        easeInCirc, easeOutCirc, easeInOutCirc, easeInBounce, easeOutBounce, easeInOutBounce, easeInBack, easeOutBack, easeInOutBack,
        easeInElastic, easeOutElastic, easeInOutElastic, linear, spring, punch
    }
    public enum LoopType { none, loop, pingPong }

    enum Kind { value, move, scale, rotate, punchScale, shakeScale }

    Kind kind;
    Hashtable args;
    float time = 1f, delayLeft, elapsed;
    EaseType ease = EaseType.easeOutExpo;
    LoopType loop;
    bool local, running, reverse, done;
    Vector3 v0, v1;
    object from, to;
    static readonly System.Random random = new System.Random();

    public static Hashtable Hash(params object[] args)
    {
        var h = new Hashtable(args.Length / 2);
        // An odd last argument is dropped here without a word. iTween's Hash logs an error and
        // returns null when it gets an odd number of arguments.
        for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
        return h;
    }

    public static void ValueTo(GameObject target, Hashtable args) { Launch(target, args, Kind.value); }
    public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, Kind.move); }
    public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, Kind.scale); }
    public static void RotateTo(GameObject target, Hashtable args) { Launch(target, args, Kind.rotate); }
    public static void PunchScale(GameObject target, Hashtable args) { Launch(target, args, Kind.punchScale); }
    public static void PunchScale(GameObject target, Vector3 amount, float time) { PunchScale(target, Hash("amount", amount, "time", time)); }
    public static void ShakeScale(GameObject target, Vector3 amount, float time) { Launch(target, Hash("amount", amount, "time", time), Kind.shakeScale); }

    // Stops and removes every tween of the object.
    public static void Stop(GameObject target)
    {
        if (target == null) return;
        foreach (iTween t in target.GetComponents<iTween>()) t.Kill();
    }

    static void Launch(GameObject target, Hashtable hash, Kind kind)
    {
        if (target == null) return;
        // Keys are read whatever their case ("easeType", "onCompletetarget", "Time"...).
        var a = new Hashtable(StringComparer.OrdinalIgnoreCase);
        foreach (DictionaryEntry e in hash) a[e.Key.ToString()] = e.Value;
        // A new move, scale or rotation replaces the one of the same kind that runs on the object.
        if (kind != Kind.value)
            foreach (iTween other in target.GetComponents<iTween>()) if (other.kind == kind && !other.done) other.Kill();
        iTween t = target.AddComponent<iTween>();
        t.kind = kind;
        t.args = a;
        if (a["time"] != null) t.time = F(a["time"]);
        if (a["delay"] != null) t.delayLeft = F(a["delay"]);
        if (a["easetype"] is EaseType et) t.ease = et;
        else if (a["easetype"] is string es && Enum.TryParse(es, true, out EaseType pe)) t.ease = pe;
        if (a["looptype"] is LoopType lt) t.loop = lt;
        else if (a["looptype"] is string ls && Enum.TryParse(ls, true, out LoopType pl)) t.loop = pl;
        if (a["islocal"] is bool b) t.local = b;
    }

    static float F(object o) { return Convert.ToSingle(o); }

    void Kill()
    {
        done = true;
        if (this != null) Destroy(this);
    }

    void Update()
    {
        if (done) return;
        if (args == null) { Kill(); return; } // a copy made by Instantiate: Unity's copy would start over; this one just ends
        // The "ignoretimescale" key is not read here, so every tween runs on scaled game time. In
        // iTween, a tween with that key set runs on real time.
        float dt = Time.deltaTime;
        if (!running)
        {
            delayLeft -= dt;
            if (delayLeft > 1e-5f) return;
            running = true;
            elapsed = -delayLeft; // the part of this frame's step past the delay
            Begin();
            if (done) return;
        }
        else elapsed += dt;
        if (time <= 0f || elapsed >= time - 1e-5f) Complete();
        else { Apply(elapsed / time); Callback("onupdate"); }
    }

    void Begin()
    {
        Transform tr = transform;
        switch (kind)
        {
            case Kind.value: from = args["from"]; to = args["to"]; break;
            case Kind.move:
                v0 = local ? tr.localPosition : tr.position;
                // A "path" key is not read here, so a move goes straight to its one target.
                // iTween's MoveTo follows the points given in a "path".
                v1 = Target(v0, args["position"] is Transform p ? (local ? p.localPosition : p.position) : args["position"]);
                break;
            case Kind.scale: v0 = tr.localScale; v1 = Target(v0, args["scale"] is Transform s ? s.localScale : args["scale"]); break;
            case Kind.rotate:
                v0 = local ? tr.localEulerAngles : tr.eulerAngles;
                v1 = Target(v0, args["rotation"] is Transform r ? (local ? r.localEulerAngles : r.eulerAngles) : args["rotation"]);
                break;
            default: v0 = tr.localScale; v1 = Target(Vector3.zero, args["amount"]); break;
        }
        if (args["time"] == null && args["speed"] != null)
        {
            float distance = kind == Kind.value ? (to is Vector3 || to is Vector2 || to is Color ? 1f : Math.Abs(F(to) - F(from))) : Vector3.Distance(v0, v1);
            time = distance / F(args["speed"]);
        }
        Callback("onstart");
    }

    // The end vector: a Vector3 (or Vector2) value, then the "x", "y", "z" keys over it.
    Vector3 Target(Vector3 start, object value)
    {
        Vector3 v = value is Vector3 v3 ? v3 : value is Vector2 v2 ? new Vector3(v2.x, v2.y, start.z) : start;
        if (args["x"] != null) v.x = F(args["x"]);
        if (args["y"] != null) v.y = F(args["y"]);
        if (args["z"] != null) v.z = F(args["z"]);
        return v;
    }

    void Apply(float p)
    {
        float e = Ease(ease, reverse ? 1f - p : p);
        Transform tr = transform;
        switch (kind)
        {
            case Kind.value: args["__value"] = Lerp(from, to, e); break;
            case Kind.move: if (local) tr.localPosition = Vector3.LerpUnclamped(v0, v1, e); else tr.position = Vector3.LerpUnclamped(v0, v1, e); break;
            case Kind.scale: tr.localScale = Vector3.LerpUnclamped(v0, v1, e); break;
            case Kind.rotate: if (local) tr.localEulerAngles = Vector3.LerpUnclamped(v0, v1, e); else tr.eulerAngles = Vector3.LerpUnclamped(v0, v1, e); break;
            case Kind.punchScale: tr.localScale = v0 + v1 * Punch(p); break;
            case Kind.shakeScale:
                float k = 1f - p;
                tr.localScale = v0 + new Vector3(v1.x * Rand() * k, v1.y * Rand() * k, v1.z * Rand() * k);
                break;
        }
    }

    // The end value is set exactly, then onupdate and oncomplete; a loop starts over, a ping-pong turns back.
    void Complete()
    {
        bool back = reverse;
        Transform tr = transform;
        switch (kind)
        {
            case Kind.value: args["__value"] = back ? Lerp(from, to, 0f) : Lerp(from, to, 1f); break;
            case Kind.move: Vector3 m = back ? v0 : v1; if (local) tr.localPosition = m; else tr.position = m; break;
            case Kind.scale: tr.localScale = back ? v0 : v1; break;
            case Kind.rotate: Vector3 r = back ? v0 : v1; if (local) tr.localEulerAngles = r; else tr.eulerAngles = r; break;
            default: tr.localScale = v0; break;
        }
        if (loop == LoopType.none) done = true;
        else { elapsed = 0f; if (loop == LoopType.pingPong) reverse = !reverse; }
        Callback("onupdate");
        Callback("oncomplete");
        if (loop == LoopType.none && this != null) Destroy(this);
    }

    static float Rand() { return (float)(random.NextDouble() * 2 - 1); }

    static object Lerp(object a, object b, float t)
    {
        switch (b)
        {
            case Vector3 v3: return Vector3.LerpUnclamped(a is Vector2 a2 ? (Vector3)a2 : (Vector3)a, v3, t);
            case Vector2 v2: return Vector2.LerpUnclamped(a is Vector3 a3 ? (Vector2)a3 : (Vector2)a, v2, t);
            case Color c:
                Color s = (Color)a;
                return new Color(s.r + (c.r - s.r) * t, s.g + (c.g - s.g) * t, s.b + (c.b - s.b) * t, s.a + (c.a - s.a) * t);
            default:
                if (t == 1f) return F(b);
                float fa = F(a);
                return fa + (F(b) - fa) * t;
        }
    }

    // Calls a callback (a method name sent to its target object, or a delegate) with its params, or with the value for ValueTo's onupdate.
    void Callback(string key)
    {
        object cb = args[key];
        if (cb == null) return;
        object param = key == "onupdate" && kind == Kind.value ? args["__value"] : args[key + "params"];
        if (cb is Delegate d)
        {
            try { if (d.Method.GetParameters().Length == 0) d.DynamicInvoke(); else d.DynamicInvoke(param); }
            catch (System.Reflection.TargetInvocationException e) { Debug.LogException(e.InnerException); }
            return;
        }
        GameObject target = args[key + "target"] as GameObject ?? gameObject;
        string name = cb.ToString();
        if (target == null) return;
        if (name == "StartCoroutine" && param is IEnumerator routine)
        {
            // MonoBehaviour.StartCoroutine called by name, as callers do to run a coroutine when a tween ends.
            if (!target.activeInHierarchy) return;
            foreach (MonoBehaviour mb in target.GetComponents<MonoBehaviour>())
                if (!(mb is iTween) && mb.enabled) { mb.StartCoroutine(routine); return; }
            return;
        }
        target.SendMessage(name, param, SendMessageOptions.DontRequireReceiver);
    }

    static float Punch(float t)
    {
        if (t <= 0f || t >= 1f) return 0f;
        return Mathf.Pow(2f, -10f * t) * Mathf.Sin(t * 2f * Mathf.PI / 0.3f);
    }

    // Eased fraction of t in [0, 1]: 0 at 0 and 1 at 1.
    static float Ease(EaseType e, float t)
    {
        switch (e)
        {
            case EaseType.linear: return t;
            case EaseType.spring: return 1f - Mathf.Cos(t * 4.5f * Mathf.PI) * Mathf.Exp(-6f * t);
            case EaseType.punch: return Punch(t);
        }
        int family = (int)e / 3, mode = (int)e % 3;
        if (mode == 0) return In(family, t);
        if (mode == 1) return 1f - In(family, 1f - t);
        return t < 0.5f ? In(family, 2f * t) / 2f : 1f - In(family, 2f - 2f * t) / 2f;
    }

    static float In(int family, float t)
    {
        switch (family)
        {
            case 0: return t * t;
            case 1: return t * t * t;
            case 2: return t * t * t * t;
            case 3: return t * t * t * t * t;
            case 4: return 1f - Mathf.Cos(t * Mathf.PI / 2f);
            case 5: return t <= 0f ? 0f : Mathf.Pow(2f, 10f * (t - 1f));
            case 6: return 1f - Mathf.Sqrt(Math.Max(0f, 1f - t * t));
            case 7: return 1f - BounceOut(1f - t);
            case 8: const float s = 1.70158f; return t * t * ((s + 1f) * t - s);
            default:
                if (t <= 0f || t >= 1f) return t;
                return -Mathf.Pow(2f, 10f * (t - 1f)) * Mathf.Sin((t - 1.075f) * 2f * Mathf.PI / 0.3f);
        }
    }

    static float BounceOut(float t)
    {
        const float k = 7.5625f;
        if (t < 1f / 2.75f) return k * t * t;
        if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return k * t * t + 0.75f; }
        if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return k * t * t + 0.9375f; }
        t -= 2.625f / 2.75f;
        return k * t * t + 0.984375f;
    }
}
