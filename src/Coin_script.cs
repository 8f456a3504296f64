using UnityEngine;

/// <summary>
/// Sits on the coin prefab. The scene sets what a coin adds to the money and the text its popup
/// shows.
/// </summary>
public class Coin_script : MonoBehaviour {

    public float coinValue;
    public string coinTextValue;
}
