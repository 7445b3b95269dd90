/*
 * Purchase step that needs a Facebook feed post: ExecutePurchaseComponent opens the share with a
 * callback from a GenericFbAcquirableAsset built around this requirement, and OnComplete marks a
 * failed post with STATUS_FB_POST_CANCELLED before passing on to the base chain.
 */
using Facebook;

class FbPostPurchaseRequirement : ChainedPurchaseRequirement
{

    FacebookConnector facebookConnector;
    GenericFbAcquirableAsset genericFbAcquirableAsset;

    public FbPostPurchaseRequirement(TransactionManager txM, FacebookConnector facebookConnector, IPurchaseRequirement next)
		: base(next, txM)
	{
        this.facebookConnector = facebookConnector;
        genericFbAcquirableAsset = new GenericFbAcquirableAsset(this);
	}

	public override void ExecutePurchaseComponent ()
	{
        facebookConnector.ShareOnFacebook(genericFbAcquirableAsset.actionCallback);
	}

	public override void OnComplete(bool completedSuccessfully)
	{
		if (!completedSuccessfully) {
			statusCode = TransactionManager.STATUS_FB_POST_CANCELLED;
		}
		base.OnComplete(completedSuccessfully);
	}
}
