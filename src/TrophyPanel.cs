/*
 * Opens the achievements or leaderboard view only after a successful Play Games sign-in; a failed
 * sign-in does nothing.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using GooglePlayGames;

public class TrophyPanel : MonoBehaviour
{
    public void ShowAchievements()
    {
        PlayGamesPlatform.Instance.Authenticate(this.SignInCallbackAch, false);
    }

    public void ShowLeaderboard()
    {
        PlayGamesPlatform.Instance.Authenticate(this.SignInCallbackLb, false);

    }

    public void SignInCallbackAch(bool success)
    {
        if (success)
        {
            PlayGamesPlatform.Instance.ShowAchievementsUI();
        }
    }

    public void SignInCallbackLb(bool success)
    {
        if (success)
        {
            PlayGamesPlatform.Instance.ShowLeaderboardUI();
        }
    }
    /// <summary>
    /// Enabling flags a menu as open and requests a banner without the noAds preference; OnDisable
    /// clears the flag and closes the banner.
    /// </summary>
    private void OnEnable() {
        GameData.Instance.IsMenuOpen = true;
        if (!PlayerPrefs.HasKey("noAds")) {
            GameData.Instance.AdManager.RequestBanner();
        }
    }

    private void OnDisable() {
        GameData.Instance.IsMenuOpen = false;
        if (!PlayerPrefs.HasKey("noAds")){
            GameData.Instance.AdManager.CloseBanner();
        }
    }
}
