// Stand-in for the Chartboost ad SDK, not the SDK: no network and no ads. No impression is visible
// unless a test says so; an interstitial asked for prints one line and is counted.
namespace Chartboost
{
    public static class CBBinding
    {
        internal static bool impressionVisible;
        internal static int interstitialsShown;

        public static bool isImpressionVisible() { return impressionVisible; }

        public static void showInterstitial(string location)
        {
            interstitialsShown++;
            System.Console.WriteLine("Chartboost interstitial: " + location);
        }
    }
}
