// Stand-in for Unity's engine core: Time, Random, Input (pointer and touch), Screen.
using System;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>
        /// Each Step advances time by exactly this 1/60 s times timeScale, not by real elapsed time
        /// as in Unity, so EngineHost.Run(1f) plays 60 frames.
        /// </summary>
        internal const float Step = 1f / 60f;
        internal static double clock, unscaledClock, levelStart;
        static float scale = 1f;

        public static float deltaTime { get; private set; } = Step;
        public static float time { get { return (float)clock; } }
        public static int frameCount { get; private set; }
        public static float timeScale { get { return scale; } set { scale = Math.Max(0f, value); deltaTime = Step * scale; } }

        internal static void Advance()
        {
            frameCount++;
            deltaTime = Step * scale;
            clock += deltaTime;
            unscaledClock += Step;
        }

        internal static void Reset()
        {
            clock = unscaledClock = levelStart = 0;
            frameCount = 0;
            timeScale = 1f;
        }
    }

    public static class Random
    {
        static uint s0, s1, s2, s3;
        static Random() { InitState(Environment.TickCount); }

        public static void InitState(int seed)
        {
            s0 = (uint)seed;
            s1 = s0 * 1812433253u + 1u;
            s2 = s1 * 1812433253u + 1u;
            s3 = s2 * 1812433253u + 1u;
        }

        static uint Next()
        {
            uint t = s0 ^ (s0 << 11);
            s0 = s1; s1 = s2; s2 = s3;
            s3 = s3 ^ (s3 >> 19) ^ t ^ (t >> 8);
            return s3;
        }

        public static float value { get { return (Next() & 0x7FFFFF) / 8388607f; } }
        public static float Range(float min, float max) { return min + (max - min) * value; }
        public static int Range(int min, int max)
        {
            if (min == max) return min;
            if (min < max) return min + (int)(Next() % (uint)(max - min));
            return max + 1 + (int)(Next() % (uint)(min - max));
        }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public Vector2 rawPosition { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public int tapCount { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        static Vector3 pointer, lastPointer;
        static bool down;
        static int downFrame = -1, upFrame = -1, moveFrame = -1;

        public static Vector3 mousePosition { get { return pointer; } }
        public static bool GetMouseButtonDown(int button) { return button == 0 && downFrame == Time.frameCount; }
        /// <summary>
        /// The single pointer is reported both as the mouse and as one touch, so touchCount is 1
        /// while the button is held and on the frame it is released; in Unity mouse input does not
        /// count as a touch.
        /// </summary>
        public static int touchCount { get { return down || upFrame == Time.frameCount ? 1 : 0; } }

        public static Touch GetTouch(int index)
        {
            if (index >= touchCount) throw new ArgumentException("Index out of bounds.");
            int f = Time.frameCount;
            var phase = downFrame == f ? TouchPhase.Began : upFrame == f ? TouchPhase.Ended : moveFrame == f ? TouchPhase.Moved : TouchPhase.Stationary;
            // tapCount is always 1 here, where Unity counts quick successive taps.
            return new Touch
            {
                position = pointer, rawPosition = pointer, phase = phase, tapCount = 1, deltaTime = Time.deltaTime,
                deltaPosition = moveFrame == f ? (Vector2)(pointer - lastPointer) : Vector2.zero,
            };
        }

        internal static void Set(Vector2 position, bool? button)
        {
            int next = Time.frameCount + 1;
            if ((Vector2)pointer != position) { lastPointer = pointer; moveFrame = next; }
            pointer = new Vector3(position.x, position.y, 0);
            if (button == true && !down) { down = true; downFrame = next; }
            else if (button == false && down) { down = false; upFrame = next; }
        }

        internal static void Reset()
        {
            pointer = lastPointer = Vector3.zero;
            down = false;
            downFrame = upFrame = moveFrame = -1;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// The screen is fixed at 1080 by 1920 pixels and 440 dpi until changed internally, whereas
        /// Unity reports the real display.
        /// </summary>
        internal static int w = 1080, h = 1920;
        internal static float dpiValue = 440f;
        public static int width { get { return w; } }
        public static int height { get { return h; } }
        internal static void Reset() { w = 1080; h = 1920; dpiValue = 440f; }
    }
}
