// Stand-in for the maio rewarded-video SDK's Unity class (no ad network here). Start and SetAdTestMode are
// recorded; nothing can be shown unless a test calls LoadForTest. Showing a loaded ad raises OnFinishedAd
// (zone, playtime, skipped: false, reward param), then OnClosedAd, and unloads it.
using System;

public static class Maio
{
    public enum FailReason
    {
        Unknown,
        NetworkConnection,
        NetworkServer,
        NetworkClient,
        Sdk,
        DownloadCancelled,
        AdStockOut,
        VideoPlayback,
        IncorrectMediaId
    }

    public static event Action<string, int, bool, string> OnFinishedAd;
    public static event Action<string> OnClosedAd;
    public static event Action<string, FailReason> OnFailed;

    private static bool loaded;
    private static string zoneId = "";
    private static int playtime;
    private static string rewardParam = "";

    public static string MediaId { get; private set; }
    public static int StartCount { get; private set; }
    public static bool AdTestMode { get; private set; }
    public static int ShowCount { get; private set; }

    public static void Start(string mediaId)
    {
        MediaId = mediaId;
        StartCount++;
    }

    public static void SetAdTestMode(bool adTestMode)
    {
        AdTestMode = adTestMode;
    }

    public static bool CanShow()
    {
        return loaded;
    }

    public static void Show()
    {
        if (!loaded)
        {
            return;
        }
        loaded = false;
        ShowCount++;
        OnFinishedAd?.Invoke(zoneId, playtime, false, rewardParam);
        OnClosedAd?.Invoke(zoneId);
    }

    /// <summary>Test-only: an ad is now ready in the given zone.</summary>
    public static void LoadForTest(string zone = "DEFAULT_ZONE", int playSeconds = 30, string reward = "")
    {
        loaded = true;
        zoneId = zone;
        playtime = playSeconds;
        rewardParam = reward;
    }

    /// <summary>Test-only: the SDK reports a failure.</summary>
    public static void FailForTest(FailReason reason, string zone = "DEFAULT_ZONE")
    {
        loaded = false;
        OnFailed?.Invoke(zone, reason);
    }

    /// <summary>Drops subscribers, the loaded ad and the records.</summary>
    public static void ResetForHost()
    {
        OnFinishedAd = null;
        OnClosedAd = null;
        OnFailed = null;
        loaded = false;
        MediaId = null;
        StartCount = 0;
        AdTestMode = false;
        ShowCount = 0;
    }
}
