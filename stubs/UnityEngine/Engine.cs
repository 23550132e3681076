// Stand-in for the Unity player loop (Unity engine): it keeps the scene's objects, sends the
// messages Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, OnDisable, OnDestroy,
// OnApplicationPause and OnApplicationQuit (found by name on the most derived type, any access
// level), runs coroutines, destroys objects at the end of the frame and loads scenes. Each fixed
// step moves the Rigidbody2D bodies and sends the 2D trigger messages; each frame, after Update,
// advances the Animators' states.
// One frame is 1/50 s of real time; the game's clock (Time) moves by that times Time.timeScale.
// A host (the player or a test) calls Reset, then RegisterScene / LoadScene, then Frame or Run.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Static lists hold the scene's GameObjects, the live MonoBehaviours, running coroutines,
    /// delayed destroys, pending scene loads and registered scene builders, and the GameObject and
    /// component code drives them through internal hooks (Register, ComponentAdded,
    /// HierarchyActivationChanged, BehaviourEnabledChanged, ScheduleDestroy, DestroyNow).
    /// Per-behaviour flags keep the messages in order: awoken lets Awake go once, enableSent makes
    /// OnEnable and OnDisable alternate, and started lets Start go once before the behaviour gets
    /// FixedUpdate, Update or LateUpdate. Messages are looked up by reflection with a cache per
    /// type, name and argument count, and a message's exception goes into Exceptions instead of
    /// stopping the loop. Destroyed objects are flagged at once and dropped from the lists at the
    /// end of the frame.
    /// </summary>
    public static class Engine
    {
        public const float FrameSeconds = 1f / 50f;

        private static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        private static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
        private static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
        private static readonly Dictionary<string, MethodInfo> messageCache = new Dictionary<string, MethodInfo>();
        private static readonly List<KeyValuePair<string, AsyncOperation>> pendingScenes = new List<KeyValuePair<string, AsyncOperation>>();
        private static readonly List<ScriptableObject> scriptableObjects = new List<ScriptableObject>();
        private static readonly List<KeyValuePair<Collider2D, Collider2D>> contacts = new List<KeyValuePair<Collider2D, Collider2D>>();
        private static List<Action> nextFrame = new List<Action>();
        private static float fixedTimeAccumulator;

        /// <summary>Every exception that a message or coroutine threw (Unity logs them and goes on).</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();

        // The DOTween stand-in's per-frame update (after Update and the coroutines) and its kill-all on Reset.
        internal static Action TweenUpdate;
        internal static Action TweenReset;

        /// <summary>Destroys the scene and clears the clock, the registered scenes, loaded assets and the game's
        /// ScriptableObject singletons (they count as destroyed): a new run of the player.</summary>
        public static void Reset()
        {
            // The last run's objects go as when the app ends (OnDisable, OnDestroy), so the game's
            // plain static state, such as its event listeners, is left clean.
            foreach (GameObject root in SceneObjects().Where(go => go.transform.parent == null).ToList())
            {
                DestroyNow(root);
            }
            foreach (ScriptableObject so in scriptableObjects)
            {
                so.isDestroyed = true;
            }
            scriptableObjects.Clear();
            foreach (GameObject go in objects)
            {
                go.isDestroyed = true;
                go.components.ForEach(component => component.isDestroyed = true);
            }
            objects.Clear();
            behaviours.Clear();
            coroutines.Clear();
            contacts.Clear();
            destroyQueue.Clear();
            sceneBuilders.Clear();
            pendingScenes.Clear();
            nextFrame.Clear();
            Exceptions.Clear();
            TweenReset?.Invoke();
            fixedTimeAccumulator = 0f;
            Time.Reset();
            Resources.Reset();
            PlayerPrefs.Reset();
            Player.Reset();
            IsQuitting = false;
        }

        /// <summary>Set once Application.Quit (or the host) has ended the app.</summary>
        public static bool IsQuitting { get; private set; }

        #region scenes

        public static void RegisterScene(string sceneName, Action builder)
        {
            sceneBuilders[sceneName] = builder;
        }

        internal static AsyncOperation RequestScene(string sceneName)
        {
            var operation = new AsyncOperation();
            pendingScenes.Add(new KeyValuePair<string, AsyncOperation>(sceneName, operation));
            return operation;
        }

        /// <summary>Unloads the scene's objects (all but those kept by DontDestroyOnLoad) and builds the named scene.</summary>
        public static void LoadScene(string sceneName)
        {
            Action builder;
            if (!sceneBuilders.TryGetValue(sceneName, out builder))
            {
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded: it is not registered with the player");
                return;
            }
            foreach (GameObject root in SceneObjects().Where(go => go.transform.parent == null && !go.dontDestroyOnLoad).ToList())
            {
                DestroyNow(root);
            }
            builder();
        }

        #endregion

        #region frames

        /// <summary>Runs frames for the given seconds of real (unscaled) time.</summary>
        public static void Run(float seconds)
        {
            int frames = Mathf.RoundToInt(seconds / FrameSeconds);
            for (int i = 0; i < frames; i++)
            {
                Frame();
            }
        }

        /// <summary>One frame of the player loop.</summary>
        public static void Frame()
        {
            Time.Advance(FrameSeconds);

            RunStarts();

            fixedTimeAccumulator += Time.deltaTime;
            while (fixedTimeAccumulator >= FrameSeconds)
            {
                fixedTimeAccumulator -= FrameSeconds;
                SendToStarted("FixedUpdate");
                foreach (Rigidbody2D body in Object.FindObjectsOfType<Rigidbody2D>())
                {
                    body.Simulate(FrameSeconds);
                }
                SendTriggerContacts();
            }

            SendToStarted("Update");
            RunNextFrameCalls();
            RunCoroutines(false);
            TweenUpdate?.Invoke();
            AdvanceAnimators();
            RunStarts();
            SendToStarted("LateUpdate");
            RunCoroutines(true);
            ProcessDestroyQueue();
            ProcessPendingScenes();
        }

        private static void RunStarts()
        {
            // Unity has no such limit: here, a Start that adds further behaviours gets them
            // started in the next pass, and any still unstarted after ten passes wait for the next
            // RunStarts call, later in the same frame or in the next one.
            for (int pass = 0; pass < 10; pass++)
            {
                var pending = behaviours.Where(b => !b.started && b.awoken && IsAlive(b) && b.isActiveAndEnabled).ToList();
                if (pending.Count == 0)
                {
                    return;
                }
                foreach (MonoBehaviour b in pending)
                {
                    if (b.started || !IsAlive(b) || !b.isActiveAndEnabled)
                    {
                        continue;
                    }
                    b.started = true;
                    object result = Send(b, "Start");
                    if (result is IEnumerator routine)
                    {
                        StartCoroutine(b, routine);
                    }
                }
            }
        }

        private static void SendToStarted(string message)
        {
            foreach (MonoBehaviour b in behaviours.ToList())
            {
                if (b.started && IsAlive(b) && b.isActiveAndEnabled)
                {
                    Send(b, message);
                }
            }
        }

        // Each enabled animator on an active object advances by the frame's time times its speed.
        private static void AdvanceAnimators()
        {
            foreach (Animator animator in Object.FindObjectsOfType<Animator>())
            {
                if (IsAlive(animator) && animator.isActiveAndEnabled)
                {
                    animator.Advance(Time.deltaTime * animator.speed);
                }
            }
        }

        private static void ProcessDestroyQueue()
        {
            var due = destroyQueue.Where(entry => entry.Value <= Time.time).ToList();
            foreach (var entry in due)
            {
                destroyQueue.Remove(entry);
                if (IsAlive(entry.Key))
                {
                    DestroyNow(entry.Key);
                }
            }
            objects.RemoveAll(go => go.isDestroyed);
            behaviours.RemoveAll(b => b.isDestroyed);
        }

        private static void ProcessPendingScenes()
        {
            var pending = pendingScenes.ToList();
            pendingScenes.Clear();
            foreach (var scene in pending)
            {
                LoadScene(scene.Key);
                scene.Value.isDone = true;
            }
        }

        #endregion

        #region application

        /// <summary>The app goes to the background (true) or comes back (false).</summary>
        public static void Pause(bool paused)
        {
            foreach (MonoBehaviour b in behaviours.ToList())
            {
                if (IsAlive(b) && b.isActiveAndEnabled)
                {
                    Send(b, "OnApplicationPause", paused);
                }
            }
        }

        /// <summary>The app quits: OnApplicationQuit, then the whole scene is destroyed.</summary>
        public static void Quit()
        {
            IsQuitting = true;
            foreach (MonoBehaviour b in behaviours.ToList())
            {
                if (IsAlive(b) && b.isActiveAndEnabled)
                {
                    Send(b, "OnApplicationQuit");
                }
            }
            foreach (GameObject root in SceneObjects().Where(go => go.transform.parent == null).ToList())
            {
                DestroyNow(root);
            }
        }

        #endregion

        #region objects

        internal static void Register(GameObject go)
        {
            objects.Add(go);
        }

        internal static IEnumerable<GameObject> SceneObjects()
        {
            return objects.Where(go => !go.isDestroyed).ToList();
        }

        /// <summary>The object at PATH: GameObject names joined by '/' from a root object.</summary>
        public static GameObject FindByPath(string path)
        {
            string[] names = path.Trim('/').Split('/');
            List<Transform> found = Named(SceneObjects().Where(go => go.transform.parent == null).Select(go => go.transform), names[0]).ToList();
            for (int i = 1; i < names.Length; i++)
            {
                string name = names[i];
                found = found.SelectMany(current => Named(current.children, name)).ToList();
            }
            // Of several objects on one path (clones of one name), the first active one, else the first.
            Transform match = found.FirstOrDefault(current => current.gameObject.activeInHierarchy) ?? found.FirstOrDefault();
            return match == null ? null : match.gameObject;
        }

        // A step "Name[n]" is the n-th object of that name among its siblings (1 for the first).
        private static IEnumerable<Transform> Named(IEnumerable<Transform> siblings, string step)
        {
            int open = step.EndsWith("]") ? step.LastIndexOf('[') : -1;
            string name = open > 0 ? step.Substring(0, open) : step;
            IEnumerable<Transform> named = siblings.Where(t => t.gameObject.name == name);
            return open > 0 ? named.Skip(int.Parse(step.Substring(open + 1, step.Length - open - 2)) - 1).Take(1) : named;
        }

        private static bool IsAlive(Object o)
        {
            return Object.IsAlive(o);
        }

        internal static void ComponentAdded(Component component)
        {
            var b = component as MonoBehaviour;
            if (b == null || component.gameObject.isTemplate)
            {
                return;
            }
            behaviours.Add(b);
            if (component.gameObject.activeInHierarchy)
            {
                Wake(b);
            }
        }

        internal static void TrackBehaviour(MonoBehaviour b)
        {
            behaviours.Add(b);
        }

        internal static void ScriptableObjectCreated(ScriptableObject so)
        {
            scriptableObjects.Add(so);
            Send(so, "Awake");
            Send(so, "OnEnable");
        }

        private static void Wake(MonoBehaviour b)
        {
            if (!b.awoken)
            {
                b.awoken = true;
                Send(b, "Awake");
            }
            if (IsAlive(b) && b.enabled && !b.enableSent && b.gameObject.activeInHierarchy)
            {
                b.enableSent = true;
                Send(b, "OnEnable");
            }
        }

        private static void Sleep(MonoBehaviour b)
        {
            if (b.enableSent)
            {
                b.enableSent = false;
                Send(b, "OnDisable");
            }
        }

        /// <summary>Awake / OnEnable for the active part of a tree that has just become active (or was just created active).</summary>
        internal static void HierarchyActivationChanged(GameObject go, bool active)
        {
            if (go.isTemplate)
            {
                return;
            }
            foreach (GameObject node in ActiveSubtree(go))
            {
                if (!active)
                {
                    node.components.OfType<Animator>().ToList().ForEach(animator => animator.Drop());
                }
                foreach (MonoBehaviour b in node.components.OfType<MonoBehaviour>().ToList())
                {
                    if (!IsAlive(b))
                    {
                        continue;
                    }
                    if (active && node.activeInHierarchy)
                    {
                        Wake(b);
                    }
                    else if (!active)
                    {
                        Sleep(b);
                        coroutines.RemoveAll(c => c.owner == b);
                    }
                }
            }
        }

        private static List<GameObject> ActiveSubtree(GameObject go)
        {
            var result = new List<GameObject> { go };
            for (int i = 0; i < result.Count; i++)
            {
                result.AddRange(result[i].transform.children.Select(child => child.gameObject).Where(child => child.activeSelf));
            }
            return result;
        }

        internal static void BehaviourEnabledChanged(Behaviour behaviour, bool enabled)
        {
            if (!enabled && behaviour is Animator animator)
            {
                animator.Drop();
            }
            var b = behaviour as MonoBehaviour;
            if (b == null || !b.awoken || !b.gameObject.activeInHierarchy)
            {
                return;
            }
            if (enabled)
            {
                Wake(b);
            }
            else
            {
                Sleep(b);
            }
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        internal static void DestroyNow(Object obj)
        {
            var go = obj as GameObject;
            if (go != null)
            {
                List<GameObject> tree = WholeSubtree(go);
                foreach (GameObject node in tree)
                {
                    foreach (MonoBehaviour b in node.components.OfType<MonoBehaviour>().ToList())
                    {
                        DestroyBehaviour(b);
                    }
                }
                go.transform.Detach();
                foreach (GameObject node in tree)
                {
                    foreach (Component c in node.components)
                    {
                        ReleaseAnimator(c);
                        c.isDestroyed = true;
                    }
                    node.isDestroyed = true;
                }
                return;
            }
            var component = obj as Component;
            if (component != null)
            {
                if (component is MonoBehaviour b)
                {
                    DestroyBehaviour(b);
                }
                ReleaseAnimator(component);
                component.isDestroyed = true;
                component.gameObject.components.Remove(component);
                return;
            }
            obj.isDestroyed = true;
        }

        private static List<GameObject> WholeSubtree(GameObject go)
        {
            var result = new List<GameObject> { go };
            for (int i = 0; i < result.Count; i++)
            {
                result.AddRange(result[i].transform.children.Select(child => child.gameObject));
            }
            return result;
        }

        // A destroyed animator's StateMachineBehaviour instances are destroyed with it.
        private static void ReleaseAnimator(Component component)
        {
            if (component is Animator animator && !animator.isDestroyed)
            {
                foreach (StateMachineBehaviour behaviour in animator.Release())
                {
                    behaviour.isDestroyed = true;
                    scriptableObjects.Remove(behaviour);
                }
            }
        }

        private static void DestroyBehaviour(MonoBehaviour b)
        {
            if (b.isDestroyed)
            {
                return;
            }
            Sleep(b);
            coroutines.RemoveAll(c => c.owner == b);
            if (b.awoken)
            {
                Send(b, "OnDestroy");
            }
            b.isDestroyed = true;
        }

        #endregion

        #region messages

        private static MethodInfo FindMessage(Type type, string message, int parameterCount)
        {
            string key = type.FullName + "." + message + "/" + parameterCount;
            MethodInfo method;
            if (messageCache.TryGetValue(key, out method))
            {
                return method;
            }
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject); t = t.BaseType)
            {
                method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == message && m.GetParameters().Length == parameterCount && !m.IsGenericMethodDefinition);
                if (method != null)
                {
                    break;
                }
            }
            messageCache[key] = method;
            return method;
        }

        private static object Send(Object target, string message, params object[] args)
        {
            MethodInfo method = FindMessage(target.GetType(), message, args.Length);
            if (method == null)
            {
                return null;
            }
            try
            {
                return method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                LogException(e.InnerException ?? e);
                return null;
            }
        }

        /// <summary>Calls the action in the next frame, after Update (a service's answer that
        /// comes back on the main thread).</summary>
        internal static void NextFrame(Action action)
        {
            nextFrame.Add(action);
        }

        private static void RunNextFrameCalls()
        {
            List<Action> calls = nextFrame;
            nextFrame = new List<Action>();
            foreach (Action call in calls)
            {
                try
                {
                    call();
                }
                catch (Exception e)
                {
                    LogException(e);
                }
            }
        }

        internal static void LogException(Exception e)
        {
            Exceptions.Add(e);
            Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
        }

        #endregion

        #region trigger contacts

        /// <summary>One fixed step's 2D trigger contacts, after the bodies have moved: two active, enabled
        /// colliders on different objects, not under the same Rigidbody2D, at least one under a Rigidbody2D
        /// and at least one a trigger, whose boxes overlap. OnTriggerEnter2D(other) goes to the scripts on
        /// each collider's object (disabled ones too, as in Unity) on the first step, OnTriggerStay2D on the
        /// next ones, OnTriggerExit2D when they part. A pair with a collider gone, disabled or inactive is
        /// dropped without a message. Colliders go in the scene's order, so a run is the same every time.</summary>
        private static void SendTriggerContacts()
        {
            var colliders = new List<Collider2D>();
            foreach (GameObject go in SceneObjects().Where(go => go.activeInHierarchy))
            {
                colliders.AddRange(go.components.OfType<Collider2D>().Where(c => IsAlive(c) && c.enabled));
            }
            var touching = new List<KeyValuePair<Collider2D, Collider2D>>();
            var bodies = colliders.Select(c => c.GetComponentInParent<Rigidbody2D>()).ToList();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i];
                    Collider2D b = colliders[j];
                    if (a.gameObject == b.gameObject || (bodies[i] == null && bodies[j] == null) || bodies[i] == bodies[j]
                        || (!a.isTrigger && !b.isTrigger) || !a.Overlaps(b))
                    {
                        continue;
                    }
                    touching.Add(new KeyValuePair<Collider2D, Collider2D>(a, b));
                }
            }
            foreach (var pair in contacts.ToList())
            {
                if (!InContact(pair.Key) || !InContact(pair.Value))
                {
                    contacts.Remove(pair);
                }
                else if (!touching.Any(t => IsPair(t, pair)))
                {
                    contacts.Remove(pair);
                    SendTrigger(pair, "OnTriggerExit2D");
                }
            }
            foreach (var pair in touching)
            {
                if (!InContact(pair.Key) || !InContact(pair.Value))
                {
                    continue;
                }
                if (contacts.Any(c => IsPair(c, pair)))
                {
                    SendTrigger(pair, "OnTriggerStay2D");
                }
                else
                {
                    contacts.Add(pair);
                    SendTrigger(pair, "OnTriggerEnter2D");
                }
            }
        }

        private static bool InContact(Collider2D collider)
        {
            return IsAlive(collider) && collider.isActiveAndEnabled;
        }

        private static bool IsPair(KeyValuePair<Collider2D, Collider2D> a, KeyValuePair<Collider2D, Collider2D> b)
        {
            return (ReferenceEquals(a.Key, b.Key) && ReferenceEquals(a.Value, b.Value))
                || (ReferenceEquals(a.Key, b.Value) && ReferenceEquals(a.Value, b.Key));
        }

        // Both sides of a pair get the message, the second even if the first one's script has just
        // disabled a collider (not if it destroyed one at once).
        private static void SendTrigger(KeyValuePair<Collider2D, Collider2D> pair, string message)
        {
            SendTrigger(pair.Key, pair.Value, message);
            if (IsAlive(pair.Key) && IsAlive(pair.Value))
            {
                SendTrigger(pair.Value, pair.Key, message);
            }
        }

        private static void SendTrigger(Collider2D collider, Collider2D other, string message)
        {
            foreach (MonoBehaviour b in collider.gameObject.components.OfType<MonoBehaviour>().ToList())
            {
                if (IsAlive(b) && b.awoken)
                {
                    Send(b, message, other);
                }
            }
        }

        #endregion

        #region coroutines

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var coroutine = new Coroutine(owner, routine);
            Step(coroutine);
            if (!coroutine.done)
            {
                coroutines.Add(coroutine);
            }
            return coroutine;
        }

        private static void Step(Coroutine coroutine)
        {
            bool hasNext;
            try
            {
                hasNext = coroutine.routine.MoveNext();
            }
            catch (Exception e)
            {
                LogException(e);
                hasNext = false;
            }
            if (!hasNext)
            {
                coroutine.done = true;
                return;
            }
            coroutine.lastFrame = Time.frameCount;
            object current = coroutine.routine.Current;
            if (current is IEnumerator nested)
            {
                current = StartCoroutine(coroutine.owner, nested);
            }
            coroutine.waitingFor = current;
            if (current is WaitForSeconds wait)
            {
                coroutine.resumeTime = Time.time + wait.seconds;
            }
        }

        private static bool IsReady(Coroutine coroutine, bool endOfFrame)
        {
            object waitingFor = coroutine.waitingFor;
            if (waitingFor is WaitForEndOfFrame)
            {
                return endOfFrame;
            }
            if (endOfFrame || coroutine.lastFrame >= Time.frameCount)
            {
                return false;
            }
            if (waitingFor is WaitForSeconds)
            {
                return Time.time >= coroutine.resumeTime;
            }
            if (waitingFor is Coroutine inner)
            {
                return inner.done || !coroutines.Contains(inner);
            }
            if (waitingFor is AsyncOperation operation)
            {
                return operation.isDone;
            }
            // Any other yielded value, null included, resumes the routine in the pass after the
            // next frame's Update; this stub has no case for WaitForFixedUpdate, which in Unity
            // resumes after the next FixedUpdate.
            return true;
        }

        private static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine coroutine in coroutines.ToList())
            {
                if (!coroutines.Contains(coroutine) || !IsAlive(coroutine.owner) || !IsReady(coroutine, endOfFrame))
                {
                    continue;
                }
                Step(coroutine);
                if (coroutine.done)
                {
                    coroutines.Remove(coroutine);
                }
            }
        }

        #endregion
    }
}
