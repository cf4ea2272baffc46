// Stand-in of the Unity engine: GameObject over a blank scene (Find makes what a path names).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool keepOnLoad;
        // A prefab loaded from a bundle: outside the scene, its scripts never wake; its copies are scene objects.
        internal bool isAsset;
        bool m_active = true;
        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, null) { }
        public GameObject(string name, params Type[] types) : this(name, true, null)
        {
            if (types != null) foreach (Type t in types) AddComponent(t);
        }
        internal GameObject(string name, bool active, Transform parent)
        {
            this.name = name;
            m_active = active;
            // Every object here gets a RectTransform; in Unity only UI objects have one, the rest
            // a plain Transform.
            var t = new RectTransform();
            t.gameObject = this;
            components.Add(t);
            EngineLoop.objects.Add(this);
            if (parent != null) t.SetParent(parent, false);
        }

        public Transform transform { get { return (Transform)components[0]; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return m_active; } }
        public bool activeInHierarchy
        {
            get { return m_active && !destroyed && !isAsset && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (m_active == value || destroyed) return;
            List<GameObject> before = Subtree().Where(g => g.activeInHierarchy).ToList();
            m_active = value;
            if (value)
            {
                foreach (GameObject g in Subtree().ToList())
                    foreach (Component c in g.components.ToArray())
                        if (c is MonoBehaviour mb) mb.Activate();
            }
            else
            {
                foreach (GameObject g in before)
                    foreach (Component c in g.components.ToArray())
                        if (c is MonoBehaviour mb && !mb.destroyed) mb.Deactivate();
            }
        }

        internal IEnumerable<GameObject> Subtree()
        {
            yield return this;
            foreach (Transform child in transform.children.ToArray())
                foreach (GameObject g in child.gameObject.Subtree()) yield return g;
        }


        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type)) return transform;
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            EngineLoop.Deserialize(c);
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type)
        {
            Component found = FindComponent(type);
            // When no live component of a concrete Component type is found, one is added and
            // returned; Unity's GetComponent returns null instead.
            if (found != null || type.IsAbstract || type.IsInterface || !typeof(Component).IsAssignableFrom(type)) return found;
            return AddComponent(type);
        }
        internal Component FindComponent(Type type)
        {
            foreach (Component c in components) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T[] GetComponents<T>() { return components.Where(c => !c.destroyed && c is T).Cast<T>().ToArray(); }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive)
        {
            foreach (GameObject g in Subtree())
            {
                if (!includeInactive && !g.activeInHierarchy) continue;
                Component c = g.FindComponent(typeof(T));
                if (c != null) return (T)(object)c;
            }
            // With no active match, the search falls back to GetComponent, which here adds one to
            // this object; Unity returns null.
            return GetComponent<T>();
        }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return Subtree().Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.GetComponents<T>()).ToArray();
        }
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                Component c = t.gameObject.FindComponent(typeof(T));
                if (c != null) return (T)(object)c;
            }
            // Same fallback as above: where Unity returns null when no object up the chain has the
            // component, one is added here.
            return GetComponent<T>();
        }

        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            if (activeInHierarchy)
                foreach (Component c in components.ToArray())
                    if (c is MonoBehaviour mb && !mb.destroyed && EngineLoop.CallByName(mb, methodName, value)) received = true;
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        // Finds an object by name, or by path from a root; in the blank scene a missing one is made, blank and active.
        public static GameObject Find(string name)
        {
            string path = name.TrimStart('/');
            string[] parts = path.Split('/');
            GameObject root = EngineLoop.objects.FirstOrDefault(g => !g.destroyed && g.activeInHierarchy && g.name == parts[0]
                && (parts.Length == 1 ? true : g.transform.parent == null));
            if (root == null) root = new GameObject(parts[0]);
            return parts.Length == 1 ? root : root.transform.Find(string.Join("/", parts.Skip(1))).gameObject;
        }
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            // An undefined tag simply matches nothing here; Unity throws for a tag not defined in
            // the tag manager.
            return EngineLoop.objects.Where(g => !g.destroyed && g.activeInHierarchy && g.tag == tag).ToArray();
        }

        // Instantiate: copies this object with its children and components, then wakes the copies.
        internal GameObject CloneTree(Transform parent)
        {
            var map = new Dictionary<Object, Object>();
            var made = new List<Component>();
            GameObject copy = CloneStructure(parent, map, made);
            copy.name = name + "(Clone)";
            foreach (Component c in made) EngineLoop.CopyFields(c, (Component)map.First(p => p.Value == (Object)c).Key, map);
            foreach (Component c in made)
                if (c is MonoBehaviour mb) mb.Activate();
            return copy;
        }

        GameObject CloneStructure(Transform parent, Dictionary<Object, Object> map, List<Component> made)
        {
            var copy = new GameObject(name, m_active, null) { tag = tag, layer = layer };
            map[this] = copy;
            copy.transform.CopyLocal(transform);
            map[transform] = copy.transform;
            if (parent != null) copy.transform.SetParent(parent, false);
            foreach (Component c in components.Skip(1))
            {
                if (c.destroyed) continue;
                Component cc = EngineLoop.NewCopy(c);
                cc.gameObject = copy;
                copy.components.Add(cc);
                map[c] = cc;
                made.Add(cc);
            }
            foreach (Transform child in transform.children.ToArray())
                child.gameObject.CloneStructure(copy.transform, map, made);
            return copy;
        }
    }
}
