// Stands in for the Tapjoy Android plugin (banner ads): no ad content and no network. A display ad is
// always ready on the next frame; showing and closing the banner are printed.
using System;
using System.Collections;
using UnityEngine;

public class TapjoyAndroidManager : PluginManager
{
	public static event Action<Hashtable> featuredAppDidLoadEvent;
	public static event Action<string> getSpendPointsResponseEvent;
	public static event Action<string> getSpendPointsResponseFailedEvent;
	public static event Action<string> getDisplayAdResponseFailedEvent;
	public static event Action getDisplayAdResponseEvent;

	public static void GetDisplayAdResponse() { if (getDisplayAdResponseEvent != null) getDisplayAdResponseEvent(); }
}

public static class TapjoyAndroid
{
	public static void init(string appId, string secretKey, bool debug)
	{
	}

	public static void getDisplayAd()
	{
		PluginManager.Later(TapjoyAndroidManager.GetDisplayAdResponse);
	}

	public static void showDisplayAd(int x, int y)
	{
		Engine.Print("tapjoy banner shown at " + x + ", " + y);
	}

	public static void destroyBanner()
	{
		Engine.Print("tapjoy banner closed");
	}
}
