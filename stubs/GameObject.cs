// A plain stand-in for Unity's GameObject: active flag, tag, layer, components, messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public sealed class GameObject : Object
    {
        internal bool active = true;
        internal bool kept;
        internal readonly List<Component> components = new List<Component>();

        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public Transform transform { get; private set; }

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(typeof(Transform), name) { }

        /// <summary>A Transform type among the types (RectTransform) becomes the transform.</summary>
        public GameObject(string name, params Type[] components)
            : this(Array.Find(components, t => typeof(Transform).IsAssignableFrom(t)) ?? typeof(Transform), name)
        {
            foreach (var type in components)
                if (!typeof(Transform).IsAssignableFrom(type))
                    AddComponent(type);
        }

        internal GameObject(Type transformType, string name)
        {
            objName = name;
            Player.objects.Add(this);
            Attach((Transform)Activator.CreateInstance(transformType, true));
        }

        public bool activeSelf => active;

        public bool activeInHierarchy
        {
            get
            {
                for (var t = transform; t != null; t = t.parent)
                    if (!t.gameObject.active)
                        return false;
                return !destroyed;
            }
        }

        public void SetActive(bool value)
        {
            // On a destroyed object SetActive just returns here, while Unity throws a
            // MissingReferenceException.
            if (active == value || destroyed)
                return;
            bool was = activeInHierarchy;
            active = value;
            HierarchyChanged(was);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                Debug.LogError("AddComponent: a GameObject has one Transform; name its type in new GameObject(name, type).");
                return null;
            }
            var c = (Component)Activator.CreateInstance(componentType, true);
            Attach(c);
            if (c is MonoBehaviour mb && activeInHierarchy)
                Player.Awake(mb);
            return c;
        }

        internal void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            Player.components.Add(c);
            if (c is Transform t)
                transform = t;
        }

        /// <summary>The first component that is a T (subclasses too).</summary>
        public T GetComponent<T>()
        {
            foreach (var c in components)
                if (c is T t)
                    return t;
            return default;
        }

        /// <summary>Depth first, this object first; only objects active in the hierarchy unless includeInactive.</summary>
        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            if (!includeInactive && !activeInHierarchy)
                return default;
            var own = GetComponent<T>();
            if (own != null)
                return own;
            foreach (var child in transform.children)
            {
                var found = child.gameObject.GetComponentInChildren<T>(includeInactive);
                if (found != null)
                    return found;
            }
            return default;
        }

        /// <summary>Live objects active in the hierarchy with this tag, in creation order.</summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            // A tag that is not defined gives an empty array in this stub, unlike Unity, which
            // throws a UnityException.
            var found = new List<GameObject>();
            foreach (var go in Player.objects)
                if (go.tag == tag && go.activeInHierarchy)
                    found.Add(go);
            return found.ToArray();
        }

        /// <summary>Calls the method of that name (private too) on every MonoBehaviour of this object.</summary>
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool received = false;
            foreach (var c in components.ToArray())
            {
                if (c is MonoBehaviour mb && !mb.destroyed && Player.FindMethod(mb.GetType(), methodName) != null)
                {
                    received = true;
                    Player.Call(mb, methodName, value);
                }
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        // After a change of the active flag or the parent: wake what became active, stop the
        // coroutines of what became inactive.
        internal void HierarchyChanged(bool wasActive)
        {
            bool now = activeInHierarchy;
            if (now && !wasActive)
                Wake();
            else if (!now && wasActive)
                Player.StopIdleCoroutines();
        }

        internal void Wake()
        {
            if (!activeInHierarchy)
                return;
            foreach (var c in components.ToArray())
                if (c is MonoBehaviour mb && !mb.awoken && !mb.destroyed && activeInHierarchy)
                    Player.Awake(mb);
            foreach (var child in transform.children.ToArray())
                child.gameObject.Wake();
        }
    }
}
