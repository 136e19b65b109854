/*
 * Covers the main menu and the in-map menus: sign-in and refusal, achievements and leaderboard,
 * the remove-ads purchase, one menu at a time with the banner, rating and the FPS label. Most
 * assertions read the host's printed log lines tagged "[games]", "[ad]" and "[open url]", together
 * with the active scene name and PlayerPrefs.
 */
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class MenuTests : HostTest
{
    [Fact]
    public void PlaySignsInAndLoadsTheMapBehindTheLoadingScreen()
    {
        // After 1.1 s the menu has faded fully in.
        Run("wait 1.1");
        Assert.Equal(1, Object.FindObjectOfType<MainMenuManager>().CanvasGroup.alpha);

        Assert.Contains("[games] signed in", Run("tap 960 640"));
        // The scene is already MainScene after 0.02 s and the loading screen is fading out; one
        // second later it is gone.
        Run("wait 0.02");
        Assert.Equal("MainScene", Engine.ActiveScene);
        Assert.False(Object.FindObjectOfType<LoadingScreen>().FadeIn);
        Run("wait 1");
        Assert.Null(Object.FindObjectOfType<LoadingScreen>());
    }

    [Fact]
    public void RefusedSignInOffersToPlayWithout()
    {
        // With sign-in refused, the menu stays in place and offers a play-without-sign-in button
        // instead of a disabled Play button.
        PlayGamesPlatform.RefuseSignIn = true;
        Run("tap 960 640");
        Assert.Equal("MainMenu", Engine.ActiveScene);
        var screen = Run("screen");
        Assert.Contains("button \"Play without signing in\" at 960 500", screen);
        Assert.DoesNotContain("button \"Play\" at 960 640 (disabled)", screen);
        Run("tap 960 500");
        Assert.Equal("MainScene", Engine.ActiveScene);
    }

    [Fact]
    public void SignInButtonSignsInAndOutAndRemoveAdsButtonThanksOnceAdsAreRemoved()
    {
        // After the achievements tap, the first tap on the sign-in button leaves the user signed
        // out. The second tap signs in and moves to MainScene.
        Run("tap 760 280", "tap 960 400");
        Assert.False(PlayGamesPlatform.Instance.localUser.authenticated);
        Run("tap 960 400", "wait 0.02");
        Assert.True(PlayGamesPlatform.Instance.localUser.authenticated);
        Assert.Equal("MainScene", Engine.ActiveScene);

        // The noAds key is read at start, so the host is restarted before the Remove Ads button
        // shows its disabled thanks label.
        PlayerPrefs.SetInt("noAds", 1);
        PlayerPrefs.Save();
        Program.Start();
        Assert.Contains("button \"Thanks for your support !\" at 960 520 (disabled)", Run("wait 0.1", "screen"));
    }

    [Fact]
    public void AchievementsAndLeaderboardShowWhatTheHeroReported()
    {
        Run("tap 760 280");
        Assert.Contains("[games] achievements: ", Out.ToString());
        Play();
        // ComputeStats reports the power of 1500 to the leaderboard. The achievement for 1000 then
        // shows 100, and the one for 5000 is not listed.
        Hero.PlayerPower = 1500;
        Hero.ComputeStats();
        Run("wait 0.1", "tap 1840 840");
        Assert.Contains("[games] leaderboard: LEADERBOARD_ID_POWER 1500", Run("tap 700 480"));
        var shown = Run("tap 700 600");
        Assert.Contains("ACHIEVEMENT_ID_POWER_1000 100", shown);
        Assert.DoesNotContain("ACHIEVEMENT_ID_POWER_5000", shown);
    }

    [Fact]
    public void RemoveAdsIsRefusedUnpaidAndAnApprovedPurchaseStopsTheBanner()
    {
        Play();
        Run("tap 1840 750");
        // Without ApprovePurchases the purchase fails and noAds stays unset. Once approved, the
        // purchase passes, sets noAds, and opening the bag no longer shows a banner.
        Assert.Contains("OnPurchaseFailed", Run("tap 700 600"));
        Assert.False(PlayerPrefs.HasKey("noAds"));

        UnityPurchasing.ApprovePurchases = true;
        Assert.Contains("ProcessPurchase: PASS", Run("tap 700 600"));
        Assert.True(PlayerPrefs.HasKey("noAds"));
        Run("tap 1840 750");
        Assert.DoesNotContain("[ad] banner shown", Run("tap 1840 1020"));
    }

    [Fact]
    public void OneMenuOpensAtATimeWithABannerAndTheHeroStaysStill()
    {
        Play();
        // Opening a second menu closes the first, so the bag is gone once the skills open. While a
        // menu is open, holding and tapping neither move the hero nor cast a cone.
        Assert.Contains("[ad] banner shown", Run("tap 1840 1020"));
        Run("tap 1840 930");
        Assert.Null(Find("Bag"));
        Assert.NotNull(Find("Skills"));
        Assert.True(Data.IsMenuOpen);

        var before = Hero.transform.position;
        Run("hold 1500 500 0.5", "tap 1500 500");
        Assert.Equal(before, Hero.transform.position);
        Assert.Equal(0, Count("cone(Clone)"));

        // Closing the last menu destroys the banner and clears IsMenuOpen, so holding moves the
        // hero again.
        Assert.Contains("[ad] banner destroyed", Run("tap 1840 930"));
        Assert.False(Data.IsMenuOpen);
        Run("hold 1500 500 0.5");
        Assert.NotEqual(before, Hero.transform.position);
    }

    [Fact]
    public void RatingOpensTheStorePageOnceAndGivesGold()
    {
        Play();
        Run("tap 1840 750", "tap 700 480");
        Assert.NotNull(Find("RatePrompt"));
        Assert.Contains("[open url] market://", Run("tap 860 480"));
        Assert.Equal(500, Hero.Gold);
        Run("tap 700 480");
        Assert.Null(Find("RatePrompt"));
    }

    [Fact]
    public void FpsLabelShowsFrameTime()
    {
        Play();
        // The label gives frame time in ms and its inverse in fps: 20.0 ms gives 1000 / 20 = 50.
        Assert.Contains("label \"20.0 ms (50 fps)\"", Run("wait 1", "screen"));
    }
}
