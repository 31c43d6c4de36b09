// Stand-in for the Appodeal ad plug-in's video listener, AppodealAds.Unity.Common.INonSkippableVideoAdListener: the
// five callbacks that a non-skippable video reports through (ManagerAds implements them).
namespace AppodealAds.Unity.Common
{
    public interface INonSkippableVideoAdListener
    {
        void onNonSkippableVideoLoaded();
        void onNonSkippableVideoFailedToLoad();
        void onNonSkippableVideoShown();
        void onNonSkippableVideoFinished();
        void onNonSkippableVideoClosed(bool finished);
    }
}
