// Stand-in for the Unity 4 engine, not Unity itself: the built-in components that the scripts use.
// An orthographic camera, sphere colliders, clips that scale their object; nothing is drawn or heard.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class Camera : Component
    {
        internal float orthographicSize = 5;

        public static Camera main
        {
            get
            {
                GameObject go = GameObject.FindGameObjectWithTag("MainCamera");
                return go ? go.GetComponent<Camera>() : null;
            }
        }

        public Rect pixelRect { get { return new Rect(0, 0, Screen.width, Screen.height); } }

        float UnitsPerPixel { get { return 2 * orthographicSize / Screen.height; } }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 eye = transform.position;
            return new Vector3(eye.x + (position.x - Screen.width / 2f) * UnitsPerPixel,
                eye.y + (position.y - Screen.height / 2f) * UnitsPerPixel, eye.z + position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 eye = transform.position;
            return new Vector3((position.x - eye.x) / UnitsPerPixel + Screen.width / 2f,
                (position.y - eye.y) / UnitsPerPixel + Screen.height / 2f, position.z - eye.z);
        }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            return ScreenToWorldPoint(new Vector3(position.x * Screen.width, position.y * Screen.height, position.z));
        }

        public Ray ScreenPointToRay(Vector3 position) { return new Ray(ScreenToWorldPoint(position), new Vector3(0, 0, 1)); }
    }

    // A sphere whose radius follows the object's scale.
    public sealed class Collider : Component
    {
        internal float radius = 0.5f;

        /// <summary>
        /// Only the x scale counts here, while Unity's sphere collider grows with the largest of
        /// its three scale axes.
        /// </summary>
        internal float worldRadius { get { return radius * transform.lossyScale.x; } }
    }

    public static class Physics
    {
        // The nearest collider that the ray crosses.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            float nearest = float.MaxValue;
            foreach (var collider in Engine.Components<Collider>())
            {
                Vector3 toCentre = collider.transform.position - ray.origin;
                float along = Vector3.Dot(toCentre, ray.direction), radius = collider.worldRadius;
                float miss = Vector3.Dot(toCentre, toCentre) - along * along;
                if (miss > radius * radius) continue;
                // A sphere behind the ray's origin, or around it, still counts here, with a
                // negative distance, and only hitInfo.collider is set. Unity's ray hits only
                // colliders ahead of it and ignores one it starts inside.
                float distance = along - (float)Math.Sqrt(radius * radius - miss);
                if (distance >= nearest) continue;
                nearest = distance;
                hitInfo.collider = collider;
            }
            return hitInfo.collider != null;
        }
    }

    public sealed class Renderer : Component
    {
        public bool enabled = true;

        public Material sharedMaterial { get; set; }
    }

    public sealed class Material : Object
    {
        internal Vector2 offset, scale = new Vector2(1, 1);

        /// <summary>
        /// The property name is ignored and one offset is kept per material, unlike Unity, which
        /// keeps one per texture property.
        /// </summary>
        public void SetTextureOffset(string propertyName, Vector2 offset) { this.offset = offset; }

        public void SetTextureScale(string propertyName, Vector2 scale) { this.scale = scale; }
    }

    public sealed class TextMesh : Component
    {
        public string text { get; set; }
    }

    public sealed class AudioClip : Object { }

    public sealed class AudioSource : Component
    {
        public AudioClip clip { get; set; }

        public void Play() { Console.WriteLine("sound " + clip.name + " at volume " + AudioListener.volume); }
    }

    public sealed class AudioListener : Component
    {
        public static float volume { get; set; } = 1;
    }

    // A clip has a name and a length, and may scale its object linearly to a factor of its start scale.
    public sealed class AnimationClip : Object
    {
        internal float scaleTo = 1;

        public float length { get; internal set; }
    }

    public sealed class AnimationState
    {
        internal AnimationClip clip;
        public float time, speed = 1;

        public float length { get { return clip.length; } }
    }

    public sealed class Animation : Component
    {
        Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
        AnimationState playing;
        Vector3 startScale;

        // The default clip: it plays by itself when the object wakes.
        public AnimationClip clip { get; set; }

        public AnimationState this[string name] { get { return states.GetValueOrDefault(name); } }

        public void AddClip(AnimationClip clip, string newName) { states[newName] = new AnimationState { clip = clip }; }

        public void Play(string animation)
        {
            // An unknown name throws KeyNotFoundException in this stub, where Unity's Play returns
            // false.
            playing = states[animation];
            startScale = transform.localScale;
        }

        internal override void OnWake()
        {
            if (clip != null && playing == null) Play(clip.name);
        }

        internal void Advance(float deltaTime)
        {
            if (playing == null) return;
            playing.time += playing.speed * deltaTime;
            float done = Math.Clamp(playing.time / playing.length, 0, 1);
            if (playing.clip.scaleTo != 1) transform.localScale = startScale * (1 + (playing.clip.scaleTo - 1) * done);
            if (playing.time < playing.length) return;
            playing.time = 0;
            playing = null;
        }

        internal override Component Copy(GameObject owner)
        {
            var copy = (Animation)base.Copy(owner);
            copy.states = states.ToDictionary(pair => pair.Key, pair => new AnimationState { clip = pair.Value.clip, time = pair.Value.time, speed = pair.Value.speed });
            return copy;
        }
    }
}
