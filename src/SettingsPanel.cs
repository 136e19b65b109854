/*
 * While the settings panel is enabled, a menu is flagged as open and a banner is requested unless
 * the noAds preference exists. Disabling clears the flag and closes the banner. With noAds set,
 * the remove-ads button, if assigned, shows a thank-you and is disabled.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SettingsPanel : MonoBehaviour
{
    public Button RemoveAdsBtn;
    void Start()
    {
        
    }

    void OnEnable() {
        GameData.Instance.IsMenuOpen = true;
        if (!PlayerPrefs.HasKey("noAds")) {
            GameData.Instance.AdManager.RequestBanner();
        }
        if(this.RemoveAdsBtn != null  && PlayerPrefs.HasKey("noAds")) {
            this.RemoveAdsBtn.GetComponentInChildren<Text>().text = "Thanks for your support !";
            this.RemoveAdsBtn.interactable = false;
        }

    }
 
    void OnDisable() {
        GameData.Instance.IsMenuOpen = false;
        if (!PlayerPrefs.HasKey("noAds")) {
            GameData.Instance.AdManager.CloseBanner();
        }

    }

}
