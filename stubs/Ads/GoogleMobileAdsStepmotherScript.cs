// Stand-in for the game's Google Mobile Ads wrapper: shows no ads, records and logs what was asked.
using UnityEngine;

public static class GoogleMobileAdsStepmotherScript
{
    public static bool BannerHidden { get; private set; }
    public static int InterstitialsShown { get; private set; }

    public static void HideBanner()
    {
        BannerHidden = true;
        Debug.Log("Ads: hide banner");
    }

    public static void ShowInterstitial()
    {
        InterstitialsShown++;
        Debug.Log("Ads: show interstitial #" + InterstitialsShown);
    }

    internal static void Reset()
    {
        BannerHidden = false;
        InterstitialsShown = 0;
    }
}
