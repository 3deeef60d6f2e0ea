// Stand-in for the engine's player loop, and the host API through which a program or a test drives
// it: scene builders, frames, prefabs, input, and what was heard, shown and asked for. Not the
// engine: it keeps the rules of the life cycle, Instantiate, Destroy, coroutines, mouse messages and
// triggers that the scripts rely on, with no rendering, sound device or real physics.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>A clip that a script asked an AudioSource to play.</summary>
    public struct Sound
    {
        public AudioClip Clip;
        public AudioSource Source;
        public ulong DelaySamples;
    }

    public static class Engine
    {
        /// <summary>One frame is this much unscaled time.</summary>
        public const double FrameTime = 1.0 / 60.0;

        internal static readonly List<GameObject> s_Objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        internal static readonly List<Collider> s_Colliders = new List<Collider>();
        internal static readonly List<Camera> s_Cameras = new List<Camera>();
        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly List<Invocation> s_Invokes = new List<Invocation>();
        static readonly List<Object> s_PendingDestroy = new List<Object>();
        static readonly Dictionary<int, Action> s_Builders = new Dictionary<int, Action>();
        static readonly HashSet<long> s_Touching = new HashSet<long>();
        static readonly Dictionary<Type, Messages> s_Messages = new Dictionary<Type, Messages>();
        static readonly Dictionary<Type, FieldInfo[]> s_CopiedFields = new Dictionary<Type, FieldInfo[]>();

        internal static int s_ActiveScene = -1;
        static int s_PendingScene = -1;
        static bool s_Loading, s_Compact;
        static int s_PrefabDepth;
        static long s_Frame;
        internal static double s_Time, s_SinceLoad;
        internal static float s_DeltaTime, s_TimeScale = 1f;
        static GameObject s_MouseOver;

        /// <summary>Every clip asked for, in order.</summary>
        public static readonly List<Sound> Heard = new List<Sound>();
        /// <summary>Exceptions thrown by scripts and errors the engine would log; the game goes on.</summary>
        public static readonly List<string> Errors = new List<string>();
        public static Texture2D CursorTexture { get; internal set; }
        public static string OpenedURL { get; set; }
        public static bool QuitRequested { get; internal set; }
        public static int ActiveScene { get { return s_ActiveScene; } }

        /// <summary>The scene objects, in creation order (never prefabs).</summary>
        public static IEnumerable<GameObject> Objects
        {
            get { foreach (GameObject go in s_Objects.ToArray()) if (!go.m_Destroyed) yield return go; }
        }

        public static string PrefsPath { get { return PlayerPrefs.FilePath; } set { PlayerPrefs.FilePath = value; } }

        public static void AddScene(int index, Action build) { s_Builders[index] = build; }

        /// <summary>The floats that scripts set on a material, by property name, for the host's screen.</summary>
        public static IEnumerable<KeyValuePair<string, float>> MaterialFloats(Material m)
        {
            foreach (KeyValuePair<string, int> id in Shader.s_Ids)
                if (m.m_Floats.ContainsKey(id.Value)) yield return new KeyValuePair<string, float>(id.Key, m.m_Floats[id.Value]);
        }

        public static void AddShader(string name) { Shader.s_Added[name] = new Shader { name = name }; }

        /// <summary>Opens a scene as the editor's Play does: it loads on this frame.</summary>
        public static void Open(int index) { RequestLoad(index); Frame(); }

        public static void Run(double seconds)
        {
            long frames = (long)Math.Round(seconds / FrameTime);
            for (long i = 0; i < frames && !QuitRequested; i++) Frame();
        }

        /// <summary>Objects made inside this scope are prefabs: kept out of the scene, never updated, found or destroyed by a load.</summary>
        public static IDisposable MakingPrefabs() { s_PrefabDepth++; return new PrefabScope(); }

        sealed class PrefabScope : IDisposable { public void Dispose() { s_PrefabDepth--; } }

        public static void Key(KeyCode key, bool held) { Input.Set(key, held); }
        public static void MouseButton(int button, bool held) { Input.SetMouse(button, held); }
        public static Vector3 MousePosition { get { return Input.mousePosition; } set { Input.s_MousePosition = value; } }

        /// <summary>Puts the world back to nothing, with time, input and what was heard cleared.</summary>
        public static void Reset()
        {
            foreach (MonoBehaviour b in s_Behaviours) b.m_Destroyed = true;
            foreach (GameObject go in s_Objects) { go.m_Destroyed = true; foreach (Component c in go.m_Components) c.m_Destroyed = true; }
            s_Objects.Clear(); s_Behaviours.Clear(); s_Colliders.Clear(); s_Cameras.Clear();
            s_Coroutines.Clear(); s_Invokes.Clear(); s_PendingDestroy.Clear(); s_Touching.Clear(); s_Builders.Clear();
            Shader.s_Added.Clear();
            s_ActiveScene = -1; s_PendingScene = -1; s_Frame = 0; s_Time = 0; s_SinceLoad = 0; s_DeltaTime = 0; s_TimeScale = 1f;
            s_Loading = false; s_PrefabDepth = 0; s_MouseOver = null;
            Heard.Clear(); Errors.Clear(); CursorTexture = null; OpenedURL = null; QuitRequested = false;
            AudioListener.volume = 1f;
            Input.Clear();
            Random.s_Rng = new System.Random();
            SceneManager.ClearHandlers();
        }

        // ---- frames ----

        public static void Frame()
        {
            s_Frame++;
            // A destroy asked for between frames (a host's UI click stands for one inside the last
            // frame) took effect at that frame's end, before the scene it asked for loads.
            ProcessDestroys();
            if (s_PendingScene >= 0) LoadNow(s_PendingScene);

            s_DeltaTime = (float)(FrameTime * s_TimeScale);
            s_Time += FrameTime * s_TimeScale;
            s_SinceLoad += FrameTime * s_TimeScale;

            for (int i = 0; i < s_Behaviours.Count; i++)
            {
                MonoBehaviour b = s_Behaviours[i];
                if (!b.m_Started && b.m_Live && !b.m_Destroyed)
                {
                    b.m_Started = true;
                    Send(b, Get(b).Start, null);
                }
            }

            MouseEvents();
            // Triggers are checked once per frame as min/max box overlaps, and only OnTriggerEnter
            // is sent, with no Rigidbody needed. Unity tests them in the physics step against the
            // colliders' real shapes, needs a Rigidbody on one side, and also sends OnTriggerStay
            // and OnTriggerExit.
            TriggerEvents();

            int count = s_Behaviours.Count;
            for (int i = 0; i < count; i++)
            {
                MonoBehaviour b = s_Behaviours[i];
                if (b.m_Update != null && b.m_Live && b.m_Started && !b.m_Destroyed) Guard(b.m_Update);
            }

            RunCoroutines();
            RunInvokes();

            count = s_Behaviours.Count;
            for (int i = 0; i < count; i++)
            {
                MonoBehaviour b = s_Behaviours[i];
                if (b.m_LateUpdate != null && b.m_Live && b.m_Started && !b.m_Destroyed) Guard(b.m_LateUpdate);
            }

            ProcessDestroys();
            Input.EndFrame();
        }

        internal static void RequestLoad(int index) { s_PendingScene = index; }

        static void LoadNow(int index)
        {
            s_PendingScene = -1;
            foreach (GameObject go in s_Objects.ToArray())
                if (!go.m_Destroyed && go.m_Transform.m_Parent == null && !go.m_DontDestroy) DestroyNow(go);
            Compact();
            s_Touching.Clear();
            s_MouseOver = null;
            s_ActiveScene = index;
            s_SinceLoad = 0;

            int first = s_Behaviours.Count;
            Action build;
            if (!s_Builders.TryGetValue(index, out build))
            {
                Errors.Add("Scene " + index + " couldn't be loaded because it has not been added to the build settings");
                return;
            }
            s_Loading = true;
            try { build(); }
            catch (Exception e) { Report(e); }
            finally { s_Loading = false; }

            for (int i = first; i < s_Behaviours.Count; i++)
            {
                MonoBehaviour b = s_Behaviours[i];
                if (!b.m_Destroyed && b.m_GameObject.activeInHierarchy) Activate(b);
            }
            SceneManager.RaiseLoaded(index);
        }

        // ---- registration and the life cycle ----

        internal static void Register(GameObject go)
        {
            if (s_PrefabDepth > 0) { go.m_IsPrefab = true; return; }
            go.m_Registered = true;
            s_Objects.Add(go);
        }

        static void Attach(GameObject go, Component c)
        {
            c.m_GameObject = go;
            go.m_Components.Add(c);
            if (!go.m_Registered) return;
            if (c is MonoBehaviour b)
            {
                Messages m = Get(b);
                if (m.Update != null && m.Update.ReturnType == typeof(void)) b.m_Update = (Action)m.Update.CreateDelegate(typeof(Action), b);
                if (m.LateUpdate != null && m.LateUpdate.ReturnType == typeof(void)) b.m_LateUpdate = (Action)m.LateUpdate.CreateDelegate(typeof(Action), b);
                s_Behaviours.Add(b);
            }
            else if (c is Collider col) s_Colliders.Add(col);
            else if (c is Camera cam) s_Cameras.Add(cam);
        }

        internal static Component AddComponent(GameObject go, Type type)
        {
            if (type == typeof(Transform)) return go.m_Transform;
            if (type == typeof(RectTransform)) return MakeRect(go);
            foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (go.GetComponent(req.m_Type0) == null) AddComponent(go, req.m_Type0);
            Component c = (Component)Activator.CreateInstance(type, true);
            Attach(go, c);
            if (c is MonoBehaviour b && go.m_Registered && !s_Loading && go.activeInHierarchy) Activate(b);
            return c;
        }

        static RectTransform MakeRect(GameObject go)
        {
            Transform old = go.m_Transform;
            if (old is RectTransform rect) return rect;
            RectTransform rt = new RectTransform();
            rt.m_GameObject = go;
            rt.m_LocalPosition = old.m_LocalPosition; rt.m_LocalRotation = old.m_LocalRotation; rt.m_LocalScale = old.m_LocalScale;
            rt.m_Parent = old.m_Parent;
            if (old.m_Parent != null) old.m_Parent.m_Children[old.m_Parent.m_Children.IndexOf(old)] = rt;
            foreach (Transform child in old.m_Children) { child.m_Parent = rt; rt.m_Children.Add(child); }
            go.m_Transform = rt;
            go.m_Components[go.m_Components.IndexOf(old)] = rt;
            return rt;
        }

        /// <summary>Awake the first time, then OnEnable when enabled.</summary>
        static void Activate(MonoBehaviour b)
        {
            if (!b.m_Awoken)
            {
                b.m_Awoken = true;
                Send(b, Get(b).Awake, null);
            }
            if (b.m_Enabled && !b.m_Live && !b.m_Destroyed && b.m_GameObject.activeInHierarchy)
            {
                b.m_Live = true;
                Send(b, Get(b).OnEnable, null);
            }
        }

        static void Deactivate(MonoBehaviour b)
        {
            if (!b.m_Live) return;
            b.m_Live = false;
            Send(b, Get(b).OnDisable, null);
        }

        internal static void SetActive(GameObject go, bool value)
        {
            if (go.m_ActiveSelf == value) return;
            if (!go.m_Registered || s_Loading) { go.m_ActiveSelf = value; return; }
            if (value)
            {
                go.m_ActiveSelf = true;
                if (!go.activeInHierarchy) return;
                foreach (MonoBehaviour b in Subtree(go))
                    if (b.m_GameObject.activeInHierarchy) Activate(b);
            }
            else
            {
                List<MonoBehaviour> wasActive = new List<MonoBehaviour>();
                if (go.activeInHierarchy)
                    foreach (MonoBehaviour b in Subtree(go))
                        if (b.m_GameObject.activeInHierarchy) wasActive.Add(b);
                go.m_ActiveSelf = false;
                foreach (MonoBehaviour b in wasActive)
                {
                    Deactivate(b);
                    StopCoroutines(b, c => true);
                }
            }
        }

        internal static void EnabledChanged(MonoBehaviour b)
        {
            if (!b.m_GameObject.m_Registered || s_Loading || b.m_Destroyed) return;
            if (b.m_Enabled) { if (b.m_GameObject.activeInHierarchy) Activate(b); }
            else Deactivate(b);
        }

        static List<MonoBehaviour> Subtree(GameObject go)
        {
            List<MonoBehaviour> list = new List<MonoBehaviour>();
            AddSubtree(go, list);
            return list;
        }

        static void AddSubtree(GameObject go, List<MonoBehaviour> list)
        {
            foreach (Component c in go.m_Components.ToArray())
                if (c is MonoBehaviour b && !b.m_Destroyed) list.Add(b);
            foreach (Transform child in go.m_Transform.m_Children.ToArray()) AddSubtree(child.m_GameObject, list);
        }

        // ---- messages ----

        sealed class Messages
        {
            public MethodInfo Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy;
            public MethodInfo OnMouseDown, OnMouseEnter, OnMouseOver, OnMouseExit, OnTriggerEnter;
        }

        static Messages Get(MonoBehaviour b)
        {
            Type t = b.GetType();
            Messages m;
            if (s_Messages.TryGetValue(t, out m)) return m;
            m = new Messages
            {
                Awake = Find(t, "Awake", 0), OnEnable = Find(t, "OnEnable", 0), Start = Find(t, "Start", 0),
                Update = Find(t, "Update", 0), LateUpdate = Find(t, "LateUpdate", 0),
                OnDisable = Find(t, "OnDisable", 0), OnDestroy = Find(t, "OnDestroy", 0),
                OnMouseDown = Find(t, "OnMouseDown", 0), OnMouseEnter = Find(t, "OnMouseEnter", 0),
                OnMouseOver = Find(t, "OnMouseOver", 0), OnMouseExit = Find(t, "OnMouseExit", 0),
                OnTriggerEnter = Find(t, "OnTriggerEnter", 1),
            };
            s_Messages[t] = m;
            return m;
        }

        /// <summary>A method of that name at any access level, on the type or its bases.</summary>
        static MethodInfo Find(Type t, string name, int parameters)
        {
            for (Type x = t; x != null && x != typeof(MonoBehaviour); x = x.BaseType)
                foreach (MethodInfo m in x.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length == parameters) return m;
            return null;
        }

        static void Send(MonoBehaviour b, MethodInfo method, object arg)
        {
            if (method == null) return;
            object result = Invoke(b, method, method.GetParameters().Length == 0 ? null : new[] { arg });
            if (result is IEnumerator routine) StartCoroutine(b, routine, null);
        }

        static void SendToObject(GameObject go, Func<Messages, MethodInfo> pick, object arg)
        {
            foreach (Component c in go.m_Components.ToArray())
                if (c is MonoBehaviour b && b.m_Live && !b.m_Destroyed) Send(b, pick(Get(b)), arg);
        }

        static object Invoke(object target, MethodInfo method, object[] args)
        {
            try { return method.Invoke(target, args); }
            catch (TargetInvocationException e) { Report(e.InnerException ?? e); }
            catch (ArgumentException e) { Report(e); }
            return null;
        }

        internal static object CallByName(MonoBehaviour b, string methodName, object arg)
        {
            MethodInfo m = arg == null ? Find(b.GetType(), methodName, 0) ?? Find(b.GetType(), methodName, 1) : Find(b.GetType(), methodName, 1);
            if (m == null)
            {
                Errors.Add("Coroutine '" + methodName + "' couldn't be started on " + b.GetType().Name);
                return null;
            }
            return Invoke(b, m, m.GetParameters().Length == 0 ? null : new[] { arg });
        }

        /// <summary>Runs a script callback; an exception is recorded and the game goes on, as in the engine.</summary>
        public static void Guard(Action action)
        {
            try { action(); }
            catch (Exception e) { Report(e); }
        }

        static void Report(Exception e)
        {
            string[] lines = e.ToString().Split('\n');
            Errors.Add(string.Join("\n", lines, 0, Math.Min(lines.Length, 6)).TrimEnd());
        }

        // ---- coroutines and invokes ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            if (routine == null) return null;
            if (owner.m_Destroyed || !owner.m_GameObject.m_Registered || !owner.m_GameObject.activeInHierarchy)
            {
                Errors.Add("Coroutine couldn't be started because the game object '" + owner.m_GameObject.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine { m_Owner = owner, m_Routine = routine, m_Name = name };
            s_Coroutines.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            c.m_SteppedFrame = s_Frame;
            bool more;
            try { more = c.m_Routine.MoveNext(); }
            catch (Exception e) { Report(e); c.m_Done = true; return; }
            if (c.m_Done) return;
            if (!more) { c.m_Done = true; return; }
            object y = c.m_Routine.Current;
            if (y is WaitForSeconds w) c.m_ResumeAt = s_Time + w.m_Seconds;
            else if (y is IEnumerator nested) y = StartCoroutine(c.m_Owner, nested, null);
            c.m_Wait = y;
        }

        static void RunCoroutines()
        {
            foreach (Coroutine c in s_Coroutines.ToArray())
            {
                if (c.m_Done || c.m_SteppedFrame == s_Frame) continue;
                if (c.m_Owner.m_Destroyed) { c.m_Done = true; continue; }
                // Any yielded value other than WaitForSeconds or a coroutine, null included,
                // resumes on the next frame; Unity resumes WaitForEndOfFrame later in the same
                // frame and WaitForFixedUpdate after a physics step.
                bool ready = c.m_Wait is WaitForSeconds ? s_Time >= c.m_ResumeAt - 1e-6
                    : c.m_Wait is Coroutine child ? child.m_Done : true;
                if (ready) Step(c);
            }
            s_Coroutines.RemoveAll(c => c.m_Done);
        }

        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> which)
        {
            foreach (Coroutine c in s_Coroutines)
                if (c.m_Owner == (object)owner && which(c)) c.m_Done = true;
        }

        sealed class Invocation
        {
            public MonoBehaviour Owner;
            public MethodInfo Method;
            public double Next;
            public float Rate;
        }

        internal static void AddInvoke(MonoBehaviour owner, string methodName, float time, float repeatRate)
        {
            MethodInfo m = Find(owner.GetType(), methodName, 0);
            if (m == null) { Errors.Add("Trying to Invoke method: " + owner.GetType().Name + "." + methodName + " couldn't be called."); return; }
            s_Invokes.Add(new Invocation { Owner = owner, Method = m, Next = s_Time + time, Rate = repeatRate });
        }

        static void RunInvokes()
        {
            foreach (Invocation inv in s_Invokes.ToArray())
            {
                if (inv.Owner.m_Destroyed || s_Time < inv.Next - 1e-6) continue;
                inv.Next += inv.Rate > 0 ? inv.Rate : double.PositiveInfinity;
                if (inv.Owner.m_GameObject.activeInHierarchy) Invoke(inv.Owner, inv.Method, null);
            }
            s_Invokes.RemoveAll(inv => inv.Owner.m_Destroyed || double.IsPositiveInfinity(inv.Next));
        }

        // ---- mouse, triggers, raycasts ----

        static void MouseEvents()
        {
            // Only OnMouseEnter, OnMouseOver, OnMouseExit and OnMouseDown are sent here; Unity
            // also sends OnMouseUp, OnMouseUpAsButton and OnMouseDrag.
            Camera cam = Camera.main;
            RaycastHit hit;
            GameObject over = cam != null && Raycast(cam.ScreenPointToRay(Input.mousePosition), out hit) ? hit.collider.m_GameObject : null;
            if (s_MouseOver != (object)over)
            {
                if (s_MouseOver != null) SendToObject(s_MouseOver, m => m.OnMouseExit, null);
                s_MouseOver = over;
                if (over != null) SendToObject(over, m => m.OnMouseEnter, null);
            }
            if (over == null) return;
            SendToObject(over, m => m.OnMouseOver, null);
            if (Input.GetMouseButtonDown(0)) SendToObject(over, m => m.OnMouseDown, null);
        }

        static bool Usable(Collider c) { return !c.m_Destroyed && c.enabled && c.m_GameObject.activeInHierarchy; }

        static void TriggerEvents()
        {
            foreach (Collider trigger in s_Colliders.ToArray())
            {
                if (!trigger.isTrigger || !Usable(trigger)) continue;
                Vector3 tMin, tMax;
                trigger.GetBox(out tMin, out tMax);
                foreach (Collider other in s_Colliders.ToArray())
                {
                    if (other.m_GameObject == (object)trigger.m_GameObject || !Usable(other) || !Usable(trigger)) continue;
                    if (other.isTrigger && other.m_Id < trigger.m_Id) continue;
                    Vector3 oMin, oMax;
                    other.GetBox(out oMin, out oMax);
                    long key = ((long)trigger.m_Id << 32) | (uint)other.m_Id;
                    bool overlap = tMin.x <= oMax.x && oMin.x <= tMax.x && tMin.y <= oMax.y && oMin.y <= tMax.y && tMin.z <= oMax.z && oMin.z <= tMax.z;
                    if (!overlap) { s_Touching.Remove(key); continue; }
                    if (!s_Touching.Add(key)) continue;
                    SendToObject(trigger.m_GameObject, m => m.OnTriggerEnter, other);
                    SendToObject(other.m_GameObject, m => m.OnTriggerEnter, trigger);
                }
            }
        }

        /// <summary>The nearest enabled collider of an active object under the ray's x and y, in front of it.</summary>
        internal static bool Raycast(Ray ray, out RaycastHit hit)
        {
            hit = new RaycastHit();
            float best = float.PositiveInfinity;
            foreach (Collider c in s_Colliders)
            {
                if (!Usable(c)) continue;
                Vector3 min, max;
                c.GetBox(out min, out max);
                // The ray's direction is never read: a collider is hit when the origin's x and y
                // fall inside its box and the box reaches the origin's z or beyond. This matches
                // Unity's raycasts only for a ray pointing along +z.
                if (ray.origin.x < min.x || ray.origin.x > max.x || ray.origin.y < min.y || ray.origin.y > max.y || max.z < ray.origin.z) continue;
                float front = Math.Max(min.z, ray.origin.z);
                if (front >= best) continue;
                best = front;
                hit.point = new Vector3(ray.origin.x, ray.origin.y, front);
                hit.collider = c;
            }
            return hit.collider != null;
        }

        // ---- finding ----

        internal static List<Object> FindAll(Type type)
        {
            List<Object> found = new List<Object>();
            foreach (GameObject go in s_Objects)
            {
                if (go.m_Destroyed || !go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) { found.Add(go); continue; }
                foreach (Component c in go.m_Components)
                    if (!c.m_Destroyed && type.IsInstanceOfType(c)) found.Add(c);
            }
            return found;
        }

        // ---- Instantiate ----

        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is Material mat) return new Material(mat);
            GameObject source = original as GameObject ?? ((Component)original).m_GameObject;
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            List<Component> sources = new List<Component>();
            int first = s_Behaviours.Count;
            GameObject root = CloneTree(source, null, map, sources);
            root.name = source.name + "(Clone)";
            root.m_Transform.m_LocalPosition = position ?? source.m_Transform.position;
            root.m_Transform.m_LocalRotation = rotation ?? source.m_Transform.rotation;
            foreach (Component src in sources) CopyFields(src, (Component)map[src], map);
            if (root.m_Registered && !s_Loading)
                for (int i = first; i < s_Behaviours.Count; i++)
                {
                    MonoBehaviour b = s_Behaviours[i];
                    if (!b.m_Destroyed && b.m_GameObject.activeInHierarchy) Activate(b);
                }
            return (Object)map[original];
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map, List<Component> sources)
        {
            GameObject dst = new GameObject(src.name);
            if (src.m_Transform is RectTransform) MakeRect(dst);
            dst.tag = src.tag;
            dst.m_ActiveSelf = src.m_ActiveSelf;
            Transform t = dst.m_Transform;
            t.m_LocalPosition = src.m_Transform.m_LocalPosition;
            t.m_LocalRotation = src.m_Transform.m_LocalRotation;
            t.m_LocalScale = src.m_Transform.m_LocalScale;
            if (parent != null) { t.m_Parent = parent; parent.m_Children.Add(t); }
            map[src] = dst;
            map[src.m_Transform] = t;
            foreach (Component c in src.m_Components.ToArray())
            {
                if (c is Transform || c.m_Destroyed) continue;
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                Attach(dst, copy);
                map[c] = copy;
                sources.Add(c);
            }
            foreach (Transform child in src.m_Transform.m_Children.ToArray()) CloneTree(child.m_GameObject, t, map, sources);
            return dst;
        }

        /// <summary>
        /// A script's serialised fields (public or [SerializeField]); a built-in component's whole state.
        /// Objects inside the copied hierarchy point at the copies; arrays and lists are copied.
        /// </summary>
        static void CopyFields(Component src, Component dst, Dictionary<object, object> map)
        {
            foreach (FieldInfo f in CopiedFields(src.GetType())) f.SetValue(dst, MapValue(f.GetValue(src), map));
            if (src is Behaviour sb) ((Behaviour)dst).m_Enabled = sb.m_Enabled;
        }

        static FieldInfo[] CopiedFields(Type type)
        {
            FieldInfo[] fields;
            if (s_CopiedFields.TryGetValue(type, out fields)) return fields;
            bool script = typeof(MonoBehaviour).IsAssignableFrom(type);
            List<FieldInfo> list = new List<FieldInfo>();
            for (Type t = type; t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsLiteral) continue;
                    // Public and [SerializeField] fields of any type are copied here. Unity's
                    // Instantiate copies only fields of types it can serialise and leaves the rest
                    // as the new object's constructor set them.
                    if (script && (!(f.IsPublic || f.IsDefined(typeof(SerializeField), false)) || f.IsDefined(typeof(NonSerializedAttribute), false) || typeof(Delegate).IsAssignableFrom(f.FieldType))) continue;
                    list.Add(f);
                }
            fields = list.ToArray();
            s_CopiedFields[type] = fields;
            return fields;
        }

        static object MapValue(object value, Dictionary<object, object> map)
        {
            if (value == null) return null;
            if (value is Object o) { object copy; return map.TryGetValue(o, out copy) ? copy : o; }
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(MapValue(array.GetValue(i), map), i);
                return copy;
            }
            Type t = value.GetType();
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)value) copy.Add(MapValue(item, map));
                return copy;
            }
            // Unity does not serialise dictionaries, so its copy would lack the entries; here the
            // copy is a new dictionary holding the same keys and values.
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Dictionary<,>)) return Activator.CreateInstance(t, value);
            // Any other object, such as an instance of a [Serializable] class, ends up shared by
            // the original and the copy, whereas Unity's Instantiate gives the copy its own deep
            // copy.
            return value;
        }

        // ---- Destroy ----

        internal static void QueueDestroy(Object obj)
        {
            if (obj == null) return;
            if (!s_PendingDestroy.Contains(obj)) s_PendingDestroy.Add(obj);
        }

        static void ProcessDestroys()
        {
            while (s_PendingDestroy.Count > 0)
            {
                Object[] pending = s_PendingDestroy.ToArray();
                s_PendingDestroy.Clear();
                foreach (Object o in pending) DestroyNow(o);
            }
            if (s_Compact) Compact();
        }

        internal static void DestroyNow(Object o)
        {
            if (o.m_Destroyed) return;
            s_Compact = true;
            if (o is GameObject go)
            {
                List<MonoBehaviour> behaviours = Subtree(go);
                foreach (MonoBehaviour b in behaviours) Deactivate(b);
                foreach (MonoBehaviour b in behaviours) if (b.m_Awoken) Send(b, Get(b).OnDestroy, null);
                MarkDestroyed(go);
                if (go.m_Transform.m_Parent != null) go.m_Transform.m_Parent.m_Children.Remove(go.m_Transform);
                return;
            }
            // Destroying a Transform is ignored here without a word, whereas Unity also refuses
            // but logs an error.
            if (o is Transform) return;
            if (o is Component c)
            {
                if (c is MonoBehaviour b)
                {
                    Deactivate(b);
                    if (b.m_Awoken) Send(b, Get(b).OnDestroy, null);
                }
                c.m_Destroyed = true;
                c.m_GameObject.m_Components.Remove(c);
                return;
            }
            o.m_Destroyed = true;
        }

        static void MarkDestroyed(GameObject go)
        {
            go.m_Destroyed = true;
            foreach (Component c in go.m_Components) c.m_Destroyed = true;
            foreach (Transform child in go.m_Transform.m_Children) MarkDestroyed(child.m_GameObject);
        }

        static void Compact()
        {
            s_Compact = false;
            s_Objects.RemoveAll(g => g.m_Destroyed);
            s_Behaviours.RemoveAll(b => b.m_Destroyed);
            s_Colliders.RemoveAll(c => c.m_Destroyed);
            s_Cameras.RemoveAll(c => c.m_Destroyed);
            s_Coroutines.RemoveAll(c => c.m_Owner.m_Destroyed);
        }
    }
}
