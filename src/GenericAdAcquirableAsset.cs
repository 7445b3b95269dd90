/*
 * Adapts an ad's show result into a purchase step, reporting success only when the ad finished.
 */
using UnityEngine.Advertisements;

public class GenericAdAcquirableAsset : GenericAcquirableAsset<ShowResult, System.Action<ShowResult>>
{
    private IPurchaseRequirement purchaseRequirement;

    public GenericAdAcquirableAsset(IPurchaseRequirement purchaseRequirement)
    {
        this.purchaseRequirement = purchaseRequirement;
        this.actionCallback
            = r => 
                purchaseRequirement.OnComplete (r == ShowResult.Finished);
    }
}
