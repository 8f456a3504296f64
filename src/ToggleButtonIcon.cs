using UnityEngine;

/// <summary>
/// A sound toggle's icon: shows the on icon or the off icon.
/// </summary>
public class ToggleButtonIcon : MonoBehaviour {

    public GameObject onIcon;
    public GameObject offIcon;

    public void SetEnabled(bool enabled) {
        onIcon.SetActive(enabled);
        offIcon.SetActive(!enabled);
    }
}
