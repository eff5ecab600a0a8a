// Stand-in for UnityEngine.Resources and TextAsset (assets registered by the host, text files read
// from <dataPath>/Resources), and UnityEngine.SceneManagement.SceneManager (scenes built by the host).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; private set; }
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> registry = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);

        static string Norm(string path) { return path.Replace('\\', '/').Trim('/'); }

        // stand-in API: an asset under a Resources path ("Patterns/Dir/Name"); a GameObject becomes a prefab.
        public static void Register(string path, Object asset)
        {
            if (asset is GameObject g && !g.asset) Player.Prefab(g, g.activeSelf);
            registry[Norm(path)] = asset;
        }

        public static Object Load(string path)
        {
            path = Norm(path);
            if (registry.TryGetValue(path, out var o) && o != null) return o;
            foreach (var ext in new[] { ".json", ".txt" })
            {
                var file = Path.Combine(Application.dataPath, "Resources", path + ext);
                if (File.Exists(file)) return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
            }
            return null;
        }

        // Every asset in the folder and its subfolders, by path.
        public static Object[] LoadAll(string path)
        {
            var prefix = Norm(path) + "/";
            return registry.Where(p => p.Key.StartsWith(prefix, StringComparison.OrdinalIgnoreCase) && p.Value != null)
                .OrderBy(p => p.Key, StringComparer.OrdinalIgnoreCase).Select(p => p.Value).ToArray();
        }

        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true, progress = 1f }; }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        static readonly List<KeyValuePair<int, AsyncOperation>> loads = new List<KeyValuePair<int, AsyncOperation>>();

        // stand-in API: the code that builds the scene of a build index.
        public static void RegisterScene(int buildIndex, Action build) { scenes[buildIndex] = build; }

        // Destroys every scene object (not assets), then builds the scene.
        public static void LoadScene(int sceneBuildIndex)
        {
            Player.FlushDestroys();
            foreach (var g in Player.Objects.ToArray()) if (g.transform.parentT == null) Player.DestroyNow(g);
            scenes[sceneBuildIndex]();
        }

        // Progress rises by 0.1 a frame to 0.9; then, once activation is allowed, the scene is replaced.
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            var op = new AsyncOperation();
            loads.Add(new KeyValuePair<int, AsyncOperation>(sceneBuildIndex, op));
            return op;
        }

        internal static void Advance()
        {
            foreach (var l in loads.ToArray())
            {
                var op = l.Value;
                if (op.progress < 0.9f) op.progress = Math.Min(0.9f, op.progress + 0.1f);
                else if (op.allowSceneActivation)
                {
                    loads.Remove(l);
                    op.progress = 1f;
                    op.isDone = true;
                    LoadScene(l.Key);
                }
            }
        }

        internal static void Reset()
        {
            scenes.Clear();
            loads.Clear();
        }
    }
}
