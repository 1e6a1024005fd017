/*
 * Opens an app's iOS store page for an app id. The page is shown in an in-app product view, or, in
 * background mode or when that view fails to load, opened as a store URL.
 */
using UnityEngine;

public	class OpenStore
{
	/// <summary>
	/// Keeps the id for the failure callback, which receives no arguments.
	/// </summary>
	static string	lastRequest;
	
	static void OnSPVFailed ()
	{
		OpenBackground (lastRequest);
	}
	
	static void OpenBackground (string appName)
	{
		ISN_Singleton<IOSSharedApplication>.instance.OpenUrl ("itms-apps://itunes.apple.com/app/id" + appName);
	}
	
	public static void Open (string appName, bool background)
	{		
		lastRequest = appName;
		if (background == false)
		{
			IOSStoreProductView productView = new IOSStoreProductView(new string[]{appName});			
			productView.addEventListener("product_view_load_failed", OnSPVFailed);
			productView.Load ();
		}
		else
		{
			OpenBackground (appName);
		}		
	}
}
