/*
 * Runs rewarded video ads and turns a fully watched ad into five more games before the next ad.
 * ShowAd plays the "rewardedVideo" placement only when the ads service reports ready.
 * HandleAdResults receives the outcome and calls RewardGames on completion, while skips and
 * failures are only logged.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class AdManager : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
       // The second argument turns on the ads service's test mode.
       Advertisement.Initialize("YOUR_GAME_ID", true);
    }

    public void ShowAd()
    {
        if (Advertisement.IsReady())
        {
            ShowOptions options = new ShowOptions { resultCallback = HandleAdResults };
            Advertisement.Show("rewardedVideo", options);
        }
        else
        {
            Debug.Log("ad not ready");
        } 
           
    }
  
    void HandleAdResults(ShowResult results)
    {
        switch (results)
        {
            case ShowResult.Finished:
                 {
                     Debug.Log("Player Gains Games");
                     RewardGames();
                     break;
                 }       
            case ShowResult.Skipped:
                {
                    Debug.Log("Player did not fully watch");
                    break;
                }      
            case ShowResult.Failed:
                {
                    Debug.Log("No Internet?");
                    break;
                }          
        }
    }

    public void RewardGames()
    {
        // The new count is saved under "gamesBeforeAd", which GameController reads at start and
        // counts down after each lost round.
        GameController.gamesAvail += 5;
        SPrefs.SetInt("gamesBeforeAd", GameController.gamesAvail);
    }
}
