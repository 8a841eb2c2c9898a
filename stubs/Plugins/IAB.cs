// Stands in for the in-app billing Android plugin: billing is supported but nothing is ever paid;
// only a test's own call marks a product paid. Answers come on the next frame.
using System;
using UnityEngine;

public class IABAndroidManager : PluginManager
{
	public static event Action<bool> billingSupportedEvent;
	public static event Action<string> purchaseFailedEvent;
	public static event Action<string> purchaseCancelledEvent;
	public static event Action<string> purchaseSucceededEvent;
	public static event Action<string> transactionRestoreFailedEvent;
	public static event Action transactionsRestoredEvent;

	public static void BillingSupported(bool supported) { if (billingSupportedEvent != null) billingSupportedEvent(supported); }
	public static void PurchaseFailed(string reason) { if (purchaseFailedEvent != null) purchaseFailedEvent(reason); }
	public static void PurchaseSucceeded(string productId) { if (purchaseSucceededEvent != null) purchaseSucceededEvent(productId); }
	public static void TransactionsRestored() { if (transactionsRestoredEvent != null) transactionsRestoredEvent(); }
}

public static class IABAndroid
{
	public static void init(string publicKey)
	{
	}

	public static void startCheckBillingAvailableRequest()
	{
		PluginManager.Later(() => IABAndroidManager.BillingSupported(true));
	}

	public static void purchaseProduct(string productId)
	{
		Engine.Print("purchase: " + productId);
		PluginManager.Later(() => IABAndroidManager.PurchaseFailed("payment declined: no payment is taken here"));
	}

	public static void restoreTransactions()
	{
		Engine.Print("restore purchases");
		PluginManager.Later(() => IABAndroidManager.TransactionsRestored());
	}

	// Tests only: the store reports PRODUCTID as paid.
	public static void testPurchaseSucceeded(string productId)
	{
		IABAndroidManager.PurchaseSucceeded(productId);
	}
}
