// Stand-in for Unity's UnityEngine: the player loop, Time, Input and Debug. PlayerLoop.RunFrame is the stand-in's own
// entry, for the start and the tests, where Unity runs its frames itself.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        static readonly List<Component> live = new List<Component>();
        static readonly List<Component> starting = new List<Component>();
        internal static readonly List<IEnumerator> waiting = new List<IEnumerator>();
        internal static readonly List<Object> destroying = new List<Object>();

        internal static void Awake (Component component)
        {
            live.Add(component);
            starting.Add(component);
            Call(component, "Awake");
        }

        // One frame: pending Starts, every live component's Update, the coroutines that waited for it, then the Destroys.
        public static void RunFrame (float deltaTime, params KeyCode[] keys)
        {
            Time.frameCount++;
            // The caller sets deltaTime, unlike Unity, which measures the time since the last
            // frame.
            Time.deltaTime = deltaTime;
            Input.Hold(keys);
            var resuming = Take(waiting);
            foreach (Component component in Take(starting))
                if (component)
                    Call(component, "Start");
            foreach (Component component in live.ToArray())
                if (component)
                    Call(component, "Update");
            foreach (IEnumerator routine in resuming)
                if (routine.MoveNext())
                    waiting.Add(routine);
            foreach (Object o in Take(destroying))
                Remove(o);
            live.RemoveAll(component => !component);
        }

        static List<T> Take<T> (List<T> list)
        {
            var taken = new List<T>(list);
            list.Clear();
            return taken;
        }

        // Unity finds Awake, Start and Update by name.
        static void Call (Component component, string method) =>
            component.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(component, BindingFlags.DoNotWrapExceptions, null, null, null);

        // A destroyed object takes its components and every object below it along.
        static void Remove (Object o)
        {
            o.destroyed = true;
            if (o is Component component) {
                component.gameObject.components.Remove(component);
            } else if (o is GameObject gameObject) {
                gameObject.transform.SetParent(null);
                foreach (Component c in gameObject.components)
                    c.destroyed = true;
                foreach (Transform child in gameObject.transform.children.ToArray())
                    Remove(child.gameObject);
            }
        }
    }

    public static class Time
    {
        public static int frameCount { get; internal set; }

        public static float deltaTime { get; internal set; }
    }

    public static class Input
    {
        static HashSet<KeyCode> held = new HashSet<KeyCode>();
        static HashSet<KeyCode> heldBefore = new HashSet<KeyCode>();

        internal static void Hold (KeyCode[] keys)
        {
            heldBefore = held;
            held = new HashSet<KeyCode>(keys);
        }

        public static bool GetKey (KeyCode key) => held.Contains(key);

        // Only in the first frame that the key is held.
        public static bool GetKeyDown (KeyCode key) => held.Contains(key) && !heldBefore.Contains(key);
    }

    public static class Debug
    {
        /// <summary>
        /// Writes to standard output, unlike Unity, which writes to its console and log.
        /// </summary>
        public static void Log (object message) => Console.WriteLine(message);
    }
}
