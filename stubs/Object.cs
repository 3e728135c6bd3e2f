// Stand-in for the Unity engine, which can't run here: Object, GameObject, Component and
// Transform, with only the members the game calls.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        /// <summary>
        /// This gives a new empty GameObject with the same name, unlike Unity, which copies the
        /// original's components and children and adds "(Clone)" to the name.
        /// </summary>
        public static Object Instantiate(Object original)
        {
            return new GameObject(original.name);
        }

        /// <summary>
        /// The object is destroyed at once and OnDestroy runs before Destroy returns, unlike Unity,
        /// which waits until the end of the frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj != null)
                obj.OnDestroyed();
        }

        internal virtual void OnDestroyed()
        {
            destroyed = true;
        }

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            return IsAlive(a) || IsAlive(b) ? ReferenceEquals(a, b) : true;
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        static bool IsAlive(Object obj)
        {
            return !ReferenceEquals(obj, null) && !obj.destroyed;
        }
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            scene.Add(this);
            transform = AddComponent<Transform>();
        }

        public Transform transform { get; private set; }

        internal bool IsRunning
        {
            get { return active && !destroyed; }
        }

        public T AddComponent<T>() where T : Component
        {
            var component = Activator.CreateInstance<T>();
            component.gameObject = this;
            components.Add(component);
            if (active)
                component.Wake();
            return component;
        }

        public T GetComponent<T>() where T : Component
        {
            return components.OfType<T>().FirstOrDefault();
        }

        // Awake runs when an object is activated, so the host can set inspector fields first.
        public void SetActive(bool value)
        {
            active = value;
            if (value)
                foreach (var component in components.ToList())
                    component.Wake();
        }

        internal override void OnDestroyed()
        {
            base.OnDestroyed();
            scene.Remove(this);
            foreach (var child in scene.Where(o => ReferenceEquals(o.transform.parent, transform)).ToList())
                Destroy(child);
            foreach (var component in components.ToList())
                component.OnDestroyed();
        }
    }

    public class Component : Object
    {
        internal bool awake;

        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public T GetComponent<T>() where T : Component
        {
            return gameObject.GetComponent<T>();
        }

        internal void Wake()
        {
            if (awake)
                return;
            awake = true;
            PlayerLoop.Send(this, "Awake");
        }

        internal override void OnDestroyed()
        {
            base.OnDestroyed();
            gameObject.components.Remove(this);
            PlayerLoop.Send(this, "OnDestroy");
        }
    }

    public class Transform : Component
    {
        Transform parentTransform;

        public Vector3 localPosition;

        /// <summary>
        /// Only the parent's position is added, and its rotation and scale are ignored, unlike
        /// Unity's Transform.
        /// </summary>
        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : Offset(parentTransform.position, localPosition, 1); }
            set { localPosition = parentTransform == null ? value : Offset(value, parentTransform.position, -1); }
        }

        // As in Unity, a new parent keeps the world position.
        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                var world = position;
                parentTransform = value;
                position = world;
            }
        }

        static Vector3 Offset(Vector3 a, Vector3 b, float sign)
        {
            return new Vector3(a.x + sign * b.x, a.y + sign * b.y, a.z + sign * b.z);
        }
    }
}
