/*
 * Handles the single remove-ads product through AndroidInAppPurchaseManager. Load registers the
 * product, subscribes to purchases and opens the store. Once billing connects, product details are
 * fetched, and an existing purchase turns ads off. New purchases and restores turn ads off the
 * same way through OnProductPurchased.
 */
using UnityEngine;

public class IAPs
{	
	static string	removeAds	= "jellyjump.removeads";
	
	static void OnProductPurchased (string name)
	{
		if (name == removeAds)
		{
			GameState.ads		= false;
		}		
	}	
	
	static void OnBillingConnected (BillingResult result)
	{				
		// Both setup handlers unsubscribe themselves, so each runs once for each call to Load.
		AndroidInAppPurchaseManager.ActionBillingSetupFinished -= OnBillingConnected;
		if (result.isSuccess) {				
			AndroidInAppPurchaseManager.instance.retrieveProducDetails ();
			AndroidInAppPurchaseManager.ActionRetrieveProducsFinished += OnRetrieveProductsFinished;
		}
	} 	
	
	static void OnRetrieveProductsFinished (BillingResult result)
	{		
		AndroidInAppPurchaseManager.ActionRetrieveProducsFinished -= OnRetrieveProductsFinished;
		if (result.isSuccess) {
			if (AndroidInAppPurchaseManager.instance.inventory.IsProductPurchased (removeAds))
			{
				OnProductPurchased (removeAds);
			}
		} 
	} 
	
	static void OnTransactionComplete (BillingResult result) {			
		if(result.isSuccess) {
			OnProductPurchased (result.purchase.SKU);
		}
	}
	
	public static void Load ()
	{	
		AndroidInAppPurchaseManager.instance.addProduct (removeAds);
		AndroidInAppPurchaseManager.ActionProductPurchased += OnTransactionComplete;
		AndroidInAppPurchaseManager.ActionBillingSetupFinished += OnBillingConnected;		
		AndroidInAppPurchaseManager.instance.loadStore();
	}
	
	public static void RemoveAds ()
	{		
		// Purchases are attempted only while connected; otherwise an error dialog is shown.
		if (AndroidInAppPurchaseManager.instance.IsConnectd)
			AndroidInAppPurchaseManager.instance.purchase (removeAds);			
		else
			AndroidMessage.Create("Error", "Store is unavailable now.");
	}
	
	public static void RestoreIAPs ()
	{
		if (AndroidInAppPurchaseManager.instance.inventory.IsProductPurchased (removeAds))
		{
			OnProductPurchased (removeAds);
		}				
	}
}
