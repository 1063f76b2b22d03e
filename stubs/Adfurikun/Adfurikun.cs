// Stand-in for the Adfurikun ad SDK (not available here): ads are asked for, none is shown.
using UnityEngine;

public class AdfurikunMovieRewardUtility
{
    public static readonly AdfurikunMovieRewardUtility instance = new AdfurikunMovieRewardUtility();

    public void playMovieReward(string appId)
    {
        Debug.Log("Adfurikun: reward movie asked for (" + appId + "), none shown");
    }
}

public class AdfurikunUtility
{
    public static readonly AdfurikunUtility instance = new AdfurikunUtility();

    public void showIntersAd(GameObject callbackObject, int index)
    {
        Debug.Log("Adfurikun: interstitial ad " + index + " asked for, none shown");
        callbackObject.SendMessage("AdfurikunIntersAdNotDisplayed", index);
    }
}
