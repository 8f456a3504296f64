// Stand-ins for the outside services that the scripts reach through Unity: ads
// (UnityEngine.Advertisements), analytics (UnityEngine.Analytics), the leaderboard (Social), the
// Android share sheet (AndroidJavaClass, AndroidJavaObject) and scene loading (SceneManager).
// None of them reaches a service: each logs what it is asked.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Advertisements {
    public enum ShowResult {
        Failed,
        Skipped,
        Finished
    }

    public class ShowOptions {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement {
        public static bool IsReady() {
            return true;
        }

        /// <summary>Reports the advert as watched to the end, at once.</summary>
        public static void Show(ShowOptions options) {
            Debug.Log("Advertisement shown");
            options.resultCallback(ShowResult.Finished);
        }
    }
}

namespace UnityEngine.Analytics {
    public static class Analytics {
        public static void CustomEvent(string eventName, IDictionary<string, object> eventData = null) {
            Debug.Log("Analytics " + eventName + ((eventData == null) ? "" : " " + string.Join(", ", eventData.Select(pair => pair.Key + "=" + pair.Value))));
        }
    }
}

namespace UnityEngine.SceneManagement {
    public static class SceneManager {
        /// <summary>The stand-in's own record of the last scene asked for.</summary>
        public static string loadedScene;

        public static void LoadScene(string sceneName) {
            loadedScene = sceneName;
            Debug.Log("LoadScene " + sceneName);
        }
    }
}

namespace UnityEngine {
    public static class Social {
        /// <summary>Nobody is signed in, so the report fails.</summary>
        public static void ReportScore(long score, string board, Action<bool> callback) {
            Debug.Log("ReportScore " + score + " to " + board);
            callback(false);
        }
    }

    /// <summary>A Java object that records the calls made on it.</summary>
    public class AndroidJavaObject {
        public string className;
        public List<string> calls = new List<string>();
        private string action;
        private string type;
        private List<string> extras = new List<string>();

        public AndroidJavaObject(string className, params object[] args) {
            this.className = className;
            calls.AddRange(args.Select(arg => arg.ToString()));
        }

        public void Call(string method, params object[] args) {
            Call<AndroidJavaObject>(method, args);
            if (method == "startActivity") {
                AndroidJavaObject intent = (AndroidJavaObject)args[0];
                Debug.Log("startActivity " + intent.action + " type " + intent.type + " extras " + string.Join("; ", intent.extras));
            }
        }

        /// <summary>An Intent keeps its action, type and extras; setters hand back the object itself.</summary>
        public T Call<T>(string method, params object[] args) {
            calls.Add(method + "(" + string.Join(", ", args) + ")");
            if (method == "setAction") {
                action = (string)args[0];
            } else if (method == "setType") {
                type = (string)args[0];
            } else if (method == "putExtra") {
                extras.Add(args[0] + "=" + args[1]);
            }
            return (T)(object)this;
        }

        /// <summary>Intent constants follow Android's naming: ACTION_SEND is android.intent.action.SEND.</summary>
        public T GetStatic<T>(string field) {
            if (typeof(T) == typeof(string)) {
                string[] parts = field.Split('_', 2);
                return (T)(object)("android.intent." + parts[0].ToLower() + "." + parts[1]);
            }
            return (T)(object)new AndroidJavaObject(field);
        }

        public T CallStatic<T>(string method, params object[] args) {
            return (T)(object)new AndroidJavaObject(className, args);
        }

        public override string ToString() {
            return className + "(" + string.Join(", ", calls) + ")";
        }
    }

    public class AndroidJavaClass : AndroidJavaObject {
        public AndroidJavaClass(string className) : base(className) {
        }
    }
}
