// Plain stand-in for UnityEngine.Advertisements, an ad service that is not rebuilt: ready once
// initialized, it says which placement it shows and reports a finished view unless a test sets
// another result.
using System;

namespace UnityEngine.Advertisements {
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement {
        private static bool initialized;
        public static ShowResult result = ShowResult.Finished;

        public static void Initialize(string gameId, bool testMode) => initialized = true;

        public static bool IsReady() => initialized;

        public static void Show(string placementId, ShowOptions showOptions) {
            Console.WriteLine("ad: " + placementId);
            showOptions.resultCallback?.Invoke(result);
        }
    }
}
