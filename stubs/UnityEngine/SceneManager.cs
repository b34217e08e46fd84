// Stand-in for Unity's UnityEngine.SceneManagement: scenes built by host/ code, LoadScene/LoadSceneAsync, sceneLoaded.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        internal Scene(string name, int buildIndex) { this.name = name; this.buildIndex = buildIndex; }
        public string name { get; }
        public int buildIndex { get; }
        public override string ToString() { return name; }
    }

    public static class SceneManager
    {
        sealed class Pending { public string name; public LoadSceneMode mode; public AsyncOperation op; public int frame; }

        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly List<string> order = new List<string>();
        static readonly List<Pending> pending = new List<Pending>();
        static Scene active = new Scene("", -1);

        public static event UnityEngine.Events.UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static Scene GetActiveScene() { return active; }

        internal static void Register(string name, Action build)
        {
            if (!scenes.ContainsKey(name)) order.Add(name);
            scenes[name] = build;
        }

        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
        public static void LoadScene(string sceneName, LoadSceneMode mode) { Queue(sceneName, mode, null); }
        public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            var op = new AsyncOperation();
            return Queue(sceneName, mode, op) ? op : null;
        }

        static bool Queue(string name, LoadSceneMode mode, AsyncOperation op)
        {
            if (!scenes.ContainsKey(name))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
                return false;
            }
            pending.Add(new Pending { name = name, mode = mode, op = op, frame = Time.frameCount });
            return true;
        }

        internal static void ProcessPending()
        {
            while (pending.Count > 0)
            {
                var p = pending[0];
                if (p.op != null)
                {
                    if (p.frame >= Time.frameCount) return;
                    // Progress jumps straight to 0.9 one frame after the request, with none of the
                    // gradual loading Unity reports, and stays there until allowSceneActivation is
                    // true.
                    p.op.progress = 0.9f;
                    if (!p.op.allowSceneActivation) return;
                }
                pending.RemoveAt(0);
                Load(p.name, p.mode);
                p.op?.SetDone();
            }
        }

        static void Load(string name, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
            {
                Engine.DestroyScene();
                // buildIndex is the scene's position in registration order here, not in a build
                // settings list.
                active = new Scene(name, order.IndexOf(name));
                Time.levelStart = Time.clock;
            }
            var built = Engine.RunBuild(false, scenes[name]);
            Engine.ActivateBuilt(built);
            var handlers = sceneLoaded;
            if (handlers == null) return;
            foreach (UnityEngine.Events.UnityAction<Scene, LoadSceneMode> h in handlers.GetInvocationList())
            {
                try { h(new Scene(name, order.IndexOf(name)), mode); }
                catch (Exception e) { Engine.LogException(e); }
            }
        }

        internal static void Reset()
        {
            pending.Clear();
            sceneLoaded = null;
            active = new Scene("", -1);
        }
    }
}
