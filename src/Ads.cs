/*
 * Plays a rewarded video through Unity Ads and reports the outcome to BPGame. ShowRewardedAd fills
 * in a default placement when none is set and registers HandleShowResult as the callback, which
 * turns Finished, Skipped or Failed into a success flag and a reason.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class Ads : object {
    #region Private vars
    static string zoneId;
    static ShowOptions options;

    #endregion

    #region Public functions
    public Ads() {
    }
    public static void ShowRewardedAd() {
        if (string.IsNullOrEmpty (zoneId)) {
			zoneId = "rewardedVideo";
		}
		options = new ShowOptions { resultCallback = HandleShowResult };
		Advertisement.Show (zoneId, options);
    }
    static void HandleShowResult(ShowResult result) {
		switch (result) {
		case ShowResult.Finished:
			BPGame.instance.RewardedVideoResult(true);
			break;
		case ShowResult.Skipped:
			BPGame.instance.RewardedVideoResult(false, "skipped");
			break;
		case ShowResult.Failed:
			BPGame.instance.RewardedVideoResult(false, "failed");
			break;
		}
    }
    #endregion
}
