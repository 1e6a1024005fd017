// Stand-in for the Android in-app billing plug-in: no Google Play store here; the store connects,
// nothing is bought, and every purchase comes back unpaid on a later frame.
using System;
using System.Collections.Generic;

/// <summary>
/// Imitates in-app billing with nothing bought: loadStore connects, inventory reports every SKU as
/// not bought, and purchase returns each SKU unpaid; results reach the static events through
/// Host.Later, on a later frame.
/// </summary>
public class BillingPurchase
{
	public string SKU { get; }

	public BillingPurchase(string sku)
	{
		SKU = sku;
	}
}

public class BillingResult
{
	public bool isSuccess { get; }
	public BillingPurchase purchase { get; }

	public BillingResult(bool success, BillingPurchase bought = null)
	{
		isSuccess = success;
		purchase = bought;
	}
}

public class BillingInventory
{
	readonly HashSet<string> bought = new HashSet<string>();

	public bool IsProductPurchased(string sku)
	{
		bool paid = bought.Contains(sku);
		Console.WriteLine("[billing] " + sku + (paid ? ": bought" : ": not bought"));
		return paid;
	}
}

public class AndroidInAppPurchaseManager
{
	public static AndroidInAppPurchaseManager instance { get; private set; } = new AndroidInAppPurchaseManager();

	public static event Action<BillingResult> ActionBillingSetupFinished;
	public static event Action<BillingResult> ActionRetrieveProducsFinished;
	public static event Action<BillingResult> ActionProductPurchased;

	public readonly BillingInventory inventory = new BillingInventory();

	public bool IsConnectd { get; private set; }

	// A new launch of the game meets a new store.
	internal static void Reset()
	{
		instance = new AndroidInAppPurchaseManager();
		ActionBillingSetupFinished = null;
		ActionRetrieveProducsFinished = null;
		ActionProductPurchased = null;
	}

	public void addProduct(string sku)
	{
		Console.WriteLine("[billing] product " + sku + " added");
	}

	public void loadStore()
	{
		IsConnectd = true;
		Console.WriteLine("[billing] store connected");
		UnityEngine.Host.Later(() => ActionBillingSetupFinished?.Invoke(new BillingResult(true)));
	}

	public void retrieveProducDetails()
	{
		Console.WriteLine("[billing] product details retrieved");
		UnityEngine.Host.Later(() => ActionRetrieveProducsFinished?.Invoke(new BillingResult(true)));
	}

	public void purchase(string sku)
	{
		Console.WriteLine("[billing] purchase " + sku + ": not paid");
		var result = new BillingResult(false, new BillingPurchase(sku));
		UnityEngine.Host.Later(() => ActionProductPurchased?.Invoke(result));
	}
}
