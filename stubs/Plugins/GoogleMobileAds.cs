// Stand-in for the Google Mobile Ads (AdMob) Unity plug-in, legacy v3 API (no ad network here). Banners record
// their requests and whether they are shown. The rewarded video has nothing loaded unless a test loads one
// (LoadForTest); showing a loaded one raises OnAdRewarded, then OnAdClosed, and unloads it.
using System;
using System.Collections.Generic;

namespace GoogleMobileAds
{
    internal static class NamespacePlaceholder
    {
    }
}

namespace GoogleMobileAds.Api
{
    public enum AdPosition
    {
        Top,
        Bottom,
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight,
        Center
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize(320, 50);

        public AdSize(int width, int height)
        {
            Width = width;
            Height = height;
        }

        public int Width { get; }
        public int Height { get; }
    }

    public class AdRequest
    {
        private AdRequest(List<string> testDevices)
        {
            TestDevices = testDevices;
        }

        public List<string> TestDevices { get; }

        public class Builder
        {
            private readonly List<string> testDevices = new List<string>();

            public Builder AddTestDevice(string deviceId)
            {
                testDevices.Add(deviceId);
                return this;
            }

            public AdRequest Build()
            {
                return new AdRequest(new List<string>(testDevices));
            }
        }
    }

    public class BannerView
    {
        /// <summary>Every banner made since the last ResetForHost, in creation order (host/test).</summary>
        public static readonly List<BannerView> All = new List<BannerView>();

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            AdUnitId = adUnitId;
            AdSize = adSize;
            Position = position;
            All.Add(this);
        }

        public string AdUnitId { get; }
        public AdSize AdSize { get; }
        public AdPosition Position { get; }
        public bool IsShown { get; private set; }
        public bool IsDestroyed { get; private set; }
        public int LoadCount { get; private set; }
        public AdRequest LastRequest { get; private set; }

        public void LoadAd(AdRequest request)
        {
            LoadCount++;
            LastRequest = request;
        }

        public void Show()
        {
            if (!IsDestroyed)
            {
                IsShown = true;
            }
        }

        public void Hide()
        {
            IsShown = false;
        }

        public void Destroy()
        {
            IsShown = false;
            IsDestroyed = true;
        }

        public static void ResetForHost()
        {
            All.Clear();
        }
    }

    public class Reward : EventArgs
    {
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class RewardBasedVideoAd
    {
        private static RewardBasedVideoAd instance;

        private bool loaded;

        private RewardBasedVideoAd()
        {
        }

        public static RewardBasedVideoAd Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new RewardBasedVideoAd();
                }
                return instance;
            }
        }

        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        public int LoadRequestCount { get; private set; }
        public string LastAdUnitId { get; private set; }
        public int ShowCount { get; private set; }

        /// <summary>Records the request; no video arrives unless a test calls LoadForTest.</summary>
        public void LoadAd(AdRequest request, string adUnitId)
        {
            LoadRequestCount++;
            LastAdUnitId = adUnitId;
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        public void Show()
        {
            if (!loaded)
            {
                return;
            }
            loaded = false;
            ShowCount++;
            OnAdRewarded?.Invoke(this, new Reward());
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Test-only: a video is now loaded; Show will grant the reward.</summary>
        public void LoadForTest()
        {
            loaded = true;
        }

        /// <summary>Test-only: the network answers the last request with a failure.</summary>
        public void FailToLoadForTest(string message)
        {
            loaded = false;
            OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = message });
        }

        /// <summary>Forgets the instance (its subscribers and loaded state); a fresh world gets a new one.</summary>
        public static void ResetForHost()
        {
            instance = null;
        }
    }
}
