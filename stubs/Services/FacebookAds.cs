// Stand-in for the Facebook ads plug-in: no ads network here; the cross-promotion request is printed.
using System;

public class FacebookAds
{
	public static readonly FacebookAds instance = new FacebookAds();

	public void RequestCrossPromo()
	{
		Console.WriteLine("[promo] cross-promotion requested");
	}
}
