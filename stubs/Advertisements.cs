// Stand-in for Unity Ads (UnityEngine.Advertisements), an ad service that is not rebuilt:
// it shows no ad, writes one line, and reports the ad as watched to the end.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public bool pause;
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        private static bool initialized;
        public static bool isSupported => true;
        public static bool allowPrecache { get; set; }

        public static void Initialize(string appId, bool testMode)
        {
            initialized = true;
            Console.WriteLine("Ads: initialised for " + appId);
        }

        public static bool isReady() { return initialized; }

        public static void Show(string zoneId, ShowOptions options)
        {
            Console.WriteLine("Ads: an ad is shown (none here)");
            options.resultCallback?.Invoke(ShowResult.Finished);
        }
    }
}
