// Stand-in for Unity's UI: the Text component (UnityEngine.UI) and CanvasGroup.
namespace UnityEngine.UI {
    public class Text : Component {
        public string text = "";
    }
}

namespace UnityEngine {
    public class CanvasGroup : Component {
        public float alpha = 1;
        public bool interactable = true;
        public bool blocksRaycasts = true;
    }
}
