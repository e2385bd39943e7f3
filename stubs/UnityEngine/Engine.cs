// Stand-in for the Unity engine's player loop: the host's side of the engine (scenes, prefabs and animation
// events that Unity would read from the project's assets), the frame loop with simulated time, the
// MonoBehaviour messages, coroutines, Invoke, box triggers, Destroy and scene loading.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>Game time that one frame advances, in seconds.</summary>
        public static float step = 0.02f;
        /// <summary>Exceptions thrown by the scripts (Unity logs them and goes on).</summary>
        public static readonly List<Exception> errors = new List<Exception>();
        public static string activeScene = "";

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static bool buildingAsset, buildingScene;
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<(float time, Action action)> scheduled = new List<(float, Action)>();
        static readonly List<Object> pendingDestroy = new List<Object>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<string, Action<GameObject>> prefabs = new Dictionary<string, Action<GameObject>>();
        static readonly Dictionary<(string, Type), Object> assets = new Dictionary<(string, Type), Object>();
        static readonly List<(string state, string method, float seconds)> animationEvents = new List<(string, string, float)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static string pendingScene;

        // next is counted on the clock's double, so that a short repeat rate (0.01 s) keeps true game time
        class Invocation { public MonoBehaviour owner; public string method; public double next; public float rate; public bool cancelled; }

        // ---- what the host registers (Unity reads these from the project's scenes and assets) ----
        public static void RegisterScene(string name, Action build) => scenes[name] = build;
        public static void RegisterPrefab(string path, Action<GameObject> build) => prefabs[path] = build;
        /// <summary>When an Animator plays <paramref name="state"/> (Play, SetTrigger, or SetBool to true), call
        /// "Type.Method" on that Type's object <paramref name="seconds"/> later, as the clip's animation event does.</summary>
        public static void RegisterAnimationEvent(string state, string method, float seconds) => animationEvents.Add((state, method, seconds));

        /// <summary>Clears every object, registration and clock, for a new run.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToList()) if (go.transform.parent == null) DestroyNow(go);
            objects.Clear(); behaviours.Clear(); coroutines.Clear(); invokes.Clear(); scheduled.Clear(); pendingDestroy.Clear(); touching.Clear();
            scenes.Clear(); prefabs.Clear(); assets.Clear(); animationEvents.Clear(); errors.Clear();
            pendingScene = null; activeScene = "";
            Time.Reset(); Input.Reset();
        }

        // ---- the frame loop ----
        public static void Frame()
        {
            // Each frame moves game time on by exactly step. There is no fixed-timestep loop, and
            // FixedUpdate is never sent, unlike Unity.
            Time.Advance(step);
            Input.BeginFrame();
            foreach (MonoBehaviour mb in behaviours.ToList())
                if (mb.awoken && !mb.started && mb.isActiveAndEnabled && !mb.destroyed)
                {
                    mb.started = true;
                    object r = Send(mb, "Start");
                    if (r is IEnumerator e) StartCoroutine(mb, e);
                }
            Triggers();
            foreach (MonoBehaviour mb in behaviours.ToList())
                if (mb.started && mb.isActiveAndEnabled && !mb.destroyed) Send(mb, "Update");
            foreach (Coroutine c in coroutines.ToList())
                if (!c.done && !c.endOfFrame && Ready(c)) Step(c);
            RunInvokes();
            foreach (var s in scheduled.Where(s => s.time <= Time.time).ToList()) { scheduled.Remove(s); Guard(s.action); }
            foreach (MonoBehaviour mb in behaviours.ToList())
                if (mb.started && mb.isActiveAndEnabled && !mb.destroyed) Send(mb, "LateUpdate");
            foreach (Coroutine c in coroutines.Where(c => c.endOfFrame && !c.done).ToList()) { c.endOfFrame = false; Step(c); }
            coroutines.RemoveAll(c => c.done);
            // Destroy with no delay takes effect only here, after LateUpdate and the end-of-frame
            // coroutines, and a requested scene loads after that.
            foreach (Object o in pendingDestroy.ToList()) DestroyNow(o);
            pendingDestroy.Clear();
            if (pendingScene != null) { string s = pendingScene; pendingScene = null; LoadScene(s); }
        }

        /// <summary>Runs frames for that much game time.</summary>
        public static void Run(float seconds)
        {
            // At least one frame always runs, so Run(0) still moves time on by step. For example,
            // 1 second at a step of 0.02 gives 50 frames.
            int frames = Mathf.Max(1, Mathf.RoundToInt(seconds / step));
            for (int i = 0; i < frames; i++) Frame();
        }

        // ---- scenes ----
        internal static void RequestScene(string name) => pendingScene = name;

        /// <summary>Destroys what is not kept, builds the named scene, reads its serialized fields, wakes it.</summary>
        public static void LoadScene(string name)
        {
            // This loads at once, unlike a scene requested through RequestScene, which Frame loads
            // at its end. An unregistered name throws ArgumentException.
            if (!scenes.TryGetValue(name, out Action build)) throw new ArgumentException("No scene named " + name);
            foreach (GameObject go in objects.ToList()) if (go.transform.parent == null && !go.keptOnLoad) DestroyNow(go);
            var before = new HashSet<GameObject>(objects);
            activeScene = name;
            buildingScene = true;
            try
            {
                build();
                foreach (GameObject go in objects.Where(o => !before.Contains(o)).ToList())
                    foreach (Component c in go.components.ToList()) FillSerializedFields(c);
            }
            finally { buildingScene = false; }
            List<GameObject> created = objects.Where(o => !before.Contains(o)).ToList();
            Wake(created);
            foreach (GameObject go in created)
                foreach (Animator a in go.GetComponents<Animator>())
                    if (!string.IsNullOrEmpty(a.defaultState) && go.activeInHierarchy) a.Play(a.defaultState);
        }

        static void Wake(List<GameObject> created)
        {
            foreach (GameObject go in created)
                foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
                {
                    if (!go.activeInHierarchy || mb.destroyed) continue;
                    if (!mb.awoken) { mb.awoken = true; Send(mb, "Awake"); }
                    if (mb.enabled && !mb.destroyed) Send(mb, "OnEnable");
                }
        }

        /// <summary>Gives each null serialized field what a scene would hold: the scene's instance of a script
        /// type, else a new blank object; null arrays and lists become empty, null elements blank.</summary>
        public static void FillSerializedFields(Component c)
        {
            if (!(c is MonoBehaviour) || c.GetType().Assembly == typeof(Engine).Assembly) return;
            for (Type t = c.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsNotSerialized || (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null)) continue;
                    Type ft = f.FieldType;
                    object value = f.GetValue(c);
                    if (typeof(Object).IsAssignableFrom(ft))
                    {
                        if (value == null) f.SetValue(c, Blank(ft, c, f.Name));
                    }
                    else if (ft.IsArray && typeof(Object).IsAssignableFrom(ft.GetElementType()))
                    {
                        Array a = (Array)value ?? Array.CreateInstance(ft.GetElementType(), 0);
                        for (int i = 0; i < a.Length; i++)
                            if (a.GetValue(i) == null) a.SetValue(Blank(ft.GetElementType(), c, f.Name + "_" + i), i);
                        f.SetValue(c, a);
                    }
                    else if (value == null && ft == typeof(string)) f.SetValue(c, "");
                    else if (value == null && ft.IsArray) f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
                    else if (value == null && ft.IsClass && ft.GetConstructor(Type.EmptyTypes) != null
                             && (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>) || ft.IsSerializable && !typeof(Delegate).IsAssignableFrom(ft)))
                        f.SetValue(c, Activator.CreateInstance(ft));
                }
        }

        static object Blank(Type type, Component owner, string name)
        {
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                if (typeof(MonoBehaviour).IsAssignableFrom(type))
                {
                    Component found = AllComponents(type).FirstOrDefault();
                    if (found != null) return found;
                }
                // An abstract type, or a field typed Component, stays null. A Transform field gets
                // the transform of a new child named after the field.
                if (type.IsAbstract || type == typeof(Component) || type == typeof(Transform)) return type == typeof(Transform) ? NewChild(owner, name).transform : null;
                GameObject go = NewChild(owner, name);
                if (type == typeof(GameObject)) return go;
                Component c = go.AddComponent(type);
                FillSerializedFields(c);
                return c;
            }
            if (type.IsAbstract || type.GetConstructor(Type.EmptyTypes) == null) return null;
            Object asset = (Object)Activator.CreateInstance(type);
            asset.name = name;
            return asset;
        }

        static GameObject NewChild(Component owner, string name)
        {
            GameObject go = new GameObject(name);
            go.transform.SetParent(owner.transform, false);
            return go;
        }

        // ---- assets ----
        internal static Object LoadAsset(string path, Type type)
        {
            bool prefab = type == typeof(Object) || type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type);
            Type key = prefab ? typeof(GameObject) : type;
            // Results are cached by path and type, so the same instance comes back each time. A
            // path with no registered prefab still gives an empty GameObject named after the text
            // after the last slash, where Unity would give null for a path with no asset.
            if (!assets.TryGetValue((path, key), out Object asset))
            {
                string name = path.Substring(path.LastIndexOf('/') + 1);
                if (prefab)
                {
                    bool was = buildingAsset;
                    buildingAsset = true;
                    try
                    {
                        GameObject go = new GameObject(name);
                        if (prefabs.TryGetValue(path, out Action<GameObject> build)) build(go);
                        foreach (Transform t in go.transform.SelfAndDescendants().ToList())
                            foreach (Component c in t.gameObject.components.ToList()) FillSerializedFields(c);
                        asset = go;
                    }
                    finally { buildingAsset = was; }
                }
                else
                {
                    asset = type.IsAbstract ? null : (Object)Activator.CreateInstance(type);
                    if (asset != null) asset.name = name;
                }
                assets[(path, key)] = asset;
            }
            if (asset is GameObject g && typeof(Component).IsAssignableFrom(type)) return g.GetComponent(type);
            return asset;
        }

        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation, Transform parent)
        {
            if (original is GameObject || original is Component)
            {
                GameObject src = original as GameObject ?? ((Component)original).gameObject;
                var map = new Dictionary<Object, Object>();
                bool was = buildingAsset;
                buildingAsset = false;
                GameObject copy;
                try { copy = CloneTree(src, map); }
                finally { buildingAsset = was; }
                copy.name = src.name + "(Clone)";
                if (parent != null) copy.transform.SetParent(parent, false);
                if (position.HasValue) copy.transform.position = position.Value;
                if (rotation.HasValue) copy.transform.rotation = rotation.Value;
                foreach (Object o in map.Values) if (o is Component c) Remap(c, map);
                Wake(copy.transform.SelfAndDescendants().Select(t => t.gameObject).ToList());
                return map[original];
            }
            Object clone = original.ShallowCopy();
            clone.name = original.name + "(Clone)";
            return clone;
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(src.name) { tag = src.tag };
            go.activeSelfValue = src.activeSelfValue;
            map[src] = go;
            Transform st = src.transform, t = go.transform;
            t.localPosition = st.localPosition; t.localRotation = st.localRotation; t.localScale = st.localScale;
            map[st] = t;
            foreach (Component c in src.components.Skip(1))
            {
                Component copy = (Component)c.ShallowCopy();
                copy.owner = go;
                if (copy is MonoBehaviour mb) { mb.awoken = false; mb.started = false; behaviours.Add(mb); }
                go.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in st.children.ToList())
                CloneTree(child.gameObject, map).transform.SetParent(t, false);
            return go;
        }

        static readonly MethodInfo MemberwiseCopy = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        static void Remap(Component c, Dictionary<Object, Object> map)
        {
            for (Type t = c.GetType(); t != null && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.DeclaringType == typeof(Component)) continue;
                    object v = f.GetValue(c);
                    if (v is Object o && map.TryGetValue(o, out Object m)) f.SetValue(c, m);
                    else if (v is Array a)
                    {
                        Array copy = (Array)a.Clone();
                        for (int i = 0; i < copy.Length; i++)
                            if (copy.GetValue(i) is Object e && map.TryGetValue(e, out Object me)) copy.SetValue(me, i);
                        f.SetValue(c, copy);
                    }
                    else if (v is IList list && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
                    {
                        IList copy = (IList)Activator.CreateInstance(v.GetType());
                        foreach (object e in list) copy.Add(e is Object eo && map.TryGetValue(eo, out Object me) ? me : e);
                        f.SetValue(c, copy);
                    }
                    else if (v != null && !(v is Object) && v.GetType().IsClass && v.GetType().IsSerializable && v.GetType().Assembly != typeof(object).Assembly)
                        f.SetValue(c, MemberwiseCopy.Invoke(v, null));   // a serializable class (such as Speeds) is the copy's own
                }
        }

        // ---- lifecycle ----
        internal static void ComponentAdded(Component c)
        {
            if (!(c is MonoBehaviour mb) || !c.gameObject.inScene) return;
            behaviours.Add(mb);
            if (buildingScene || !c.gameObject.activeInHierarchy) return;
            mb.awoken = true;
            Send(mb, "Awake");
            if (mb.enabled) Send(mb, "OnEnable");
        }

        internal static void HierarchyActiveChanged(GameObject go, bool nowActive)
        {
            if (!go.inScene || buildingScene) return;
            foreach (Transform t in go.transform.SelfAndDescendants().ToList())
            {
                if (t.gameObject != go && !t.gameObject.activeSelf) continue;
                if (t.gameObject.activeInHierarchy != nowActive) continue;
                if (nowActive)
                    foreach (Animator a in t.gameObject.GetComponents<Animator>())
                        if (!string.IsNullOrEmpty(a.defaultState)) a.Play(a.defaultState);
                foreach (MonoBehaviour mb in t.gameObject.components.OfType<MonoBehaviour>().ToList())
                {
                    if (nowActive)
                    {
                        if (!mb.awoken) { mb.awoken = true; Send(mb, "Awake"); }
                        if (mb.enabled) Send(mb, "OnEnable");
                    }
                    else
                    {
                        if (mb.awoken && mb.enabled) Send(mb, "OnDisable");
                        StopCoroutines(mb, null);
                    }
                }
            }
        }

        internal static void EnabledChanged(MonoBehaviour mb, bool value)
        {
            if (!mb.gameObject.inScene || buildingScene || !mb.awoken) return;
            Send(mb, value ? "OnEnable" : "OnDisable");
        }

        internal static void Destroy(Object obj, float t)
        {
            if (obj is null) return;
            if (t > 0f) scheduled.Add((Time.time + t, () => DestroyNow(obj)));
            else if (!pendingDestroy.Contains(obj)) pendingDestroy.Add(obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is null || obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (Transform t in go.transform.SelfAndDescendants().ToList())
                    foreach (Component c in t.gameObject.components.Skip(1).ToList()) DestroyNow(c);
                foreach (Transform t in go.transform.SelfAndDescendants().ToList())
                {
                    t.gameObject.destroyed = true;
                    t.destroyed = true;
                    objects.Remove(t.gameObject);
                }
                go.transform.parent?.children.Remove(go.transform);
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour mb)
                {
                    if (mb.awoken && mb.isActiveAndEnabled) Send(mb, "OnDisable");
                    if (mb.awoken) Send(mb, "OnDestroy");
                    StopCoroutines(mb, null);
                    CancelInvoke(mb, null);
                    behaviours.Remove(mb);
                }
                c.destroyed = true;
                if (!(c is Transform)) c.gameObject?.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner };
            c.stack.Push(routine);
            coroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (Coroutine c in coroutines)
                if (c.owner == (object)owner && (routine == null || c.stack.Contains(routine))) c.done = true;
        }

        static bool Ready(Coroutine c)
        {
            switch (c.waitingOn)
            {
                case null: return Time.frameCount > c.yieldFrame;
                case WaitForSeconds _: return Time.time >= c.resumeTime;
                case Coroutine other: return other.done;
                // A WaitForSeconds of 0 or less counts as ready at once, and so does any yield
                // value other than null, a Coroutine or WaitForEndOfFrame. A coroutine that
                // yielded one of these in Start or Update therefore resumes in the same frame,
                // while Unity waits at least until the next frame.
                default: return true;
            }
        }

        static void Step(Coroutine c)
        {
            while (!c.done)
            {
                IEnumerator top = c.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Report(e); c.done = true; return; }
                if (!more)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0) c.done = true;
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
                c.waitingOn = y;
                c.yieldFrame = Time.frameCount;
                if (y is WaitForSeconds w) c.resumeTime = Time.time + w.seconds;
                c.endOfFrame = y is WaitForEndOfFrame;
                return;
            }
        }

        // ---- Invoke ----
        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float rate) =>
            invokes.Add(new Invocation { owner = owner, method = method, next = Time.timeAsDouble + time, rate = rate });

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            foreach (Invocation i in invokes)
                if (i.owner == (object)owner && (method == null || i.method == method)) i.cancelled = true;
            invokes.RemoveAll(i => i.cancelled);
        }

        internal static bool IsInvoking(MonoBehaviour owner, string method) =>
            invokes.Exists(i => !i.cancelled && i.owner == (object)owner && i.method == method);

        static void RunInvokes()
        {
            foreach (Invocation i in invokes.OrderBy(i => i.next).ToList())
            {
                while (!i.cancelled && !i.owner.destroyed && i.next <= Time.timeAsDouble)
                {
                    if (i.rate <= 0f) i.cancelled = true; else i.next += i.rate;
                    Call(i.owner, i.method);
                }
            }
            invokes.RemoveAll(i => i.cancelled || i.owner.destroyed);
        }

        // ---- triggers: as Unity's physics step, OnTriggerEnter(Collider) to both objects when a box starts to overlap
        // another box, one of them a trigger and one with a Rigidbody (boxes along the world axes) ----
        static HashSet<(BoxCollider, BoxCollider)> touching = new HashSet<(BoxCollider, BoxCollider)>();

        /// <summary>
        /// Only pairs of BoxColliders are tested, as world-axis boxes that ignore rotation and
        /// scale, and only OnTriggerEnter is sent. Unlike Unity, OnTriggerStay and OnTriggerExit
        /// are never sent, and other collider shapes never trigger.
        /// </summary>
        static void Triggers()
        {
            List<BoxCollider> boxes = objects.Where(g => !g.destroyed && g.activeInHierarchy)
                .SelectMany(g => g.components.OfType<BoxCollider>()).Where(b => b.enabled && !b.destroyed).ToList();
            List<bool> bodies = boxes.Select(b => b.GetComponent<Rigidbody>() != null).ToList();
            var now = new HashSet<(BoxCollider, BoxCollider)>();
            for (int i = 0; i < boxes.Count; i++)
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    BoxCollider a = boxes[i], b = boxes[j];
                    if (!(a.isTrigger || b.isTrigger) || !(bodies[i] || bodies[j]) || !Overlap(a, b)) continue;
                    now.Add((a, b));
                    if (touching.Contains((a, b))) continue;
                    SendTrigger(a, b);
                    SendTrigger(b, a);
                }
            touching = now;
        }

        static bool Overlap(BoxCollider a, BoxCollider b)
        {
            Vector3 d = a.transform.position + a.center - b.transform.position - b.center, s = (a.size + b.size) * 0.5f;
            return Mathf.Abs(d.x) <= s.x && Mathf.Abs(d.y) <= s.y && Mathf.Abs(d.z) <= s.z;
        }

        static void SendTrigger(Collider to, Collider other)
        {
            foreach (MonoBehaviour mb in to.gameObject.components.OfType<MonoBehaviour>().ToList())
            {
                MethodInfo m = mb.GetType().GetMethod("OnTriggerEnter", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new[] { typeof(Collider) }, null);
                try { m?.Invoke(mb, new object[] { other }); }
                catch (Exception e) { Report(e); }
            }
        }

        // ---- animation events ----
        internal static void AnimationStarted(Animator animator, string state)
        {
            // The target is looked up by type name, first on the Animator's object and then on any
            // active behaviour in the scene. It is called even if another state has started in the
            // meantime, whereas Unity calls an animation event only on the Animator's own object
            // and only when the clip reaches it.
            foreach (var e in animationEvents.Where(e => e.state == state))
                scheduled.Add((Time.time + e.seconds, () =>
                {
                    if (!animator.isActiveAndEnabled) return;
                    string[] parts = e.method.Split('.');
                    Component target = animator.gameObject.components.FirstOrDefault(c => c.GetType().Name == parts[0])
                        ?? behaviours.FirstOrDefault(b => b.GetType().Name == parts[0] && b.gameObject.activeInHierarchy && !b.destroyed);
                    if (target != null) Call(target, parts[1]);
                }));
        }

        // ---- helpers ----
        /// <summary>Components of a type in the loaded scenes (kept objects included).</summary>
        public static IEnumerable<Component> AllComponents(Type type, bool includeInactive = true) =>
            objects.ToList().Where(g => !g.destroyed && (includeInactive || g.activeInHierarchy))
                .SelectMany(g => g.components).Where(c => type.IsInstanceOfType(c) && !c.destroyed);

        internal static IEnumerable<Object> SceneComponents(Type type, bool includeInactive)
        {
            if (type == typeof(GameObject)) return objects.Where(g => !g.destroyed && (includeInactive || g.activeInHierarchy));
            return AllComponents(type, includeInactive);
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            return methods[(type, name)] = m;
        }

        static object Send(MonoBehaviour mb, string message)
        {
            MethodInfo m = FindMethod(mb.GetType(), message);
            if (m == null) return null;
            try { return m.Invoke(mb, null); }
            catch (Exception e) { Report(e); return null; }
        }

        /// <summary>Calls a method by name, as Invoke and animation events do; an exception is logged.</summary>
        public static void Call(Component target, string method)
        {
            MethodInfo m = FindMethod(target.GetType(), method);
            if (m == null) { Debug.LogError("Trying to Invoke method: " + target.GetType().Name + "." + method + " couldn't be called."); return; }
            try
            {
                object r = m.Invoke(target, null);
                if (r is IEnumerator e && target is MonoBehaviour mb) StartCoroutine(mb, e);
            }
            catch (Exception e) { Report(e); }
        }

        static void Guard(Action a)
        {
            try { a(); } catch (Exception e) { Report(e); }
        }

        internal static void Report(Exception e)
        {
            while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            errors.Add(e);
            Console.Error.WriteLine(e.GetType().Name + ": " + e.Message + Environment.NewLine + e.StackTrace);
        }
    }
}
