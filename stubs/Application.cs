// Stand-in for the game engine's application services (UnityEngine.Application, PlayerPrefs,
// Resources, Debug, UnityEngine.SceneManagement.SceneManager): files under persistentDataPath,
// prefabs and scene builders that the host registers. There is no renderer to take screenshots.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum RuntimePlatform { LinuxPlayer, IPhonePlayer, Android }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        static string dataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "gameData");

        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

        public static string persistentDataPath
        {
            get { Directory.CreateDirectory(dataPath); return dataPath; }
            set => dataPath = value;
        }

        /// <summary>
        /// Writes a blank placeholder PNG to persistentDataPath/filename.
        /// </summary>
        public static void CaptureScreenshot(string filename) => File.WriteAllBytes(Path.Combine(persistentDataPath, filename),
            Convert.FromHexString("89504E470D0A1A0A0000000D4948445200000001000000010802000000907753DE0000000C49444154789C63F8FFFF3F0005FE02FE0DEF46B80000000049454E44AE426082"));
    }

    /// <summary>
    /// Kept in a file under persistentDataPath, so a value outlives a run.
    /// </summary>
    public static class PlayerPrefs
    {
        static string file => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

        static Dictionary<string, int> read() => File.Exists(file)
            ? File.ReadAllLines(file).Select(line => line.Split('=')).ToDictionary(pair => pair[0], pair => int.Parse(pair[1]))
            : new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue = 0) => read().TryGetValue(key, out int value) ? value : defaultValue;

        public static void SetInt(string key, int value)
        {
            Dictionary<string, int> all = read();
            all[key] = value;
            File.WriteAllLines(file, all.Select(pair => pair.Key + "=" + pair.Value));
        }
    }

    /// <summary>
    /// Serves the prefabs that the host registered; a prefab is never live.
    /// </summary>
    public static class Resources
    {
        static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

        /// <summary>
        /// A new prefab registered under path and named by its last part.
        /// </summary>
        public static GameObject prefab(string path) => prefabs[path] = new GameObject(path.Substring(path.LastIndexOf('/') + 1), false);

        public static T Load<T>(string path) where T : Object => prefabs.GetValueOrDefault(path) as T;

        public static T[] LoadAll<T>(string folder) where T : Object =>
            prefabs.Where(pair => pair.Key.StartsWith(folder + "/")).Select(pair => pair.Value).OfType<T>().ToArray();
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// A scene asked for loads at the end of the frame: every live object is destroyed, the
    /// builder that the host registered under its name runs and its behaviours start.
    /// </summary>
    public static class SceneManager
    {
        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        static string pending;

        public static void register(string sceneName, Action builder) => builders[sceneName] = builder;

        public static void LoadScene(string sceneName) => pending = sceneName;

        internal static void loadPending()
        {
            if (pending == null) return;
            string sceneName = pending;
            pending = null;
            foreach (GameObject obj in frameLoop.objects.ToList()) frameLoop.destroy(obj);
            builders[sceneName]();
            frameLoop.startNew();
        }

        internal static void reset() => pending = null;
    }
}

namespace UnityEngine.Networking
{
    /// <summary>
    /// The scripts only name this namespace in using lines.
    /// </summary>
    internal static class namespaceMarker { }
}
