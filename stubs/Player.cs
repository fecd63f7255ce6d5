// A plain stand-in for the Unity player loop: the live objects, the life cycle, coroutines, deferred destroys and scene loads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Player
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Object> pendingDestroys = new List<Object>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static bool inFrame;

        /// <summary>Drops every object (kept ones too), coroutines, pending work, scenes, resources, input, time and the PlayerPrefs cache.</summary>
        public static void Reset()
        {
            foreach (var go in objects)
                go.destroyed = true;
            foreach (var c in components)
                c.destroyed = true;
            objects.Clear();
            components.Clear();
            coroutines.Clear();
            pendingDestroys.Clear();
            inFrame = false;
            SceneManager.ResetState();
            Resources.ResetState();
            Input.ResetState();
            Time.ResetState();
            PlayerPrefs.DropCache();
            Physics.ResetState();
            Advertisements.Advertisement.ResetState();
            Purchasing.AppStore.ResetState();
        }

        /// <summary>One frame: Start, FixedUpdate and physics per 0.02 s, Update, coroutines, destroys, then a scene load.</summary>
        public static void Frame(float dt = 1f / 60f)
        {
            inFrame = true;
            try
            {
                Time.frameCount++;
                Time.now += dt;
                Time.deltaTime = dt;
                foreach (var c in components.ToArray())
                {
                    if (c is MonoBehaviour mb && mb.awoken && !mb.started && Runs(mb))
                    {
                        mb.started = true;
                        if (Call(mb, "Start", null) is IEnumerator routine)
                            mb.StartCoroutine(routine);
                    }
                }
                while (Time.fixedNow + Time.fixedDeltaTime <= Time.now + 1e-6)
                {
                    Time.fixedNow += 0.02;
                    Time.deltaTime = Time.fixedDeltaTime;
                    CallStarted("FixedUpdate");
                    Physics.Simulate(Time.fixedDeltaTime);
                }
                Time.deltaTime = dt;
                CallStarted("Update");
                foreach (var co in coroutines.ToArray())
                {
                    if (co.finished)
                        continue;
                    if (!co.OwnerRuns)
                        co.finished = true;
                    else if (co.Ready)
                        co.Step();
                }
                coroutines.RemoveAll(co => co.finished);
                foreach (var obj in pendingDestroys.ToArray())
                    DestroyNow(obj);
                pendingDestroys.Clear();
                Compact();
                SceneManager.RunPending();
            }
            finally
            {
                inFrame = false;
            }
        }

        /// <summary>OnApplicationFocus to every live component of active objects.</summary>
        public static void SendFocus(bool hasFocus) => Broadcast("OnApplicationFocus", hasFocus);

        /// <summary>OnApplicationPause to every live component of active objects.</summary>
        public static void SendPause(bool pauseStatus) => Broadcast("OnApplicationPause", pauseStatus);

        static void Broadcast(string method, bool value)
        {
            foreach (var c in components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed && mb.gameObject.activeInHierarchy)
                    Call(mb, method, value);
        }

        static bool Runs(MonoBehaviour mb) => !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy;

        static void CallStarted(string method)
        {
            foreach (var c in components.ToArray())
                if (c is MonoBehaviour mb && mb.started && Runs(mb))
                    Call(mb, method, null);
        }

        internal static void Awake(MonoBehaviour mb)
        {
            mb.awoken = true;
            Call(mb, "Awake", null);
        }

        /// <summary>The method of that name (private too) found first from the most derived type upward.</summary>
        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var found))
                return found;
            for (var t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition)
                    {
                        found = m;
                        break;
                    }
            methods[(type, name)] = found;
            return found;
        }

        /// <summary>Calls it with the argument when it takes one; an exception is logged, as Unity does.</summary>
        internal static object Call(MonoBehaviour mb, string name, object argument)
        {
            var method = FindMethod(mb.GetType(), name);
            if (method == null)
                return null;
            try
            {
                return method.Invoke(mb, method.GetParameters().Length == 0 ? null : new[] { argument });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
            catch (ArgumentException e)
            {
                Debug.LogException(e);
            }
            return null;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (owner.destroyed || !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(owner, routine, methodName);
            coroutines.Add(co);
            co.Step();
            return co;
        }

        // Unity stops the coroutines of an object that is deactivated or destroyed.
        internal static void StopIdleCoroutines()
        {
            foreach (var co in coroutines)
                if (!co.finished && !co.OwnerRuns)
                    co.finished = true;
        }

        internal static void QueueDestroy(Object obj)
        {
            if (!pendingDestroys.Contains(obj))
                pendingDestroys.Add(obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
                return;
            if (obj is GameObject go)
            {
                go.transform.Link(null);
                MarkDestroyed(go);
                StopIdleCoroutines();
            }
            else if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not allowed.");
            }
            else if (obj is Component c)
            {
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                StopIdleCoroutines();
            }
            else
            {
                obj.destroyed = true;
            }
        }

        static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            foreach (var c in go.components)
                c.destroyed = true;
            foreach (var child in go.transform.children)
                MarkDestroyed(child.gameObject);
        }

        internal static void Compact()
        {
            objects.RemoveAll(go => go.destroyed);
            components.RemoveAll(c => c.destroyed);
        }
    }
}
