// Stand-in for the Unity 4 engine, not Unity itself: the scene, the frame loop, messages by name,
// coroutines, trigger overlaps and level loads, as the console player drives them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Engine
    {
        sealed class Routine
        {
            internal MonoBehaviour owner;
            internal IEnumerator steps;
            internal float due;
        }

        // The loaded scene and the objects kept by DontDestroyOnLoad; prefabs are left out.
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static readonly List<GameObject> destroying = new List<GameObject>();
        internal static string pendingLevel;
        internal static int frame;
        static readonly List<Routine> routines = new List<Routine>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        static List<Component> waking;

        internal static List<GameObject> Live() { return objects.Where(go => go.activeInHierarchy).ToList(); }

        internal static List<T> Components<T>() where T : Component
        {
            return Live().SelectMany(go => go.components).OfType<T>().ToList();
        }

        internal static void Reset(int width, int height)
        {
            foreach (var go in objects.ToList()) Remove(go);
            routines.Clear();
            touching.Clear();
            destroying.Clear();
            pendingLevel = null;
            frame = 0;
            Screen.width = width;
            Screen.height = height;
            AudioListener.volume = 1;
            Application.quitting = false;
        }

        // While a scene is built, Awake waits until the whole scene stands; later components wake at once.
        internal static void Wake(Component component)
        {
            // Components on inactive objects are woken and sent Awake too, unlike Unity, which
            // holds back Awake until the object is first active.
            if (component.gameObject.prefab) return;
            if (waking != null) waking.Add(component);
            else component.OnWake();
        }

        internal static GameObject Prefab(GameObject go)
        {
            go.prefab = true;
            objects.Remove(go);
            foreach (var child in go.transform.children) Prefab(child.gameObject);
            return go;
        }

        internal static GameObject Clone(GameObject original, Transform parent, Dictionary<Object, Object> copies)
        {
            var copy = new GameObject(parent == null ? original.name + "(Clone)" : original.name) { tag = original.tag, activeSelf = original.activeSelf };
            copy.transform.parent = parent;
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localScale = original.transform.localScale;
            copies[original] = copy;
            copies[original.transform] = copy.transform;
            foreach (var component in original.components.Where(c => !(c is Transform)))
            {
                copies[component] = component.Copy(copy);
                copy.components.Add((Component)copies[component]);
            }
            foreach (var child in original.transform.children) Clone(child.gameObject, copy.transform, copies);
            if (parent != null) return copy;
            // References inside the cloned hierarchy point at the clones; others stay as they are.
            foreach (var component in copies.Values.OfType<Component>())
                for (var type = component.GetType(); type != typeof(Component); type = type.BaseType)
                    foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (field.GetValue(component) is Object value && copies.TryGetValue(value, out var clone))
                            field.SetValue(component, clone);
            return copy;
        }

        internal static void Send(Component target, string message, params object[] args)
        {
            var method = target.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic,
                null, args.Select(arg => arg.GetType()).ToArray(), null);
            if (method != null) method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator steps)
        {
            var routine = new Routine { owner = owner, steps = steps };
            routines.Add(routine);
            Resume(routine);
        }

        static void Resume(Routine routine)
        {
            // A routine ends only when its owner is destroyed, not when the owner's object is
            // deactivated, which in Unity stops its coroutines.
            if (routine.owner == null || !routine.steps.MoveNext())
            {
                routines.Remove(routine);
                return;
            }
            var wait = routine.steps.Current as WaitForSeconds;
            routine.due = Time.time + (wait == null ? Time.deltaTime / 2 : wait.seconds);
        }

        /// <summary>
        /// Any two overlapping colliders send OnTriggerEnter to both objects, with no Rigidbody or
        /// trigger flag needed as in Unity. OnTriggerStay and OnTriggerExit are never sent.
        /// </summary>
        static void Triggers()
        {
            var colliders = Components<Collider>();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    Vector3 between = a.transform.position - b.transform.position;
                    float reach = a.worldRadius + b.worldRadius;
                    if (Vector3.Dot(between, between) > reach * reach) continue;
                    now.Add((a, b));
                    if (touching.Contains((a, b))) continue;
                    foreach (var behaviour in a.gameObject.components.OfType<MonoBehaviour>().ToList()) Send(behaviour, "OnTriggerEnter", b);
                    foreach (var behaviour in b.gameObject.components.OfType<MonoBehaviour>().ToList()) Send(behaviour, "OnTriggerEnter", a);
                }
            touching = now;
        }

        // One frame: time steps, triggers, Start, Update (the newest behaviour first), animations,
        // coroutines and invokes, then destroys and a pending level load.
        internal static void Frame()
        {
            frame++;
            Triggers();
            var behaviours = Components<MonoBehaviour>();
            behaviours.Reverse();
            foreach (var behaviour in behaviours.Where(b => !b.started))
            {
                behaviour.started = true;
                Send(behaviour, "Start");
            }
            foreach (var behaviour in behaviours) Send(behaviour, "Update");
            Input.Clear();
            foreach (var animation in Components<Animation>()) animation.Advance(Time.deltaTime);
            foreach (var routine in routines.ToList())
                if (Time.time + 0.0001f >= routine.due) Resume(routine);
            foreach (var go in destroying.ToList()) Remove(go);
            destroying.Clear();
            if (pendingLevel != null) Load();
        }

        static void Remove(GameObject go)
        {
            foreach (var child in go.transform.children.ToList()) Remove(child.gameObject);
            if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
            go.destroyed = true;
            foreach (var component in go.components) component.destroyed = true;
            objects.Remove(go);
        }

        // Destroys all that is not kept, builds the pending scene, wakes it and runs its first frame.
        internal static void Load()
        {
            foreach (var go in objects.Where(go => !go.kept && go.transform.parent == null).ToList()) Remove(go);
            Application.loadedLevelName = pendingLevel;
            pendingLevel = null;
            waking = new List<Component>();
            scenes[Application.loadedLevelName]();
            var built = waking;
            waking = null;
            foreach (var component in built) Wake(component);
            Frame();
        }
    }

    public static class Application
    {
        internal static bool quitting;

        public static string loadedLevelName { get; internal set; }

        public static void LoadLevel(string name) { Engine.pendingLevel = name; }

        public static void Quit() { quitting = true; }
    }
}
