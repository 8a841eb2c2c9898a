// Stands in for the Twitter Android plugin: the sign-in dialog signs in, updates are printed;
// answers come on the next frame.
using System;
using UnityEngine;

public class TwitterAndroidManager : PluginManager
{
	public static event Action<string> loginDidSucceedEvent;
	public static event Action<string> loginDidFailEvent;
	public static event Action<object> requestSucceededEvent;
	public static event Action<object> requestFailedEvent;

	public static void LoginDidSucceed(string user) { if (loginDidSucceedEvent != null) loginDidSucceedEvent(user); }
	public static void RequestSucceeded(object result) { if (requestSucceededEvent != null) requestSucceededEvent(result); }
	public static void RequestFailed(object error) { if (requestFailedEvent != null) requestFailedEvent(error); }
}

public static class TwitterAndroid
{
	const string c_user = "player";
	static bool s_loggedIn;

	/// <summary>
	/// Both keys are ignored in this stub, while the real plugin needs them to sign in; sign-in
	/// here always succeeds as "player".
	/// </summary>
	public static void init(string consumerKey, string consumerSecret)
	{
	}

	public static bool isLoggedIn()
	{
		return s_loggedIn;
	}

	public static void showLoginDialog()
	{
		Engine.Print("twitter login: " + c_user);
		PluginManager.Later(() => { s_loggedIn = true; TwitterAndroidManager.LoginDidSucceed(c_user); });
	}

	public static void postUpdate(string status)
	{
		if (!s_loggedIn)
		{
			PluginManager.Later(() => TwitterAndroidManager.RequestFailed("not logged in"));
			return;
		}
		Engine.Print("twitter post: " + status);
		PluginManager.Later(() => TwitterAndroidManager.RequestSucceeded(status));
	}
}
