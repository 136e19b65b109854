/*
 * Tracks one active menu and switches off the previous menu's Toggle when a different menu becomes
 * active.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MenuManager : MonoBehaviour
{
    public GameObject ActiveMenu;


    public void SetAsActive(GameObject menu){
        if (ActiveMenu != null && ActiveMenu != menu)
        {
            ActiveMenu.GetComponent<Toggle>().isOn = false;
        }
        ActiveMenu = menu;
    }

}
