// Stand-in for the Unity player loop: scenes, lifecycle messages, frames, coroutines, destruction.
// Not part of Unity's API: the host (the program that plays the engine's part) drives it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        static readonly List<GameObject> _objects = new List<GameObject>();
        static readonly List<(string name, Action build)> _scenes = new List<(string, Action)>();
        static readonly List<Object> _toDestroy = new List<Object>();
        static readonly Dictionary<(Type, string), MethodInfo> _messages = new Dictionary<(Type, string), MethodInfo>();
        static readonly List<Coroutine> _coroutines = new List<Coroutine>();
        static bool _inFrame;
        static int? _pendingScene;
        static float _fixedAccumulator;

        public static bool IsLoading { get; private set; }
        public static SceneManagement.Scene ActiveScene { get; private set; }
        public static IEnumerable<GameObject> AllObjects => _objects.Where(g => !g._destroyed).ToArray();
        public static IEnumerable<GameObject> SceneObjects => _objects.Where(g => !g._destroyed && !g.transform.root.gameObject._dontDestroy).ToArray();
        public static IReadOnlyList<string> SceneNames => _scenes.Select(s => s.name).ToList();

        public static void RegisterScene(string name, Action build) => _scenes.Add((name, build));

        public static void LoadScene(string name)
        {
            var index = _scenes.FindIndex(s => s.name == name);
            if (index < 0) throw new ArgumentException($"Scene '{name}' couldn't be loaded because it has not been added to the build settings");
            LoadScene(index);
        }

        public static void LoadScene(int index)
        {
            if (index < 0 || index >= _scenes.Count) throw new ArgumentException($"Scene with build index {index} couldn't be loaded");
            if (_inFrame) { _pendingScene = index; return; }
            foreach (var go in SceneObjects.Where(g => g.transform.parent == null)) Destroy(go);
            ProcessDestroys();
            ActiveScene = new SceneManagement.Scene(_scenes[index].name, index);
            IsLoading = true;
            try { _scenes[index].build(); }
            finally { IsLoading = false; }
            // Execution order is applied only to these Awake and OnEnable calls at load; Start,
            // Update and the other messages run in object order, while Unity orders them all by
            // it.
            var pending = SceneObjects.Where(g => g.activeInHierarchy).SelectMany(g => g._components.OfType<MonoBehaviour>())
                .OrderBy(mb => mb.GetType().GetCustomAttribute<DefaultExecutionOrder>()?.order ?? 0).ToList();
            foreach (var mb in pending) Wake(mb);
            ProcessDestroys();
        }

        /// <summary>One frame of dt seconds: Start, fixed steps with physics, Update, agents and animators, coroutines, LateUpdate.</summary>
        public static void Step(float dt)
        {
            _inFrame = true;
            try
            {
                Time.Advance(dt);
                CallStarts();
                _fixedAccumulator += Time.deltaTime;
                while (_fixedAccumulator >= Time.fixedDeltaTime - 1e-5f)
                {
                    _fixedAccumulator -= Time.fixedDeltaTime;
                    Time._inFixed = true;
                    Broadcast("FixedUpdate");
                    Physics.Simulate(Time.fixedDeltaTime);
                    Time._inFixed = false;
                }
                Broadcast("Update");
                foreach (var c in Live<Component>().ToArray())
                    if (c is IEngineTicked t && !c._destroyed && c.gameObject.activeInHierarchy) Guard(c, t.EngineTick);
                ResumeCoroutines();
                Broadcast("LateUpdate");
            }
            finally { _inFrame = false; }
            ProcessDestroys();
            if (_pendingScene is int next) { _pendingScene = null; LoadScene(next); }
        }

        /// <summary>Takes a built object out of the scene, as a prefab asset that Instantiate copies.</summary>
        public static void MakeAsset(GameObject prefab)
        {
            foreach (var g in Subtree(prefab)) _objects.Remove(g);
        }

        internal static IEnumerable<T> Live<T>() => _objects.Where(g => !g._destroyed).SelectMany(g => g._components.OfType<T>());

        internal static void Register(GameObject go) => _objects.Add(go);

        internal static IEnumerable<GameObject> Subtree(GameObject root)
        {
            yield return root;
            foreach (var child in root.transform._children.ToArray())
                foreach (var g in Subtree(child.gameObject)) yield return g;
        }

        internal static void OnComponentAdded(Component c)
        {
            if (c is MonoBehaviour mb && !IsLoading && c.gameObject.activeInHierarchy) Wake(mb);
        }

        internal static void OnActiveChanged(GameObject root, bool nowActive)
        {
            if (IsLoading) return;
            foreach (var go in Subtree(root).Where(g => g == root || g._activeSelf).ToArray())
                foreach (var mb in go._components.OfType<MonoBehaviour>().ToArray())
                {
                    if (nowActive) Wake(mb);
                    else
                    {
                        foreach (var co in mb._coroutines) co.done = true;
                        if (mb._awoken && mb.enabled) Invoke(mb, "OnDisable", Array.Empty<object>(), false);
                    }
                }
        }

        static void Wake(MonoBehaviour mb)
        {
            if (mb._destroyed || !mb.gameObject.activeInHierarchy) return;
            if (!mb._awoken)
            {
                mb._awoken = true;
                Invoke(mb, "Awake", Array.Empty<object>(), false);
            }
            else if (!mb.enabled) return;
            if (mb.enabled && !mb._destroyed && mb.gameObject.activeInHierarchy) Invoke(mb, "OnEnable", Array.Empty<object>(), false);
        }

        static void CallStarts()
        {
            foreach (var mb in Live<MonoBehaviour>().ToArray())
            {
                if (mb._started || !mb._awoken || mb._destroyed || !mb.isActiveAndEnabled) continue;
                mb._started = true;
                var result = Invoke(mb, "Start", Array.Empty<object>(), false);
                if (result is IEnumerator routine) StartCoroutine(mb, routine, null);
            }
        }

        static void Broadcast(string message)
        {
            foreach (var mb in Live<MonoBehaviour>().ToArray())
                if (mb._started && !mb._destroyed && mb.isActiveAndEnabled) Invoke(mb, message, Array.Empty<object>(), false);
        }

        /// <summary>The most derived declaration of a message method, private ones included.</summary>
        internal static MethodInfo FindMessage(Type type, string name)
        {
            if (_messages.TryGetValue((type, name), out var m)) return m;
            for (var t = type; t != null && t != typeof(MonoBehaviour) && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name);
            return _messages[(type, name)] = m;
        }

        internal static object Invoke(MonoBehaviour mb, string name, object[] args, bool sendMessage)
        {
            var m = FindMessage(mb.GetType(), name);
            if (m == null) return null;
            var parameters = m.GetParameters();
            if (sendMessage && parameters.Length == 1 && args.Length == 1 && args[0] != null && !parameters[0].ParameterType.IsInstanceOfType(args[0]))
                args = new[] { Convert.ChangeType(args[0], parameters[0].ParameterType) };
            if (parameters.Length != args.Length) args = parameters.Length == 0 ? Array.Empty<object>() : args;
            if (parameters.Length != args.Length) return null;
            object result = null;
            Guard(mb, () => result = m.Invoke(mb, args));
            return result;
        }

        /// <summary>Like the engine, an exception in a script is logged and the frame goes on.</summary>
        internal static void Guard(Object context, Action action)
        {
            try { action(); }
            catch (Exception e)
            {
                while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
                Debug.LogError($"{e.GetType().Name}: {e.Message} ({context?.name})\n{e.StackTrace}");
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            var co = new Coroutine { routine = routine, owner = owner, methodName = methodName };
            if (!owner.gameObject.activeInHierarchy) throw new InvalidOperationException($"Coroutine couldn't be started because the game object '{owner.name}' is inactive!");
            owner._coroutines.Add(co);
            _coroutines.Add(co);
            Advance(co);
            return co;
        }

        static void Advance(Coroutine co)
        {
            bool more = false;
            Guard(co.owner, () => more = co.routine.MoveNext());
            if (!more) { co.done = true; return; }
            var y = co.routine.Current;
            co.yieldFrame = Time.frameCount;
            // Any other yielded value, null included, resumes the coroutine on the next frame,
            // after the agents and animators; in Unity WaitForFixedUpdate and WaitForEndOfFrame
            // resume at their own points of the frame.
            co.waitFor = y switch
            {
                WaitForSeconds w => (object)(Time.time + w.seconds),
                WaitForSecondsRealtime r => new RealtimeUntil(Time.unscaledTime + r.seconds),
                IEnumerator nested => StartCoroutine(co.owner, nested, null),
                _ => y
            };
        }

        sealed class RealtimeUntil { public readonly float until; public RealtimeUntil(float until) { this.until = until; } }

        static void ResumeCoroutines()
        {
            foreach (var co in _coroutines.ToArray())
            {
                if (co.done || co.owner._destroyed) continue;
                if (co.yieldFrame >= Time.frameCount) continue;
                bool ready = co.waitFor switch
                {
                    float until => Time.time >= until,
                    RealtimeUntil r => Time.unscaledTime >= r.until,
                    Coroutine inner => inner.done,
                    _ => true
                };
                if (ready) Advance(co);
            }
            _coroutines.RemoveAll(c => c.done || c.owner._destroyed);
            foreach (var mb in _coroutines.Select(c => c.owner).Distinct().ToArray()) mb._coroutines.RemoveAll(c => c.done);
        }

        internal static void MarkDontDestroy(Object obj)
        {
            var go = obj as GameObject ?? (obj as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject._dontDestroy = true;
        }

        internal static void Destroy(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj._destroyed) return;
            _toDestroy.Add(obj);
            // Outside a frame and outside loading, the object is gone at once; Unity defers
            // Destroy until after the current frame's update loop.
            if (!_inFrame && !IsLoading) ProcessDestroys();
        }

        static void ProcessDestroys()
        {
            while (_toDestroy.Count > 0)
            {
                var obj = _toDestroy[0];
                _toDestroy.RemoveAt(0);
                if (obj._destroyed) continue;
                if (obj is GameObject go)
                {
                    var all = Subtree(go).ToList();
                    foreach (var g in all)
                        foreach (var mb in g._components.OfType<MonoBehaviour>())
                            if (mb._awoken && mb.enabled && g.activeInHierarchy) Invoke(mb, "OnDisable", Array.Empty<object>(), false);
                    foreach (var g in all)
                        foreach (var mb in g._components.OfType<MonoBehaviour>())
                            if (mb._awoken) Invoke(mb, "OnDestroy", Array.Empty<object>(), false);
                    go.transform.parent?._children.Remove(go.transform);
                    foreach (var g in all)
                    {
                        g._destroyed = true;
                        foreach (var c in g._components) c._destroyed = true;
                        _objects.Remove(g);
                    }
                }
                else if (obj is Component c)
                {
                    // Only OnDestroy is sent here; Unity sends OnDisable first to an enabled
                    // component it destroys.
                    if (c is MonoBehaviour mb && mb._awoken) Invoke(mb, "OnDestroy", Array.Empty<object>(), false);
                    c._destroyed = true;
                    c.gameObject._components.Remove(c);
                }
                else obj._destroyed = true;
            }
        }

        internal static T Clone<T>(T original, Vector3? position, Quaternion? rotation) where T : Object
        {
            // The copy shares every reference field with the original and keeps its name; Unity
            // gives it its own serialized data and adds (Clone) to the name.
            if (original is ScriptableObject) return (T)original.ShallowClone();
            var sourceGo = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            var copy = CloneObject(sourceGo, null, map);
            copy.name = sourceGo.name + "(Clone)";
            if (position.HasValue) copy.transform.position = position.Value;
            if (rotation.HasValue) copy.transform.rotation = rotation.Value;
            foreach (var pair in map.Where(p => p.Key is Component)) Remap((Component)pair.Value, map);
            if (!IsLoading)
                foreach (var g in Subtree(copy).Where(g => g.activeInHierarchy).ToArray())
                    foreach (var mb in g._components.OfType<MonoBehaviour>().ToArray()) Wake(mb);
            return (T)map[original];
        }

        static GameObject CloneObject(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name) { tag = src.tag, layer = src.layer };
            go._activeSelf = src._activeSelf;
            map[src] = go;
            map[src.transform] = go.transform;
            if (src.transform is RectTransform)
            {
                var rt = new RectTransform();
                go._components[0] = rt;
                rt._gameObject = go;
                go.SetTransform(rt);
            }
            go.transform.localPosition = src.transform.localPosition;
            go.transform.localRotation = src.transform.localRotation;
            go.transform.localScale = src.transform.localScale;
            if (parent != null) go.transform.SetParent(parent, false);
            foreach (var c in src._components.Where(c => !(c is Transform)))
            {
                // Every field is copied, serialized or not, and a list or array stays shared with
                // the original unless Remap replaces it; Unity copies only serialized data, and
                // each copy gets its own collections.
                var copy = (Component)c.ShallowClone();
                copy.OnCloned();
                go.Attach(copy);
                map[c] = copy;
            }
            foreach (Transform child in src.transform) CloneObject(child.gameObject, go.transform, map);
            return go;
        }

        static void Remap(Component c, Dictionary<Object, Object> map)
        {
            for (var t = c.GetType(); t != null && t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    var v = f.GetValue(c);
                    // Only references held directly in a field, or in a list or array field, are
                    // remapped; Unity also remaps them inside nested serializable objects.
                    if (v is Object o && map.TryGetValue(o, out var mapped)) f.SetValue(c, mapped);
                    else if (v is IList list && !(v is Array) && list.Cast<object>().Any(e => e is Object eo && map.ContainsKey(eo)))
                    {
                        var copy = (IList)Activator.CreateInstance(v.GetType());
                        foreach (var e in list) copy.Add(e is Object eo && map.TryGetValue(eo, out var m) ? m : e);
                        f.SetValue(c, copy);
                    }
                    else if (v is Array arr && arr.Cast<object>().Any(e => e is Object eo && map.ContainsKey(eo)))
                    {
                        var copy = (Array)arr.Clone();
                        for (int i = 0; i < copy.Length; i++)
                            if (copy.GetValue(i) is Object eo && map.TryGetValue(eo, out var m)) copy.SetValue(m, i);
                        f.SetValue(c, copy);
                    }
                }
        }
    }

    /// <summary>Engine-side components (agents, animators) that move once a frame after Update.</summary>
    internal interface IEngineTicked { void EngineTick(); }
}
