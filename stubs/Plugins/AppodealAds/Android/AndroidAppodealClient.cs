// Stand-in for the Appodeal ad plug-in's Android client, AppodealAds.Unity.Android.AndroidAppodealClient, that is, for
// the ad network itself: it plays no ad and keeps what it was asked, readable by the host and tests. It never
// reports a video on its own; only a test's call through nonSkippableVideoCallbacks stands in for a watched video.
using System.Collections.Generic;
using AppodealAds.Unity.Api;
using AppodealAds.Unity.Common;

namespace AppodealAds.Unity.Android
{
    public class AndroidAppodealClient : IAppodealAdsClient
    {
        /// <summary>
        /// Every ad type initialised so far, as one mask.
        /// </summary>
        public int initializedTypes { get; private set; }
        public bool isTesting { get; private set; }
        public bool isBannerShown { get; private set; }
        /// <summary>
        /// Every show request, in order, whether it could be shown or not.
        /// </summary>
        public readonly List<int> shownAds = new List<int>();
        public INonSkippableVideoAdListener nonSkippableVideoCallbacks { get; private set; }

        public void initialize(string appKey, int adTypes)
        {
            initializedTypes |= adTypes;
        }

        public void setTesting(bool test)
        {
            isTesting = test;
        }

        public void setNonSkippableVideoCallbacks(INonSkippableVideoAdListener listener)
        {
            nonSkippableVideoCallbacks = listener;
        }

        /// <summary>
        /// Only a type that was initialised can be shown; the top banner then stays up until hidden.
        /// </summary>
        public void show(int adTypes)
        {
            shownAds.Add(adTypes);
            if ((initializedTypes & adTypes & Appodeal.BANNER_TOP) != 0)
            {
                isBannerShown = true;
            }
        }

        public void hide(int adTypes)
        {
            if ((adTypes & Appodeal.BANNER_TOP) != 0)
            {
                isBannerShown = false;
            }
        }

        /// <summary>
        /// Nothing to resume: no ad plays.
        /// </summary>
        public void onResume()
        {
        }
    }
}
