// Stand-in for Unity's engine core: the host-facing API (scenes, prefabs, the frame step, pause/quit, pointer) that host/ and tests/ drive.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineHost
    {
        public static void RegisterScene(string name, Action build) { SceneManager.Register(name, build); }
        public static void RegisterPrefab(string resourcePath, Func<GameObject> build) { Resources.Register(resourcePath, build); }

        public static GameObject BuildPrefab(Func<GameObject> build)
        {
            GameObject result = null;
            Engine.RunBuild(true, () => result = build());
            return result;
        }

        public static void Step()
        {
            Time.Advance();
            SceneManager.ProcessPending();
            Engine.RunStarts();
            Engine.Broadcast("Update");
            Coroutines.Run(false);
            DG.Tweening.DOTween.Tick(Time.deltaTime);
            Animator.AdvanceAll(Time.deltaTime);
            Engine.Broadcast("LateUpdate");
            // Physics2D is stepped once per frame here, after LateUpdate, and no FixedUpdate
            // message is sent; Unity runs FixedUpdate and physics on their own fixed timestep
            // before Update.
            Physics2D.Run();
            Coroutines.Run(true);
            Engine.EndOfFrame();
        }

        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / Time.Step);
            for (int i = 0; i < frames; i++) Step();
        }

        public static void Reset()
        {
            try { DG.Tweening.DOTween.KillAll(false); } catch (Exception e) { Engine.LogException(e); }
            Engine.Clear();
            Coroutines.Clear();
            Resources.Clear();
            SceneManager.Reset();
            Physics2D.Reset();
            Time.Reset();
            Input.Reset();
            Screen.Reset();
            PlayerPrefs.Reload();
            Application.reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            Debug.unityLogger.logEnabled = true;
        }

        public static void Pause(bool paused) { Engine.BroadcastAll("OnApplicationPause", paused); }

        public static void Quit()
        {
            Engine.BroadcastAll("OnApplicationQuit");
            PlayerPrefs.Save();
        }

        public static IEnumerable<GameObject> LiveObjects() { return Engine.LiveObjects(); }

        public static void SetPointer(Vector2 screenPos, bool? buttonDown = null) { Input.Set(screenPos, buttonDown); }
        public static void SetReachability(NetworkReachability r) { Application.reachability = r; }
    }
}
