// Stand-in for the ConsoliAds ad service: it shows no ad and prints what it would do.
using UnityEngine;

public class ConsoliAds
{
    public static ConsoliAds Instance { get; } = new ConsoliAds();

    public void initialize(bool userConsent) => Debug.Log("Ads: initialize, user consent " + userConsent);

    public void ShowInterstitial(int sceneIndex) => Debug.Log("Ads: interstitial " + sceneIndex + " (nothing shown)");
}
