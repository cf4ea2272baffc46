// Stand-in of the Unity engine: the frame loop (Start, Update, coroutines, Invoke, LateUpdate, end of frame,
// destroys, scene loads), the blank-scene deserializer and the calls by name. Not a Unity API: the player drives it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static class EngineLoop
    {
        public static float step = 0.02f;
        public static Action<LogType, string> log = (type, text) => Console.Error.WriteLine(type == LogType.Log ? text : type + ": " + text);

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<WWW> io = new List<WWW>();
        static readonly List<(Object obj, float at)> destroys = new List<(Object, float)>();
        static readonly List<Component> waking = new List<Component>();
        static int deserializing;

        internal class Invocation { public MonoBehaviour target; public string method; public float at, rate; }

        // Runs frames for that much game time, then on until the answers still on their way are seen.
        public static void Run(float seconds)
        {
            float end = Time.unscaledTime + seconds;
            while (Time.unscaledTime < end - step / 2) Frame();
            while (io.Exists(w => !w.isDone)) Frame();
        }

        // Waits (in real time) for the HTTP requests that are on their way, so each answer is there when its round trip
        // of game time ends; a request is tracked until its answer is seen.
        internal static void Track(WWW request) { io.Add(request); }
        static void AwaitRequests()
        {
            if (io.Count == 0) return;
            // Unlike Unity, whose frames never wait on a web request, a frame blocks here for up
            // to 30 real seconds for the pending requests; a faulted request does not stop the
            // frame, and after a timeout the unfinished ones stay tracked.
            try { Task.WaitAll(io.Select(w => w.sending).ToArray(), TimeSpan.FromSeconds(30)); } catch (AggregateException) { }
            io.RemoveAll(w => w.isDone);
        }

        public static void Frame()
        {
            AwaitRequests();
            Time.frameCount++;
            // Each frame advances by the fixed step of game time, scaled by timeScale, however
            // much real time passes; Unity measures the real length of each frame.
            Time.deltaTime = step * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.unscaledTime += step;

            // Unlike Unity's loop, no FixedUpdate or physics step runs between the clock update
            // and the Start pass.
            for (int guard = 0; guard < 10; guard++)
            {
                var starting = behaviours.Where(b => !b.started && !b.destroyed && b.enabled && b.gameObject.activeInHierarchy).ToList();
                if (starting.Count == 0) break;
                foreach (MonoBehaviour b in starting)
                    if (!b.started && !b.destroyed && b.enabled && b.gameObject.activeInHierarchy) { b.started = true; Call(b, "Start"); }
            }
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (b.started && !b.destroyed && b.enabled && b.gameObject.activeInHierarchy) Call(b, "Update");
            foreach (MonoBehaviour b in behaviours.ToArray())
                foreach (Coroutine c in b.coroutines.ToArray())
                    if (!b.destroyed && c.Ready(false)) c.Step();
            foreach (Invocation i in invokes.Where(i => Time.time >= i.at).ToList())
            {
                if (!invokes.Contains(i)) continue;
                if (i.target.destroyed) { invokes.Remove(i); continue; }
                if (i.rate < 0) invokes.Remove(i); else i.at += Math.Max(i.rate, step);
                Invoke(i.target, i.method, null, out bool found);
                if (!found) Debug.LogError("Trying to Invoke method: " + i.target.GetType().Name + "." + i.method + " couldn't be called.");
            }
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (b.started && !b.destroyed && b.enabled && b.gameObject.activeInHierarchy) Call(b, "LateUpdate");
            foreach (MonoBehaviour b in behaviours.ToArray())
                foreach (Coroutine c in b.coroutines.ToArray())
                    if (!b.destroyed && c.Ready(true)) c.Step(true);
            DestroyDue();
            if (SceneManagement.SceneManager.pending != null)
            {
                SceneManagement.SceneManager.LoadPending();
                DestroyDue();
            }
        }

        static void DestroyDue()
        {
            foreach (var d in destroys.Where(d => Time.time >= d.at).ToList())
            {
                destroys.Remove(d);
                if (!d.obj.destroyed) DestroyNow(d.obj);
            }
        }

        // Drops every object and timer and sets the clock back to zero (for tests).
        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray()) if (!go.destroyed && go.transform.parent == null) DestroyNow(go);
            objects.Clear(); behaviours.Clear(); invokes.Clear(); destroys.Clear(); waking.Clear();
            io.Clear();
            Time.time = Time.unscaledTime = Time.deltaTime = 0; Time.frameCount = 0; Time.timeScale = 1;
            SceneManagement.SceneManager.pending = null;
            SceneManagement.SceneManager.pendingOps.Clear();
            SceneManagement.SceneManager.active = default;
        }

        internal static void DestroyLater(Object obj, float t) { destroys.Add((obj, Time.time + t)); }

        internal static void DestroyNow(Object obj)
        {
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                foreach (Component c in go.components.Skip(1).ToArray()) DestroyNow(c);
                go.transform.parent?.children.Remove(go.transform);
                go.destroyed = go.transform.destroyed = true;
                objects.Remove(go);
            }
            else if (obj is Transform) Debug.LogError("Can't destroy Transform component of '" + obj.name + "'.");
            else if (obj is Component c)
            {
                if (c is MonoBehaviour mb)
                {
                    mb.SendOnDisable();
                    mb.StopAllCoroutines();
                    invokes.RemoveAll(i => i.target == mb);
                    if (mb.awoken) Call(mb, "OnDestroy");
                    behaviours.Remove(mb);
                }
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        // Builds a whole group of objects first and wakes them after, as a scene load does.
        public static void Batch(Action build)
        {
            deserializing++;
            try { build(); }
            finally
            {
                deserializing--;
                if (deserializing == 0) Wake();
            }
        }

        // A component just added: its serialized fields get blank placeholders, then it wakes (after its batch).
        internal static void Deserialize(Component c)
        {
            waking.Add(c);
            Batch(() => FillFields(c));
        }

        static void Wake()
        {
            List<Component> list = waking.ToList();
            waking.Clear();
            foreach (Component c in list)
                if (c is MonoBehaviour mb && !mb.awoken) mb.Activate();
        }

        static bool IsEngineType(Type t) { return t.Assembly == typeof(Object).Assembly; }

        static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(object) && !IsEngineType(t); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic && !f.IsNotSerialized) || f.IsDefined(typeof(SerializeField)))
                        yield return f;
        }

        static bool IsList(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }
        static bool IsCollection(Type t) { return t.IsArray || IsList(t); }
        static bool IsElement(Type t) { return !IsCollection(t) && (typeof(Object).IsAssignableFrom(t) || IsEngineType(t) || t.IsSerializable && t != typeof(object)); }

        static void FillFields(Component c)
        {
            if (!IsEngineType(c.GetType())) FillObject(c, c, 0);
        }

        // Fills the serialized fields of a component, or of a [Serializable] class that it holds.
        static void FillObject(object target, Component c, int depth)
        {
            foreach (FieldInfo f in SerializedFields(target.GetType()))
            {
                Type t = f.FieldType;
                object held = f.GetValue(target);
                bool plain = t != typeof(string) && t != typeof(object) && !typeof(Object).IsAssignableFrom(t) && t.IsClass && t.IsSerializable && !t.IsArray && !t.IsGenericType && depth <= 5;
                // An instance that a field initializer made is filled inside, as Unity's deserializer overwrites it.
                if (held != null && plain) FillObject(held, c, depth + 1);
                if (held != null || t.IsAbstract || t.IsInterface) continue;
                object value;
                // As Unity's deserializer does, a serialized string is never null, nor an instance of a [Serializable] class.
                if (t == typeof(string)) value = "";
                // Nor a serialized array or list (Unity serializes no nested ones, nor ones of a type it does not serialize).
                else if (t.IsArray ? t.GetArrayRank() == 1 && IsElement(t.GetElementType()) : IsList(t) && IsElement(t.GetGenericArguments()[0]))
                    value = t.IsArray ? Array.CreateInstance(t.GetElementType(), 0) : Activator.CreateInstance(t);
                else if (!typeof(Object).IsAssignableFrom(t))
                {
                    if (!plain || t.GetConstructor(Type.EmptyTypes) == null) continue;
                    value = Activator.CreateInstance(t);
                    FillObject(value, c, depth + 1);
                }
                else
                {
                    // A child already named after the field is the scene's object for it.
                    GameObject named = c.transform.children.Select(x => x.gameObject).FirstOrDefault(g => !g.destroyed && g.name == f.Name);
                    // Where Unity leaves an unassigned object reference null, a GameObject or
                    // Transform field here always gets an object, a new active child named after
                    // the field when no such child exists.
                    if (t == typeof(GameObject)) value = named ?? new GameObject(f.Name, true, c.transform);
                    else if (typeof(Transform).IsAssignableFrom(t)) value = (named ?? new GameObject(f.Name, true, c.transform)).transform;
                    else if (typeof(Component).IsAssignableFrom(t))
                    {
                        // A component field takes the named child's component, else for a
                        // game-script type the first one found on any live object, else a newly
                        // added one; Unity leaves it null.
                        Component existing = named?.FindComponent(t) ?? (IsEngineType(t) ? null
                            : objects.Where(g => !g.destroyed).Select(g => g.FindComponent(t)).FirstOrDefault(x => x != null));
                        value = existing ?? (named ?? new GameObject(f.Name, true, c.transform)).AddComponent(t);
                    }
                    else
                    {
                        // Any other asset type gets a fresh instance named after the field, not
                        // null as in Unity.
                        var asset = (Object)Activator.CreateInstance(t, true);
                        asset.name = f.Name;
                        value = asset;
                    }
                }
                f.SetValue(target, value);
            }
        }

        // Instantiate: a new component of the same type whose state is copied from the original.
        internal static Component NewCopy(Component original)
        {
            Component copy;
            if (IsEngineType(original.GetType())) copy = (Component)original.MemberwiseCloneInternal();
            else
            {
                // A game script starts from its own initial values; the state of an engine base class (an Image's sprite...) is copied.
                copy = (Component)Activator.CreateInstance(original.GetType(), true);
                for (Type t = original.GetType(); t != null; t = t.BaseType)
                    if (IsEngineType(t))
                        foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                            f.SetValue(copy, f.GetValue(original));
            }
            copy.destroyed = false;
            copy.id = Object.NextId();
            if (copy is MonoBehaviour mb) { mb.awoken = mb.started = mb.onEnableSent = false; mb.coroutines = new List<Coroutine>(); }
            return copy;
        }

        internal static void CopyFields(Component copy, Component original, Dictionary<Object, Object> map)
        {
            // An engine component's references into the copied objects point at the copies.
            for (Type t = copy.GetType(); t != typeof(Component); t = t.BaseType)
                if (IsEngineType(t))
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (f.GetValue(copy) is Object o && map.TryGetValue(o, out Object m)) f.SetValue(copy, m);
            copy.OnClone(original);
            // Unity serializes neither delegates nor dictionaries: the copy keeps its own.
            foreach (FieldInfo f in SerializedFields(copy.GetType()))
                if (!typeof(Delegate).IsAssignableFrom(f.FieldType) && !typeof(IDictionary).IsAssignableFrom(f.FieldType))
                    f.SetValue(copy, CopyValue(f.GetValue(original), map));
        }

        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out Object m) ? m : o;
            if (value is Array a)
            {
                Array copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(CopyValue(item, map));
                return copy;
            }
            Type type = value?.GetType();
            if (type != null && type.IsClass && type.IsSerializable && !(value is string) && !(value is Delegate) && !(value is IDictionary)
                && type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
            {
                // A [Serializable] class is copied field by field, as Unity's serializer does.
                object copy = Activator.CreateInstance(type, true);
                foreach (FieldInfo f in SerializedFields(type)) f.SetValue(copy, CopyValue(f.GetValue(value), map));
                return copy;
            }
            return value;
        }

        static readonly Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();
        static MethodInfo[] Methods(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo[] found)) return found;
            var list = new List<MethodInfo>();
            for (Type t = type; t != null && t != typeof(Behaviour); t = t.BaseType)
                list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethod));
            return methods[(type, name)] = list.ToArray();
        }

        // Calls a method by name with no argument or one, as Invoke, SendMessage and StartCoroutine(string) do.
        internal static object Invoke(MonoBehaviour target, string name, object arg, out bool found)
        {
            MethodInfo[] candidates = Methods(target.GetType(), name);
            MethodInfo m = candidates.FirstOrDefault(x => x.GetParameters().Length == (arg == null ? 0 : 1)
                    && (arg == null || x.GetParameters()[0].ParameterType.IsInstanceOfType(arg)))
                ?? candidates.FirstOrDefault(x => x.GetParameters().Length == 0)
                ?? candidates.FirstOrDefault(x => x.GetParameters().Length == 1 && arg == null);
            found = m != null;
            if (m == null) return null;
            object[] args = m.GetParameters().Length == 0 ? new object[0] : new[] { arg ?? DefaultOf(m.GetParameters()[0].ParameterType) };
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
        }

        static object DefaultOf(Type t) { return t.IsValueType ? Activator.CreateInstance(t) : null; }

        // A lifecycle message (Awake, Start, Update...): an IEnumerator Start runs as a coroutine.
        internal static void Call(MonoBehaviour target, string name)
        {
            if (Methods(target.GetType(), name).Length == 0) return;
            object r = Invoke(target, name, null, out _);
            if (r is IEnumerator routine && !target.destroyed && target.gameObject.activeInHierarchy) target.StartCoroutine(routine);
        }

        internal static bool CallByName(MonoBehaviour target, string name, object arg)
        {
            object r = Invoke(target, name, arg, out bool found);
            if (r is IEnumerator routine && target.gameObject.activeInHierarchy) target.StartCoroutine(routine);
            return found;
        }

        internal static void AddInvoke(MonoBehaviour target, string method, float delay, float rate)
        {
            invokes.Add(new Invocation { target = target, method = method, at = Time.time + delay, rate = rate });
        }
    }
}
