// Stand-in for the ad service's SDK (UnityEngine.Advertisements). No ad service can be had here: an
// ad is ready while the internet is reachable, and showing it plays a blank ad to its end, unless a
// test sets another result.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static bool isSupported => Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android;

        public static void Initialize(string gameId) { }

        /// <summary>
        /// What the next shown ad reports; only a test sets it.
        /// </summary>
        public static ShowResult result = ShowResult.Finished;

        public static bool IsReady(string placementId) => Application.internetReachability != NetworkReachability.NotReachable;

        public static void Show(string placementId, ShowOptions options)
        {
            Console.WriteLine("[ad] " + placementId + ": " + result);
            options.resultCallback?.Invoke(result);
        }
    }
}
