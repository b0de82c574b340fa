// Stand-in for the Unity engine (UnityEngine), written from the calls of the scripts in src/; not
// Unity's code. Objects, components and the frame loop: Engine.Step runs one frame for the host.
// Positions are world positions: a child does not move with its parent, which serves only for
// activity and destruction. Instantiate copies one object and its components, not its children.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        static bool Dead(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static bool operator ==(Object a, Object b) => Dead(a) ? Dead(b) : !Dead(b) && ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !Dead(o);
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>
        /// Only a GameObject can be cloned here: passing a component throws InvalidCastException,
        /// whereas Unity would clone the component's object and return the copy's matching
        /// component.
        /// </summary>
        public static Object Instantiate(Object original) => ((GameObject)original).Clone();
        public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);
        public static void Destroy(Object obj) => Engine.destroyQueue.Add(obj);
    }

    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        public int layer;
        public bool activeSelf = true;

        public GameObject(string name)
        {
            this.name = name;
            AddComponent<Transform>();
            all.Add(this);
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public void SetActive(bool value) => activeSelf = value;
        /// <summary>As in the engine, asking for a type that is neither a component nor an interface throws.</summary>
        public T GetComponent<T>() => typeof(Component).IsAssignableFrom(typeof(T)) || typeof(T).IsInterface
            ? components.OfType<T>().FirstOrDefault()
            : throw new ArgumentException("GetComponent requires that the requested component '" + typeof(T).Name + "' derives from Component or is an interface.");

        public T AddComponent<T>() where T : Component, new()
        {
            foreach (RequireComponent required in typeof(T).GetCustomAttributes(typeof(RequireComponent), true))
                if (!components.Any(required.type.IsInstanceOfType)) Attach((Component)Activator.CreateInstance(required.type));
            return (T)Attach(new T());
        }

        Component Attach(Component component)
        {
            component.gameObject = this;
            component.frame = Engine.frame;
            components.Add(component);
            // Only the stub's own components override this Awake; a script's Awake, OnEnable or
            // OnDestroy is never called here, whereas Unity calls them when a component is added,
            // enabled or destroyed.
            component.Awake();
            return component;
        }

        public static GameObject Find(string name) => all.FirstOrDefault(g => g.name == name && g.activeInHierarchy);

        /// <summary>Calls the named handler on each behaviour of this object, as the engine does for contacts.</summary>
        public void SendMessage(string methodName, object value)
        {
            // A behaviour without the named method is skipped silently, whereas Unity's
            // SendMessage by default logs an error when no receiver exists.
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList()) behaviour.Call(methodName, value);
        }

        internal GameObject Clone()
        {
            GameObject copy = new GameObject(name + "(Clone)") { layer = layer, activeSelf = activeSelf };
            copy.components.Clear();
            // Each copy is shallow, so a field that points at another component or object still
            // points at the original's, whereas Unity points such references within the copied
            // object at the copies.
            foreach (Component component in components) copy.Attach(component.Copy());
            copy.transform.parent = null;
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        internal int frame;
        internal bool started;

        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        internal virtual void Awake() { }

        internal Component Copy()
        {
            Component copy = (Component)MemberwiseClone();
            copy.started = false;
            return copy;
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal void Call(string methodName, params object[] args)
        {
            MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            method?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, method.GetParameters().Length == 0 ? null : args, null);
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public readonly Type type;
        public RequireComponent(Type type) { this.type = type; }
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Quaternion localRotation;
        public Transform parent;
    }

    /// <summary>The host's handle on the engine: one call runs one frame.</summary>
    public static class Engine
    {
        internal static int frame;
        internal static readonly List<Object> destroyQueue = new List<Object>();

        /// <summary>
        /// Start once before the first Update, then Update, for every enabled behaviour on an active
        /// object that was there before the frame began; then the frame's Destroy calls take effect.
        /// </summary>
        public static void Step()
        {
            frame++;
            Time.time += Time.deltaTime;
            List<MonoBehaviour> behaviours = GameObject.all.SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(b => b.frame < frame).ToList();
            foreach (MonoBehaviour b in behaviours)
            {
                if (b.started || !Runs(b)) continue;
                b.started = true;
                b.Call("Start");
            }
            // Only Start and Update are called; FixedUpdate and LateUpdate never run here, unlike
            // Unity.
            foreach (MonoBehaviour b in behaviours)
                if (b.started && Runs(b)) b.Call("Update");
            while (destroyQueue.Count > 0)
            {
                Object obj = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                Remove(obj);
            }
            Input.buttonDown = Input.buttonUp = false;
        }

        static bool Runs(MonoBehaviour b) => !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;

        internal static void Remove(Object obj)
        {
            if (obj is Component component && !component.destroyed)
            {
                component.destroyed = true;
                component.gameObject.components.Remove(component);
            }
            else if (obj is GameObject gameObject && !gameObject.destroyed)
            {
                foreach (GameObject child in GameObject.all.Where(g => ReferenceEquals(g.transform.parent, gameObject.transform)).ToList()) Remove(child);
                gameObject.destroyed = true;
                foreach (Component c in gameObject.components) c.destroyed = true;
                GameObject.all.Remove(gameObject);
            }
        }
    }
}
