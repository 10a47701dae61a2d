// Stand-in for the app store's in-app billing (the real store cannot run here): a purchase of a
// product id answers unpaid. Only a test's own call to AnswerPaid makes it answer paid.
using UnityEngine;

public static class Billing
{
	static bool paid;

	public static void AnswerPaid(bool value)
	{
		paid = value;
	}

	// Asks the store to charge the player for the product; true when it was paid.
	public static bool Purchase(string productId)
	{
		Debug.Log("[billing] " + productId + ": " + (paid ? "paid" : "unpaid"));
		return paid;
	}
}
