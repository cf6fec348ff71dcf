// Stand-in for the native bridge to the phone and its ad network: a banner request is printed and
// counted, and the product name is the player's.
using System;
using UnityEngine;

public class OSHookBridge
{
    public static int bannerRequests;

    public static void TryToShowBanner()
    {
        bannerRequests++;
        Console.WriteLine("banner requested");
    }

    public static string GetProductName()
    {
        return Application.productName;
    }
}
