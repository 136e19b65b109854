using UnityEngine;

/// <summary>
/// A building that opens its canvas when the player taps it within reach.
/// </summary>
public class Building : MonoBehaviour
{
    public GameObject BuildingCanvas;

    public void Initialize()
    {
        BuildingCanvas.SetActive(true);
    }
}
