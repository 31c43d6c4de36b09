/*
 * Creates the Appodeal ads client, always a new Android implementation regardless of platform.
 */
namespace AppodealAds.Unity
{
    internal class AppodealAdsClientFactory
    {
        internal static AppodealAds.Unity.Common.IAppodealAdsClient GetAppodealAdsClient()
        {
            return new AppodealAds.Unity.Android.AndroidAppodealClient();
        }
    }
}
