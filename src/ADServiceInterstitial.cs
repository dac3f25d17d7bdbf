/*
 * An interstitial format that so far has only the base load state and ADService access.
 */
using UnityEngine;
using GoogleMobileAds.Api;

public class ADServiceInterstitial : ADServiceFormat
{
    public ADServiceInterstitial()
    {
    }
}
