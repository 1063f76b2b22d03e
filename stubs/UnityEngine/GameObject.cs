// Stand-in for UnityEngine's GameObject (engine not available here): components, activity, look-ups, SendMessage, Find.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> comps = new List<Component>();
        internal bool asset, dontDestroy, active = true;
        internal int order;

        public Transform transform { get; }
        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parentT == null || transform.parentT.go.activeInHierarchy);

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            EngineHost.Register(this);
        }

        internal void Attach(Component c)
        {
            c.go = this;
            comps.Add(c);
        }

        public void SetActive(bool value)
        {
            if (active != value)
            {
                bool was = activeInHierarchy;
                active = value;
                EngineHost.ActiveChanged(this, was);
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            EngineHost.Fill(c);
            EngineHost.Added(this);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (var c in comps)
            {
                if (c is T t)
                {
                    return t;
                }
            }
            return default(T);
        }

        internal void Tree(List<GameObject> list, bool all)
        {
            list.Add(this);
            foreach (var child in transform.children)
            {
                if (all || child.go.active)
                {
                    child.go.Tree(list, all);
                }
            }
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<GameObject>();
            if (includeInactive || activeInHierarchy)
            {
                Tree(list, includeInactive);
            }
            return list.SelectMany(g => g.comps.OfType<T>()).ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        }

        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parentT)
            {
                var c = t.go.activeInHierarchy ? t.go.GetComponent<T>() : default(T);
                if (c != null)
                {
                    return c;
                }
            }
            return default(T);
        }

        public void SendMessage(string methodName, object value = null)
        {
            EngineHost.Send(this, methodName, value, false);
        }

        public static GameObject Find(string name)
        {
            // A leading slash is only trimmed here, so "/Name" also matches an object that has a
            // parent. Unity's GameObject.Find with a leading slash matches root objects only.
            var parts = name.TrimStart('/').Split(new[] { '/' }, 2);
            foreach (var g in EngineHost.Live.Where(g => g.name == parts[0]))
            {
                var t = parts.Length == 1 ? g.transform : g.transform.Find(parts[1]);
                if (t != null && t.go.activeInHierarchy)
                {
                    return t.go;
                }
            }
            return null;
        }
    }
}
