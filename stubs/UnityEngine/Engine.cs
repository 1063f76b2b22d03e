// Stand-in for Unity's player loop and serializer (engine not available here): the host API, lifecycle, frames, Instantiate copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        public const float FrameStep = 1f / 30f;
        public static string ResourcesPath;
        public static string PlayerPrefsPath;
        public static NetworkReachability? Reachability; // null: this machine's network state
        public static readonly List<string> SoundLog = new List<string>();
        public static TextWriter Log = Console.Error;
        public static event Action<Animator, string> AnimatorPlayed;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> waiting = new List<Coroutine>();
        internal static readonly Dictionary<string, Func<GameObject>> prefabs = new Dictionary<string, Func<GameObject>>(StringComparer.OrdinalIgnoreCase);
        internal static int assetDepth;
        static readonly List<GameObject> assets = new List<GameObject>();
        static readonly List<GameObject> pending = new List<GameObject>();
        static readonly List<Object> doomed = new List<Object>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static readonly Dictionary<Type, FieldInfo[]> fields = new Dictionary<Type, FieldInfo[]>();
        static HashSet<(Collider2D, Collider2D)> overlaps = new HashSet<(Collider2D, Collider2D)>();
        static int deferDepth, created;
        static bool inFrame;
        static string pendingScene;
        static Vector2? queuedTouch;

        public static IEnumerable<GameObject> Objects => objects.Where(g => !g.destroyed).ToList();

        /// the scene's objects that are alive and active in the hierarchy, and their components
        internal static IEnumerable<GameObject> Live => objects.Where(g => !g.destroyed && g.activeInHierarchy);
        internal static IEnumerable<Component> LiveComponents => Live.SelectMany(g => g.comps);

        public static void Reset()
        {
            foreach (var g in objects.Concat(assets))
            {
                g.destroyed = true;
                foreach (var c in g.comps)
                {
                    c.destroyed = true;
                }
            }
            objects.Clear();
            assets.Clear();
            pending.Clear();
            doomed.Clear();
            waiting.Clear();
            overlaps.Clear();
            scenes.Clear();
            prefabs.Clear();
            Resources.Clear();
            SoundLog.Clear();
            Input.Begin(null);
            queuedTouch = null;
            pendingScene = null;
            deferDepth = assetDepth = 0;
            inFrame = false;
            EventSystems.EventSystem.current = null;
            Time.Reset();
            PlayerPrefs.Reload();
        }

        public static void RegisterScene(string name, Action build)
        {
            scenes[name] = build;
        }

        public static void RegisterPrefab(string path, Func<GameObject> build)
        {
            prefabs[path] = build;
        }

        public static void Touch(Vector2 screenPosition)
        {
            queuedTouch = screenPosition;
        }

        public static void Frame()
        {
            inFrame = true;
            try
            {
                Time.Advance();
                Input.Begin(queuedTouch);
                queuedTouch = null;
                foreach (var b in Behaviours(b => b.awakened && !b.started))
                {
                    if (Runnable(b) && !b.started)
                    {
                        b.started = true;
                        Call(b, "Start");
                    }
                }
                CheckTriggers();
                foreach (var b in Behaviours(b => b.started))
                {
                    if (Runnable(b))
                    {
                        Call(b, "Update");
                    }
                }
                var due = waiting.FindAll(c => c.frame < Time.frameCount);
                waiting.RemoveAll(c => c.frame < Time.frameCount);
                foreach (var c in due)
                {
                    c.Step();
                }
                CheckVisibility();
                FlushDestroy();
                if (pendingScene != null)
                {
                    var s = pendingScene;
                    pendingScene = null;
                    LoadNow(s);
                }
                Input.Begin(null);
            }
            finally
            {
                inFrame = false;
            }
        }

        static List<MonoBehaviour> Behaviours(Func<MonoBehaviour, bool> pick)
        {
            return LiveComponents.OfType<MonoBehaviour>().Where(b => b.enabled && pick(b)).ToList();
        }

        static bool Runnable(Behaviour b)
        {
            return !b.destroyed && b.enabled && b.go.activeInHierarchy;
        }

        internal static void Played(Animator animator, string state)
        {
            AnimatorPlayed?.Invoke(animator, state);
        }

        internal static void Report(Exception e)
        {
            Log.WriteLine("Exception: " + e);
        }

        internal static MethodInfo Method(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var m))
            {
                return m;
            }
            const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (var t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                m = t.GetMethods(all).FirstOrDefault(x => x.Name == name && !x.IsAbstract && !x.ContainsGenericParameters && x.GetParameters().Length <= 1);
            }
            return methods[(type, name)] = m;
        }

        internal static void Call(Component c, string name, object arg = null)
        {
            var m = c is MonoBehaviour ? Method(c.GetType(), name) : null;
            if (m == null)
            {
                return;
            }
            try
            {
                m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (Exception e)
            {
                Report(e is TargetInvocationException t ? t.InnerException : e);
            }
        }

        internal static void Send(GameObject g, string name, object arg, bool enabledOnly)
        {
            foreach (var c in g.comps.ToArray())
            {
                if (c is MonoBehaviour b && !b.destroyed && (b.enabled || !enabledOnly))
                {
                    Call(b, name, arg);
                }
            }
        }

        internal static void Register(GameObject g)
        {
            g.order = ++created;
            if (assetDepth > 0)
            {
                g.asset = true;
                assets.Add(g);
            }
            else
            {
                objects.Add(g);
                if (deferDepth > 0)
                {
                    pending.Add(g);
                }
            }
        }

        internal static void Added(GameObject g)
        {
            if (g.asset)
            {
                return;
            }
            if (deferDepth > 0)
            {
                pending.Add(g);
            }
            else if (g.activeInHierarchy)
            {
                Activate(g);
            }
        }

        static void EndDefer()
        {
            if (--deferDepth > 0)
            {
                return;
            }
            var list = pending.Distinct().OrderBy(g => g.order).ToList();
            pending.Clear();
            foreach (var g in list)
            {
                if (!g.destroyed && g.activeInHierarchy)
                {
                    Activate(g);
                }
            }
        }

        static void Activate(GameObject g)
        {
            foreach (var c in g.comps.ToArray())
            {
                if (!g.activeInHierarchy)
                {
                    return;
                }
                if (c.destroyed)
                {
                    continue;
                }
                if (!c.awakened)
                {
                    c.awakened = true;
                    Call(c, "Awake");
                }
                if (c is Behaviour b && b.enabled && !c.onEnabled && !c.destroyed && g.activeInHierarchy)
                {
                    c.onEnabled = true;
                    Call(c, "OnEnable");
                }
            }
        }

        static void Deactivate(GameObject g)
        {
            foreach (var c in g.comps.ToArray())
            {
                if (c is Renderer r)
                {
                    r.visible = false;
                }
                Disable(c);
            }
        }

        static void Disable(Component c)
        {
            (c as MonoBehaviour)?.StopAllCoroutines();
            if (c.onEnabled)
            {
                c.onEnabled = false;
                Call(c, "OnDisable");
            }
        }

        internal static void ActiveChanged(GameObject g, bool was)
        {
            if (g.asset || g.destroyed || was == g.activeInHierarchy)
            {
                return;
            }
            var tree = new List<GameObject>();
            g.Tree(tree, false);
            foreach (var t in tree)
            {
                if (was)
                {
                    Deactivate(t);
                }
                else
                {
                    Added(t);
                }
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (!b.awakened || b.destroyed || !b.go.activeInHierarchy)
            {
                return;
            }
            if (b.enabled != b.onEnabled)
            {
                b.onEnabled = b.enabled;
                Call(b, b.enabled ? "OnEnable" : "OnDisable");
            }
        }

        internal static void QueueDestroy(Object o)
        {
            if (o != null)
            {
                doomed.Add(o);
            }
        }

        static void FlushDestroy()
        {
            while (doomed.Count > 0)
            {
                var list = doomed.ToArray();
                doomed.Clear();
                foreach (var o in list)
                {
                    DestroyNow(o);
                }
            }
            objects.RemoveAll(g => g.destroyed);
        }

        static void DestroyNow(Object o)
        {
            if (o.destroyed)
            {
                return;
            }
            if (o is GameObject g)
            {
                var tree = new List<GameObject>();
                g.Tree(tree, true);
                tree.ForEach(Deactivate);
                foreach (var c in tree.SelectMany(t => t.comps).ToArray())
                {
                    if (c.awakened && !c.destroyed)
                    {
                        Call(c, "OnDestroy");
                    }
                }
                foreach (var t in tree)
                {
                    t.destroyed = true;
                    t.comps.ForEach(c => c.destroyed = true);
                }
                g.transform.parentT?.children.Remove(g.transform);
                g.transform.parentT = null;
            }
            else if (o is Component c)
            {
                // Destroying a Transform is silently ignored here, whereas Unity logs an error.
                if (c is Transform)
                {
                    return;
                }
                Disable(c);
                if (c.awakened)
                {
                    Call(c, "OnDestroy");
                }
                c.go.comps.Remove(c);
                c.destroyed = true;
            }
            else
            {
                o.destroyed = true;
            }
        }

        internal static void LoadScene(string name)
        {
            if (inFrame)
            {
                pendingScene = name;
            }
            else
            {
                LoadNow(name);
            }
        }

        static void LoadNow(string name)
        {
            if (!scenes.TryGetValue(name, out var build))
            {
                Debug.LogError("Scene '" + name + "' is not registered");
                return;
            }
            foreach (var g in objects.ToArray())
            {
                if (!g.destroyed && g.transform.parentT == null && !g.dontDestroy)
                {
                    DestroyNow(g);
                }
            }
            objects.RemoveAll(g => g.destroyed);
            deferDepth++;
            try
            {
                build();
            }
            finally
            {
                EndDefer();
            }
        }

        /// <summary>
        /// Trigger overlaps here are tested between axis-aligned boxes built from transform
        /// position and lossy scale, with rotation ignored. No Rigidbody2D is required and
        /// isTrigger is never read. Only OnTriggerEnter2D is sent, unlike Unity, which needs a
        /// Rigidbody2D on one of the pair and also sends OnTriggerStay2D and OnTriggerExit2D.
        /// </summary>
        static void CheckTriggers()
        {
            var cols = new List<Collider2D>();
            var listens = new List<bool>();
            foreach (var g in Live)
            {
                bool listen = g.comps.Any(c => c is MonoBehaviour b && b.enabled && Method(b.GetType(), "OnTriggerEnter2D") != null);
                foreach (var c in g.comps)
                {
                    if (c is Collider2D col && col.enabled)
                    {
                        cols.Add(col);
                        listens.Add(listen);
                    }
                }
            }
            var center = cols.Select(c => (Vector2)c.transform.TransformPoint(c.offset)).ToArray();
            // A collider that is not a BoxCollider2D gets a zero extent. Because the overlap test
            // below uses a strict less-than, two such colliders never touch, for example two
            // circles at the same point. In Unity, every collider shape has its own area.
            var extent = cols.Select(c => Vector2.Scale(c is BoxCollider2D box ? box.size : Vector2.zero, Abs(c.transform.lossyScale)) / 2f).ToArray();
            var now = new HashSet<(Collider2D, Collider2D)>();
            var enters = new List<(Collider2D, Collider2D)>();
            for (int i = 0; i < cols.Count; i++)
            {
                if (!listens[i])
                {
                    continue;
                }
                for (int j = 0; j < cols.Count; j++)
                {
                    // Two colliders on the same GameObject are never paired in this stub.
                    if (j == i || (listens[j] && j < i) || cols[i].go == cols[j].go)
                    {
                        continue;
                    }
                    if (Math.Abs(center[i].x - center[j].x) < extent[i].x + extent[j].x && Math.Abs(center[i].y - center[j].y) < extent[i].y + extent[j].y)
                    {
                        var pair = i < j ? (cols[i], cols[j]) : (cols[j], cols[i]);
                        now.Add(pair);
                        if (!overlaps.Contains(pair))
                        {
                            enters.Add(pair);
                        }
                    }
                }
            }
            overlaps = now;
            foreach (var (a, b) in enters)
            {
                if (Touching(a, b))
                {
                    Send(a.go, "OnTriggerEnter2D", b, true);
                }
                if (Touching(a, b))
                {
                    Send(b.go, "OnTriggerEnter2D", a, true);
                }
            }
        }

        static bool Touching(Collider2D a, Collider2D b)
        {
            return Runnable(a) && Runnable(b);
        }

        static Vector3 Abs(Vector3 v)
        {
            return new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z));
        }

        /// <summary>
        /// Visibility is judged from the transform position and half the lossy scale against the
        /// main camera's orthographic rectangle. Unity instead tests renderer bounds against every
        /// rendering camera. Only OnBecameInvisible is sent here, never OnBecameVisible, which
        /// Unity also sends.
        /// </summary>
        static void CheckVisibility()
        {
            var cam = Camera.main;
            if (cam == null)
            {
                return;
            }
            var c = cam.transform.position;
            float h = cam.orthographicSize, w = h * cam.aspect;
            var gone = new List<GameObject>();
            foreach (var g in Live)
            {
                foreach (var r in g.comps.OfType<Renderer>())
                {
                    var p = g.transform.position;
                    var s = Abs(g.transform.lossyScale) / 2f;
                    bool seen = r.enabled && Math.Abs(p.x - c.x) <= w + s.x && Math.Abs(p.y - c.y) <= h + s.y;
                    if (r.visible && !seen)
                    {
                        gone.Add(g);
                    }
                    r.visible = seen;
                }
            }
            foreach (var g in gone.Where(g => !g.destroyed && g.activeInHierarchy))
            {
                Send(g, "OnBecameInvisible", null, true);
            }
        }

        internal static Object LoadPrefab(Func<GameObject> build)
        {
            assetDepth++;
            try
            {
                return build();
            }
            finally
            {
                assetDepth--;
            }
        }

        internal static Object Clone(Object original, Vector3 position, Quaternion rotation)
        {
            if (original == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            var src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null)
            {
                throw new ArgumentException("Cannot instantiate " + original);
            }
            var map = new Dictionary<Object, Object>();
            var made = new List<(Component, Component)>();
            deferDepth++;
            try
            {
                var root = CopyTree(src, null, map, made);
                root.name = src.name + "(Clone)";
                root.transform.localPosition = position;
                root.transform.localRotation = rotation;
                foreach (var (from, to) in made)
                {
                    foreach (var f in SerializedFields(from.GetType()))
                    {
                        f.SetValue(to, CopyValue(f.GetValue(from), map));
                    }
                    Fill(to);
                }
            }
            finally
            {
                EndDefer();
            }
            return map[original];
        }

        static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map, List<(Component, Component)> made)
        {
            var g = new GameObject(src.name);
            g.active = src.active;
            map[src] = g;
            map[src.transform] = g.transform;
            g.transform.localPosition = src.transform.localPosition;
            g.transform.localRotation = src.transform.localRotation;
            g.transform.localScale = src.transform.localScale;
            g.transform.parentT = parent;
            parent?.children.Add(g.transform);
            foreach (var c in src.comps.Where(c => !(c is Transform)))
            {
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                g.Attach(n);
                map[c] = n;
                made.Add((c, n));
            }
            foreach (var child in src.transform.children)
            {
                CopyTree(child.go, g.transform, map, made);
            }
            return g;
        }

        static object CopyValue(object v, Dictionary<Object, Object> map)
        {
            switch (v)
            {
                case null:
                    return null;
                case Object o:
                    return map.TryGetValue(o, out var n) ? n : o;
                case Array a:
                    var arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++)
                    {
                        arr.SetValue(CopyValue(a.GetValue(i), map), i);
                    }
                    return arr;
                case IList l when IsList(v.GetType()):
                    var list = (IList)Activator.CreateInstance(v.GetType());
                    foreach (var e in l)
                    {
                        list.Add(CopyValue(e, map));
                    }
                    return list;
            }
            var type = v.GetType();
            if (!IsUserSerializable(type) || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null)
            {
                return v;
            }
            var copy = Activator.CreateInstance(type, true);
            foreach (var f in SerializedFields(type))
            {
                f.SetValue(copy, CopyValue(f.GetValue(v), map));
            }
            return copy;
        }

        static bool IsList(Type t)
        {
            return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
        }

        static bool IsUserSerializable(Type t)
        {
            return t.IsClass && !t.IsAbstract && t.Assembly != typeof(object).Assembly && t.IsDefined(typeof(SerializableAttribute), false)
                && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t);
        }

        static bool IsSerializable(Type t)
        {
            return t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || IsUserSerializable(t)
                || (t.IsArray && IsSerializable(t.GetElementType())) || (IsList(t) && IsSerializable(t.GetGenericArguments()[0]));
        }

        static FieldInfo[] SerializedFields(Type type)
        {
            if (fields.TryGetValue(type, out var found))
            {
                return found;
            }
            var list = new List<FieldInfo>();
            const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (var t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                list.AddRange(t.GetFields(all).Where(f => !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false)
                    && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && IsSerializable(f.FieldType)));
            }
            return fields[type] = list.ToArray();
        }

        internal static void Fill(Component c)
        {
            foreach (var f in SerializedFields(c.GetType()))
            {
                var t = f.FieldType;
                if (f.GetValue(c) != null)
                {
                    continue;
                }
                if (t == typeof(string))
                {
                    f.SetValue(c, "");
                }
                else if (t.IsArray)
                {
                    f.SetValue(c, Array.CreateInstance(t.GetElementType(), 0));
                }
                else if (IsList(t) || (IsUserSerializable(t) && t.GetConstructor(Type.EmptyTypes) != null))
                {
                    f.SetValue(c, Activator.CreateInstance(t));
                }
            }
        }
    }
}
