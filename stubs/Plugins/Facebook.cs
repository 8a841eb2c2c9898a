// Stands in for the Facebook Android plugin: the sign-in dialog signs in the FACEBOOK_ID account,
// "/me" answers that account, feed posts are printed; answers come on the next frame.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FacebookAndroidManager : PluginManager
{
	public static event Action authDidSucceedEvent;
	public static event Action<string> authDidFailEvent;
	public static event Action<object> graphRequestDidSucceedEvent;
	public static event Action<string> graphRequestDidFailEvent;

	public static void AuthDidSucceed() { if (authDidSucceedEvent != null) authDidSucceedEvent(); }
	public static void GraphRequestDidSucceed(object result) { if (graphRequestDidSucceedEvent != null) graphRequestDidSucceedEvent(result); }
	public static void GraphRequestDidFail(string error) { if (graphRequestDidFailEvent != null) graphRequestDidFailEvent(error); }
}

public static class FacebookAndroid
{
	static bool s_signedIn;
	static int s_posts;

	static string Account()
	{
		return Environment.GetEnvironmentVariable("FACEBOOK_ID") ?? "100000000000001";
	}

	/// <summary>
	/// The app ID is ignored in this stub, while the real plugin uses it to set up its session;
	/// sign-in here always succeeds on the next frame.
	/// </summary>
	public static void init(string appId)
	{
	}

	public static bool isSessionValid()
	{
		return s_signedIn;
	}

	public static void showLoginDialog(string[] permissions)
	{
		Engine.Print("facebook login: " + Account());
		PluginManager.Later(() => { s_signedIn = true; FacebookAndroidManager.AuthDidSucceed(); });
	}

	public static void logout()
	{
		s_signedIn = false;
		Engine.Print("facebook logout");
	}

	public static void graphRequest(string path, string method, Dictionary<string, string> parameters)
	{
		if (!s_signedIn)
		{
			PluginManager.Later(() => FacebookAndroidManager.GraphRequestDidFail("not signed in"));
			return;
		}
		if (method == "GET" && (path == "/me" || path == "/me/"))
		{
			Hashtable me = new Hashtable();
			me["id"] = Account();
			me["name"] = "User " + Account();
			PluginManager.Later(() => FacebookAndroidManager.GraphRequestDidSucceed(me));
			return;
		}
		// Unlike the real Graph API, which serves many GET paths, this stub answers only a GET of
		// "/me" and fails every other GET.
		if (method != "POST")
		{
			PluginManager.Later(() => FacebookAndroidManager.GraphRequestDidFail("unknown request " + method + " " + path));
			return;
		}
		List<string> fields = new List<string>();
		foreach (KeyValuePair<string, string> p in parameters)
			fields.Add(p.Key + "=" + p.Value);
		Engine.Print("facebook post: " + path + " " + string.Join(", ", fields));
		Hashtable posted = new Hashtable();
		posted["id"] = Account() + "_" + (++s_posts);
		PluginManager.Later(() => FacebookAndroidManager.GraphRequestDidSucceed(posted));
	}
}
