/*
 * Starts the game on a chosen GameBoost cache file and checks what the secure configs change: the
 * prefab copies, the SKUs, the update prompt, the interstitial reward and banner ads. The last
 * test drives GameBoostPlugin's BeginSession and EndSession directly, checking that their failures
 * come back as exceptions.
 */
using System;
using System.IO;
using UnityEngine;
using ValdeFen.GameBoost;
using Xunit;

public class GameBoostTests : Session
{
    [Fact]
    public void StartInstantiatesThePrefabsKeepsTheDefaultSkusAndShowsBanners()
    {
        Write("gameboost_cache.txt", "config sc-interstitials {\"timing_in_seconds\":\"0\",\"number_of_spins\":\"1\",\"payouts\":{\"7000\":\"1\"}}");
        string log = Start();

        Assert.Equal("Slot(Clone)", Slot.Instance.gameObject.name);
        Assert.NotNull(GameObject.Find("UI(Clone)"));
        Assert.Equal(6, example.game.AvailableSkus.Count);
        Assert.Equal("com.valdefen.bigbarnslots.20k", example.game.AvailableSkus[0]);
        Assert.Contains("The SecureConfigsFound event occurred", log);
        Assert.True(AdManager.Instance.BannerAdsEnabled);
    }

    [Fact]
    public void CachedSecureConfigsBringTheUpdateSkusAndRewardTable()
    {
        // The cache holds one line per config, its name then its JSON; sc-version names 1.2.0,
        // newer than CurrentBundleVersion's 1.0.0, so an update prompt is expected.
        Write("gameboost_cache.txt",
            "config sc-version {\"gp\":\"1.2.0\",\"gp_force\":\"0\",\"gp_update_url\":\"https://example.com/update\"}",
            "config sc-skus {\"gp_skus\":[\"a\",\"b\",\"c\"]}",
            "config sc-interstitials {\"timing_in_seconds\":\"0\",\"number_of_spins\":\"1\",\"payouts\":{\"7000\":\"1\"}}");
        Start();

        Assert.Contains("MessageDialog: Update Available", Play("ok"));
        Assert.Equal(new[] { "c", "b", "a" }, example.game.AvailableSkus);
        Assert.Equal(7000, example.game.GetInterstitialReward());
    }

    [Fact]
    public void NoCacheFileLogsTheSecureConfigError()
    {
        string log = Start();

        Assert.Contains("The SecureConfigError event occurred", log);
        Assert.Contains("resultCode: 69634 (NoCacheFile)", log);
    }

    [Fact]
    public void SessionResultCodesBecomeExceptions()
    {
        string unwritable = Path.Combine(data, "missing");
        // A folder inside data that does not exist cannot be written, so BeginSession throws
        // IOException and logs the path.
        Assert.Throws<IOException>(() => GameBoostPlugin.Instance.BeginSession(unwritable, Game.WTID, ""));
        Assert.Contains("Could not write to path " + unwritable, output.ToString());

        GameBoostPlugin.Instance.BeginSession(data, Game.WTID, "");
        // A second BeginSession without EndSession is refused, and so is an EndSession once the
        // session has ended.
        Assert.Equal("Already begun", Assert.Throws<InvalidOperationException>(() => GameBoostPlugin.Instance.BeginSession(data, Game.WTID, "")).Message);
        GameBoostPlugin.Instance.EndSession();
        Assert.Equal("Not begun", Assert.Throws<InvalidOperationException>(() => GameBoostPlugin.Instance.EndSession()).Message);
    }
}
