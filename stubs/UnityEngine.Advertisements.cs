// Stand-in for Unity Ads (UnityEngine.Advertisements), an ad service that isn't rebuilt: Show plays
// nothing and at once reports the result that the stand-in holds.
using System;

namespace UnityEngine.Advertisements {
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement {
        /// <summary>
        /// Stand-in only: how the next video ends; a test may set another result.
        /// </summary>
        public static ShowResult result = ShowResult.Finished;

        public static void Show(string placementId, ShowOptions options) {
            options.resultCallback(result);
        }
    }
}
