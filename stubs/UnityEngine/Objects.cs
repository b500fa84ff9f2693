// Stand-in for Unity's UnityEngine: its objects, components and hierarchy, with only the members the game's scripts call.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        // False for null and for a destroyed object, as Unity's Object is.
        public static implicit operator bool (Object o) => o != null && !o.destroyed;

        // Takes effect at the end of the frame.
        public static void Destroy (Object o) => PlayerLoop.destroying.Add(o);

        public override string ToString () => name + " (" + GetType().Name + ")";
    }

    public class Sprite : Object { }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();

        public Transform transform { get; }

        public GameObject (string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
        }

        public T AddComponent<T> () where T : Component => (T)AddComponent(typeof(T));

        // Adds the component, then every [RequireComponent] type it lacks, then wakes it.
        public Component AddComponent (Type type)
        {
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (component.GetComponent(required.type) == null)
                    AddComponent(required.type);
            PlayerLoop.Awake(component);
            return component;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public Component GetComponent (Type type) => gameObject.components.Find(type.IsInstanceOfType);

        // This object's components of the type, then those of every object below it.
        public Component[] GetComponentsInChildren (Type type)
        {
            var found = gameObject.components.FindAll(type.IsInstanceOfType);
            foreach (Transform child in transform.children)
                found.AddRange(child.GetComponentsInChildren(type));
            return found.ToArray();
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();

        /// <summary>
        /// A parent's moves never carry its children here, unlike Unity.
        /// </summary>
        public Vector3 position { get; set; }

        public Transform parent { get; private set; }

        public void SetParent (Transform parent)
        {
            this.parent?.children.Remove(this);
            this.parent = parent;
            parent?.children.Add(this);
        }
    }

    public class MonoBehaviour : Component
    {
        // Runs the routine to its first yield now; PlayerLoop resumes it a frame later.
        public void StartCoroutine (IEnumerator routine)
        {
            // Whatever it yields, the routine resumes next frame, unlike Unity, where
            // WaitForSeconds waits its time.
            if (routine.MoveNext())
                PlayerLoop.waiting.Add(routine);
        }
    }
}
