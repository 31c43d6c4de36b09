/*
 * Sets up Appodeal ads at start, shows a top banner and registers itself for non-skippable video
 * callbacks. It resumes the ad SDK when the app regains focus, and unlocks content only when a
 * video is closed after being watched to the end.
 */
using UnityEngine;
using AppodealAds.Unity.Api;
using AppodealAds.Unity.Common;

public class ManagerAds : MonoBehaviour, INonSkippableVideoAdListener {

	public bool isTesting;

	void Start () {
		Appodeal.setTesting (isTesting);
		string appKey = "YOUR_APPODEAL_APP_KEY";
		Appodeal.initialize (appKey, 147);
        Appodeal.setNonSkippableVideoCallbacks(this);
        Appodeal.show(Appodeal.BANNER_TOP);
	}

    void OnApplicationFocus (bool hasFocus) {
        if (hasFocus) {
            Appodeal.onResume();
        }
    }

	public void onNonSkippableVideoLoaded () {
	}

	public void onNonSkippableVideoFailedToLoad () {
	}

	public void onNonSkippableVideoShown () {
	}

	public void onNonSkippableVideoFinished () {
	}

	/// <summary>
	/// A video closed early passes false and unlocks nothing.
	/// </summary>
	public void onNonSkippableVideoClosed (bool finished) {
		if (finished) {
			ManagerContent.instance.Unlock();
		}
	}
}
