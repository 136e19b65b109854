/*
 * Shows a rating prompt until the player has rated. Rating opens the store page, grants 500 gold
 * and saves the Rated key, so OpenRate no longer shows the prompt.
 */
using UnityEngine;

public class RateManager : MonoBehaviour
{
    public void OpenRate()
    {
        if (!PlayerPrefs.HasKey("Rated"))
            this.gameObject.SetActive(true);
    }

    public void CloseRate()
    {
        this.gameObject.SetActive(false);
    }

    public void Rate()
    {
        Debug.Log("open url");
        Application.OpenURL("market://details?id=com.torvevo.kotw");
        GameData.Instance.Player.AddGold(500);
        PlayerPrefs.SetInt("Rated", 1);
        PlayerPrefs.Save();

        CloseRate();
    }
}
