// Stands in for the store's in-app billing: no purchase is ever paid here. Only a test's own call
// to answerWith makes it answer paid or cancelled, once.
using System;

public enum BillingResult { Failed, Paid, Cancelled }

public static class Billing
{
	static BillingResult next = BillingResult.Failed;

	public static void answerWith(BillingResult result)
	{
		next = result;
	}

	public static void purchase(string productId, Action<BillingResult> done)
	{
		BillingResult result = next;
		next = BillingResult.Failed;
		Console.WriteLine("billing " + productId + ": " + result);
		done(result);
	}
}
