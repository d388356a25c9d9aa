// Stand-in for the Unity engine (not Unity's code): the frame loop, life cycle, coroutines, scene
// loading, resources, player prefs, time, input and the application. A host drives it: it
// registers scene builders, feeds Input and calls Engine.Step once a frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// The engine's loop. Each Step is one frame: a pending scene load, Start for new behaviours,
    /// Update, coroutines, end-of-frame coroutines, due Destroy calls, then the input of the frame
    /// is cleared.
    /// </summary>
    public static class Engine
    {
        /// <summary>
        /// Time.time grows by this fixed step each frame, unlike Unity, where it follows the real
        /// clock.
        /// </summary>
        public static float mDeltaTime = 0.01f;
        public static int mFrame = 0;
        public static bool mQuit = false;

        internal static float mTime = 0;
        internal static bool mInFrame = false;
        internal static bool mQuitRequested = false;
        internal static string mPendingScene = null;
        internal static int mBuildingAsset = 0;
        internal static int mDeferAwake = 0;
        internal static List<GameObject> mRoots = new List<GameObject>();
        internal static List<MonoBehaviour> mBehaviours = new List<MonoBehaviour>();
        internal static List<MonoBehaviour> mPendingAwake = new List<MonoBehaviour>();
        internal static List<Coroutine> mCoroutines = new List<Coroutine>();
        internal static List<(Object, float)> mPendingDestroy = new List<(Object, float)>();
        static Dictionary<(Type, string), MethodInfo> mMethods = new Dictionary<(Type, string), MethodInfo>();

        public static void Step()
        {
            mFrame++;
            mInFrame = true;
            mTime += mDeltaTime;
            if (mPendingScene != null) LoadPendingScene();

            foreach (MonoBehaviour b in mBehaviours.ToArray())
            {
                if (b.isActiveAndEnabled && !b.mStarted)
                {
                    b.mStarted = true;
                    Send(b, "Start");
                }
            }
            foreach (MonoBehaviour b in mBehaviours.ToArray())
                if (b.isActiveAndEnabled && b.mStarted) Send(b, "Update");

            RunCoroutines(false);
            RunCoroutines(true);

            foreach ((Object, float) pending in mPendingDestroy.ToArray())
            {
                if (pending.Item2 > mTime) continue;
                mPendingDestroy.Remove(pending);
                DestroyNow(pending.Item1);
            }
            mBehaviours.RemoveAll(b => b.mDestroyed);
            Input.EndFrame();
            mInFrame = false;
            if (mQuitRequested && !mQuit)
            {
                mQuit = true;
                Application.Quitting();
            }
        }

        internal static IEnumerable<GameObject> Roots() { return mRoots.ToArray(); }

        static void LoadPendingScene()
        {
            string name = mPendingScene;
            mPendingScene = null;
            foreach (GameObject root in Roots())
                if (!root.mDontDestroy) DestroyNow(root);
            if (!SceneManagement.SceneManager.mSceneBuilders.TryGetValue(name, out Action build))
            {
                Debug.Log("Scene '" + name + "' couldn't be loaded: no builder for it");
                return;
            }
            build();
            SceneManagement.SceneManager.Loaded(name);
        }

        internal static void Added(MonoBehaviour aBehaviour)
        {
            mBehaviours.Add(aBehaviour);
            if (mDeferAwake > 0) mPendingAwake.Add(aBehaviour);
            else if (aBehaviour.isActiveAndEnabled) Enable(aBehaviour);
        }

        internal static void Enable(MonoBehaviour aBehaviour)
        {
            if (!aBehaviour.mAwoken)
            {
                aBehaviour.mAwoken = true;
                Send(aBehaviour, "Awake");
            }
            if (aBehaviour.isActiveAndEnabled) Send(aBehaviour, "OnEnable");
        }

        /// <summary>
        /// Calls the behaviour's own message method (Awake, Start, Update, ...) if it has one; an
        /// exception is logged and the frame goes on, as in Unity.
        /// </summary>
        internal static void Send(MonoBehaviour aBehaviour, string aMethod)
        {
            Type type = aBehaviour.GetType();
            if (!mMethods.TryGetValue((type, aMethod), out MethodInfo m))
            {
                for (Type t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    m = t.GetMethod(aMethod, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                mMethods[(type, aMethod)] = m;
            }
            if (m == null) return;
            try
            {
                m.Invoke(aBehaviour, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        /// <summary>
        /// A destroyed behaviour gets only OnDisable here and never OnDestroy, unlike Unity, which
        /// calls OnDestroy on each destroyed MonoBehaviour.
        /// </summary>
        internal static void DestroyNow(Object aObject)
        {
            if (aObject == null) return;
            if (aObject is Component c && !(c is Transform))
            {
                if (c is MonoBehaviour b && b.isActiveAndEnabled) Send(b, "OnDisable");
                c.mDestroyed = true;
                c.mGameObject.mComponents.Remove(c);
                return;
            }
            GameObject g = aObject as GameObject ?? ((Component)aObject).gameObject;
            foreach (MonoBehaviour b in g.GetComponentsInChildren<MonoBehaviour>(false))
                if (b.isActiveAndEnabled) Send(b, "OnDisable");
            foreach (Transform t in g.GetComponentsInChildren<Transform>(true))
            {
                t.mGameObject.mDestroyed = true;
                foreach (Component comp in t.mGameObject.mComponents) comp.mDestroyed = true;
            }
            if (g.mTransform.mParent != null) g.mTransform.mParent.mChildren.Remove(g.mTransform);
            else mRoots.Remove(g);
        }

        /// <summary>
        /// Deep copy of a hierarchy with its components. References inside the copied hierarchy
        /// point to the copies; events and lists are new, so listeners are not shared.
        /// </summary>
        internal static GameObject Clone(GameObject aSource)
        {
            mDeferAwake++;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CloneTree(aSource, null, map);
            copy.mName = aSource.mName + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map)
                if (pair.Key is Component c) CopyFields(c, (Component)pair.Value, map);
            mDeferAwake--;
            if (mDeferAwake == 0)
            {
                MonoBehaviour[] pending = mPendingAwake.ToArray();
                mPendingAwake.Clear();
                foreach (MonoBehaviour b in pending)
                    if (b.isActiveAndEnabled) Enable(b);
            }
            return copy;
        }

        static GameObject CloneTree(GameObject aSource, Transform aParent, Dictionary<Object, Object> aMap)
        {
            GameObject g = new GameObject(aSource.mName);
            g.mActiveSelf = aSource.mActiveSelf;
            if (aSource.mTransform is RectTransform) g.mTransform.SwapToRect();
            if (aParent != null) g.mTransform.SetParent(aParent, false);
            aMap[aSource] = g;
            aMap[aSource.mTransform] = g.mTransform;
            for (int i = 1; i < aSource.mComponents.Count; i++)
                aMap[aSource.mComponents[i]] = g.AddComponent(aSource.mComponents[i].GetType());
            foreach (Transform child in aSource.mTransform.mChildren)
                CloneTree(child.mGameObject, g.mTransform, aMap);
            return g;
        }

        static void CopyFields(Component aSource, Component aTarget, Dictionary<Object, Object> aMap)
        {
            for (Type t = aSource.GetType(); t != typeof(Object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Every instance field not marked NonSerialized is copied, private ones too,
                    // unlike Unity's Instantiate, which copies only serialized fields (public or
                    // marked SerializeField).
                    if (f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                    object v = f.GetValue(aSource);
                    // A UnityEvent becomes a new empty one here, so listeners set in the editor
                    // are lost too, whereas Unity's Instantiate copies those persistent listeners.
                    if (v is Object o && aMap.TryGetValue(o, out Object mapped)) v = mapped;
                    else if (v is Events.UnityEvent) v = Activator.CreateInstance(v.GetType());
                    else if (v is IList list && !(v is Array))
                    {
                        IList copy = (IList)Activator.CreateInstance(v.GetType());
                        foreach (object item in list) copy.Add(item);
                        v = copy;
                    }
                    f.SetValue(aTarget, v);
                }
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour aOwner, IEnumerator aRoutine)
        {
            Coroutine co = new Coroutine();
            co.mOwner = aOwner;
            co.mStack.Push(aRoutine);
            Advance(co);
            if (!co.mDone) mCoroutines.Add(co);
            return co;
        }

        /// <summary>
        /// Runs the coroutine to its next yield. A yielded IEnumerator runs nested to its end
        /// first; 0 or null waits a frame, WaitForSeconds the time, WaitForEndOfFrame the end of
        /// this frame.
        /// </summary>
        static void Advance(Coroutine co)
        {
            while (true)
            {
                IEnumerator top = co.mStack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    co.mDone = true;
                    return;
                }
                if (!more)
                {
                    co.mStack.Pop();
                    if (co.mStack.Count == 0)
                    {
                        co.mDone = true;
                        return;
                    }
                    continue;
                }
                if (top.Current is IEnumerator nested)
                {
                    co.mStack.Push(nested);
                    continue;
                }
                co.mWait = top.Current;
                co.mResumeFrame = (co.mWait is WaitForEndOfFrame && mInFrame) ? mFrame : mFrame + 1;
                if (co.mWait is WaitForSeconds w) co.mResumeTime = mTime + w.mSeconds;
                return;
            }
        }

        static void RunCoroutines(bool aEndOfFrame)
        {
            foreach (Coroutine co in mCoroutines.ToArray())
            {
                if (co.mDone) continue;
                if (co.mOwner == null || !co.mOwner.gameObject.activeInHierarchy)
                {
                    co.mDone = true;
                    continue;
                }
                if ((co.mWait is WaitForEndOfFrame) != aEndOfFrame || co.mResumeFrame > mFrame) continue;
                // A small tolerance keeps float sums of frame times from costing an extra frame
                if (co.mWait is WaitForSeconds && mTime < co.mResumeTime - 1e-4f) continue;
                Advance(co);
            }
            mCoroutines.RemoveAll(c => c.mDone);
        }
    }

    public static class Time
    {
        public static float time { get { return Engine.mTime; } }
    }

    public static class Debug
    {
        public static void Log(object aMessage) { Console.WriteLine(aMessage); }

        public static void LogException(Exception aException) { Console.WriteLine(aException.GetType().Name + ": " + aException.Message + "\n" + aException.StackTrace); }
    }

    public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer, LinuxEditor }

    public static class Application
    {
        public static event Action quitting;

        public static RuntimePlatform platform
        {
            get
            {
                // Always a player build for the host's OS, never an editor or mobile platform,
                // unlike Unity, which reports where it actually runs.
                if (OperatingSystem.IsWindows()) return RuntimePlatform.WindowsPlayer;
                if (OperatingSystem.IsMacOS()) return RuntimePlatform.OSXPlayer;
                return RuntimePlatform.LinuxPlayer;
            }
        }

        /// <summary>
        /// The folder named by the PERSISTENT_DATA_PATH environment variable, else MapEditor under
        /// the user's local application data.
        /// </summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "MapEditor");
                return path;
            }
        }

        /// <summary>
        /// Quits at the end of the frame, as in Unity.
        /// </summary>
        public static void Quit() { Engine.mQuitRequested = true; }

        internal static void Quitting() { quitting?.Invoke(); }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 800 by 600, unlike Unity, which reports the real screen or window size.
        /// </summary>
        public static int width { get { return 800; } }
        public static int height { get { return 600; } }
    }

    /// <summary>
    /// Kept as key=value lines in PlayerPrefs.txt under Application.persistentDataPath.
    /// </summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> mValues;

        static string FilePath() { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); }

        static void Read()
        {
            if (mValues != null) return;
            mValues = new Dictionary<string, string>();
            if (!File.Exists(FilePath())) return;
            foreach (string line in File.ReadAllLines(FilePath()))
            {
                int eq = line.IndexOf('=');
                if (eq > 0) mValues[line.Substring(0, eq)] = line.Substring(eq + 1);
            }
        }

        public static string GetString(string aKey, string aDefault)
        {
            Read();
            return mValues.TryGetValue(aKey, out string v) ? v : aDefault;
        }

        public static void SetString(string aKey, string aValue)
        {
            Read();
            mValues[aKey] = aValue;
            Directory.CreateDirectory(Application.persistentDataPath);
            // Every SetString rewrites the whole file at once, unlike Unity, which keeps changes
            // in memory until PlayerPrefs.Save or quit.
            File.WriteAllLines(FilePath(), mValues.Select(p => p.Key + "=" + p.Value));
        }
    }

    public class TextAsset : Object
    {
        public byte[] bytes { get; internal set; }
        public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }
    }

    /// <summary>
    /// Loads from the Resources folder beside the program: .prefab files (one line per object:
    /// "Root/Child: Component Component"), .mat placeholders and any other file as a TextAsset.
    /// The extension is left out of the path, as in Unity. A missing resource gives null.
    /// </summary>
    public static class Resources
    {
        static string mRoot = Path.Combine(AppContext.BaseDirectory, "Resources");
        static Dictionary<string, Object> mCache = new Dictionary<string, Object>();
        static Dictionary<string, Type> mTypes = new Dictionary<string, Type>();

        public static Object Load(string aPath) { return Load(aPath, typeof(Object)); }

        public static T Load<T>(string aPath) where T : Object { return Load(aPath, typeof(T)) as T; }

        public static Object Load(string aPath, Type aType)
        {
            string dir = Path.Combine(mRoot, Path.GetDirectoryName(aPath));
            if (!Directory.Exists(dir)) return null;
            foreach (string file in Directory.GetFiles(dir, Path.GetFileName(aPath) + ".*").OrderBy(f => f))
            {
                if (!mCache.TryGetValue(file, out Object asset))
                {
                    asset = LoadFile(file);
                    asset.name = Path.GetFileNameWithoutExtension(file);
                    mCache[file] = asset;
                }
                if (aType.IsInstanceOfType(asset)) return asset;
            }
            return null;
        }

        public static Object GetBuiltinResource(Type aType, string aPath)
        {
            // Makes a new empty object of the type on each call, unlike Unity, which returns the
            // engine's built-in asset of that name.
            Object o = (Object)Activator.CreateInstance(aType);
            o.name = Path.GetFileNameWithoutExtension(aPath);
            return o;
        }

        static Object LoadFile(string aFile)
        {
            switch (Path.GetExtension(aFile))
            {
                case ".prefab": return LoadPrefab(aFile);
                // A .mat file gives an empty Material whatever it holds, unlike Unity, whose
                // loaded materials carry their shader and properties.
                case ".mat": return new Material();
                default:
                    TextAsset t = new TextAsset();
                    t.bytes = File.ReadAllBytes(aFile);
                    return t;
            }
        }

        static GameObject LoadPrefab(string aFile)
        {
            GameObject root = null;
            Engine.mBuildingAsset++;
            try
            {
                foreach (string raw in File.ReadAllLines(aFile))
                {
                    string line = raw.Trim();
                    if (line.Length == 0 || line.StartsWith(";")) continue;
                    int colon = line.IndexOf(':');
                    Transform t = null;
                    foreach (string part in (colon < 0 ? line : line.Substring(0, colon)).Trim().Split('/'))
                    {
                        Transform next = t == null ? root?.transform : t.Find(part);
                        if (next == null)
                        {
                            GameObject g = new GameObject(part);
                            if (t == null) root = g;
                            else g.transform.SetParent(t, false);
                            next = g.transform;
                        }
                        t = next;
                    }
                    if (colon < 0) continue;
                    foreach (string type in line.Substring(colon + 1).Split(' ', StringSplitOptions.RemoveEmptyEntries))
                        t.gameObject.AddComponent(FindType(type));
                }
            }
            finally
            {
                Engine.mBuildingAsset--;
            }
            return root;
        }

        static Type FindType(string aName)
        {
            if (!mTypes.TryGetValue(aName, out Type type))
            {
                type = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetTypes())
                    .First(t => t.Name == aName && typeof(Component).IsAssignableFrom(t));
                mTypes[aName] = type;
            }
            return type;
        }
    }

    public enum KeyCode { None, Backspace, Return, Escape, Delete, D, E, F, LeftShift, RightShift, LeftControl, LeftCommand }

    public enum TouchPhase { Began, Moved, Stationary, Ended }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    /// <summary>
    /// Input state of the current frame. The host sets it before a frame (SetKey, SetMouseButton,
    /// mousePosition, mouseScrollDelta, touches); presses and releases last one frame.
    /// </summary>
    public static class Input
    {
        static HashSet<KeyCode> mKeys = new HashSet<KeyCode>();
        static HashSet<KeyCode> mKeysDown = new HashSet<KeyCode>();
        static bool[] mButtons = new bool[3];
        static bool[] mButtonsDown = new bool[3];
        static bool[] mButtonsUp = new bool[3];

        public static Vector3 mousePosition { get; set; }
        public static Vector2 mouseScrollDelta { get; set; }
        public static Touch[] touches { get; set; } = new Touch[0];
        public static int touchCount { get { return touches.Length; } }

        public static Touch GetTouch(int i) { return touches[i]; }
        public static bool GetKey(KeyCode aKey) { return mKeys.Contains(aKey); }
        public static bool GetKeyDown(KeyCode aKey) { return mKeysDown.Contains(aKey); }
        public static bool GetMouseButtonDown(int aButton) { return mButtonsDown[aButton]; }
        public static bool GetMouseButtonUp(int aButton) { return mButtonsUp[aButton]; }

        public static void SetKey(KeyCode aKey, bool aDown)
        {
            if (aDown && mKeys.Add(aKey)) mKeysDown.Add(aKey);
            if (!aDown) mKeys.Remove(aKey);
        }

        public static void SetMouseButton(int aButton, bool aDown)
        {
            if (aDown && !mButtons[aButton]) mButtonsDown[aButton] = true;
            if (!aDown && mButtons[aButton]) mButtonsUp[aButton] = true;
            mButtons[aButton] = aDown;
        }

        internal static void EndFrame()
        {
            mKeysDown.Clear();
            mButtonsDown = new bool[3];
            mButtonsUp = new bool[3];
            mouseScrollDelta = new Vector2(0, 0);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        /// <summary>
        /// What makes each scene's objects; the host registers them by scene name.
        /// </summary>
        public static Dictionary<string, Action> mSceneBuilders = new Dictionary<string, Action>();

        public static event Events.UnityAction<Scene, LoadSceneMode> sceneLoaded;

        /// <summary>
        /// Loads on the next frame; the objects of the old scene go, but for DontDestroyOnLoad ones.
        /// </summary>
        public static void LoadScene(string aSceneName) { Engine.mPendingScene = aSceneName; }

        internal static void Loaded(string aSceneName)
        {
            Scene scene = new Scene();
            scene.name = aSceneName;
            try
            {
                sceneLoaded?.Invoke(scene, LoadSceneMode.Single);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }
}
