// Stand-in for UnityEngine's Component, Behaviour, MonoBehaviour and Coroutine (engine not available here).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        [NonSerialized] internal GameObject go;
        [NonSerialized] internal bool awakened, onEnabled, started;

        public GameObject gameObject => go;
        public Transform transform => go.transform;

        public override string name
        {
            get { return go.name; }
            set { go.name = value; }
        }

        public T GetComponent<T>() => go.GetComponent<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => go.GetComponentInParent<T>();

        public void SendMessage(string methodName, object value = null)
        {
            go.SendMessage(methodName, value);
        }
    }

    public class Behaviour : Component
    {
        [SerializeField] bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled != value)
                {
                    m_Enabled = value;
                    EngineHost.EnabledChanged(this);
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal readonly List<Coroutine> routines = new List<Coroutine>();

        /// <summary>
        /// Unity refuses to start a coroutine on an inactive GameObject and logs an error. This
        /// stub has no such check and steps the routine at once regardless.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var c = new Coroutine(this, routine);
            routines.Add(c);
            c.Step();
            return c;
        }

        public void StopAllCoroutines()
        {
            foreach (var c in routines.ToArray())
            {
                c.Stop();
            }
        }
    }

    public sealed class Coroutine
    {
        readonly MonoBehaviour owner;
        readonly IEnumerator routine;
        Coroutine waiter;
        internal bool done;
        internal int frame;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }

        internal void Step()
        {
            if (done)
            {
                return;
            }
            bool more;
            try
            {
                more = routine.MoveNext();
            }
            catch (Exception e)
            {
                EngineHost.Report(e);
                more = false;
            }
            if (done)
            {
                return;
            }
            if (!more)
            {
                Stop();
                waiter?.Step();
            }
            else if (routine.Current is Coroutine inner && !inner.done)
            {
                inner.waiter = this;
            }
            else
            {
                // Any yielded value other than an unfinished Coroutine is queued with only the
                // current frame number. A WaitForSeconds therefore gets no wait of its own here,
                // whereas Unity waits out its time.
                frame = Time.frameCount;
                EngineHost.waiting.Add(this);
            }
        }

        internal void Stop()
        {
            done = true;
            owner.routines.Remove(this);
        }
    }
}
