// Stand-in for Unity's Time, Screen and Input (engine, not rebuilt): a fixed frame time; touches, acceleration and gyro set by the host.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        /// <summary>
        /// Advances only with simulated frames. In Unity it is the real time elapsed since startup.
        /// </summary>
        public static float realtimeSinceStartup { get { return unscaledTime; } }
        public static float timeSinceLevelLoad { get; internal set; }
        /// <summary>
        /// Always equals deltaTime and ignores assignment. In Unity the fixed step is a separate
        /// setting, 0.02 by default, and assigning it changes it.
        /// </summary>
        public static float fixedDeltaTime { get { return deltaTime; } set { } }
        public static int frameCount { get; private set; }
        public static float timeScale = 1f;

        internal static void Advance(float frame)
        {
            frameCount++;
            unscaledDeltaTime = frame;
            unscaledTime += frame;
            deltaTime = frame * timeScale;
            time += deltaTime;
            timeSinceLevelLoad += deltaTime;
        }

        internal static void Reset()
        {
            time = deltaTime = unscaledTime = unscaledDeltaTime = timeSinceLevelLoad = 0f;
            frameCount = 0;
            timeScale = 1f;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// These are fixed values that the host may change. Unity reports the real display instead.
        /// </summary>
        public static int width = 720;
        public static int height = 1280;
        public static float dpi = 320f;
        public static bool fullScreen = true;
        public static int sleepTimeout;
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public Vector2 rawPosition;
        public Vector2 deltaPosition;
        public float deltaTime;
        public int tapCount;
        public TouchPhase phase;
    }

    public class Gyroscope
    {
        public bool enabled;
        public Quaternion attitude = Quaternion.identity;
        public Vector3 rotationRate;
        public Vector3 gravity = new Vector3(0f, -1f, 0f);
    }

    public static class Input
    {
        static readonly List<Touch> current = new List<Touch>();
        static readonly Dictionary<int, Queue<KeyValuePair<TouchPhase, Vector2>>> staged = new Dictionary<int, Queue<KeyValuePair<TouchPhase, Vector2>>>();
        public static Vector3 acceleration { get; set; } = new Vector3(0f, 0f, -1f);
        public static Gyroscope gyro { get; } = new Gyroscope();
        public static bool multiTouchEnabled = true;
        public static Vector3 mousePosition { get; private set; }

        public static int touchCount { get { return current.Count; } }
        public static Touch[] touches { get { return current.ToArray(); } }
        public static Touch GetTouch(int index) { return current[index]; }
        public static bool GetMouseButton(int button) { return button == 0 && current.Count > 0 && current[0].phase != TouchPhase.Ended; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && current.Count > 0 && current[0].phase == TouchPhase.Began; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && current.Count > 0 && current[0].phase == TouchPhase.Ended; }

        // The host's touch screen: each staged event becomes one frame's touch phase for that finger.
        public static void Stage(int finger, TouchPhase phase, Vector2 position)
        {
            if (!staged.TryGetValue(finger, out var q)) staged[finger] = q = new Queue<KeyValuePair<TouchPhase, Vector2>>();
            q.Enqueue(new KeyValuePair<TouchPhase, Vector2>(phase, position));
        }

        internal static void BeginFrame()
        {
            current.RemoveAll(t => t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled);
            for (int i = 0; i < current.Count; i++)
            {
                Touch t = current[i];
                t.phase = TouchPhase.Stationary;
                t.deltaPosition = Vector2.zero;
                current[i] = t;
            }
            foreach (var pair in staged.Where(p => p.Value.Count > 0).ToArray())
            {
                var e = pair.Value.Dequeue();
                int i = current.FindIndex(t => t.fingerId == pair.Key);
                if (e.Key == TouchPhase.Began || i < 0)
                {
                    if (i >= 0) current.RemoveAt(i);
                    // tapCount is always 1 here, while Unity counts quick repeated taps.
                    current.Add(new Touch { fingerId = pair.Key, position = e.Value, rawPosition = e.Value, phase = TouchPhase.Began, tapCount = 1, deltaTime = Time.deltaTime });
                    continue;
                }
                Touch t = current[i];
                t.deltaPosition = e.Value - t.position;
                t.position = e.Value;
                t.phase = e.Key;
                t.deltaTime = Time.deltaTime;
                current[i] = t;
            }
            if (current.Count > 0) mousePosition = current[0].position;
        }

        public static bool Pending { get { return staged.Values.Any(q => q.Count > 0); } }

        internal static void Reset()
        {
            current.Clear();
            staged.Clear();
            mousePosition = Vector3.zero;
            acceleration = new Vector3(0f, 0f, -1f);
            gyro.attitude = Quaternion.identity;
        }
    }
}
