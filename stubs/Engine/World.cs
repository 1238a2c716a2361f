// Stand-in for Unity's player loop: object life cycle, messages, coroutines, Invoke, destruction and
// scene loading, as ENGINE.md sets out. The engine cannot be had here; EngineHost drives this.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class World
    {
        internal const float FrameTime = 0.02f;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<(MonoBehaviour owner, string method, double due)> invokes = new List<(MonoBehaviour, string, double)>();
        static readonly List<(Object obj, double due)> destroys = new List<(Object, double)>();
        internal static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        static bool building;
        static List<GameObject> built = new List<GameObject>();
        static int pendingScene = -1;
        internal static double time;

        // ---------- objects ----------

        internal static void Register(GameObject go)
        {
            objects.Add(go);
            if (building) built.Add(go);
        }

        internal static void ComponentAdded(Component c)
        {
            if (!building && c is MonoBehaviour mb) UpdateLive(mb);
        }

        internal static void SetActive(GameObject go, bool value)
        {
            if (go.activeFlag == value) return;
            go.activeFlag = value;
            Refresh(go);
        }

        internal static void SetEnabled(Behaviour b, bool value)
        {
            if (b.enabledFlag == value) return;
            b.enabledFlag = value;
            if (!building && b is MonoBehaviour mb) UpdateLive(mb);
        }

        internal static void SetActiveChanged(GameObject go) { Refresh(go); }

        static void Refresh(GameObject go)
        {
            if (building || go.destroyed) return;
            bool active = go.activeInHierarchy;
            foreach (var mb in go.components.OfType<MonoBehaviour>().ToArray())
            {
                if (!active) coroutines.ForEach(c => { if (c.owner == mb) c.done = true; });
                UpdateLive(mb);
            }
            foreach (Transform child in go.transform.children.ToArray()) Refresh(child.gameObject);
        }

        /// <summary>Awake on first activation, then OnEnable / OnDisable on each change.</summary>
        static void UpdateLive(MonoBehaviour mb)
        {
            if (mb.destroyed) return;
            if (!mb.awoken && mb.gameObject.activeInHierarchy)
            {
                mb.awoken = true;
                Call(mb, "Awake");
            }
            bool shouldLive = !mb.destroyed && mb.enabledFlag && mb.gameObject.activeInHierarchy;
            if (shouldLive == mb.live) return;
            mb.live = shouldLive;
            Call(mb, shouldLive ? "OnEnable" : "OnDisable");
        }

        // ---------- messages ----------

        internal static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            var key = (type, name, argCount);
            if (methods.TryGetValue(key, out var found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == argCount);
            }
            return methods[key] = found;
        }

        /// <summary>Calls a message if the component has it; an exception is logged, as Unity does.</summary>
        internal static bool Call(MonoBehaviour mb, string name, object arg = null, bool withArg = false)
        {
            MethodInfo m = FindMethod(mb.GetType(), name, withArg ? 1 : 0);
            if (m == null && withArg) m = FindMethod(mb.GetType(), name, 0);
            if (m == null) return false;
            try
            {
                object result = m.Invoke(mb, m.GetParameters().Length == 1 ? new[] { arg } : null);
                // Any message whose method returns an IEnumerator becomes a coroutine in this
                // stub, Awake, OnEnable and Update included. Unity accepts coroutines only for
                // Start and some event messages, and logs an error for the others.
                if (result is IEnumerator routine && mb.gameObject.activeInHierarchy) StartCoroutine(mb, routine);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
            return true;
        }

        internal static void SendMessage(GameObject go, string name, object value, SendMessageOptions options)
        {
            if (!go.activeInHierarchy) return;
            bool received = false;
            foreach (var mb in go.components.OfType<MonoBehaviour>().ToArray())
            {
                received |= Call(mb, name, value, true);
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + name + " has no receiver!");
            }
        }

        static IEnumerable<MonoBehaviour> Live()
        {
            return objects.ToArray().SelectMany(g => g.components.OfType<MonoBehaviour>().ToArray());
        }

        static void Broadcast(string name)
        {
            foreach (var mb in Live())
            {
                if (mb.live && mb.started && !mb.destroyed) Call(mb, name);
            }
        }

        // ---------- coroutines and Invoke ----------

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        static void Advance(Coroutine c)
        {
            try
            {
                if (!c.routine.MoveNext())
                {
                    c.done = true;
                    return;
                }
            }
            catch (Exception e)
            {
                c.done = true;
                Debug.LogException(e);
                return;
            }
            c.waitingFor = c.routine.Current;
            c.yieldFrame = Time.frameCount;
            if (c.waitingFor is WaitForSeconds w) c.resumeAt = time + w.seconds;
        }

        static bool Ready(Coroutine c, bool fixedStep)
        {
            if (c.done) return false;
            if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy)
            {
                c.done = true;
                return false;
            }
            if (c.waitingFor is WaitForFixedUpdate) return fixedStep;
            if (fixedStep || c.yieldFrame >= Time.frameCount) return false;
            if (c.waitingFor is WaitForSeconds) return time + 1e-5 >= c.resumeAt;
            if (c.waitingFor is Coroutine inner) return inner.done;
            return true;
        }

        static void StepCoroutines(bool fixedStep)
        {
            foreach (var c in coroutines.ToArray())
            {
                if (Ready(c, fixedStep)) Advance(c);
            }
            coroutines.RemoveAll(c => c.done);
        }

        internal static void Invoke(MonoBehaviour owner, string method, float delay)
        {
            invokes.Add((owner, method, time + delay));
        }

        static void StepInvokes()
        {
            foreach (var i in invokes.Where(i => time + 1e-5 >= i.due).ToArray())
            {
                invokes.Remove(i);
                if (!i.owner.destroyed) Call(i.owner, i.method);
            }
        }

        // ---------- the frame ----------

        internal static void Frame()
        {
            Time.frameCount++;
            // Every frame advances exactly FrameTime of unscaled time, so deltaTime is 0.02 ×
            // timeScale (0.01 at timeScale 0.5). Unity measures the real time between frames
            // instead.
            Time.unscaledDeltaTime = FrameTime;
            Time.deltaTime = FrameTime * Time.timeScale;
            time += Time.deltaTime;
            Time.time = (float)time;
            Time.unscaledTime += FrameTime;

            // Pending Starts (a Start may add components that start in the same pass).
            for (bool any = true; any;)
            {
                any = false;
                foreach (var mb in Live())
                {
                    if (!mb.live || mb.started || mb.destroyed) continue;
                    mb.started = true;
                    any = true;
                    Call(mb, "Start");
                }
            }

            // Exactly one FixedUpdate and one Physics.Step run per frame whenever timeScale is
            // above zero, each with deltaTime set to fixedDeltaTime. Unity runs as many fixed
            // steps as the scaled time calls for, which can be zero or several per frame. At
            // timeScale 0.5, for example, game time grows by 0.01 per frame here while physics
            // still steps 0.02, where Unity would step once every other frame.
            if (Time.timeScale > 0)
            {
                float dt = Time.deltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                Broadcast("FixedUpdate");
                Physics.Step();
                StepCoroutines(true);
                Time.deltaTime = dt;
            }
            Broadcast("Update");
            StepCoroutines(false);
            StepInvokes();
            Broadcast("LateUpdate");

            foreach (var d in destroys.Where(d => time + 1e-5 >= d.due).ToArray())
            {
                destroys.Remove(d);
                DestroyNow(d.obj);
            }
            if (pendingScene >= 0) LoadNow(pendingScene);
            Input.keysDown.Clear();
        }

        // ---------- destruction ----------

        internal static void Destroy(Object obj, float delay)
        {
            if ((object)obj == null || obj.destroyed) return;
            destroys.Add((obj, time + Math.Max(0, delay)));
        }

        internal static void DestroyNow(Object obj)
        {
            if ((object)obj == null || obj.destroyed) return;
            if (obj is GameObject go)
            {
                var tree = go.GetComponentsInChildren<Transform>(true).Select(t => t.gameObject).ToArray();
                var behaviours = tree.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToArray();
                foreach (var mb in behaviours.Where(b => b.live))
                {
                    mb.live = false;
                    Call(mb, "OnDisable");
                }
                foreach (var mb in behaviours.Where(b => b.awoken)) Call(mb, "OnDestroy");
                foreach (var g in tree)
                {
                    g.destroyed = true;
                    g.components.ForEach(c => c.destroyed = true);
                    objects.Remove(g);
                }
                go.transform.Detach();
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour mb)
                {
                    if (mb.live) { mb.live = false; Call(mb, "OnDisable"); }
                    if (mb.awoken) Call(mb, "OnDestroy");
                }
                // A Transform is removed here like any other component, which leaves its
                // GameObject without one. Unity refuses to destroy a Transform and logs an error
                // saying to destroy the GameObject instead.
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else
            {
                obj.destroyed = true;
            }
            coroutines.ForEach(co => { if (co.owner.destroyed) co.done = true; });
            invokes.RemoveAll(i => i.owner.destroyed);
        }

        // ---------- Instantiate ----------

        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null) return original.ShallowCopy();
            var copy = CloneTree(source, null);
            copy.name = source.name + "(Clone)";
            if (position.HasValue) copy.transform.position = position.Value;
            if (rotation.HasValue) copy.transform.rotation = rotation.Value;
            Refresh(copy);
            if (original is GameObject) return copy;
            return copy.components[source.components.IndexOf((Component)original)];
        }

        static GameObject CloneTree(GameObject source, Transform parent)
        {
            var t = new Transform();
            Transform st = source.transform;
            t.localPosition = st.localPosition;
            t.localRotation = st.localRotation;
            t.localScale = st.localScale;
            bool wasBuilding = building;
            building = true; // no messages until the whole copy is made
            var go = new GameObject(source.name, t) { tag = source.tag, layer = source.layer, activeFlag = source.activeFlag };
            if (!wasBuilding) built.Remove(go);
            if (parent != null) t.SetParentRaw(parent);
            foreach (var c in source.components.Skip(1))
            {
                var cc = (Component)c.ShallowCopy();
                cc.go = go;
                if (cc is Behaviour b) b.awoken = b.started = b.live = false;
                go.components.Add(cc);
            }
            foreach (Transform child in st.children.ToArray()) CloneTree(child.gameObject, t);
            building = wasBuilding;
            return go;
        }

        // ---------- scenes ----------

        internal static void RequestScene(int index)
        {
            if (index < 0 || index >= scenes.Count)
            {
                Debug.LogError("Scene with build index " + index + " couldn't be loaded");
                return;
            }
            pendingScene = index;
        }

        internal static int SceneIndex(string name) { return scenes.FindIndex(s => s.name == name); }

        internal static void LoadNow(int index)
        {
            pendingScene = -1;
            foreach (var go in objects.Where(g => g.transform.parent == null && !g.keep).ToArray()) DestroyNow(go);
            destroys.RemoveAll(d => d.obj.destroyed);
            Application.loadedLevel = index;
            building = true;
            built = new List<GameObject>();
            try
            {
                scenes[index].build();
            }
            finally
            {
                building = false;
            }
            foreach (var go in built) Refresh(go);
        }

        internal static void Clear()
        {
            for (int pass = 0; pass < 3 && objects.Count > 0; pass++)
            {
                foreach (var go in objects.Where(g => g.transform.parent == null).ToArray()) DestroyNow(go);
            }
            objects.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroys.Clear();
            scenes.Clear();
            pendingScene = -1;
            building = false;
            time = 0;
            Physics.Clear();
        }
    }
}
