// Stand-in for the mobile ad script: ShowInterstitial shows no ad; it logs and counts the requests.
using UnityEngine;

public class GoogleMobileAdsDemoScript : MonoBehaviour
{
    public int interstitialRequests;

    public void ShowInterstitial()
    {
        interstitialRequests++;
        Debug.Log("Interstitial requested (no ad is shown)");
    }
}
