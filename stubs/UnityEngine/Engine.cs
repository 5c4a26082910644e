// Stand-in for the Unity engine (UnityEngine): the player loop, lifecycle messages, coroutines, Instantiate's clone,
// destruction, scenes and resources. Unity itself is not here; this is the plain driver the host and tests run.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public static partial class Engine
    {
        /// <summary>
        /// Every frame lasts exactly one sixtieth of a second in this stub, unlike Unity, whose
        /// frame time follows the real duration of each rendered frame.
        /// </summary>
        public const float FrameTime = 1f / 60f;
        internal static int assetMode, suspend;
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(MonoBehaviour mb, string method, float time)> invokes = new List<(MonoBehaviour, string, float)>();
        static readonly List<(Object obj, float time)> timedDestroys = new List<(Object, float)>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly List<string> sceneOrder = new List<string>();
        static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
        static string pendingScene;
        internal static string activeScene = "";
        static float fixedAccumulator;
        static bool inFixedStep;

        public static event Action ResetHooks, FrameStart, FrameEnd;
        public static bool QuitRequested { get; private set; }
        public static IReadOnlyList<GameObject> Objects => objects.ToArray();

        internal static void Register(GameObject go) => objects.Add(go);

        // ---- the loop ----------------------------------------------------------------------------

        public static void Step(int frames = 1)
        {
            for (int i = 0; i < frames && !QuitRequested; i++) Frame();
        }

        public static void Run(float seconds) => Step((int)Math.Round(seconds / FrameTime));

        public static bool RunUntil(Func<bool> condition, float maxSeconds)
        {
            int frames = (int)Math.Round(maxSeconds / FrameTime);
            for (int i = 0; i < frames && !condition() && !QuitRequested; i++) Frame();
            return condition();
        }

        static void Frame()
        {
            Time.frameCount++;
            Time.unscaledDeltaTime = FrameTime;
            Time.unscaledTime += FrameTime;
            // realtimeSinceStartup advances by the fixed frame time here rather than by wall-clock
            // time as in Unity, so realtime waits are counted in simulated frames.
            Time.realtimeSinceStartup += FrameTime;
            Time.frameDelta = FrameTime * Time.timeScale;
            Time.time += Time.frameDelta;
            Input.BeginFrame();
            Safe(FrameStart);
            RunStarts();
            fixedAccumulator += Time.frameDelta;
            while (fixedAccumulator >= Time.fixedDeltaTime - 1e-6f && Time.fixedDeltaTime > 0)
            {
                fixedAccumulator -= Time.fixedDeltaTime;
                Time.fixedTime += Time.fixedDeltaTime;
                inFixedStep = true;
                RunStarts();
                foreach (var mb in Snapshot()) if (Live(mb)) Message(mb, "FixedUpdate");
                inFixedStep = false;
                ResumeCoroutines(c => c.wait is WaitForFixedUpdate);
            }
            RunStarts();
            foreach (var mb in Snapshot()) if (Live(mb)) Message(mb, "Update");
            ResumeCoroutines(Ready);
            RunInvokes();
            foreach (var mb in Snapshot()) if (Live(mb)) Message(mb, "LateUpdate");
            Safe(FrameEnd);
            ResumeCoroutines(c => c.wait is WaitForEndOfFrame);
            EndOfFrame();
            Input.EndFrame();
        }

        internal static float DeltaTime => inFixedStep ? Time.fixedDeltaTime : Time.frameDelta;

        static void Safe(Action a)
        {
            try { a?.Invoke(); } catch (Exception e) { Debug.LogException(e); }
        }

        static MonoBehaviour[] Snapshot() => behaviours.ToArray();
        static bool Live(MonoBehaviour mb) => !mb.destroyed && mb.awoken && mb.isActiveAndEnabled;

        static void RunStarts()
        {
            foreach (var mb in Snapshot())
                if (Live(mb) && !mb.started)
                {
                    mb.started = true;
                    Message(mb, "Start");
                }
        }

        static void EndOfFrame()
        {
            for (int i = timedDestroys.Count - 1; i >= 0; i--)
                if (timedDestroys[i].time <= Time.time)
                {
                    destroyQueue.Add(timedDestroys[i].obj);
                    timedDestroys.RemoveAt(i);
                }
            while (destroyQueue.Count > 0)
            {
                var batch = destroyQueue.ToArray();
                destroyQueue.Clear();
                foreach (var o in batch) DestroyNow(o);
            }
            if (pendingScene != null)
            {
                string name = pendingScene;
                pendingScene = null;
                LoadScene(name);
            }
        }

        // ---- lifecycle ---------------------------------------------------------------------------

        static readonly Dictionary<(Type, string, int), MethodInfo> methodCache = new Dictionary<(Type, string, int), MethodInfo>();

        static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            var key = (type, name, argCount);
            if (methodCache.TryGetValue(key, out var found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length == argCount && !m.IsAbstract)
                    {
                        found = m;
                        break;
                    }
                if (found != null) break;
            }
            methodCache[key] = found;
            return found;
        }

        static void Message(MonoBehaviour mb, string name) => Call(mb, name);

        public static bool Call(MonoBehaviour target, string method, params object[] args)
        {
            args = args ?? new object[0];
            var m = FindMethod(target.GetType(), method, args.Length);
            if (m == null) return false;
            try { m.Invoke(target, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            catch (Exception e) { Debug.LogException(e); }
            return true;
        }

        public static void Broadcast(string method, params object[] args)
        {
            foreach (var mb in Snapshot())
                if (Live(mb)) Call(mb, method, args);
        }

        internal static void ComponentAdded(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                behaviours.Add(mb);
                if (suspend == 0 && c.gameObject.activeInHierarchy) Activate(mb);
            }
        }

        static void Activate(MonoBehaviour mb)
        {
            if (mb.destroyed || !mb.gameObject.activeInHierarchy) return;
            if (!mb.awoken)
            {
                mb.awoken = true;
                Message(mb, "Awake");
            }
            if (mb.enabled && !mb.onEnabled && !mb.destroyed && mb.gameObject.activeInHierarchy)
            {
                mb.onEnabled = true;
                Message(mb, "OnEnable");
            }
        }

        static void Deactivate(MonoBehaviour mb, bool stopRoutines)
        {
            if (mb.onEnabled)
            {
                mb.onEnabled = false;
                Message(mb, "OnDisable");
            }
            if (stopRoutines) StopCoroutines(mb);
        }

        static IEnumerable<MonoBehaviour> HierarchyBehaviours(GameObject go)
        {
            var list = new List<MonoBehaviour>();
            void Walk(Transform t)
            {
                foreach (var c in t.gameObject.components) if (c is MonoBehaviour mb && !mb.destroyed) list.Add(mb);
                foreach (var child in t.children.ToArray()) Walk(child);
            }
            Walk(go.transform);
            return list;
        }

        internal static void ActiveChanged(GameObject go, bool before)
        {
            bool now = go.activeInHierarchy;
            if (before == now || suspend > 0) return;
            foreach (var mb in HierarchyBehaviours(go))
            {
                if (now) Activate(mb);
                else if (!mb.gameObject.activeInHierarchy) Deactivate(mb, true);
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (!(b is MonoBehaviour mb) || suspend > 0 || mb.destroyed) return;
            if (mb.enabled) { if (mb.awoken && mb.gameObject.activeInHierarchy) Activate(mb); }
            else Deactivate(mb, false);
        }

        static void ActivateAll(List<GameObject> created)
        {
            foreach (var go in created)
                if (go.transform.parentRef == null || !created.Contains(go.transform.parentRef.gameObject))
                    foreach (var mb in HierarchyBehaviours(go)) Activate(mb);
        }

        // ---- destruction -------------------------------------------------------------------------

        internal static void QueueDestroy(Object obj, float t)
        {
            if (obj is null || obj.destroyed) return;
            if (t > 0) timedDestroys.Add((obj, Time.time + t));
            else if (!destroyQueue.Contains(obj)) destroyQueue.Add(obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is null || obj.destroyed) return;
            if (obj is Transform) obj = ((Transform)obj).gameObject;
            if (obj is GameObject go)
            {
                var all = HierarchyBehaviours(go);
                foreach (var mb in all) Deactivate(mb, true);
                foreach (var mb in all) if (mb.awoken) Message(mb, "OnDestroy");
                go.transform.parentRef?.children.Remove(go.transform);
                go.transform.parentRef = null;
                MarkDestroyed(go);
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour mb)
                {
                    Deactivate(mb, true);
                    if (mb.awoken) Message(mb, "OnDestroy");
                    behaviours.Remove(mb);
                }
                c.gameObject.components.Remove(c);
                c.destroyed = true;
            }
            else obj.destroyed = true;
        }

        static void MarkDestroyed(GameObject go)
        {
            foreach (var child in go.transform.children.ToArray()) MarkDestroyed(child.gameObject);
            foreach (var c in go.components)
            {
                c.destroyed = true;
                if (c is MonoBehaviour mb) behaviours.Remove(mb);
            }
            go.destroyed = true;
            objects.Remove(go);
        }

        // ---- coroutines and invokes --------------------------------------------------------------

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, routine = routine };
            c.stack.Push(routine);
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        internal static void StopCoroutine(MonoBehaviour owner, Coroutine c, IEnumerator routine)
        {
            foreach (var co in coroutines.ToArray())
                if (co.owner == owner && (co == c || (routine != null && co.routine == routine))) Finish(co);
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (var co in coroutines.ToArray()) if (ReferenceEquals(co.owner, owner)) Finish(co);
        }

        static void Finish(Coroutine c)
        {
            c.done = true;
            coroutines.Remove(c);
        }

        static bool Ready(Coroutine c)
        {
            switch (c.wait)
            {
                case null: return true;
                case WaitForSeconds w: return Time.time >= c.resumeAt;
                case WaitForSecondsRealtime w: return Time.realtimeSinceStartup >= c.resumeAt;
                case Coroutine other: return other.done;
                case CustomYieldInstruction y: return !y.keepWaiting;
                case WaitForFixedUpdate _: return false;
                case WaitForEndOfFrame _: return false;
                default: return true;
            }
        }

        static void ResumeCoroutines(Func<Coroutine, bool> ready)
        {
            foreach (var c in coroutines.ToArray())
            {
                if (c.done) continue;
                if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { Finish(c); continue; }
                if (c.lastFrame == Time.frameCount && c.wait == null) continue;
                if (ready(c)) Advance(c);
            }
        }

        static void Advance(Coroutine c)
        {
            c.lastFrame = Time.frameCount;
            while (!c.done)
            {
                var top = c.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Finish(c);
                    return;
                }
                if (c.done) return;
                if (!moved)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0) { Finish(c); return; }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested && !(y is CustomYieldInstruction))
                {
                    c.stack.Push(nested);
                    continue;
                }
                c.wait = y;
                if (y is WaitForSeconds ws) c.resumeAt = Time.time + ws.seconds;
                if (y is WaitForSecondsRealtime wr) c.resumeAt = Time.realtimeSinceStartup + wr.waitTime;
                return;
            }
        }

        internal static void AddInvoke(MonoBehaviour mb, string method, float delay) => invokes.Add((mb, method, Time.time + delay));

        static void RunInvokes()
        {
            foreach (var inv in invokes.ToArray())
            {
                if (inv.time > Time.time) continue;
                invokes.Remove(inv);
                if (!inv.mb.destroyed && inv.mb.gameObject.activeInHierarchy) Call(inv.mb, inv.method);
            }
        }

        // ---- Instantiate -------------------------------------------------------------------------

        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation, Transform parent, bool worldPositionStays)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            // Only a GameObject or a Component gets cloned in this stub, and any other Object is
            // handed back unchanged; Unity's Instantiate returns a new copy of such an object, for
            // example a ScriptableObject.
            if (source == null) return original;
            var map = new Dictionary<Object, Object>();
            var created = new List<GameObject>();
            int savedAsset = assetMode;
            assetMode = 0;
            suspend++;
            GameObject root;
            try
            {
                root = CloneHierarchy(source.transform, null, map, created);
                root.name = source.name + "(Clone)";
                foreach (var pair in new List<KeyValuePair<Object, Object>>(map))
                    if (pair.Key is Component sc && !(sc is Transform)) CopyFields(sc, (Component)pair.Value, map);
                if (parent != null) root.transform.SetParent(parent, worldPositionStays);
                if (position.HasValue) root.transform.position = position.Value;
                if (rotation.HasValue) root.transform.rotation = rotation.Value;
            }
            finally
            {
                suspend--;
                assetMode = savedAsset;
            }
            if (root.activeInHierarchy) ActivateAll(new List<GameObject> { root });
            return map[original];
        }

        static GameObject CloneHierarchy(Transform src, Transform parent, Dictionary<Object, Object> map, List<GameObject> created)
        {
            var go = new GameObject(src.name) { tag = src.gameObject.tag, layer = src.gameObject.layer };
            go.activeFlag = src.gameObject.activeFlag;
            created.Add(go);
            map[src.gameObject] = go;
            map[src] = go.transform;
            if (parent != null)
            {
                go.transform.parentRef = parent;
                parent.children.Add(go.transform);
            }
            go.transform.localPos = src.localPos;
            go.transform.localRot = src.localRot;
            go.transform.localScl = src.localScl;
            foreach (var c in src.gameObject.components)
            {
                if (c is Transform || c.destroyed) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.gameObjectRef = go;
                go.components.Add(copy);
                map[c] = copy;
                if (copy is MonoBehaviour mb) behaviours.Add(mb);
            }
            foreach (var child in src.children) CloneHierarchy(child, go.transform, map, created);
            return go;
        }

        static readonly Assembly engineAssembly = typeof(Engine).Assembly;

        static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
            {
                bool engine = t.Assembly == engineAssembly;
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || f.IsInitOnly || f.IsLiteral) continue;
                    if (!engine && !(f.IsPublic || f.IsDefined(typeof(SerializeField), true))) continue;
                    if (!engine && !SerializableType(f.FieldType)) continue;
                    yield return f;
                }
            }
        }

        static bool SerializableType(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType) return true;
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t == typeof(object)) return false;
            if (t.IsArray) return SerializableType(t.GetElementType());
            if (t.IsGenericType) return t.GetGenericTypeDefinition() == typeof(List<>) && SerializableType(t.GetGenericArguments()[0]);
            return true;
        }

        static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            foreach (var f in SerializedFields(src.GetType())) f.SetValue(dst, CopyValue(f.GetValue(src), map));
        }

        static object CopyValue(object v, Dictionary<Object, Object> map)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var m) ? m : o;
                // A UnityEvent field on the clone receives a fresh, empty event in this stub, so
                // persistent listeners set on the original are lost; Unity's Instantiate copies
                // the serialized persistent listeners.
                case Events.UnityEventBase e: return Activator.CreateInstance(e.GetType(), true);
                case Array a:
                    var arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) arr.SetValue(CopyValue(a.GetValue(i), map), i);
                    return arr;
                case IList l when v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>):
                    var list = (IList)Activator.CreateInstance(v.GetType());
                    foreach (var item in l) list.Add(CopyValue(item, map));
                    return list;
                default: return v;
            }
        }

        /// <summary>Unity's serializer never leaves a serialized event, list, array or string null.</summary>
        internal static void FillSerializedDefaults(Component c)
        {
            if (c.GetType().Assembly == engineAssembly) return;
            foreach (var f in SerializedFields(c.GetType()))
            {
                if (f.GetValue(c) != null) continue;
                Type t = f.FieldType;
                if (t == typeof(string)) f.SetValue(c, "");
                else if (t.IsArray) f.SetValue(c, Array.CreateInstance(t.GetElementType(), 0));
                else if (!typeof(Object).IsAssignableFrom(t) && !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null)
                    f.SetValue(c, Activator.CreateInstance(t));
            }
        }

        // ---- scenes, assets, resources -----------------------------------------------------------

        public static void RegisterScene(string name, Action build)
        {
            if (!scenes.ContainsKey(name)) sceneOrder.Add(name);
            scenes[name] = build;
        }

        internal static int SceneIndex(string name) => sceneOrder.IndexOf(name);
        internal static void RequestScene(string name) => pendingScene = name;

        /// <summary>Unloads every object not kept with DontDestroyOnLoad and builds the named scene now.</summary>
        public static void LoadScene(string name)
        {
            if (!scenes.TryGetValue(name, out var build))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            foreach (var go in objects.ToArray())
                if (!go.destroyed && go.transform.parentRef == null && !go.dontDestroy) DestroyNow(go);
            activeScene = name;
            int first = objects.Count;
            suspend++;
            try { build(); }
            catch (Exception e) { Debug.LogException(e); }
            finally { suspend--; }
            ActivateAll(objects.GetRange(first, objects.Count - first));
        }

        public static GameObject BuildAsset(Func<GameObject> build)
        {
            assetMode++;
            suspend++;
            try { return build(); }
            finally { assetMode--; suspend--; }
        }

        public static void RegisterPrefab(string resourcePath, GameObject asset) => resources[resourcePath] = asset;

        internal static Object LoadResource(string path)
        {
            if (resources.TryGetValue(path, out var found)) return found;
            // Apart from registered prefabs, only a .txt file under the Resources folder of the
            // build directory can be loaded here, always as a TextAsset; Unity's Resources.Load
            // finds assets of any type.
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
            if (!File.Exists(file)) return null;
            var text = new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
            resources[path] = text;
            return text;
        }

        // ---- driver ------------------------------------------------------------------------------

        static bool quitCancelled;

        /// <summary>Asks to quit: OnApplicationQuit reaches every script, and unless one calls Application.CancelQuit the loop ends.</summary>
        public static void Quit()
        {
            quitCancelled = false;
            Broadcast("OnApplicationQuit");
            if (quitCancelled) return;
            PlayerPrefs.Save();
            QuitRequested = true;
        }

        internal static void CancelQuit() => quitCancelled = true;

        public static void PressKey(KeyCode key) => Input.Press(key);
        public static void HoldKey(KeyCode key, bool down) => Input.Hold(key, down);
        public static void SetAxis(string axis, float value) => Input.axes[axis] = value;

        /// <summary>Forgets every object, timer, key and saved pref, as a fresh start of the program.</summary>
        public static void Reset()
        {
            foreach (var go in objects) { go.destroyed = true; foreach (var c in go.components) c.destroyed = true; }
            objects.Clear();
            behaviours.Clear();
            coroutines.Clear();
            invokes.Clear();
            timedDestroys.Clear();
            destroyQueue.Clear();
            pendingScene = null;
            activeScene = "";
            fixedAccumulator = 0;
            QuitRequested = false;
            Time.Reset();
            Input.Reset();
            ResetLeafState();
            ResetHooks?.Invoke();
        }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal float resumeAt;
        internal int lastFrame;
        internal bool done;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        public float waitTime;
        public WaitForSecondsRealtime(float time) { waitTime = time; }
        /// <summary>
        /// keepWaiting is fixed at false in this stub, unlike Unity, where it stays true until the
        /// realtime wait has elapsed; a coroutine still waits because Engine.Ready tests this type
        /// against resumeAt before the general custom-yield case.
        /// </summary>
        public override bool keepWaiting => false;
    }

    public sealed class WaitForFixedUpdate : YieldInstruction { }
    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }

    public static class Time
    {
        internal static float frameDelta = Engine.FrameTime;
        public static float deltaTime => Engine.DeltaTime;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float fixedUnscaledDeltaTime => fixedDeltaTime;
        public static float time { get; internal set; }
        public static float fixedTime { get; internal set; }
        public static float unscaledTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; } = Engine.FrameTime;
        public static float realtimeSinceStartup { get; internal set; }
        public static int frameCount { get; internal set; }
        public static float timeScale { get; set; } = 1f;

        internal static void Reset()
        {
            time = fixedTime = unscaledTime = realtimeSinceStartup = 0;
            frameCount = 0;
            timeScale = 1f;
            fixedDeltaTime = 0.02f;
            frameDelta = Engine.FrameTime;
        }
    }

    public sealed class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
        /// <summary>
        /// bytes re-encodes the text as UTF-8 on each call in this stub, whereas Unity's
        /// TextAsset.bytes returns the raw bytes of the asset.
        /// </summary>
        public byte[] bytes => System.Text.Encoding.UTF8.GetBytes(text);
        public override string ToString() => text;
    }

    public static class Resources
    {
        public static Object Load(string path) => Engine.LoadResource(path);
        public static T Load<T>(string path) where T : Object => Engine.LoadResource(path) as T;
        public static Object Load(string path, Type type) { var o = Engine.LoadResource(path); return type.IsInstanceOfType(o) ? o : null; }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Engine.RequestScene(sceneName);
        public static Scene GetActiveScene() => new Scene { name = Engine.activeScene, buildIndex = Engine.SceneIndex(Engine.activeScene) };
    }
}
