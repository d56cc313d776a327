// Stand-in for the Unity engine (the host), written for this project: the player loop that the host
// program steps frame by frame (life-cycle messages in Unity's order, coroutines, end-of-frame
// destruction), scene loading through builders that the host registers, and Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class StandIn
    {
        /// <summary>The fixed step of one frame, in seconds.</summary>
        public const float FrameTime = 1f / 30f;

        internal static readonly List<GameObject> gameObjects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
        static readonly Dictionary<int, string> sceneNames = new Dictionary<int, string>();
        static readonly List<AsyncOperation> loading = new List<AsyncOperation>();
        static string pendingScene;

        static StandIn() { JavaStandIns.QuitRequested += Application.Quit; }

        /// <summary>Exceptions thrown by the game's scripts; Unity logs them and goes on, and so does this loop.</summary>
        public static readonly List<Exception> errors = new List<Exception>();

        public static bool quitRequested { get; private set; }
        public static string activeScene { get; private set; }

        // ---- scenes ----

        public static void RegisterScene(string name, int buildIndex, Action build)
        {
            sceneBuilders[name] = build;
            sceneNames[buildIndex] = name;
        }

        internal static string SceneName(int index)
        {
            string name;
            if (!sceneNames.TryGetValue(index, out name)) throw new ArgumentException("No scene at build index " + index);
            return name;
        }

        /// <summary>Loads a scene now: every object but the DontDestroyOnLoad ones goes, then its builder runs.</summary>
        public static void LoadScene(string name)
        {
            Action build;
            if (!sceneBuilders.TryGetValue(name, out build)) throw new ArgumentException("No scene named " + name);
            foreach (GameObject go in gameObjects.ToArray())
                if (go.transform.parent == null && !go.dontDestroyOnLoad) DestroyNow(go);
            activeScene = name;
            // As Unity loads a scene: every object and field is in place before the first Awake.
            int first = gameObjects.Count;
            building = true;
            try { build(); }
            finally { building = false; }
            foreach (GameObject go in gameObjects.Skip(first).ToArray())
                if (go.transform.parent == null) Refresh(go);
        }

        static bool building;

        internal static void RequestScene(string name) { pendingScene = name; }

        internal static AsyncOperation LoadSceneAsync(string name)
        {
            var op = new AsyncOperation { sceneName = name };
            loading.Add(op);
            return op;
        }

        // ---- the frame ----

        /// <summary>Runs one frame of FrameTime seconds.</summary>
        public static void Step()
        {
            // Unlike Unity's player loop, a frame here sends no FixedUpdate or OnGUI and runs no
            // physics or rendering; it runs Start, Update, coroutines, LateUpdate, end-of-frame
            // coroutines, due destroys and scene loads, in that order.
            Time.Advance(FrameTime);
            RunStarts();
            foreach (MonoBehaviour mb in behaviours.ToArray()) if (mb.started && Live(mb)) Call(mb, "Update");
            Tick(false);
            foreach (MonoBehaviour mb in behaviours.ToArray()) if (mb.started && Live(mb)) Call(mb, "LateUpdate");
            Tick(true);
            foreach (var d in destroyQueue.ToArray())
                if (d.Value <= Time.time) { destroyQueue.Remove(d); if (d.Key) DestroyNow(d.Key); }
            foreach (AsyncOperation op in loading.ToArray())
            {
                // Loading progress is simulated rather than measured as in Unity: it rises by 0.3
                // per frame up to 0.9, so a load requested before a Step reads 0.3, then 0.6, and
                // reaches 0.9 and activates in the third Step; with allowSceneActivation false it
                // holds at 0.9, as in Unity.
                op.progress = Mathf.Min(0.9f, op.progress + 0.3f);
                if (op.progress >= 0.9f && op.allowSceneActivation)
                {
                    loading.Remove(op);
                    LoadScene(op.sceneName);
                    op.progress = 1f;
                    op.isDone = true;
                }
            }
            if (pendingScene != null) { string s = pendingScene; pendingScene = null; LoadScene(s); }
            Input.EndFrame();
        }

        /// <summary>Runs frames for the given seconds of game time.</summary>
        public static void Run(float seconds)
        {
            int frames = Mathf.RoundToInt(seconds / FrameTime);
            for (int i = 0; i < frames && !quitRequested; i++) Step();
        }

        static void RunStarts()
        {
            while (pendingStart.Count > 0)
            {
                MonoBehaviour[] batch = pendingStart.ToArray();
                pendingStart.Clear();
                foreach (MonoBehaviour mb in batch)
                {
                    if (mb.started || !Live(mb)) continue;
                    mb.started = true;
                    Call(mb, "Start");
                }
            }
        }

        static bool Live(MonoBehaviour mb) { return !mb.destroyed && mb._enabled && mb.gameObject.wasActive; }

        /// <summary>The app goes to background (true) or comes back (false); PlayerPrefs are saved on the way out, as on Android.</summary>
        public static void Pause(bool paused)
        {
            // Only OnApplicationPause is sent; Unity also sends OnApplicationFocus as the app
            // loses or regains focus.
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (!mb.destroyed && mb.gameObject.wasActive) Message(mb, "OnApplicationPause", paused);
            if (paused) PlayerPrefs.Save();
        }

        internal static void Quit()
        {
            if (quitRequested) return;
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (!mb.destroyed && mb.gameObject.wasActive) Call(mb, "OnApplicationQuit");
            quitRequested = true;
            PlayerPrefs.Save();
        }

        /// <summary>Destroys every object and starts time again from zero, as a fresh start of the player.</summary>
        public static void Reset()
        {
            foreach (GameObject go in gameObjects.ToArray()) if (go.transform.parent == null) DestroyNow(go);
            gameObjects.Clear(); behaviours.Clear(); pendingStart.Clear(); coroutines.Clear();
            destroyQueue.Clear(); loading.Clear(); errors.Clear();
            pendingScene = null; activeScene = null; quitRequested = false;
            Time.Reset();
            Input.EndFrame();
        }

        // ---- life cycle ----

        internal static void Register(GameObject go)
        {
            go.registered = true;
            gameObjects.Add(go);
        }

        internal static void Added(MonoBehaviour mb)
        {
            behaviours.Add(mb);
            GameObject go = mb.gameObject;
            if (!go.registered || !go.wasActive) return;
            Awake(mb);
            if (mb._enabled && !mb.destroyed && go.activeInHierarchy) Enable(mb);
        }

        static void Awake(MonoBehaviour mb)
        {
            if (mb.awoken) return;
            mb.awoken = true;
            Call(mb, "Awake");
        }

        internal static void Enable(MonoBehaviour mb)
        {
            if (mb.onEnableCalled) return;
            mb.onEnableCalled = true;
            Call(mb, "OnEnable");
            if (!mb.started) pendingStart.Add(mb);
        }

        internal static void Disable(MonoBehaviour mb)
        {
            if (!mb.onEnableCalled) return;
            mb.onEnableCalled = false;
            Call(mb, "OnDisable");
        }

        /// <summary>Brings the life cycle of an object's tree in line with its activation.</summary>
        internal static void Refresh(GameObject go)
        {
            if (!go.registered || go.destroyed || building) return;
            bool now = go.activeInHierarchy;
            if (now != go.wasActive)
            {
                go.wasActive = now;
                foreach (Component c in go.components.ToArray())
                {
                    var mb = c as MonoBehaviour;
                    if (mb == null || mb.destroyed) continue;
                    if (now)
                    {
                        if (!go.activeInHierarchy) break;
                        Awake(mb);
                        if (mb._enabled && !mb.destroyed && go.activeInHierarchy) Enable(mb);
                    }
                    else
                    {
                        Disable(mb);
                        StopAllCoroutines(mb);
                    }
                }
            }
            foreach (Transform child in go.transform.children.ToArray()) Refresh(child.gameObject);
        }

        internal static void QueueDestroy(Object obj, float delay)
        {
            destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            var go = obj as GameObject;
            if (go != null)
            {
                foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                foreach (Component c in go.components.ToArray()) if (!(c is Transform)) DestroyNow(c);
                go.destroyed = true;
                go.transform.destroyed = true;
                go.transform._parent?.children.Remove(go.transform);
                gameObjects.Remove(go);
                return;
            }
            var comp = obj as Component;
            // Destroying a Transform is silently ignored here, where Unity refuses it with a
            // logged error.
            if (comp is Transform) return;
            if (comp is MonoBehaviour mb)
            {
                Disable(mb);
                StopAllCoroutines(mb);
                if (mb.awoken) Call(mb, "OnDestroy");
                behaviours.Remove(mb);
            }
            obj.destroyed = true;
            comp?.gameObject.components.Remove(comp);
        }

        // ---- messages ----

        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

        static MethodInfo Find(Type type, string name, bool withArgument)
        {
            string key = type.FullName + ":" + name + ":" + withArgument;
            MethodInfo found;
            if (methods.TryGetValue(key, out found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || m.IsGenericMethod) continue;
                    int count = m.GetParameters().Length;
                    if (count == 0 || (withArgument && count == 1)) { found = m; if (count == (withArgument ? 1 : 0)) break; }
                }
            }
            methods[key] = found;
            return found;
        }

        internal static bool Call(MonoBehaviour mb, string name) { return Message(mb, name, null, false); }
        internal static bool Message(MonoBehaviour mb, string name, object value) { return Message(mb, name, value, true); }

        static bool Message(MonoBehaviour mb, string name, object value, bool withArgument)
        {
            MethodInfo m = Find(mb.GetType(), name, withArgument);
            if (m == null) return false;
            try
            {
                object result = m.Invoke(mb, m.GetParameters().Length == 1 ? new[] { value } : null);
                if (result is IEnumerator routine) StartCoroutine(mb, routine);
            }
            catch (TargetInvocationException e) { Report(e.InnerException); }
            return true;
        }

        internal static void Report(Exception e)
        {
            errors.Add(e);
            Console.WriteLine("Exception: " + e);
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        static void Advance(Coroutine co)
        {
            while (!co.done)
            {
                bool more;
                try { more = co.routine.MoveNext(); }
                catch (Exception e) { Report(e); more = false; }
                if (co.done) return;
                if (!more) { Finish(co); return; }
                object y = co.routine.Current;
                co.wait = y;
                co.readyFrame = Time.frameCount + 1;
                co.endOfFrame = y is WaitForEndOfFrame;
                if (y is WaitForSeconds w) co.resumeTime = Time.time + w.seconds;
                if (y is IEnumerator nested && !(y is CustomYieldInstruction))
                {
                    Coroutine child = new Coroutine { owner = co.owner, routine = nested, parent = co };
                    coroutines.Add(child);
                    co.wait = child;
                    Advance(child);
                    if (!child.done) return;
                    continue;
                }
                if (y is Coroutine other && other.done) continue;
                return;
            }
        }

        static void Finish(Coroutine co)
        {
            co.done = true;
            coroutines.Remove(co);
            Coroutine parent = co.parent;
            if (parent != null && !parent.done && parent.wait == co) Advance(parent);
        }

        static bool Ready(Coroutine co)
        {
            if (Time.frameCount < co.readyFrame) return false;
            object w = co.wait;
            if (w is WaitForSeconds) return Time.time >= co.resumeTime - 1e-5f;
            if (w is Coroutine c) return c.done;
            if (w is AsyncOperation op) return op.isDone;
            if (w is CustomYieldInstruction custom) return !custom.keepWaiting;
            return true;
        }

        static void Tick(bool endOfFrame)
        {
            foreach (Coroutine co in coroutines.ToArray())
                if (!co.done && co.endOfFrame == endOfFrame && Ready(co)) Advance(co);
        }

        internal static void StopAllCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.owner != owner) continue;
                co.done = true;
                coroutines.Remove(co);
            }
        }

        // ---- serialization ----

        /// <summary>
        /// As Unity's serializer leaves them: a script's serialized strings, lists, arrays and
        /// serializable classes are never null.
        /// </summary>
        internal static void FillSerialized(object target, int depth)
        {
            // Nested serializable classes are filled no deeper than depth 7 here, while Unity's
            // serializer goes to a depth of 10.
            if (depth > 7) return;
            for (Type t = target.GetType(); t != null && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsNotSerialized || f.GetValue(target) != null) continue;
                    if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    object value = Empty(f.FieldType, depth);
                    if (value != null) f.SetValue(target, value);
                }
            }
        }

        static object Empty(Type type, int depth)
        {
            if (type == typeof(string)) return "";
            if (type.IsArray && type.GetArrayRank() == 1) return Array.CreateInstance(type.GetElementType(), 0);
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(type);
            if (type.IsClass && !type.IsAbstract && type.IsSerializable && !typeof(Object).IsAssignableFrom(type)
                && !typeof(Delegate).IsAssignableFrom(type) && type.GetConstructor(Type.EmptyTypes) != null
                && type.Namespace?.StartsWith("System") != true)
            {
                object value = Activator.CreateInstance(type);
                FillSerialized(value, depth + 1);
                return value;
            }
            return null;
        }

        // ---- Instantiate ----

        internal static Object Clone(Object original, Transform parent)
        {
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            // Any Object that is neither a GameObject nor a Component, such as a ScriptableObject,
            // gets a shallow member copy here: its arrays, lists and nested classes stay shared
            // with the original and its name gets no "(Clone)", whereas Unity copies the
            // serialized data and renames the copy.
            if (source == null)
                return (Object)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(original, null);
            var map = new Dictionary<object, object>();
            GameObject copy = CloneTree(source, map);
            copy.name = source.name + "(Clone)";
            foreach (var pair in map.ToArray())
                if (pair.Key is Component c) CopyFields(c, pair.Value, map);
            foreach (var pair in map) if (pair.Value is GameObject g) Register(g);
            foreach (var pair in map) if (pair.Value is MonoBehaviour mb) behaviours.Add(mb);
            copy.transform.SetParent(parent, false);
            Refresh(copy);
            return (Object)map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
        {
            var copy = new GameObject(source.name, false) { _activeSelf = source._activeSelf, tag = source.tag, layer = source.layer };
            map[source] = copy;
            if (source.transform is RectTransform) copy.components[0] = new RectTransform { _gameObject = copy };
            map[source.transform] = copy.transform;
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed) continue;
                var cc = (Component)Activator.CreateInstance(c.GetType(), true);
                cc._gameObject = copy;
                copy.components.Add(cc);
                map[c] = cc;
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject childCopy = CloneTree(child.gameObject, map);
                childCopy.transform._parent = copy.transform;
                copy.transform.children.Add(childCopy.transform);
            }
            return copy;
        }

        static void CopyFields(object source, object target, Dictionary<object, object> map)
        {
            for (Type t = source.GetType(); t != null && t != typeof(Object); t = t.BaseType)
            {
                bool engine = t.Assembly == typeof(Object).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsNotSerialized || f.Name == "_parent" || f.Name == "_gameObject") continue;
                    if (typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    if (t == typeof(MonoBehaviour) || t == typeof(Behaviour)) { if (f.Name != "_enabled") continue; }
                    else if (!engine && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    f.SetValue(target, Remap(f.GetValue(source), map));
                }
            }
        }

        static object Remap(object value, Dictionary<object, object> map)
        {
            if (value == null || value is string || value.GetType().IsPrimitive || value.GetType().IsEnum) return value;
            object mapped;
            if (value is Object) return map.TryGetValue(value, out mapped) ? mapped : value;
            Type type = value.GetType();
            if (value is Array array)
            {
                var copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(Remap(array.GetValue(i), map), i);
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                if (typeof(Delegate).IsAssignableFrom(type.GetGenericArguments()[0])) return Activator.CreateInstance(type);
                var list = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value) list.Add(Remap(item, map));
                return list;
            }
            if (!type.IsValueType && type.IsSerializable && type.GetConstructor(Type.EmptyTypes) != null && !type.Namespace?.StartsWith("System") == true)
            {
                object copy = Activator.CreateInstance(type);
                CopyFields(value, copy, map);
                return copy;
            }
            return value;
        }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal Coroutine parent;
        internal object wait;
        internal int readyFrame;
        internal float resumeTime;
        internal bool endOfFrame, done;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal string sceneName;
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
        /// <summary>
        /// The value is stored but never read by this loop; Unity uses it to order pending async
        /// operations.
        /// </summary>
        public int priority { get; set; }
    }

    public sealed class ResourceRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }
}
