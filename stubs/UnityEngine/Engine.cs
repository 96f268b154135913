// Stand-in for the game engine's player loop; not an engine type: the host's handle to run frames, load scenes, register prefabs and feed input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float Step = 1f / 60f;

        private static readonly List<GameObject> _objects = new List<GameObject>();
        private static readonly List<Object> _toDestroy = new List<Object>();
        private static readonly List<Routine> _routines = new List<Routine>();
        private static readonly Dictionary<int, Action> _scenes = new Dictionary<int, Action>();
        private static readonly Dictionary<string, GameObject> _prefabs = new Dictionary<string, GameObject>();
        private static readonly Dictionary<(Type, string), MethodInfo> _methods = new Dictionary<(Type, string), MethodInfo>();
        private static bool _building;
        private static int _pendingScene = -1;

        internal static bool MakingAsset { get; private set; }

        internal static event Action Cleared;

        /// <summary>
        /// Raised at the start of each frame's update, where a UI manager would run.
        /// </summary>
        public static event Action FrameStarted;

        public static readonly List<Exception> Errors = new List<Exception>();

        public static bool QuitRequested { get; internal set; }

        public static bool IsLoading
        {
            get { return _pendingScene >= 0; }
        }

        public static IEnumerable<GameObject> Roots
        {
            get { return _objects.Where(o => o.transform.parent == null).ToList(); }
        }

        public static void RegisterScene(int index, Action build)
        {
            _scenes[index] = build;
        }

        public static void RegisterPrefab(string path, Action<GameObject> build)
        {
            MakingAsset = true;
            try
            {
                var prefab = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
                build(prefab);
                _prefabs[path] = prefab;
            }
            finally
            {
                MakingAsset = false;
            }
        }

        internal static GameObject Prefab(string path)
        {
            _prefabs.TryGetValue(path, out var prefab);
            return prefab;
        }

        /// <summary>
        /// Finds a live object by name, active or not; null when there is none.
        /// </summary>
        public static GameObject Find(string name)
        {
            return _objects.FirstOrDefault(o => o.name == name);
        }

        /// <summary>
        /// Drops every object, coroutine, input and saved preference: a fresh engine for the next test.
        /// </summary>
        public static void Reset()
        {
            foreach (var o in _objects)
            {
                Mark(o);
            }
            _objects.Clear();
            _toDestroy.Clear();
            _routines.Clear();
            _pendingScene = -1;
            QuitRequested = false;
            Errors.Clear();
            Time.Reset();
            Input.Clear();
            // Reset sets a fixed 720 by 1280 screen, where Unity's Screen reports the actual
            // display size.
            Screen.width = 720;
            Screen.height = 1280;
            PlayerPrefs.Open(null);
            Physics2D.Clear();
            Cleared?.Invoke();
        }

        public static void LoadScene(int index)
        {
            foreach (var root in Roots.Where(o => !o._keep))
            {
                DestroyNow(root);
            }
            _pendingScene = -1;
            _building = true;
            var before = _objects.Count;
            try
            {
                _scenes[index]();
            }
            finally
            {
                _building = false;
            }
            foreach (var o in _objects.Skip(before).ToList())
            {
                if (o.activeInHierarchy)
                {
                    Wake(o, false);
                }
            }
            Debug.Log("[Engine] - Scene " + index + " loaded");
            if (index > 0)
            {
                Broadcast("OnLevelWasLoaded", index);
            }
        }

        internal static void RequestLoad(int index)
        {
            _pendingScene = index;
        }

        public static void PressKey(KeyCode key)
        {
            Input.Keys.Add(key);
        }

        public static void SetMouse(Vector2 position, bool down, bool up)
        {
            Input.mousePosition = position;
            Input.MouseDown = down;
            Input.MouseUp = up;
        }

        public static void SetTouch(Touch touch)
        {
            Input.Touches.Add(touch);
        }

        public static void Focus(bool focus)
        {
            Broadcast("OnApplicationFocus", focus);
        }

        public static void RunSeconds(float seconds)
        {
            RunFrames((int)Math.Round(seconds / Step));
        }

        public static void RunFrames(int count)
        {
            for (var i = 0; i < count && !QuitRequested; i++)
            {
                RunFrame();
            }
        }

        public static void RunFrame()
        {
            Time.Advance();
            StartNew();
            // FixedUpdate is sent exactly once per frame here, just before physics steps by the
            // frame's deltaTime; Unity runs it zero or more times per frame on its own fixed
            // timestep.
            Broadcast("FixedUpdate");
            Physics2D.Simulate(Time.deltaTime);
            FrameStarted?.Invoke();
            Broadcast("Update");
            RunRoutines(false);
            Broadcast("LateUpdate");
            RunRoutines(true);
            foreach (var o in _toDestroy.ToList())
            {
                DestroyNow(o);
            }
            _toDestroy.Clear();
            if (_pendingScene >= 0)
            {
                LoadScene(_pendingScene);
            }
            Input.Clear();
        }

        internal static void Register(GameObject o)
        {
            _objects.Add(o);
        }

        internal static void Added(Component component)
        {
            if (!_building && !component.gameObject._isAsset && component is Behaviour b && component.gameObject.activeInHierarchy)
            {
                WakeOne(b);
            }
        }

        internal static void Activate(GameObject o, bool active)
        {
            if (_building || o._isAsset)
            {
                return;
            }
            if (active)
            {
                Wake(o, true);
            }
            else
            {
                Sleep(o);
            }
        }

        private static void Wake(GameObject o, bool children)
        {
            foreach (var b in o._components.OfType<Behaviour>().ToList())
            {
                WakeOne(b);
            }
            if (children)
            {
                foreach (var child in o.transform._children.ToList())
                {
                    if (child.gameObject._active)
                    {
                        Wake(child.gameObject, true);
                    }
                }
            }
        }

        private static void WakeOne(Behaviour b)
        {
            if (!b._awoken)
            {
                b._awoken = true;
                Send(b, "Awake");
            }
            if (b.enabled && !b._destroyed)
            {
                Send(b, "OnEnable");
            }
        }

        private static void Sleep(GameObject o)
        {
            foreach (var b in o._components.OfType<Behaviour>().ToList())
            {
                if (b._awoken && b.enabled)
                {
                    Send(b, "OnDisable");
                }
            }
            foreach (var child in o.transform._children.ToList())
            {
                if (child.gameObject._active)
                {
                    Sleep(child.gameObject);
                }
            }
            _routines.RemoveAll(r => r.Steps != null && !r.Owner.gameObject.activeInHierarchy);
        }

        internal static GameObject Clone(GameObject original)
        {
            var map = new Dictionary<Object, Object>();
            var copy = CloneTree(original, null, map);
            copy.name = original.name + "(Clone)";
            copy.transform.position = original.transform.position;
            foreach (var pair in map)
            {
                if (pair.Key is Component from && !(from is Transform))
                {
                    CopyFields(from, (Component)pair.Value, map);
                }
            }
            if (copy._active && !_building)
            {
                Wake(copy, true);
            }
            return copy;
        }

        private static GameObject CloneTree(GameObject original, Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(original.name) { tag = original.tag, layer = original.layer, _active = original._active };
            copy.transform.parent = parent;
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localScale = original.transform.localScale;
            map[original] = copy;
            map[original.transform] = copy.transform;
            foreach (var component in original._components.Where(c => !(c is Transform)))
            {
                var c = (Component)Activator.CreateInstance(component.GetType(), true);
                c.gameObject = copy;
                copy._components.Add(c);
                map[component] = c;
            }
            foreach (var child in original.transform._children)
            {
                CloneTree(child.gameObject, copy.transform, map);
            }
            return copy;
        }

        /// <summary>
        /// Copies what the engine would serialize (public fields and the stand-ins' own value fields),
        /// pointing references into the original at their copies.
        /// </summary>
        private static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            var stubs = typeof(Engine).Assembly;
            for (var type = from.GetType(); type != typeof(MonoBehaviour) && type != typeof(Component); type = type.BaseType)
            {
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    var own = type.Assembly == stubs && (field.FieldType.IsValueType || field.FieldType == typeof(string));
                    if (typeof(Delegate).IsAssignableFrom(field.FieldType) || !(field.IsPublic || own || field.IsDefined(typeof(SerializeField))))
                    {
                        continue;
                    }
                    // Any other value is set on the copy as the same instance, so a List, a plain
                    // class or the non-engine items of an array end up shared between original and
                    // clone. Public fields of types Unity does not serialize, such as a
                    // Dictionary, are copied too. Unity's Instantiate gives the clone its own
                    // copies of serialized lists and classes and leaves unserialized fields at
                    // their initial values.
                    var value = field.GetValue(from);
                    if (value is Object o && map.TryGetValue(o, out var mapped))
                    {
                        value = mapped;
                    }
                    else if (value is Array array)
                    {
                        var items = (Array)array.Clone();
                        for (var i = 0; i < items.Length; i++)
                        {
                            if (items.GetValue(i) is Object item && map.TryGetValue(item, out var mappedItem))
                            {
                                items.SetValue(mappedItem, i);
                            }
                        }
                        value = items;
                    }
                    field.SetValue(to, value);
                }
            }
        }

        internal static void Destroy(Object o)
        {
            if (!ReferenceEquals(o, null) && !_toDestroy.Contains(o))
            {
                _toDestroy.Add(o);
            }
        }

        private static void DestroyNow(Object o)
        {
            if (o._destroyed)
            {
                return;
            }
            // A component passed to Destroy is only marked destroyed: it stays in its object's
            // component list and gets neither OnDisable nor OnDestroy, whereas Unity removes it
            // and sends those messages.
            if (!(o is GameObject go))
            {
                o._destroyed = true;
                return;
            }
            if (go.activeInHierarchy)
            {
                Sleep(go);
            }
            go.transform.parent = null;
            DestroyTree(go);
        }

        private static void DestroyTree(GameObject go)
        {
            foreach (var b in go._components.OfType<Behaviour>().ToList())
            {
                if (b._awoken)
                {
                    Send(b, "OnDestroy");
                }
            }
            foreach (var child in go.transform._children.ToList())
            {
                DestroyTree(child.gameObject);
            }
            Mark(go);
            _objects.Remove(go);
        }

        private static void Mark(GameObject go)
        {
            go._destroyed = true;
            foreach (var c in go._components)
            {
                c._destroyed = true;
            }
        }

        private static void StartNew()
        {
            while (true)
            {
                var due = Behaviours().Where(b => !b._started).ToList();
                if (due.Count == 0)
                {
                    return;
                }
                foreach (var b in due)
                {
                    b._started = true;
                    Send(b, "Start");
                }
            }
        }

        private static IEnumerable<MonoBehaviour> Behaviours()
        {
            return _objects.Where(o => o.activeInHierarchy).SelectMany(o => o._components.OfType<MonoBehaviour>()).Where(b => b.enabled).ToList();
        }

        private static void Broadcast(string message, params object[] args)
        {
            foreach (var b in Behaviours())
            {
                if (!b._destroyed && b.enabled && b.gameObject.activeInHierarchy)
                {
                    Send(b, message, args);
                }
            }
        }

        /// <summary>
        /// Sends a message to every behaviour of one object, as collisions and triggers do.
        /// </summary>
        internal static void SendToObject(GameObject o, string message, object arg)
        {
            foreach (var b in o._components.OfType<MonoBehaviour>().ToList())
            {
                if (b.enabled && o.activeInHierarchy)
                {
                    Send(b, message, arg);
                }
            }
        }

        /// <summary>
        /// Calls a message method found by name, public or private, as the engine does; an exception is
        /// printed and kept in Errors, and the frame goes on.
        /// </summary>
        internal static void Send(Behaviour b, string message, params object[] args)
        {
            var method = Find(b.GetType(), message, args.Length);
            if (method == null)
            {
                return;
            }
            try
            {
                // A message that returns IEnumerator runs as a coroutine, as Start may.
                if (method.Invoke(b, method.GetParameters().Length == 0 ? null : args) is IEnumerator routine)
                {
                    ((MonoBehaviour)b).StartCoroutine(routine);
                }
            }
            catch (TargetInvocationException ex)
            {
                Errors.Add(ex.InnerException);
                Debug.LogException(ex.InnerException);
            }
        }

        private static MethodInfo Find(Type type, string message, int argCount)
        {
            if (_methods.TryGetValue((type, message), out var found))
            {
                return found;
            }
            for (var t = type; t != null && t != typeof(Behaviour); t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == message && (m.GetParameters().Length == argCount || m.GetParameters().Length == 0));
                if (found != null)
                {
                    break;
                }
            }
            _methods[(type, message)] = found;
            return found;
        }

        internal static Coroutine Schedule(MonoBehaviour owner, string method, IEnumerator routine, float delay)
        {
            var r = new Routine { Owner = owner, Method = method, Steps = routine, WakeAt = Time.time + delay, Frame = Time.frameCount };
            if (routine == null)
            {
                _routines.Add(r);
            }
            else
            {
                Advance(r);
            }
            return new Coroutine();
        }

        internal static void Cancel(MonoBehaviour owner, string method)
        {
            _routines.RemoveAll(r => r.Owner == owner && r.Method == method);
        }

        private static void RunRoutines(bool endOfFrame)
        {
            foreach (var r in _routines.ToList())
            {
                if (!_routines.Contains(r) || r.EndOfFrame != endOfFrame || (!endOfFrame && (r.Frame >= Time.frameCount || r.WakeAt > Time.time + 0.0001f)))
                {
                    continue;
                }
                _routines.Remove(r);
                if (r.Owner == null)
                {
                    continue;
                }
                if (r.Steps == null)
                {
                    Send(r.Owner, r.Method);
                }
                else
                {
                    Advance(r);
                }
            }
        }

        private static void Advance(Routine r)
        {
            try
            {
                if (!r.Steps.MoveNext())
                {
                    return;
                }
            }
            catch (Exception ex)
            {
                Errors.Add(ex);
                Debug.LogException(ex);
                return;
            }
            r.Frame = Time.frameCount;
            // Only WaitForEndOfFrame and WaitForSeconds are told apart. Yielding null, a
            // Coroutine, another IEnumerator or any other value resumes on the next frame, unlike
            // Unity, which waits for a yielded coroutine or enumerator to finish first.
            r.EndOfFrame = r.Steps.Current is WaitForEndOfFrame;
            r.WakeAt = r.Steps.Current is WaitForSeconds wait ? Time.time + wait.Seconds : 0;
            _routines.Add(r);
        }

        private sealed class Routine
        {
            public MonoBehaviour Owner;
            public string Method;
            public IEnumerator Steps;
            public float WakeAt;
            public int Frame;
            public bool EndOfFrame;
        }
    }
}
