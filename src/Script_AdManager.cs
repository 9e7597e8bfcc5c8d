/*
 * Initializes Unity Ads once on Start. ShowAd then waits for an ad to be ready before showing it.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Advertisements;

public class Script_AdManager : MonoBehaviour
{

    string gameID = "YOUR_UNITY_ADS_GAME_ID";
    
    private void Start()
    {
        if (!Advertisement.isInitialized)
        {
            Advertisement.Initialize(gameID);
        }
    }

    /// <summary>
    /// This polls once per frame until an ad is ready; the coroutine stops if this object is
    /// disabled.
    /// </summary>
    private IEnumerator ShowAdWhenReady(string zone)
    {
        while (!Advertisement.IsReady(zone))
        {
            yield return null;    
        }
        Advertisement.Show(zone);
    }

    public void ShowAd (string zone= "")
    {
        // An empty zone means the default placement, which the ad service names by null.
        StartCoroutine(ShowAdWhenReady(zone == "" ? null : zone));

    }
}
