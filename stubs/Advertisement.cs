// Stand-in for the ad service's SDK (UnityEngine.Advertisements). No ad service can be had here: an
// ad is ready while the internet is reachable, and showing it plays a blank ad to its end.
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

        public static bool IsReady() => Application.internetReachability != NetworkReachability.NotReachable;

        public static void Show(string placementId, ShowOptions options)
        {
            Console.WriteLine("[ad] " + placementId + " played to the end");
            options.resultCallback?.Invoke(ShowResult.Finished);
        }
    }
}
