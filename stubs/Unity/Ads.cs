// Stand-in for the ad network's plug-in (GoogleMobileAds.Api): a load completes on the next frame;
// shown ads are printed. A rewarded video fails to load only where a test's own call asks it to.
using System;

namespace GoogleMobileAds.Api
{
    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public class Reward : EventArgs
    {
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message;
    }

    public class AdSize
    {
        public static readonly AdSize Banner = new AdSize();
    }

    public enum AdPosition
    {
        Top
    }

    public class RewardBasedVideoAd
    {
        internal static RewardBasedVideoAd instance;
        public static RewardBasedVideoAd Instance => instance ??= new RewardBasedVideoAd();
        /// <summary>Set by a test: the next load fails with this message.</summary>
        public string failNextLoad;
        bool loaded;

        public event EventHandler<EventArgs> OnAdLoaded, OnAdClosed, OnAdLeavingApplication;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<Reward> OnAdRewarded;

        public void LoadAd(AdRequest request, string adUnitId)
        {
            var error = failNextLoad;
            failNextLoad = null;
            UnityEngine.Host.NextFrame(() =>
            {
                if (error != null)
                {
                    OnAdFailedToLoad?.Invoke(this, new AdFailedToLoadEventArgs { Message = error });
                    return;
                }
                loaded = true;
                OnAdLoaded?.Invoke(this, EventArgs.Empty);
            });
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        public void Show()
        {
            if (!loaded)
                return;
            loaded = false;
            Console.WriteLine("Ads: rewarded video shown");
            // Reward and close fire at once inside Show, while the real plug-in raises them later,
            // as the user watches and dismisses the video.
            OnAdRewarded?.Invoke(this, new Reward());
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }

    public class InterstitialAd
    {
        readonly string adUnitId;

        public event EventHandler<EventArgs> OnAdLoaded;

        public InterstitialAd(string adUnitId)
        {
            this.adUnitId = adUnitId;
        }

        public void LoadAd(AdRequest request)
        {
            UnityEngine.Host.NextFrame(() => OnAdLoaded?.Invoke(this, EventArgs.Empty));
        }

        public void Show()
        {
            Console.WriteLine("Ads: interstitial " + adUnitId + " shown");
        }

        public void Destroy()
        {
            Console.WriteLine("Ads: interstitial " + adUnitId + " destroyed");
        }
    }

    public class BannerView
    {
        readonly string adUnitId;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            this.adUnitId = adUnitId;
        }

        public void LoadAd(AdRequest request)
        {
        }

        public void Show()
        {
            Console.WriteLine("Ads: banner " + adUnitId + " shown");
        }

        public void Hide()
        {
            Console.WriteLine("Ads: banner " + adUnitId + " hidden");
        }

        public void Destroy()
        {
            Console.WriteLine("Ads: banner " + adUnitId + " destroyed");
        }
    }
}
