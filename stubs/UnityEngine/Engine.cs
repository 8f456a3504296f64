// Stand-in for Unity's player loop and its static helpers: Time, Input, Random, Mathf, Debug,
// Application and Screen. Not the engine. Engine is the stand-in's own: the example builds the
// scene, then runs the frames through it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
    public static class Engine {
        public const float frameTime = 1f / 60f;
        internal static int frameCount;
        private static List<GameObject> objects = new List<GameObject>();
        private static List<Coroutine> coroutines = new List<Coroutine>();
        private static HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
        private static float fixedTimeLeft;

        /// <summary>The objects in the running scene.</summary>
        public static List<GameObject> SceneObjects() {
            return objects.ToList();
        }

        /// <summary>Empties the scene and sets the clocks back, for a new scene.</summary>
        public static void Reset() {
            objects.Clear();
            coroutines.Clear();
            started.Clear();
            fixedTimeLeft = 0;
            Time.time = 0;
            Time.timeScale = 1;
            SceneManagement.SceneManager.loadedScene = null;
        }

        /// <summary>Keeps an object that the example builds out of the running scene, as a prefab.</summary>
        public static GameObject MakePrefab(GameObject obj) {
            Remove(obj);
            return obj;
        }

        internal static void Add(GameObject obj) {
            objects.Add(obj);
        }

        internal static void Remove(GameObject obj) {
            objects.Remove(obj);
            foreach (Transform child in obj.transform.children) {
                Remove(child.gameObject);
            }
        }

        internal static void Call(object target, string method) {
            target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(target, null);
        }

        /// <summary>Runs frames for the given seconds of unscaled time.</summary>
        public static void Run(float seconds) {
            for (int i = 0; i < Math.Round(seconds / frameTime); i++) {
                Frame();
            }
        }

        /// <summary>One frame: Start, the fixed steps with physics, Update, the coroutines, then
        /// those waiting for the end of the frame.</summary>
        public static void Frame() {
            frameCount++;
            Time.unscaledDeltaTime = frameTime;
            Time.deltaTime = frameTime * Time.timeScale;
            Time.time += Time.deltaTime;
            Input.BeginFrame();
            foreach (MonoBehaviour behaviour in Behaviours()) {
                if (started.Add(behaviour)) {
                    Call(behaviour, "Start");
                }
            }
            for (fixedTimeLeft += Time.deltaTime; fixedTimeLeft >= Time.fixedDeltaTime; fixedTimeLeft -= Time.fixedDeltaTime) {
                foreach (MonoBehaviour behaviour in Behaviours().Where(started.Contains)) {
                    Call(behaviour, "FixedUpdate");
                }
                Physics2D.Step(objects);
            }
            foreach (MonoBehaviour behaviour in Behaviours().Where(started.Contains)) {
                Call(behaviour, "Update");
            }
            ResumeAll(false);
            ResumeAll(true);
        }

        private static List<MonoBehaviour> Behaviours() {
            return objects.Where(obj => obj.activeSelf).SelectMany(obj => obj.components.OfType<MonoBehaviour>()).ToList();
        }

        internal static void Resume(Coroutine coroutine) {
            coroutines.Remove(coroutine);
            if (coroutine.body.MoveNext()) {
                coroutine.resumeAt = (coroutine.body.Current is WaitForSeconds wait) ? Time.time + wait.seconds : 0;
                coroutines.Add(coroutine);
            }
        }

        private static void ResumeAll(bool endOfFrame) {
            foreach (Coroutine coroutine in coroutines.ToList()) {
                if (!objects.Contains(coroutine.owner.gameObject)) {
                    coroutines.Remove(coroutine);
                } else if ((coroutine.startedInFrame != frameCount) && ((coroutine.body.Current is WaitForEndOfFrame) == endOfFrame) && (Time.time >= coroutine.resumeAt)) {
                    Resume(coroutine);
                }
            }
        }
    }

    public class WaitForSeconds {
        internal float seconds;

        public WaitForSeconds(float seconds) {
            this.seconds = seconds;
        }
    }

    public class WaitForEndOfFrame {
    }

    public static class Time {
        public static float time;
        public static float deltaTime;
        public static float unscaledDeltaTime;
        public static float timeScale = 1;
        public static float fixedDeltaTime = 0.02f;
    }

    public static class Input {
        public static Vector3 mousePosition;
        private static bool tapped;
        private static bool down;

        public static bool GetMouseButtonDown(int button) {
            return (button == 0) && down;
        }

        /// <summary>The stand-in's own: a touch at pixel x, y in the next frame.</summary>
        public static void Tap(float x, float y) {
            mousePosition = new Vector3(x, y, 0);
            tapped = true;
        }

        internal static void BeginFrame() {
            down = tapped;
            tapped = false;
        }
    }

    public static class Random {
        private static System.Random generator = new System.Random();

        public static void InitState(int seed) {
            generator = new System.Random(seed);
        }

        /// <summary>Both ends included.</summary>
        public static float Range(float min, float max) {
            return min + (float)(generator.Next() / (double)(int.MaxValue - 1)) * (max - min);
        }

        /// <summary>The upper end excluded.</summary>
        public static int Range(int min, int max) {
            return (max <= min) ? min : generator.Next(min, max);
        }
    }

    public static class Mathf {
        public const float Infinity = float.PositiveInfinity;

        public static float Lerp(float a, float b, float t) {
            return a + (b - a) * Math.Clamp(t, 0f, 1f);
        }
    }

    public static class Debug {
        public static void Log(object message) {
            Console.WriteLine(message);
        }
    }

    public static class Application {
        private static string dataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "tapping-game");
        public static bool isEditor = false;

        /// <summary>A folder the example or a test may point elsewhere; made when first asked for.</summary>
        public static string persistentDataPath {
            get { return Directory.CreateDirectory(dataPath).FullName; }
            set { dataPath = value; }
        }

        public static void OpenURL(string url) {
            Debug.Log("OpenURL " + url);
        }
    }

    public static class Screen {
        public static int width = 1080;
        public static int height = 1920;
    }
}
