// A plain stand-in for the Unity engine: the host's own API (not Unity's) that runs frames as the
// engine would: Start, Update, coroutines, Invoke, cross-fades, mesh rebuilds, deferred Destroy and
// scene loads, in that order. The example and the tests drive the scripts through it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Host
    {
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> pendingAwake = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<double, Action>> timed = new List<KeyValuePair<double, Action>>();
        static readonly List<KeyValuePair<double, Object>> destroyQueue = new List<KeyValuePair<double, Object>>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        static int buildDepth;
        static int pendingScene = -1;
        internal static int frameCount;
        internal static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static HashSet<KeyCode> keysPressed = new HashSet<KeyCode>();

        /// <summary>Every message logged through Debug, newest last.</summary>
        public static readonly List<string> Logs = new List<string>();
        /// <summary>Addresses passed to Application.OpenURL.</summary>
        public static readonly List<string> OpenedUrls = new List<string>();
        public static bool QuitRequested;
        /// <summary>The file PlayerPrefs keeps its values in (environment variable PLAYERPREFS_FILE).</summary>
        public static string PlayerPrefsPath = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE")
            ?? System.IO.Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.json");

        /// <summary>Destroys every object without callbacks and sets time, input, screen and scenes back.</summary>
        public static void Reset()
        {
            foreach (var go in objects.ToArray()) MarkDestroyed(go);
            objects.Clear();
            pendingAwake.Clear();
            coroutines.Clear();
            timed.Clear();
            destroyQueue.Clear();
            buildDepth = 0;
            pendingScene = -1;
            frameCount = 0;
            keysDown.Clear();
            keysPressed.Clear();
            Logs.Clear();
            OpenedUrls.Clear();
            QuitRequested = false;
            Time.Reset();
            Screen.width = 1920;
            Screen.height = 1080;
            AudioListener.volume = 1f;
            SceneManager.Reset();
            Resources.Clear();
            PlayerPrefs.Reload();
        }

        /// <summary>Builds objects as a scene file would hold them: Awake and OnEnable run after build returns.</summary>
        public static void Build(Action build)
        {
            buildDepth++;
            try { build(); }
            finally { buildDepth--; }
            if (buildDepth == 0) FlushAwake();
        }

        /// <summary>Turns an object into an asset (a prefab): it is not in the scene and runs nothing.</summary>
        public static GameObject MakePrefab(GameObject go)
        {
            go.transform.SetParent(null, false);
            foreach (var t in go.GetComponentsInChildren<Transform>(true))
            {
                t.gameObject.isAsset = true;
                objects.Remove(t.gameObject);
            }
            return go;
        }

        /// <summary>Puts an asset where Resources.Load finds it.</summary>
        public static void AddResource(string path, Object asset) { Resources.Add(path, asset); }

        public static void SetScreen(int width, int height)
        {
            Screen.width = width;
            Screen.height = height;
        }

        /// <summary>Sets the scenes in build order; the first is the active one.</summary>
        public static void SetScenes(params string[] names) { SceneManager.SetScenes(names); }

        /// <summary>The key (or mouse button, KeyCode.Mouse0…) counts as pressed during the next frame.</summary>
        public static void PressKey(KeyCode key) { keysPressed.Add(key); }

        public static void Step(float deltaTime = 1f / 60f)
        {
            frameCount++;
            Time.Advance(deltaTime);
            keysDown = keysPressed;
            keysPressed = new HashSet<KeyCode>();

            for (bool again = true; again;)
            {
                again = false;
                foreach (var mb in Behaviours().Where(b => b.enabled && b.awoken && !b.started).ToArray())
                {
                    if (mb.started || !mb.isActiveAndEnabled) continue;
                    mb.started = true;
                    again = true;
                    if (Call(mb, "Start", null) is IEnumerator routine) StartCoroutine(mb, routine);
                }
            }
            foreach (var mb in Behaviours().Where(b => b.enabled && b.started).ToArray())
            {
                if (mb.isActiveAndEnabled) Call(mb, "Update", null);
            }
            foreach (var routine in coroutines.ToArray()) Resume(routine);
            coroutines.RemoveAll(c => c.done);
            foreach (var entry in timed.Where(e => e.Key <= Time.timeAsDouble).ToArray())
            {
                timed.Remove(entry);
                entry.Value();
            }
            foreach (var mb in Behaviours().Where(b => b.enabled && b.started).ToArray())
            {
                if (mb.isActiveAndEnabled) Call(mb, "LateUpdate", null);
            }
            foreach (var graphic in Behaviours().OfType<UI.Graphic>().ToArray())
            {
                if (graphic.isActiveAndEnabled && graphic.dirty) graphic.Rebuild();
            }
            keysDown = new HashSet<KeyCode>();
            foreach (var entry in destroyQueue.Where(e => e.Key <= Time.timeAsDouble).ToArray())
            {
                destroyQueue.Remove(entry);
                DestroyNow(entry.Value);
            }
            if (pendingScene >= 0) LoadPendingScene();
        }

        /// <summary>Runs frames of the given delta time for the given number of seconds.</summary>
        public static void Run(float seconds, float deltaTime = 1f / 60f)
        {
            int frames = (int)Math.Round(seconds / deltaTime);
            for (int i = 0; i < frames && !QuitRequested; i++) Step(deltaTime);
        }

        /// <summary>Runs frames until the condition holds or the seconds run out; tells whether it held.</summary>
        public static bool RunUntil(Func<bool> condition, float maxSeconds, float deltaTime = 1f / 60f)
        {
            for (float t = 0; t <= maxSeconds && !QuitRequested; t += deltaTime)
            {
                if (condition()) return true;
                Step(deltaTime);
            }
            return condition();
        }

        internal static IEnumerable<GameObject> SceneObjects()
        {
            return objects.Where(g => !g.destroyed && !g.isAsset).ToArray();
        }

        static IEnumerable<MonoBehaviour> Behaviours()
        {
            return SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>());
        }

        internal static void Register(GameObject go) { objects.Add(go); }

        internal static void ComponentAdded(Component component)
        {
            if (component is UI.Graphic graphic) graphic.dirty = true;
            if (!(component is MonoBehaviour mb) || mb.gameObject.isAsset) return;
            if (buildDepth > 0) pendingAwake.Add(mb);
            else if (mb.gameObject.activeInHierarchy) Awaken(mb);
        }

        static void FlushAwake()
        {
            var pending = pendingAwake.Distinct().ToArray();
            pendingAwake.Clear();
            foreach (var mb in pending) if (!mb.awoken && mb.gameObject.activeInHierarchy) Awaken(mb);
        }

        static void Awaken(MonoBehaviour mb)
        {
            mb.awoken = true;
            Call(mb, "Awake", null);
            if (mb.enabled && mb.gameObject.activeInHierarchy) Enable(mb);
        }

        static void Enable(MonoBehaviour mb)
        {
            if (mb is UI.Graphic graphic) graphic.dirty = true;
            Call(mb, "OnEnable", null);
        }

        static MonoBehaviour[] BehavioursUnder(GameObject go)
        {
            return go.GetComponentsInChildren<MonoBehaviour>(true)
                .Where(mb => mb.gameObject.activeInHierarchy).ToArray();
        }

        internal static void Activated(GameObject go)
        {
            foreach (var mb in BehavioursUnder(go))
            {
                if (buildDepth > 0 && !mb.awoken) pendingAwake.Add(mb);
                else if (!mb.awoken) Awaken(mb);
                else if (mb.enabled) Enable(mb);
            }
        }

        internal static void Deactivating(GameObject go)
        {
            foreach (var mb in BehavioursUnder(go))
            {
                if (mb.awoken && mb.enabled) Call(mb, "OnDisable", null);
                StopCoroutines(mb);
            }
        }

        internal static void EnabledChanged(Behaviour behaviour, bool enabled)
        {
            if (!(behaviour is MonoBehaviour mb) || !mb.awoken) return;
            if (enabled) Enable(mb);
            else Call(mb, "OnDisable", null);
        }

        /// <summary>Calls a message method (private or not, with no argument or one) as Unity does; exceptions are logged.</summary>
        public static object Call(object target, string methodName, object argument)
        {
            var type = target.GetType();
            var key = type.FullName + "." + methodName;
            if (!methods.TryGetValue(key, out var method))
            {
                for (var t = type; t != null && method == null; t = t.BaseType)
                {
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length <= 1);
                }
                methods[key] = method;
            }
            if (method == null) return null;
            try
            {
                return method.Invoke(target, method.GetParameters().Length == 0 ? null : new[] { argument });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var coroutine = new Coroutine { owner = owner };
            coroutine.stack.Push(routine);
            Advance(coroutine);
            if (!coroutine.done) coroutines.Add(coroutine);
            return coroutine;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (var c in coroutines) if (c.owner == (object)owner) c.done = true;
        }

        static void Resume(Coroutine c)
        {
            if (c.done || c.stopped || c.owner.destroyed || !c.owner.gameObject.activeInHierarchy)
            {
                c.done = true;
                return;
            }
            if (c.lastFrame == frameCount) return;
            if (c.waitingFor is WaitForSeconds && Time.timeAsDouble < c.resumeAt) return;
            if (c.waitingFor is Coroutine other && !other.done) return;
            Advance(c);
        }

        static void Advance(Coroutine c)
        {
            c.lastFrame = frameCount;
            while (c.stack.Count > 0)
            {
                var top = c.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    c.done = true;
                    return;
                }
                if (!moved)
                {
                    c.stack.Pop();
                    continue;
                }
                var yielded = top.Current;
                if (yielded is IEnumerator nested)
                {
                    c.stack.Push(nested);
                    continue;
                }
                // Resume waits only on WaitForSeconds and Coroutine values. Null and any other
                // yielded value let the coroutine go on the next frame, whereas Unity also honours
                // instructions such as WaitForEndOfFrame or WaitUntil.
                c.waitingFor = yielded;
                if (yielded is WaitForSeconds wait) c.resumeAt = Time.timeAsDouble + wait.seconds - 1e-6;
                return;
            }
            c.done = true;
        }

        internal static void Invoke(MonoBehaviour owner, string methodName, float time)
        {
            timed.Add(new KeyValuePair<double, Action>(Time.timeAsDouble + time - 1e-6, () =>
            {
                if (!owner.destroyed) Call(owner, methodName, null);
            }));
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            destroyQueue.Add(new KeyValuePair<double, Object>(Time.timeAsDouble + delay - 1e-6, obj));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            // A GameObject is destroyed with its whole subtree. A Transform passed alone falls to
            // the last branch and only gets its destroyed flag set while its object stays, whereas
            // Unity refuses to destroy a Transform and logs an error.
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy) Deactivating(go);
                var all = go.GetComponentsInChildren<Transform>(true).Select(t => t.gameObject).ToArray();
                foreach (var mb in all.SelectMany(g => g.components.OfType<MonoBehaviour>()))
                {
                    if (mb.awoken) Call(mb, "OnDestroy", null);
                }
                go.transform.parent?.children.Remove(go.transform);
                foreach (var g in all) MarkDestroyed(g);
            }
            else if (obj is Component component && !(obj is Transform))
            {
                if (component is MonoBehaviour mb && mb.awoken)
                {
                    if (mb.isActiveAndEnabled) Call(mb, "OnDisable", null);
                    StopCoroutines(mb);
                    Call(mb, "OnDestroy", null);
                }
                component.gameObject.components.Remove(component);
                component.destroyed = true;
            }
            else obj.destroyed = true;
        }

        static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            foreach (var c in go.components) c.destroyed = true;
            objects.Remove(go);
        }

        internal static void LoadScene(int buildIndex) { pendingScene = buildIndex; }

        static void LoadPendingScene()
        {
            int index = pendingScene;
            pendingScene = -1;
            foreach (var go in SceneObjects().Where(g => g.transform.parent == null && !g.keepOnLoad))
            {
                DestroyNow(go);
            }
            Build(() => SceneManager.Activate(index));
        }

        internal static T Clone<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            var go = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            buildDepth++;
            GameObject copy;
            try
            {
                copy = CloneTree(go, map);
                foreach (var pair in map.Where(p => p.Key is Component).ToArray()) CopyFields(pair.Key, pair.Value, map);
                copy.name = go.name + "(Clone)";
                copy.transform.position = position;
                copy.transform.rotation = rotation;
                // Inside an enclosing Build, the copies' Awake and OnEnable wait until the
                // outermost build ends, whereas Unity runs them before Instantiate returns.
                // Outside any build, FlushAwake runs them before returning, as in Unity.
                foreach (var mb in copy.GetComponentsInChildren<MonoBehaviour>(true)) pendingAwake.Add(mb);
            }
            finally { buildDepth--; }
            if (buildDepth == 0) FlushAwake();
            return original is GameObject ? (T)(Object)copy : (T)map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name) { tag = source.tag, layer = source.layer };
            copy.activeSelfValue = source.activeSelfValue;
            if (source.transform is RectTransform) copy.AddComponent<RectTransform>();
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (var component in source.components.Skip(1))
            {
                var clone = (Component)Activator.CreateInstance(component.GetType(), true);
                clone.gameObjectValue = copy;
                copy.components.Add(clone);
                map[component] = clone;
            }
            foreach (var child in source.transform.children)
            {
                var childCopy = CloneTree(child.gameObject, map);
                childCopy.transform.parentValue = copy.transform;
                copy.transform.children.Add(childCopy.transform);
            }
            return copy;
        }

        static void CopyFields(Object source, Object target, Dictionary<Object, Object> map)
        {
            for (var type = source.GetType(); type != typeof(Object); type = type.BaseType)
            {
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool serialized = field.IsPublic || field.IsDefined(typeof(SerializeField), false) || type.Assembly == typeof(Host).Assembly;
                    if (!serialized || field.IsDefined(typeof(NonSerializedAttribute), false) || field.IsInitOnly || typeof(Delegate).IsAssignableFrom(field.FieldType)) continue;
                    field.SetValue(target, Remap(field.GetValue(source), map));
                }
            }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out var mapped) ? mapped : o;
            if (value is Array array && typeof(Object).IsAssignableFrom(array.GetType().GetElementType()))
            {
                var copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType && typeof(Object).IsAssignableFrom(value.GetType().GetGenericArguments()[0]))
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (var item in list) copy.Add(Remap(item, map));
                return copy;
            }
            // Any other value is shared, not copied: a List<int>, a Dictionary or a [Serializable]
            // class instance in a copied field ends up as the same object in both original and
            // clone. Unity's Instantiate gives the clone its own copy of serialized data and
            // leaves unserialized types such as Dictionary at the clone's own defaults.
            return value;
        }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waitingFor;
        internal double resumeAt;
        internal int lastFrame;
        internal bool done;
        internal bool stopped;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
}
