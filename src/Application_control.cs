using UnityEngine;
using UnityEngine.SceneManagement;

namespace Gamestrap {

    /// <summary>
    /// Loads the game's scenes. The one in the scene is kept as Instance when it wakes.
    /// </summary>
    public class Application_control : MonoBehaviour {

        private static Application_control instance;

        public static Application_control Instance {
            get { return instance; }
        }

        private void Awake() {
            instance = this;
        }

        public void LoadScene(ESceneNames scene) {
            SceneManager.LoadScene(scene.ToString());
        }
    }
}
