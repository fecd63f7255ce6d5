// A plain stand-in for Unity's Component, Behaviour and MonoBehaviour with its coroutines.
using System;
using System.Collections;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public string tag { get => gameObject.tag; set => gameObject.tag = value; }

        /// <summary>
        /// A plain string compare here: a tag that is not defined just gives false, where Unity
        /// reports an error.
        /// </summary>
        public bool CompareTag(string tag) => gameObject.tag == tag;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return gameObject.GetComponentInChildren<T>(includeInactive);
        }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        /// <summary>Runs the routine at once up to its first yield, then after Update each frame it waits for.</summary>
        public Coroutine StartCoroutine(IEnumerator routine) => Player.StartCoroutine(this, routine, null);

        /// <summary>By method name, private methods too; only these can be stopped by name.</summary>
        public Coroutine StartCoroutine(string methodName)
        {
            var method = Player.FindMethod(GetType(), methodName);
            if (method == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            return Player.StartCoroutine(this, (IEnumerator)method.Invoke(this, null), methodName);
        }

        public void StopCoroutine(string methodName)
        {
            foreach (var co in Player.coroutines)
                if (co.owner == this && co.methodName == methodName)
                    co.finished = true;
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal readonly string methodName;
        internal bool finished;
        internal int resumeFrame;
        internal double resumeTime;
        internal Coroutine waitingFor;
        internal Coroutine waiter;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            this.owner = owner;
            this.routine = routine;
            this.methodName = methodName;
        }

        internal bool OwnerRuns => !owner.destroyed && owner.gameObject.activeInHierarchy;

        internal bool Ready => waitingFor == null && Time.frameCount >= resumeFrame && Time.now >= resumeTime - 1e-5;

        /// <summary>Runs to the next yield and reads what it waits for.</summary>
        internal void Step()
        {
            waitingFor = null;
            bool more;
            try
            {
                more = routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                more = false;
            }
            if (finished)
                return;
            if (!more)
            {
                Finish();
                return;
            }
            var yielded = routine.Current;
            resumeFrame = Time.frameCount + 1;
            resumeTime = 0;
            if (yielded is WaitForSeconds wait)
                resumeTime = Time.now + wait.seconds;
            else if (yielded is Coroutine child)
                WaitFor(child);
            else if (yielded is IEnumerator nested)
                WaitFor(owner.StartCoroutine(nested));
        }

        void WaitFor(Coroutine child)
        {
            if (child == null || child.finished)
                return;
            waitingFor = child;
            child.waiter = this;
        }

        // The coroutine that waits for this one goes on at once.
        void Finish()
        {
            finished = true;
            var next = waiter;
            waiter = null;
            if (next == null || next.finished || next.waitingFor != this)
                return;
            if (next.OwnerRuns)
                next.Step();
            else
                next.finished = true;
        }
    }
}
