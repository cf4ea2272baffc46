// Stand-in of the Unity engine: Component, Behaviour and MonoBehaviour with Unity's lifecycle.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    // As Unity's, it names no target: a field's is the one that counts, and one on a property compiles.
    public sealed class SerializeField : Attribute { }

    public class Component : Object
    {
        internal GameObject m_gameObject;
        public GameObject gameObject { get { return m_gameObject; } internal set { m_gameObject = value; } }
        public Transform transform { get { return m_gameObject.transform; } }

        // Called on a copy made by Instantiate, right after the original's fields were copied into it.
        protected internal virtual void OnClone(Component original) { }

        /// <summary>
        /// An undefined tag just gives false here, unlike Unity, which reports that the tag is not
        /// defined.
        /// </summary>
        public bool CompareTag(string t) { return gameObject.tag == t; }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return gameObject.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return gameObject.GetComponentInParent<T>(); }
    }

    public class Behaviour : Component
    {
        bool m_enabled = true;
        public bool enabled
        {
            get { return m_enabled; }
            set
            {
                if (m_enabled == value) return;
                m_enabled = value;
                if (this is MonoBehaviour mb && !destroyed)
                {
                    if (value) mb.Activate();
                    else mb.SendOnDisable();
                }
            }
        }
        public bool isActiveAndEnabled { get { return m_enabled && gameObject != null && gameObject.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, onEnableSent;
        internal List<Coroutine> coroutines = new List<Coroutine>();

        // Awake once, then OnEnable, when the object becomes active in the hierarchy.
        internal void Activate()
        {
            if (destroyed || !gameObject.activeInHierarchy) return;
            if (!awoken)
            {
                awoken = true;
                EngineLoop.behaviours.Add(this);
                EngineLoop.Call(this, "Awake");
            }
            if (enabled && !onEnableSent && !destroyed && gameObject.activeInHierarchy)
            {
                onEnableSent = true;
                EngineLoop.Call(this, "OnEnable");
            }
        }
        internal void SendOnDisable()
        {
            if (!onEnableSent) return;
            onEnableSent = false;
            EngineLoop.Call(this, "OnDisable");
        }
        internal void Deactivate()
        {
            if (!awoken) return;
            SendOnDisable();
            StopAllCoroutines();
        }


        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(this, routine, null);
            coroutines.Add(co);
            co.Step();
            return co;
        }
        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
        public Coroutine StartCoroutine(string methodName, object value)
        {
            object r = EngineLoop.Invoke(this, methodName, value, out bool found);
            if (!found || !(r is IEnumerator routine))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            Coroutine co = StartCoroutine(routine);
            if (co != null) co.methodName = methodName;
            return co;
        }
        public void StopCoroutine(IEnumerator routine) { foreach (Coroutine c in coroutines.Where(c => c.routine == routine).ToList()) c.Stop(); }
        public void StopCoroutine(Coroutine routine) { routine?.Stop(); }
        public void StopCoroutine(string methodName) { foreach (Coroutine c in coroutines.Where(c => c.methodName == methodName).ToList()) c.Stop(); }
        public void StopAllCoroutines() { foreach (Coroutine c in coroutines.ToList()) c.Stop(); }

        public void Invoke(string methodName, float time) { EngineLoop.AddInvoke(this, methodName, time, -1f); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { EngineLoop.AddInvoke(this, methodName, time, repeatRate); }
        /// <summary>
        /// Only the named form is here, while Unity also has CancelInvoke() with no argument, which
        /// cancels every invoke on the behaviour.
        /// </summary>
        public void CancelInvoke(string methodName) { EngineLoop.invokes.RemoveAll(i => i.target == this && i.method == methodName); }
    }
}
