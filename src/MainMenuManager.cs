/*
 * Runs the title screen. At start it sets up and activates Play Games, and it turns the remove-ads
 * button into a thank-you when the noAds preference exists; each frame it fades the menu in. Play
 * signs in and, on success, loads the main scene behind a loading screen. A failed sign-in shows
 * the sign-in canvas, from which the player may continue without signing in. The achievements and
 * leaderboard buttons sign in first and open their views only on success.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine.UI;

public class MainMenuManager : MonoBehaviour
{
    public LoadingScreen LoadingScreen;
    public CanvasGroup CanvasGroup;
    public GameObject SignInCanvas;
    public Button PlayBtn;
    public Button RemoveAdsBtn;

    void Start()
    {
        // Play Games must be initialized and activated before any Authenticate call in this class.
        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().Build();
        PlayGamesPlatform.InitializeInstance(config);
        PlayGamesPlatform.Activate();
        Debug.Log("has player prefs ? " + PlayerPrefs.HasKey("noAds"));

        if (PlayerPrefs.HasKey("noAds")) {
            this.RemoveAdsBtn.GetComponentInChildren<Text>().text = "Thanks for your support !";
            this.RemoveAdsBtn.interactable = false;
        }
    }

    void Update()
    {
        if (CanvasGroup.alpha < 1)
        {
            // Alpha rises by the frame time, so the fade takes about one second.
            CanvasGroup.alpha+= Time.deltaTime;
        }
    }

    public void LoadGame()
    {
        StartCoroutine(LoadSceneAsync("MainScene"));
        // The handler removes itself when it runs, so it handles exactly one scene load.
        SceneManager.sceneLoaded += OnSceneLoaded;
    }

    public void Play()
    {
        PlayGamesPlatform.Instance.Authenticate(this.PlaySignInCallback, false);        
        // Stays disabled until PlaySignInCallback reports a failure, which blocks repeated
        // presses.
        PlayBtn.interactable = false;
    }

    public IEnumerator LoadSceneAsync(string sceneName) {
        Instantiate<LoadingScreen>(LoadingScreen);

        AsyncOperation operation = SceneManager.LoadSceneAsync(sceneName, LoadSceneMode.Single);
        // With activation held back, progress stops at 0.9, so the loop waits for that value
        // before letting the scene switch.
        operation.allowSceneActivation = false;
        
        while (operation.progress < 0.9f){
            yield return null;
        }

        operation.allowSceneActivation = true;
        
    }

    public void OnSceneLoaded(Scene scene, LoadSceneMode loadedSceneMode) {
        SceneManager.sceneLoaded -= OnSceneLoaded;
        // Looked up by type because the instance created in LoadSceneAsync is not stored.
        FindObjectOfType<LoadingScreen>().Hide();
    }

    public void SignIn()
    {
        // Works as a toggle: signs in when signed out, otherwise signs out.
        if (!PlayGamesPlatform.Instance.localUser.authenticated)
        {
            PlayGamesPlatform.Instance.Authenticate(this.PlaySignInCallback, false);

        } else {
            PlayGamesPlatform.Instance.SignOut();
        }
    }

    public void PlaySignInCallback(bool success)
    {
        if (success)
        {
            LoadGame();
        }
        else
        {
            this.OpenSignIn();
            PlayBtn.interactable = true;
        }
    }

    public void OpenSignIn()
    {
        this.SignInCanvas.SetActive(true);
    }

    public void NoSignIn()
    {
        this.SignInCanvas.SetActive(false);
        LoadGame();

    }

    public void ShowAchievements()
    {

        PlayGamesPlatform.Instance.Authenticate(this.SignInCallback, false);
    }

    public void SignInCallback (bool success)
    {
        if (success)
        {
            PlayGamesPlatform.Instance.ShowAchievementsUI();
        }
    }

    public void ShowLeaderboard()
    {
        PlayGamesPlatform.Instance.Authenticate(this.SignInCallbackLb, false);

    }

    public void SignInCallbackLb(bool success)
    {
        if (success)
        {
            PlayGamesPlatform.Instance.ShowLeaderboardUI();
        }
    }
    
    


}
