/*
 * Base link in a chain of purchase steps: processing and rollback run this step, then pass on to
 * the next. Completion flows down the chain too, each step ANDing its own success with what the
 * previous one signalled. The last link commits or rolls back the transaction manager.
 */
using System;
using System.Collections.Generic;

abstract class ChainedPurchaseRequirement : IPurchaseRequirement
{
	private IPurchaseRequirement next;

	private TransactionManager transactionManager;

	private bool previousCompletedSuccessfully = true;

	/// <summary>
	/// the status message to be showed when the transaction fails.
	/// </summary>
	protected string statusCode = string.Empty;

	public ChainedPurchaseRequirement (IPurchaseRequirement next, TransactionManager transactionManager)
	{
		this.next = next;
		this.transactionManager = transactionManager;
	}

	public void RollBack ()
	{


		DoRollBack();

		if (next != null) {
			next.RollBack ();
		}

	}

	protected virtual void DoRollBack()
	{
	}

	public void ProcessPurchaseComponent ()
	{

		ExecutePurchaseComponent ();

		if (next != null) {
			next.ProcessPurchaseComponent();
		}
	}

	private void ReportResult (bool result)
	{
		if (result) {
			transactionManager.Commit ();		
		} else {
			transactionManager.RollBack ();
				
		}
	}

	public void SignalComplete (bool success)
	{
		previousCompletedSuccessfully = success;
	}

	/// <summary>
	/// E.g. the previous step signalled true but this one fails: false passes on, so the final link
	/// rolls back.
	/// </summary>
	public virtual void OnComplete (bool completedSuccessfully)
	{
		bool completed = previousCompletedSuccessfully && completedSuccessfully;

		if (next != null) {
			next.SignalComplete (completed);
		} else {
			ReportResult (completed);
		}
	}

	public string GetPurchased ()
	{
		throw new NotSupportedException ();
	}

	/// <summary>
	/// Gathers codes from the tail first, so the last link's code comes first and this link's is
	/// appended last.
	/// </summary>
	public List<string> GetStatusCodes ()
	{
		List<string> statusCodes = new List<String>();

		if (next != null) {
			statusCodes = next.GetStatusCodes ();
		}

		statusCodes.Add (statusCode);
		
		return statusCodes;
	}

	public abstract void ExecutePurchaseComponent();

}
