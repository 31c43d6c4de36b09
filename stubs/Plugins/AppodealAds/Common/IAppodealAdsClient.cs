// Stand-in for the Appodeal ad plug-in's client interface, AppodealAds.Unity.Common.IAppodealAdsClient: the calls
// that the Appodeal front hands on to the platform client.
namespace AppodealAds.Unity.Common
{
    public interface IAppodealAdsClient
    {
        void initialize(string appKey, int adTypes);
        void setTesting(bool test);
        void setNonSkippableVideoCallbacks(INonSkippableVideoAdListener listener);
        void show(int adTypes);
        void hide(int adTypes);
        void onResume();
    }
}
