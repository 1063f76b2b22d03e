// Stand-in for UnityEngine.Object (engine not available here): names, "destroyed equals null", Destroy, Instantiate, finds.
using System;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        static int lastId;
        [NonSerialized] internal bool destroyed;
        [NonSerialized] readonly int id = ++lastId;
        [NonSerialized] string objectName;

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        public override string ToString()
        {
            return name + " (" + GetType().Name + ")";
        }

        public override bool Equals(object other)
        {
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return id;
        }

        static bool Alive(Object o)
        {
            return !(o is null) && !o.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool la = Alive(a), lb = Alive(b);
            return la && lb ? ReferenceEquals(a, b) : la == lb;
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static void Destroy(Object obj)
        {
            EngineHost.QueueDestroy(obj);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return EngineHost.Clone(original, position, rotation);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null)
            {
                // Any object marks its root, unlike Unity, which accepts only root objects and
                // warns for children.
                go.transform.root.gameObject.dontDestroy = true;
            }
        }

        public static Object FindObjectOfType(Type type)
        {
            return EngineHost.LiveComponents.FirstOrDefault(type.IsInstanceOfType);
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T));
        }
    }

    public enum Space
    {
        Self
    }
}
