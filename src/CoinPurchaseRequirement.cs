/*
 * One link in a purchase chain that charges coins. It deducts coinCost and reports success when
 * the balance covers it, or sets an insufficient-coins status and reports failure when it does
 * not.
 */
using UnityEngine;

class CoinPurchaseRequirement : ChainedPurchaseRequirement {
	
	private int coinCost;
	private CoinManager coinManager;
	/// <summary>
	/// Records whether coins were taken, so DoRollBack refunds only after a real deduction.
	/// </summary>
	private bool isDeducted = false;

	public CoinPurchaseRequirement (TransactionManager txM, int coinCost, CoinManager coinManager, 
		IPurchaseRequirement next) : base(next, txM) {
		this.coinCost = coinCost;
		this.coinManager = coinManager;
	}
	
	public override void ExecutePurchaseComponent ()
	{
		if (coinManager.CurrentCoins >= coinCost)
		{
			coinManager.AddCoin(-coinCost);
			isDeducted = true;
			OnComplete(true);
		}
		else
		{
			statusCode = TransactionManager.STATUS_INSUFFICIENT_COINS;
			OnComplete(false);
		}
	}
	
	protected override void DoRollBack() {
		if (isDeducted) {
            coinManager.AddCoin(coinCost);
        }
	}
}
