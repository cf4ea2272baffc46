// Stand-in of the Unity engine: built-in components. They keep their state but draw, sound and animate nothing.
using System.Collections.Generic;
using UnityEngine.Audio;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        protected internal override void OnClone(Component original) { parameters = new Dictionary<string, object>(((Animator)original).parameters); }
        public void SetTrigger(string name) { parameters[name] = true; }
        public void SetBool(string name, bool value) { parameters[name] = value; }
        public void SetInteger(string name, int value) { parameters[name] = value; }
        public int GetInteger(string name) => parameters.TryGetValue(name, out var v) && v is int i ? i : 0;
        /// <summary>
        /// Does nothing here; Unity's Animator switches to the named state.
        /// </summary>
        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) { }
        public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity) { }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool mute { get; set; }
        public bool loop { get; set; }
        public float pitch { get; set; } = 1f;
        public int priority { get; set; } = 128;
        public bool playOnAwake { get; set; } = true;
        public AudioMixerGroup outputAudioMixerGroup { get; set; }
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Pause() { isPlaying = false; }
        public void UnPause() { if (clip != null) isPlaying = true; }
    }

    public class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
        public static bool pause { get; set; }
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// Returns the point unchanged, unlike Unity, which projects a screen point through the
        /// camera into world space.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 p) => p;
    }

    public class Renderer : Component
    {
        Material material_;
        public Material sharedMaterial { get => material_ ??= new Material(); set => material_ = value; }
    }

    public class ParticleSystem : Component { }

    public class Collider2D : Behaviour { }

    public class PolygonCollider2D : Collider2D { }

    public class Collision2D { }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
    }

    public static class Physics2D
    {
        /// <summary>
        /// Always gives a hit with no collider, as if nothing were struck; Unity casts the ray
        /// against the scene's 2D colliders.
        /// </summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) => default;
    }

    public class Canvas : Behaviour { }

    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
    }

    public static class RectTransformUtility
    {
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = rect != null ? screenPoint - (Vector2)rect.position : screenPoint;
            return true;
        }
    }
}
