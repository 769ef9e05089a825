// Stand-ins for the outside services that the scripts call: Unity Ads, the AdMob interstitial layer
// and device vibration. No ad service or device is here: an ad is never ready unless a test's own
// call says so, and what is shown or asked for is counted.
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        public static bool ready;
        public static int shown;
        public static bool IsReady() => ready;
        public static void Show() => shown++;
    }
}

namespace UnityEngine.Monetization
{
    public static class Monetization
    {
        public static bool isInitialized { get; private set; }
        public static void Initialize(string gameId, bool testMode) => isInitialized = true;
    }
}

public static class AdmobAddsCalling
{
    public static bool ready;
    public static int shown;
    public static bool IsInterstitialReady() => ready;
    public static void ShowInterstitial() => shown++;
}

public static class Vibration
{
    public static readonly List<long> vibrations = new List<long>();
    public static void Vibrate(long milliseconds) => vibrations.Add(milliseconds);
}
