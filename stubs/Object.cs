// A plain stand-in for Unity's Object: names, copying (Instantiate), deferred Destroy, finding, and a destroyed object equal to null.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    public class Object
    {
        static int lastInstanceId;
        int instanceId = ++lastInstanceId;
        internal string objName;
        internal bool destroyed;

        /// <summary>Unique; here it grows with creation, so a later object has a larger id.</summary>
        public int GetInstanceID() => instanceId;

        public string name
        {
            get => this is Component c ? c.gameObject.objName : objName;
            set
            {
                if (this is Component c)
                    c.gameObject.objName = value;
                else
                    objName = value;
            }
        }

        public override string ToString() => name + " (" + GetType().FullName + ")";

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = (object)x == null || x.destroyed;
            bool yNull = (object)y == null || y.destroyed;
            if (xNull || yNull)
                return xNull && yNull;
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        public static implicit operator bool(Object obj) => obj != null;

        public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;

        public override int GetHashCode() => base.GetHashCode();

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Clone(original, null, false);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Clone(original, parent, true);
        }

        /// <summary>Takes effect at the end of the frame: a GameObject with its children, or one component.</summary>
        public static void Destroy(Object obj)
        {
            if (obj != null)
                Player.QueueDestroy(obj);
        }

        /// <summary>Keeps a root GameObject (or the object of a component on a root) across LoadScene.</summary>
        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (go == null)
                return;
            if (go.transform.parent != null)
            {
                Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
                return;
            }
            go.kept = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            var all = FindObjectsOfType<T>();
            return all.Length > 0 ? all[0] : null;
        }

        /// <summary>Live objects on GameObjects active in the hierarchy, in creation order.</summary>
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var found = new List<T>();
            // Only components are searched, so a T of GameObject finds nothing here, while Unity's
            // FindObjectsOfType<GameObject> returns the active GameObjects.
            foreach (var c in Player.components)
                if (!c.destroyed && c is T t && c.gameObject.activeInHierarchy)
                    found.Add(t);
            return found.ToArray();
        }

        // Copying: the whole hierarchy, each component field by field; references into the
        // original hierarchy are pointed into the copy, other references are shared.
        static Object Clone(Object original, Transform parent, bool keepLocal)
        {
            if (original == null)
                throw new ArgumentException("The Object you want to instantiate is null.");
            var root = original as GameObject ?? (original as Component)?.gameObject;

            var map = new Dictionary<object, Object>(ReferenceEqualityComparer.Instance);
            var originals = new List<GameObject>();
            Collect(root, originals);
            var pairs = new List<(Component from, Component to)>();
            foreach (var go in originals)
            {
                var n = new GameObject(go.transform.GetType(), go.objName);
                n.active = go.active;
                n.tag = go.tag;
                n.layer = go.layer;
                map[go] = n;
                map[go.transform] = n.transform;
                pairs.Add((go.transform, n.transform));
                foreach (var c in go.components)
                {
                    if (c is Transform)
                        continue;
                    var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                    n.Attach(nc);
                    map[c] = nc;
                    pairs.Add((c, nc));
                }
            }
            foreach (var go in originals)
            {
                var t = ((GameObject)map[go]).transform;
                t.localPosition = go.transform.localPosition;
                t.localRotation = go.transform.localRotation;
                t.localScale = go.transform.localScale;
                if (go != root)
                    t.Link((Transform)map[go.transform.parent]);
            }
            foreach (var (from, to) in pairs)
                CopyFields(from, to, map);

            var newRoot = (GameObject)map[root];
            newRoot.objName = root.objName + "(Clone)";
            if (keepLocal && parent != null)
            {
                newRoot.transform.Link(parent);
            }
            else
            {
                newRoot.transform.localPosition = root.transform.position;
                newRoot.transform.localRotation = root.transform.rotation;
            }
            newRoot.Wake();
            return map[original];
        }

        static void Collect(GameObject go, List<GameObject> into)
        {
            into.Add(go);
            foreach (var child in go.transform.children)
                Collect(child.gameObject, into);
        }

        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        static void CopyFields(Component from, Component to, Dictionary<object, Object> map)
        {
            if (from is Behaviour b)
                ((Behaviour)to).enabled = b.enabled;
            var type = from.GetType();
            if (!fieldCache.TryGetValue(type, out var fields))
            {
                var list = new List<FieldInfo>();
                // Every instance field without NonSerialized is copied here, private ones too,
                // while Unity copies only serialized fields (public or marked SerializeField) and
                // leaves the rest at their initial values.
                for (var t = type; !IsEngineBase(t); t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (!f.IsDefined(typeof(NonSerializedAttribute)))
                            list.Add(f);
                fieldCache[type] = fields = list.ToArray();
            }
            foreach (var f in fields)
                f.SetValue(to, Remap(f.GetValue(from), map));
        }

        static bool IsEngineBase(Type t)
        {
            return t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour)
                || t == typeof(MonoBehaviour) || t == typeof(Transform) || t == typeof(object);
        }

        static object Remap(object value, Dictionary<object, Object> map)
        {
            switch (value)
            {
                case null:
                    return null;
                case Object o:
                    return map.TryGetValue(o, out var mapped) ? mapped : o;
                case UnityEvent e:
                    return e.Copy();
                case Array a:
                    var array = (Array)a.Clone();
                    if (!a.GetType().GetElementType().IsValueType)
                        for (int i = 0; i < array.Length; i++)
                            array.SetValue(Remap(a.GetValue(i), map), i);
                    return array;
                case IList l when l.GetType().IsGenericType && l.GetType().GetGenericTypeDefinition() == typeof(List<>):
                    var list = (IList)Activator.CreateInstance(l.GetType());
                    foreach (var item in l)
                        list.Add(Remap(item, map));
                    return list;
                // Any other reference, such as an instance of a plain class, is shared with the
                // original here, while Unity gives the clone its own copy of a serializable class.
                default:
                    return value;
            }
        }
    }
}
