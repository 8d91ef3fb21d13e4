// Stand-in for the Unity engine (no Unity here): the host side that Unity's player does — scenes in
// build order, the frame loop and the messages it sends, coroutines, destroys, and typed input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public static class Engine
    {
        static readonly List<Transform> roots = new List<Transform>();
        static readonly List<Transform> prefabRoots = new List<Transform>();
        static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static string pendingScene;

        internal static int suspend;
        internal static bool buildingPrefabs;

        public static int frameCount { get; private set; }
        public static string sceneName { get; private set; }
        public static int sceneIndex { get; private set; } = -1;
        public static bool quit { get; internal set; }

        // Exceptions thrown by the game's scripts; like Unity, the frame goes on after logging them.
        public static readonly List<Exception> errors = new List<Exception>();

        public static void RegisterScene(string name, Action build)
        {
            scenes.Add(new KeyValuePair<string, Action>(name, build));
        }

        // Objects made inside build are prefabs: in no scene, no messages, kept across loads.
        public static void MakePrefabs(Action build)
        {
            buildingPrefabs = true;
            try
            {
                build();
            }
            finally
            {
                buildingPrefabs = false;
            }
        }

        public static IEnumerable<GameObject> SceneObjects()
        {
            var found = new List<GameObject>();
            foreach (var root in roots.ToArray())
            {
                Walk(root, found);
            }
            return found;
        }

        static void Walk(Transform t, List<GameObject> found)
        {
            if (t.destroyed)
            {
                return;
            }
            found.Add(t.gameObject);
            foreach (var child in t.children.ToArray())
            {
                Walk(child, found);
            }
        }

        internal static void AddRoot(Transform t)
        {
            (t.gameObject.isPrefab ? prefabRoots : roots).Add(t);
        }

        internal static void RemoveRoot(Transform t)
        {
            roots.Remove(t);
            prefabRoots.Remove(t);
        }

        // Clears every object, scene, prefab, saved value and clock, as a new run of the player.
        public static void Reset()
        {
            foreach (var t in roots.Concat(prefabRoots).ToArray())
            {
                DestroyNow(t.gameObject);
            }
            roots.Clear();
            prefabRoots.Clear();
            scenes.Clear();
            coroutines.Clear();
            destroys.Clear();
            errors.Clear();
            pendingScene = null;
            sceneName = null;
            sceneIndex = -1;
            quit = false;
            frameCount = 0;
            suspend = 0;
            Time.Reset();
            Input.Reset();
            Screen.SetResolution(1440, 2560, true);
            Application.targetFrameRate = -1;
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            PlayerPrefs.DeleteAll();
        }

        public static void LoadScene(string name)
        {
            if (!scenes.Any(s => s.Key == name))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            pendingScene = name;
        }

        public static void LoadScene(int buildIndex)
        {
            if (buildIndex >= 0 && buildIndex < scenes.Count)
            {
                pendingScene = scenes[buildIndex].Key;
            }
            else
            {
                Debug.LogError("Scene with build index " + buildIndex + " couldn't be loaded");
            }
        }

        // Loads a scene at once, as the player does for the first one.
        public static void Start(string name)
        {
            LoadScene(name);
            DoPendingLoad();
        }

        static void DoPendingLoad()
        {
            if (pendingScene == null)
            {
                return;
            }
            string name = pendingScene;
            pendingScene = null;
            foreach (var t in roots.ToArray())
            {
                if (!t.gameObject.keepOnLoad)
                {
                    DestroyNow(t.gameObject);
                }
            }
            sceneIndex = scenes.FindIndex(s => s.Key == name);
            sceneName = name;
            suspend++;
            try
            {
                scenes[sceneIndex].Value();
            }
            finally
            {
                suspend--;
            }
            foreach (var t in roots.ToArray())
            {
                Activate(t.gameObject);
            }
        }

        public static void Run(float seconds)
        {
            int frames = Mathf.RoundToInt(seconds * 60);
            for (int i = 0; i < frames && !quit; i++)
            {
                Step();
            }
        }

        // One frame: Start, Update, coroutines, LateUpdate, then destroys and a scene load.
        public static void Step()
        {
            frameCount++;
            Time.Advance();
            var behaviours = Behaviours();
            for (int pass = 0; pass < 8; pass++)
            {
                var starting = behaviours.Where(b => b.awakened && !b.started && Live(b)).ToList();
                if (starting.Count == 0)
                {
                    break;
                }
                foreach (var behaviour in starting)
                {
                    if (!behaviour.started && Live(behaviour))
                    {
                        behaviour.started = true;
                        Send(behaviour, "Start");
                    }
                }
                behaviours = Behaviours();
            }
            foreach (var behaviour in behaviours)
            {
                if (behaviour.started && Live(behaviour))
                {
                    Send(behaviour, "Update");
                }
            }
            RunCoroutines();
            foreach (var behaviour in behaviours)
            {
                if (behaviour.started && Live(behaviour))
                {
                    Send(behaviour, "LateUpdate");
                }
            }
            foreach (var entry in destroys.ToArray())
            {
                if (entry.Value <= Time.time)
                {
                    destroys.Remove(entry);
                    DestroyNow(entry.Key);
                }
            }
            Input.EndFrame();
            DoPendingLoad();
        }

        static List<MonoBehaviour> Behaviours()
        {
            return SceneObjects().SelectMany(go => go.components.OfType<MonoBehaviour>()).ToList();
        }

        static bool Live(MonoBehaviour behaviour)
        {
            return !behaviour.destroyed && behaviour.enabled && behaviour.gameObject.activeInHierarchy;
        }

        static bool IsLive(GameObject go)
        {
            return suspend == 0 && !go.isPrefab && !go.destroyed;
        }

        // Awake and OnEnable for what has just become active in the hierarchy.
        internal static void Activate(GameObject go)
        {
            if (!IsLive(go) || !go.activeInHierarchy)
            {
                return;
            }
            foreach (var behaviour in go.components.OfType<MonoBehaviour>().ToArray())
            {
                if (!go.activeInHierarchy)
                {
                    return;
                }
                if (!behaviour.awakened && !behaviour.destroyed)
                {
                    behaviour.awakened = true;
                    Send(behaviour, "Awake");
                }
                if (behaviour.enabled && !behaviour.enabledCalled && !behaviour.destroyed && go.activeInHierarchy)
                {
                    behaviour.enabledCalled = true;
                    Send(behaviour, "OnEnable");
                }
            }
            foreach (var child in go.transform.children.ToArray())
            {
                if (child.gameObject.activeSelf)
                {
                    Activate(child.gameObject);
                }
            }
        }

        // OnDisable for what has just left the active hierarchy; its coroutines stop.
        internal static void Deactivate(GameObject go)
        {
            foreach (var behaviour in go.components.OfType<MonoBehaviour>().ToArray())
            {
                Disable(behaviour);
            }
            foreach (var child in go.transform.children.ToArray())
            {
                Deactivate(child.gameObject);
            }
        }

        // Stops the behaviour's coroutines and sends OnDisable once for each OnEnable.
        static void Disable(MonoBehaviour behaviour)
        {
            StopCoroutines(behaviour);
            if (behaviour.enabledCalled)
            {
                behaviour.enabledCalled = false;
                Send(behaviour, "OnDisable");
            }
        }

        internal static void EnabledChanged(MonoBehaviour behaviour)
        {
            if (!behaviour.awakened || !IsLive(behaviour.gameObject) || !behaviour.gameObject.activeInHierarchy)
            {
                return;
            }
            if (behaviour.enabled && !behaviour.enabledCalled)
            {
                behaviour.enabledCalled = true;
                Send(behaviour, "OnEnable");
            }
            else if (!behaviour.enabled && behaviour.enabledCalled)
            {
                behaviour.enabledCalled = false;
                Send(behaviour, "OnDisable");
            }
        }

        internal static void ChildrenChanged(Transform parent)
        {
            if (parent == null || !IsLive(parent.gameObject) || !parent.gameObject.activeInHierarchy)
            {
                return;
            }
            foreach (var behaviour in parent.gameObject.components.OfType<MonoBehaviour>().ToArray())
            {
                if (behaviour.awakened)
                {
                    Send(behaviour, "OnTransformChildrenChanged");
                }
            }
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            if (obj != null)
            {
                destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if ((object)obj == null || obj.destroyed)
            {
                return;
            }
            if (obj is Transform transform)
            {
                obj = transform.gameObject;
            }
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy)
                {
                    Deactivate(go);
                }
                go.transform.Detach();
                MarkDestroyed(go);
            }
            else if (obj is Component component)
            {
                if (component is MonoBehaviour behaviour)
                {
                    Disable(behaviour);
                    if (behaviour.awakened)
                    {
                        Send(behaviour, "OnDestroy");
                    }
                }
                component.gameObject.components.Remove(component);
                component.destroyed = true;
            }
            else
            {
                obj.destroyed = true;
            }
        }

        static void MarkDestroyed(GameObject go)
        {
            foreach (var child in go.transform.children.ToArray())
            {
                MarkDestroyed(child.gameObject);
            }
            foreach (var behaviour in go.components.OfType<MonoBehaviour>().ToArray())
            {
                if (behaviour.awakened)
                {
                    Send(behaviour, "OnDestroy");
                }
            }
            foreach (var component in go.components)
            {
                component.destroyed = true;
            }
            go.destroyed = true;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var coroutine = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(coroutine);
            Resume(coroutine);
            return coroutine;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (var coroutine in coroutines)
            {
                if (coroutine.owner == (object)owner)
                {
                    coroutine.finished = true;
                }
            }
        }

        static void RunCoroutines()
        {
            foreach (var coroutine in coroutines.ToArray())
            {
                if (!coroutine.finished && frameCount >= coroutine.resumeFrame && Time.time >= coroutine.resumeAt)
                {
                    Resume(coroutine);
                }
            }
            coroutines.RemoveAll(c => c.finished);
        }

        // Runs a coroutine to its next yield: null waits a frame, WaitForSeconds waits scaled time.
        static void Resume(Coroutine coroutine)
        {
            bool more;
            try
            {
                more = coroutine.routine.MoveNext();
            }
            catch (Exception e)
            {
                Report(e);
                more = false;
            }
            if (!more)
            {
                coroutine.finished = true;
                return;
            }
            coroutine.resumeFrame = frameCount + 1;
            // Any yielded value other than WaitForSeconds waits exactly one frame. Unity instead
            // waits for a yielded Coroutine to finish, and handles its other yield instructions in
            // their own ways.
            coroutine.resumeAt = coroutine.routine.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0;
        }

        static void Send(MonoBehaviour behaviour, string message)
        {
            Type type = behaviour.GetType();
            if (!messages.TryGetValue((type, message), out var method))
            {
                for (Type t = type; t != null && t != typeof(MonoBehaviour) && method == null; t = t.BaseType)
                {
                    method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                messages[(type, message)] = method;
            }
            if (method == null)
            {
                return;
            }
            try
            {
                object result = method.Invoke(behaviour, null);
                // Any message returning IEnumerator is run as a coroutine. Unity allows this for
                // Start, but reports an error for an Update written as a coroutine.
                if (result is IEnumerator routine)
                {
                    behaviour.StartCoroutine(routine);
                }
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException);
            }
        }

        static void Report(Exception e)
        {
            errors.Add(e);
            Console.Error.WriteLine(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
        }

        // Feeds a click to a UI object, as Unity's event system does for the object under the pointer.
        public static void Click(GameObject go)
        {
            var data = new PointerEventData { position = Input.mousePosition, pointerPress = go };
            // Only handlers on this object are called. Unity's event system passes the click up to
            // the nearest parent that handles it.
            foreach (var handler in go.GetComponents<IPointerClickHandler>())
            {
                try
                {
                    handler.OnPointerClick(data);
                }
                catch (Exception e)
                {
                    Report(e);
                }
            }
        }
    }

    public static class Time
    {
        const float frameTime = 1f / 60f;
        static float m_timeScale = 1;

        public static float time { get; private set; }
        public static float deltaTime { get; private set; }

        public static float timeScale
        {
            get { return m_timeScale; }
            set { m_timeScale = value < 0 ? 0 : value; }
        }

        internal static void Advance()
        {
            // Every frame adds a fixed 1/60 s scaled by timeScale. In Unity, deltaTime follows the
            // real length of each frame.
            deltaTime = frameTime * m_timeScale;
            time += deltaTime;
        }

        internal static void Reset()
        {
            time = 0;
            deltaTime = 0;
            m_timeScale = 1;
        }
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static bool mouseHeld, mouseDown, mouseUp;

        public static Vector3 mousePosition { get; private set; } = new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0);

        public static bool GetKeyDown(KeyCode key)
        {
            return keysDown.Contains(key);
        }

        public static bool GetMouseButton(int button)
        {
            // Only button 0 is modelled. Unity also reports buttons 1 and 2.
            return button == 0 && mouseHeld;
        }

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && mouseDown;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return button == 0 && mouseUp;
        }

        // Host side: what the next frame sees.
        public static void PressKey(KeyCode key)
        {
            keysDown.Add(key);
        }

        public static void MoveMouse(Vector3 position)
        {
            mousePosition = position;
        }

        public static void PressMouse(Vector3 position)
        {
            mousePosition = position;
            mouseHeld = mouseDown = true;
        }

        public static void ReleaseMouse()
        {
            mouseHeld = false;
            mouseUp = true;
        }

        internal static void EndFrame()
        {
            keysDown.Clear();
            mouseDown = mouseUp = false;
        }

        internal static void Reset()
        {
            EndFrame();
            mouseHeld = false;
            mousePosition = new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0);
        }
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1440;
        public static int height { get; private set; } = 2560;
        /// <summary>
        /// Only stored here. In Unity this setting controls when the device screen dims.
        /// </summary>
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;

        /// <summary>
        /// The size stays a fixed 1440 by 2560 until this call, and fullscreen is ignored. Unity
        /// reports the real window and applies the fullscreen flag.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }

    public static class Application
    {
        /// <summary>
        /// Fixed true, whereas Unity gives false in the Editor outside Play Mode.
        /// </summary>
        public static bool isPlaying => true;
        /// <summary>
        /// Only stored: frames still advance by a fixed 1/60 s. In Unity this sets the frame rate.
        /// </summary>
        public static int targetFrameRate { get; set; } = -1;
        /// <summary>
        /// Settable here so the host can choose it. In Unity it is read-only and reports the
        /// device's actual network state.
        /// </summary>
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static int loadedLevel => Engine.sceneIndex;

        public static void LoadLevel(int index)
        {
            Engine.LoadScene(index);
        }

        public static void Quit()
        {
            // Only sets quit, which ends Engine.Run's frame loop. Unity closes the player.
            Engine.quit = true;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// Only a registered scene name is matched. Unity also accepts a scene path.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            Engine.LoadScene(sceneName);
        }
    }
}
