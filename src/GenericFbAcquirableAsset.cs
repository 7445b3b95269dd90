/*
 * Turns a Facebook post result into a purchase step outcome by parsing the response JSON.
 */
using System.Collections.Generic;
using Facebook;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using UnityEngine.Advertisements.MiniJSON;

public class GenericFbAcquirableAsset : GenericAcquirableAsset<FBResult, FacebookDelegate>
{
    private IPurchaseRequirement purchaseRequirement;

    public GenericFbAcquirableAsset(IPurchaseRequirement purchaseRequirement)
    {
        this.purchaseRequirement = purchaseRequirement;
        this.actionCallback = r => 
        {                
            this.AwardAsset(r);
        };
    }

    protected void AwardAsset (FBResult result) 
    {
        var dict = Json.Deserialize(result.Text) as Dictionary<string, object>;
        var cancelled = dict.ContainsKey("cancelled") && (bool)dict["cancelled"];

        // Success needs no error text, no cancellation, and a post_id or id key in the response.
        if (string.IsNullOrEmpty(result.Error) && !cancelled
            && (dict.ContainsKey("post_id") || dict.ContainsKey("id")))
        {
            purchaseRequirement.OnComplete(true);
        }     
        else if (cancelled) 
        {
            // A cancelled post records its own status code before reporting failure; other
            // failures are logged.
            purchaseRequirement.GetStatusCodes().Add(TransactionManager.STATUS_FB_POST_CANCELLED);
            purchaseRequirement.OnComplete(false);
        }         
        else 
        {
            purchaseRequirement.OnComplete(false);
            var outputString = "Error acquiring asset: " + result.Error;
            Debug.Log(outputString);
        }
    }
}
