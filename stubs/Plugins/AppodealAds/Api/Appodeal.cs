// Stand-in for the Appodeal ad plug-in's static front, AppodealAds.Unity.Api.Appodeal: every call is handed on to
// the client that the project's own AppodealAdsClientFactory makes (once, on the first call).
using AppodealAds.Unity.Common;

namespace AppodealAds.Unity.Api
{
    public class Appodeal
    {
        public const int BANNER_TOP = 16;

        static IAppodealAdsClient currentClient;

        /// <summary>
        /// Stand-in only: the client that every call goes to, so the host and tests can read what it was asked.
        /// </summary>
        public static IAppodealAdsClient client
        {
            get
            {
                if (currentClient == null) currentClient = AppodealAdsClientFactory.GetAppodealAdsClient();
                return currentClient;
            }
        }

        public static void initialize(string appKey, int adTypes)
        {
            client.initialize(appKey, adTypes);
        }

        public static void setTesting(bool test)
        {
            client.setTesting(test);
        }

        public static void setNonSkippableVideoCallbacks(INonSkippableVideoAdListener listener)
        {
            client.setNonSkippableVideoCallbacks(listener);
        }

        public static void show(int adTypes)
        {
            client.show(adTypes);
        }

        public static void hide(int adTypes)
        {
            client.hide(adTypes);
        }

        public static void onResume()
        {
            client.onResume();
        }
    }
}
