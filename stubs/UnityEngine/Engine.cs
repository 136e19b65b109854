// Stand-in for the Unity engine's player loop (no Unity here): it runs the game's behaviours
// headless with a fixed 0.02 s frame, loads the scenes that the host registers, copies prefabs
// and runs coroutines. The host drives it with Frame() and touches.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        public static readonly List<GameObject> World = new List<GameObject>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<string, Func<GameObject>> prefabBuilders = new Dictionary<string, Func<GameObject>>();
        static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        static readonly Dictionary<(Type, string, int), MethodInfo> messages = new Dictionary<(Type, string, int), MethodInfo>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly HashSet<Object> doomed = new HashSet<Object>();
        static readonly List<Action> answers = new List<Action>();
        static bool building, buildingPrefab;
        internal static string pendingScene;
        internal static AsyncOperation pendingLoad;
        internal static readonly List<(Rect, string)> labels = new List<(Rect, string)>();

        public static string ActiveScene { get; private set; }
        /// <summary>What GUI.Label drew in the last frame.</summary>
        public static IEnumerable<string> Labels => labels.Select(l => l.Item2);

        /// <summary>Forgets every object, scene and prefab: a new start.</summary>
        public static void Reset()
        {
            World.Clear(); scenes.Clear(); prefabBuilders.Clear(); prefabs.Clear(); coroutines.Clear(); doomed.Clear(); answers.Clear(); labels.Clear();
            pendingScene = null; pendingLoad = null; ActiveScene = null; Time.time = 0;
            Input.touch = null; SceneManager.ClearHandlers(); Physics.Clear(); PlayerPrefs.Reload();
        }

        public static void RegisterScene(string name, Action build) => scenes[name] = build;
        public static void RegisterPrefab(string path, Func<GameObject> build) => prefabBuilders[path] = build;

        internal static GameObject Prefab(string path)
        {
            if (!prefabs.TryGetValue(path, out var prefab) && prefabBuilders.TryGetValue(path, out var build))
            {
                bool was = buildingPrefab;
                buildingPrefab = true;
                prefabs[path] = prefab = build();
                buildingPrefab = was;
            }
            return prefab;
        }

        internal static void Register(GameObject go)
        {
            if (!buildingPrefab) World.Add(go);
        }

        internal static GameObject Root(Object o)
        {
            var t = (o as GameObject)?.transform ?? ((Component)o).transform;
            while (!(t.parent is null)) t = t.parent;
            return t.gameObject;
        }

        static IEnumerable<GameObject> Tree(GameObject go) => new[] { go }.Concat(go.transform.children.ToList().SelectMany(c => Tree(c.gameObject)));

        /// <summary>Every UI and world object in drawing order: parents before children, later siblings above.</summary>
        public static IEnumerable<GameObject> DrawOrder() => World.Where(g => g.transform.parent is null).ToList().SelectMany(Tree);

        /// <summary>Awake for newly active behaviours, then OnEnable or OnDisable where the state changed.</summary>
        internal static void Refresh(GameObject go)
        {
            if (building || buildingPrefab || go.destroyed || !World.Contains(Root(go))) return;
            foreach (var g in Tree(go))
                foreach (var b in g.components.OfType<MonoBehaviour>().ToList())
                {
                    bool shouldLive = g.activeInHierarchy && b.on && !g.destroyed;
                    if (!b.awoken && g.activeInHierarchy)
                    {
                        b.awoken = true;
                        Call(b, "Awake");
                    }
                    if (shouldLive && !b.live) { b.live = true; Call(b, "OnEnable"); }
                    else if (!shouldLive && b.live) { b.live = false; Call(b, "OnDisable"); }
                }
        }

        /// <summary>Public arrays and lists left null are made empty, as Unity's serialized data does.</summary>
        static void FillNullCollections(GameObject root)
        {
            foreach (var b in Tree(root).SelectMany(g => g.components).OfType<MonoBehaviour>())
                foreach (var f in b.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
                    if (f.GetValue(b) == null && (f.FieldType.IsArray || (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>))))
                        f.SetValue(b, f.FieldType.IsArray ? Array.CreateInstance(f.FieldType.GetElementType(), 0) : Activator.CreateInstance(f.FieldType));
        }

        /// <summary>The most derived declaration of a message with that many parameters.</summary>
        internal static MethodInfo Message(Type type, string name, int parameters)
        {
            var key = (type, name, parameters);
            if (messages.TryGetValue(key, out var found)) return found;
            for (var t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameters);
            return messages[key] = found;
        }

        internal static void Call(MonoBehaviour b, string name, object arg = null)
        {
            var m = Message(b.GetType(), name, arg == null ? 0 : 1);
            if (m == null) return;
            Guard(() => m.Invoke(b, arg == null ? null : new[] { arg }));
        }

        /// <summary>Runs a script's handler; what it throws is logged as an error and the game goes on, as in Unity.</summary>
        internal static void Guard(Action handler)
        {
            try { handler(); }
            catch (Exception e) { Debug.LogException(e is TargetInvocationException t ? t.InnerException : e); }
        }

        /// <summary>An outside service's answer, delivered at the start of the next frame.</summary>
        internal static void Answer(Action answer) => answers.Add(answer);

        public static void LoadScene(string name)
        {
            // An unknown name throws here, while Unity's SceneManager.LoadScene logs an error and
            // loads nothing.
            if (!scenes.TryGetValue(name, out var build)) throw new ArgumentException("No scene named " + name);
            foreach (var go in World.Where(g => g.transform.parent is null && !g.kept).ToList())
                DestroyNow(go);
            var before = World.ToList();
            ActiveScene = name;
            building = true;
            try { build(); }
            finally { building = false; }
            var roots = World.Except(before).Where(g => g.transform.parent is null).ToList();
            roots.ForEach(FillNullCollections);
            roots.ForEach(Refresh);
            SceneManager.OnLoaded();
        }

        internal static Object Clone(Object original, Transform parent, bool worldPositionStays, Vector3? position, Quaternion? rotation)
        {
            var source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            foreach (var g in Tree(source))
            {
                var copy = new GameObject(true) { name = g.name, tag = g.tag, layer = g.layer, active = g.active };
                map[g] = copy;
                foreach (var c in g.components)
                    map[c] = copy.Add((Component)Activator.CreateInstance(c.GetType(), true));
            }
            foreach (var pair in map.ToList())
            {
                if (pair.Key is Component c)
                    CopyFields(c, (Component)pair.Value, map);
                else if (((GameObject)pair.Key).transform.parent is Transform p && map.TryGetValue(p, out var newParent))
                    ((GameObject)pair.Value).transform.SetParent((Transform)newParent, false);
            }
            var root = (GameObject)map[source];
            root.name = source.name + "(Clone)";
            foreach (var g in Tree(root)) Register(g);
            root.transform.SetParent(parent, worldPositionStays);
            if (position.HasValue) root.transform.position = position.Value;
            if (rotation.HasValue) root.transform.rotation = rotation.Value;
            FillNullCollections(root);
            Refresh(root);
            return map[original];
        }

        /// <summary>Unity copies serialized fields: public ones of game scripts, and the engine's own state.</summary>
        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (var t = from.GetType(); t != typeof(Object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Unity also copies private fields of game scripts that are marked
                    // SerializeField, which are skipped here. It leaves readonly fields and fields
                    // of types it cannot serialize at their defaults, and those are copied here.
                    if ((f.Attributes & FieldAttributes.NotSerialized) != 0 || (!f.IsPublic && t.Assembly != typeof(Engine).Assembly)) continue;
                    f.SetValue(to, Remap(f.GetValue(from), map));
                }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case Object o: return map.TryGetValue(o, out var copy) ? copy : o;
                case Array a:
                    var array = (Array)a.Clone();
                    for (int i = 0; i < array.Length; i++) array.SetValue(Remap(array.GetValue(i), map), i);
                    return array;
                case IList list when value.GetType().IsGenericType:
                    var newList = (IList)Activator.CreateInstance(value.GetType());
                    foreach (var item in list) newList.Add(Remap(item, map));
                    return newList;
                // Instances of plain serializable classes, in fields or in collections, are shared
                // by the original and the copy here, while Unity gives the copy its own instances.
                default: return value;
            }
        }

        internal static void Destroy(Object o) => doomed.Add(o);

        /// <summary>
        /// No OnDestroy message is sent here, while Unity sends it to each behaviour that had been
        /// awake before the object or component goes.
        /// </summary>
        static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject go)
            {
                go.active = false;
                Refresh(go);
                foreach (var g in Tree(go).ToList())
                {
                    g.destroyed = true;
                    g.components.ForEach(c => c.destroyed = true);
                    World.Remove(g);
                }
                go.transform.SetParent(null, false);
            }
            else if (o is Component c)
            {
                if (c is Behaviour b) b.enabled = false;
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { Owner = owner, Routine = routine };
            Step(co);
            if (!co.Done) coroutines.Add(co);
            return co;
        }

        static void Step(Coroutine co)
        {
            if (!co.Routine.MoveNext()) { co.Done = true; return; }
            // Any value other than WaitForSeconds resumes on the next frame. So a nested
            // coroutine, WaitForEndOfFrame or an AsyncOperation is not waited on, as it would be
            // in Unity.
            co.WakeAt = co.Routine.Current is WaitForSeconds w ? Time.time + w.Seconds : Time.time;
        }

        /// <summary>One frame: services' answers, Start, UI events, FixedUpdate, physics, Update, coroutines, OnGUI, then destroys and scene loads.</summary>
        public static void Frame()
        {
            Time.time += Time.deltaTime;
            var due = answers.ToList();
            answers.Clear();
            due.ForEach(Guard);
            var behaviours = World.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
            foreach (var b in behaviours.Where(b => b.live && !b.started).ToList())
            {
                b.started = true;
                Call(b, "Start");
            }
            EventSystems.EventSystem.current.Process();
            Run(behaviours, "FixedUpdate");
            Physics.Step();
            // No LateUpdate pass follows here, while Unity sends LateUpdate to live behaviours
            // after every Update, so such methods never run.
            Run(behaviours, "Update");
            foreach (var co in coroutines.ToList())
            {
                if (co.Owner.destroyed || !co.Owner.gameObject.activeInHierarchy) { co.Done = true; continue; }
                if (co.WakeAt <= Time.time + 1e-4f) Step(co);
            }
            coroutines.RemoveAll(c => c.Done);
            labels.Clear();
            // OnGUI runs once per frame here, while Unity calls it at least twice a frame, for
            // layout and repaint, and again for each input event.
            Run(behaviours, "OnGUI");
            foreach (var o in doomed.ToList()) DestroyNow(o);
            doomed.Clear();
            if (pendingLoad != null && !pendingLoad.isDone)
            {
                pendingLoad.progress = 0.9f;
                if (!pendingLoad.allowSceneActivation) return;
                pendingLoad.isDone = true;
                pendingLoad.progress = 1;
            }
            if (pendingScene != null)
            {
                var name = pendingScene;
                pendingScene = null;
                pendingLoad = null;
                LoadScene(name);
            }
        }

        static void Run(List<MonoBehaviour> behaviours, string message)
        {
            foreach (var b in behaviours)
                if (b.live && b.started && !b.destroyed)
                    Call(b, message);
        }
    }

    public class Coroutine
    {
        internal MonoBehaviour Owner;
        internal IEnumerator Routine;
        internal float WakeAt;
        internal bool Done;
    }

    public class WaitForSeconds
    {
        internal float Seconds;
        public WaitForSeconds(float seconds) { Seconds = seconds; }
    }

    public class AsyncOperation
    {
        public float progress;
        public bool isDone;
        public bool allowSceneActivation = true;
    }
}
