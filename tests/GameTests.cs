/*
 * Starts the example game on a fresh data folder, seeds its player prefs or config cache
 * beforehand, drives it with console commands and checks the captured output and the game's state.
 * Files are written before Start because the game reads them as it launches. Engine.Unload
 * followed by another Start acts as a relaunch on the same data folder.
 */
using UnityEngine;
using Xunit;

public class GameTests : Session
{
    /// <summary>
    /// Interstitial settings as the config cache holds them, every value a string: 3 seconds and 2
    /// spins.
    /// </summary>
    private const string Interstitials = "config sc-interstitials {\"timing_in_seconds\":\"3\",\"number_of_spins\":\"2\",\"payouts\":{\"5000\":\"1\"}}";

    [Fact]
    public void OnlyTheFirstStartShowsTheWelcome()
    {
        // A data folder with no NewPlayer pref counts as a first launch.
        Assert.Contains("MessageDialog: Welcome!", Start());
        // Unloading keeps the data folder, so the second launch reads whatever the first one left
        // there; clearing the output makes Start return only the second launch's text.
        Engine.Unload();
        output.GetStringBuilder().Clear();

        Assert.DoesNotContain("Welcome!", Start());
    }

    [Fact]
    public void AnInterstitialFollowsTheConfiguredSpinsAndSeconds()
    {
        Write("gameboost_cache.txt", Interstitials);
        Start();
        // With every multiplier at zero no spin wins, so only the configured spins and seconds
        // decide the interstitial.
        Slot.Instance.multipliers = new[] { 0 };

        // The first two spins show none; after a 2-second wait the third spin does, and the fourth
        // starts the count again.
        Assert.DoesNotContain("interstitial", Play("spin"));
        Assert.DoesNotContain("interstitial", Play("spin"));
        Play("wait 2");
        Assert.Contains("Showing post spin interstitial", Play("spin"));
        Assert.DoesNotContain("interstitial", Play("spin"));
    }

    [Fact]
    public void ASpinThatCantBePaidShowsTheInsufficientCreditsDialog()
    {
        // A balance of 50 can't pay for a spin, and the assert on 50 shows the refused spin
        // charges nothing.
        Write("PlayerPrefs.txt", "NewPlayer=0", "Credits=50");
        Start();

        Assert.Contains("InsufficientCreditsDialog: Not enough chips", Play("spin"));
        Assert.Equal(50, Slot.Instance.refs.credits.totalCredits());
    }

    [Fact]
    public void BustingOutShowsAnInterstitialThenAnAwardThatCollectingAdds()
    {
        Write("gameboost_cache.txt", Interstitials);
        Start();
        Slot.Instance.multipliers = new[] { 0 };

        // Losing spins drain the balance, so the output holds the interstitial and then the 5,000
        // award.
        string spin = Play("spin 4");
        Assert.Contains("AdManager: an interstitial is shown", spin);
        Assert.Contains("AwardDialog: Awarded 5,000 chips!", spin);
        Play("collect");
        Assert.False(example.awardDialog.gameObject.activeInHierarchy);
        // The balance is exactly the award, so the four spins spent every starting credit.
        Assert.Equal(5000, Slot.Instance.refs.credits.totalCredits());
    }

    [Fact]
    public void TheUpdatePromptOpensTheUrlEndsOnDeclineAndComesBackWhenForced()
    {
        Write("PlayerPrefs.txt", "NewPlayer=0");
        Write("gameboost_cache.txt", "config sc-version {\"gp\":\"1.0.1\",\"gp_force\":\"0\",\"gp_update_url\":\"https://example.com/update\"}");
        Start();

        // Accepting a non-forced update opens the URL and the prompt shows again, while declining
        // closes it for good.
        string accept = Play("ok");
        Assert.Contains("OpenURL: https://example.com/update", accept);
        Assert.Contains("Update Available", accept);
        string decline = Play("cancel");
        Assert.DoesNotContain("OpenURL", decline);
        Assert.DoesNotContain("Update Available", decline);

        Engine.Unload();
        // With gp_force set to 1, declining also opens the URL and brings the prompt back.
        Write("gameboost_cache.txt", "config sc-version {\"gp\":\"1.0.1\",\"gp_force\":\"1\",\"gp_update_url\":\"https://example.com/update\"}");
        Start();
        string forced = Play("cancel");
        Assert.Contains("OpenURL: https://example.com/update", forced);
        Assert.Contains("Update Available", forced);
    }
}
