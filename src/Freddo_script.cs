using UnityEngine;

/// <summary>
/// Sits on the bar prefab. Main_game sets the price when it spawns a bar and reads it back when the
/// bar is bought.
/// </summary>
public class Freddo_script : MonoBehaviour {

    public float price;
}
