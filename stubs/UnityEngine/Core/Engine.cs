// Stand-in for Unity's player loop (engine, not rebuilt): the lifecycle in Unity's order, the frame loop and scene loading.
// The host registers scene builders, sets the data and resources folders and steps the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Runs the lifecycle by reflection: Activate sends Awake and OnEnable and caches Update,
    /// LateUpdate and FixedUpdate delegates. Step then runs Start, the update passes, coroutines,
    /// Invoke calls, delayed destroys and a prefs flush, followed by any pending scene load.
    /// Exceptions from game code are caught, unwrapped and kept in Errors instead of ending the
    /// frame.
    /// </summary>
    public static class Engine
    {
        public static float FrameTime = 1f / 30f;
        public static string DataPath = ".";
        public static string ResourcesPath = "Resources";
        public static readonly List<Exception> Errors = new List<Exception>();

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
        internal static int building;
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static readonly List<string> sceneOrder = new List<string>();
        internal static string activeScene = "";
        static string pendingScene;
        static AsyncOperation pendingOp;
        static bool inFrame;

        internal class Invocation { public string method; public float at, repeat; }

        public static void RegisterScene(string name, Action build)
        {
            if (!scenes.ContainsKey(name)) sceneOrder.Add(name);
            scenes[name] = build;
        }

        public static IEnumerable<GameObject> Roots { get { return objects.Where(g => g && g.transform.parent == null).ToArray(); } }

        public static GameObject Prefab(GameObject go) { MarkPrefab(go); return go; }
        internal static void MarkPrefab(GameObject go)
        {
            go.isPrefab = true;
            objects.Remove(go);
            foreach (Transform c in go.transform.children) MarkPrefab(c.gameObject);
        }

        internal static AsyncOperation RequestScene(string name, bool async)
        {
            if (!scenes.ContainsKey(name)) throw new ArgumentException("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
            var op = new AsyncOperation();
            // Outside a frame a synchronous load happens at once, while Unity finishes it in the
            // next frame; inside a frame it runs after this Step's loop.
            if (!inFrame && !async) { LoadNow(name); op.isDone = true; op.progress = 1f; return op; }
            pendingScene = name;
            pendingOp = op;
            op.startFrame = Time.frameCount + (async && inFrame ? 1 : 0);
            return op;
        }

        static void LoadNow(string name)
        {
            foreach (GameObject go in objects.ToArray())
                if (go && go.transform.parent == null && !go.dontDestroy) go.DestroyNow();
            destroyQueue.RemoveAll(p => !p.Key);
            activeScene = name;
            Time.timeSinceLevelLoad = 0f;
            int before = objects.Count;
            building++;
            try { scenes[name](); }
            finally { building--; }
            foreach (GameObject go in objects.ToArray())
                if (go && go.transform.parent == null) Activate(go);
        }

        public static void Frames(int n) { for (int i = 0; i < n; i++) Step(); }

        public static void Step()
        {
            inFrame = true;
            try
            {
                Time.Advance(FrameTime);
                Input.BeginFrame();
                foreach (MonoBehaviour mb in Live())
                    if (!mb.started && mb.isActiveAndEnabled)
                    {
                        mb.started = true;
                        MethodInfo m = FindMethod(mb.GetType(), "Start", 0);
                        if (m != null) Call(() => { if (m.Invoke(mb, null) is IEnumerator e) mb.StartCoroutine(e); });
                    }
                // FixedUpdate runs exactly once per Step, where Unity runs it on a fixed timestep
                // zero or more times a frame.
                foreach (MonoBehaviour mb in Live()) if (mb.fixedUpdate != null && mb.isActiveAndEnabled) Call(mb.fixedUpdate);
                foreach (MonoBehaviour mb in Live()) if (mb.update != null && mb.isActiveAndEnabled && mb.started) Call(mb.update);
                foreach (MonoBehaviour mb in Live())
                {
                    foreach (Coroutine c in mb.coroutines.ToArray()) if (mb.go.activeInHierarchy) c.Step(Coroutine.Phase.Frame);
                    foreach (Invocation inv in mb.invokes.ToArray())
                    {
                        if (inv.at > Time.time || !mb || !mb.go.activeInHierarchy) continue;
                        if (inv.repeat > 0f) inv.at += inv.repeat; else mb.invokes.Remove(inv);
                        MethodInfo m = FindMethod(mb.GetType(), inv.method, 0);
                        if (m != null) Call(() => m.Invoke(mb, null));
                    }
                }
                foreach (MonoBehaviour mb in Live()) if (mb.lateUpdate != null && mb.isActiveAndEnabled && mb.started) Call(mb.lateUpdate);
                foreach (MonoBehaviour mb in Live())
                    foreach (Coroutine c in mb.coroutines.ToArray()) if (mb.go.activeInHierarchy) c.Step(Coroutine.Phase.EndOfFrame);
                foreach (var p in destroyQueue.ToArray())
                    if (p.Value <= Time.time) { destroyQueue.Remove(p); if (p.Key) p.Key.DestroyNow(); }
                PlayerPrefs.Flush();
            }
            finally { inFrame = false; }
            if (pendingScene != null && pendingOp.allowSceneActivation && Time.frameCount >= pendingOp.startFrame)
            {
                string name = pendingScene;
                AsyncOperation op = pendingOp;
                pendingScene = null;
                pendingOp = null;
                LoadNow(name);
                op.progress = 1f;
                op.isDone = true;
            }
            else if (pendingOp != null) pendingOp.progress = 0.9f;
        }

        static IEnumerable<MonoBehaviour> Live()
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (mb && mb.go.activeInHierarchy) yield return mb;
        }

        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray()) if (go && go.transform.parent == null) go.DestroyNow();
            objects.Clear();
            behaviours.Clear();
            destroyQueue.Clear();
            Errors.Clear();
            pendingScene = null;
            pendingOp = null;
            activeScene = "";
            Time.Reset();
            Input.Reset();
            Resources.Clear();
            PlayerPrefs.Reload();
        }

        internal static void Activate(GameObject go)
        {
            if (building > 0 || go.isPrefab || !go.activeInHierarchy) return;
            foreach (Component c in go.components.ToArray())
            {
                if (!go.activeInHierarchy) return;
                Activate(c);
            }
            foreach (Transform child in go.transform.children.ToArray()) Activate(child.gameObject);
        }

        internal static void Activate(Component c)
        {
            if (building > 0 || c.go.isPrefab || !(c is Behaviour b)) return;
            if (b is MonoBehaviour mb && !mb.awoken)
            {
                mb.awoken = true;
                behaviours.Add(mb);
                mb.update = Bind(mb, "Update");
                mb.lateUpdate = Bind(mb, "LateUpdate");
                mb.fixedUpdate = Bind(mb, "FixedUpdate");
                Message(mb, "Awake");
                if (!mb || !mb.go.activeInHierarchy) return;
            }
            if (b.enabled && !b.enabledCalled && b.go.activeInHierarchy)
            {
                b.enabledCalled = true;
                Message(b, "OnEnable");
            }
        }

        internal static void Deactivate(Behaviour b)
        {
            if (!b.enabledCalled) return;
            b.enabledCalled = false;
            Message(b, "OnDisable");
        }

        internal static void HierarchyChanged(GameObject go, bool was)
        {
            if (building > 0 || go.isPrefab || was == go.activeInHierarchy) return;
            if (was) DeactivateTree(go); else Activate(go);
        }

        static void DeactivateTree(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c is Behaviour b) Deactivate(b);
                if (c is MonoBehaviour mb) mb.StopAllCoroutines();
            }
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf) DeactivateTree(child.gameObject);
        }

        static Action Bind(MonoBehaviour mb, string name)
        {
            MethodInfo m = FindMethod(mb.GetType(), name, 0);
            return m == null || m.ReturnType != typeof(void) ? null : (Action)Delegate.CreateDelegate(typeof(Action), mb, m);
        }

        internal static void Message(object target, string name)
        {
            MethodInfo m = FindMethod(target.GetType(), name, 0);
            if (m != null) Call(() => { if (m.Invoke(target, null) is IEnumerator e && target is MonoBehaviour mb) mb.StartCoroutine(e); });
        }

        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
        internal static MethodInfo FindMethod(Type type, string name, int maxParams = 1)
        {
            var key = (type, name, maxParams);
            if (methods.TryGetValue(key, out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == name && m.GetParameters().Length <= maxParams)
                    .OrderBy(m => m.GetParameters().Length).FirstOrDefault();
            return methods[key] = found;
        }

        internal static void Call(Action a)
        {
            try { a(); }
            catch (Exception e)
            {
                while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
                Errors.Add(e);
                Console.Error.WriteLine(e);
            }
        }
    }
}
