// Stand-in for the nend Unity plug-in's rewarded video (NendUnityPlugin.AD.Video; no ad network here). Load only
// records the request: a video is loaded only when a test calls LoadForTest. Showing a loaded video raises Rewarded,
// then AdClosed, and unloads it. Every video made by NewVideoAd is kept in NendAdRewardedVideo.Created for tests.
using System.Collections.Generic;

namespace NendUnityPlugin.AD.Video
{
    public class NendAdRewardedItem
    {
        public string currencyName { get; set; }
        public int currencyAmount { get; set; }
    }

    public abstract class NendAdVideo
    {
        public delegate void NendAdVideoLoaded(NendAdVideo instance);
        public delegate void NendAdVideoFailedToLoad(NendAdVideo instance, int errorCode);
        public delegate void NendAdVideoClosed(NendAdVideo instance);

        public event NendAdVideoLoaded AdLoaded;
        public event NendAdVideoFailedToLoad AdFailedToLoad;
        public event NendAdVideoClosed AdClosed;

        protected bool loaded;

        public string SpotId { get; protected set; }
        public string ApiKey { get; protected set; }
        public int LoadCount { get; private set; }
        public int ShowCount { get; private set; }
        public bool IsReleased { get; private set; }

        public void Load()
        {
            if (!IsReleased)
            {
                LoadCount++;
            }
        }

        public bool IsLoaded()
        {
            return loaded && !IsReleased;
        }

        public void Show()
        {
            if (!IsLoaded())
            {
                return;
            }
            loaded = false;
            ShowCount++;
            OnPlayed();
            AdClosed?.Invoke(this);
        }

        public void Release()
        {
            IsReleased = true;
            loaded = false;
        }

        /// <summary>Test-only: a video is now loaded (AdLoaded is raised).</summary>
        public void LoadForTest()
        {
            if (IsReleased)
            {
                return;
            }
            loaded = true;
            AdLoaded?.Invoke(this);
        }

        /// <summary>Test-only: the network answers the request with an error code.</summary>
        public void FailToLoadForTest(int errorCode)
        {
            loaded = false;
            AdFailedToLoad?.Invoke(this, errorCode);
        }

        /// <summary>Runs after a loaded video has played to the end, before AdClosed.</summary>
        protected abstract void OnPlayed();
    }

    public class NendAdRewardedVideo : NendAdVideo
    {
        public delegate void NendAdVideoRewarded(NendAdVideo instance, NendAdRewardedItem rewardedItem);

        /// <summary>Every video made by NewVideoAd since the last ResetForHost (host/test).</summary>
        public static readonly List<NendAdRewardedVideo> Created = new List<NendAdRewardedVideo>();

        public event NendAdVideoRewarded Rewarded;

        /// <summary>The item the next played video grants (test-settable).</summary>
        public NendAdRewardedItem RewardItem { get; set; } = new NendAdRewardedItem { currencyName = "hint", currencyAmount = 1 };

        private NendAdRewardedVideo(string spotId, string apiKey)
        {
            SpotId = spotId;
            ApiKey = apiKey;
        }

        public static NendAdRewardedVideo NewVideoAd(string spotId, string apiKey)
        {
            NendAdRewardedVideo video = new NendAdRewardedVideo(spotId, apiKey);
            Created.Add(video);
            return video;
        }

        protected override void OnPlayed()
        {
            Rewarded?.Invoke(this, RewardItem);
        }

        public static void ResetForHost()
        {
            Created.Clear();
        }
    }
}
