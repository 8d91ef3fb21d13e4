// Stands in for the ad service, which is not rebuilt: ShowAds only reports that an ad was shown.
using System;

public static class AdsCotroller
{
    public static void ShowAds()
    {
        Console.WriteLine("AdsCotroller: an ad was shown");
    }
}
