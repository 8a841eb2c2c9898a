// Stands in for the Tapjoy Android plugin (banner ads): no ad is ever served; calls are printed.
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

	public static void GetDisplayAdResponseFailed(string error) { if (getDisplayAdResponseFailedEvent != null) getDisplayAdResponseFailedEvent(error); }
}

public static class TapjoyAndroid
{
	public static void init(string appId, string secretKey, bool debug)
	{
	}

	public static void getDisplayAd()
	{
		PluginManager.Later(() => TapjoyAndroidManager.GetDisplayAdResponseFailed("no ad"));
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
