// Plain stand-ins for the billing (IABAndroid), ads (ChartBoostAndroid), sign-in (FacebookAndroid,
// Facebook, Prime31.Utils) and analytics (Analytics) plug-ins: they print what they would send.
// Billing always answers unpaid. Sign-in reads FACEBOOK_ID and FACEBOOK_NAME.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class IABAndroid
{
	public static void init(string publicKey) { }

	/// <summary>
	/// Only logs the SKU: no purchase flow opens and no result is ever reported, unlike the real
	/// billing plug-in.
	/// </summary>
	public static void purchaseProduct(string sku) { Debug.Log("Purchase refused: " + sku); }
}

public static class ChartBoostAndroid
{
	static HashSet<string> cached = new HashSet<string>();

	public static void init(string appId, string appSignature) { cached.Clear(); }

	public static void onStart() { }

	public static void cacheInterstitial(string location) { cached.Add(location); }

	public static bool hasCachedInterstitial(string location) { return cached.Contains(location); }

	public static void showInterstitial(string location)
	{
		if (cached.Remove(location)) Debug.Log("Ad shown: " + location);
	}
}

public enum FacebookSessionDefaultAudience { Everyone }

public static class FacebookAndroid
{
	internal static bool loggedOut;

	public static void init(bool printDebug) { loggedOut = false; }

	public static void reauthorizeWithPublishPermissions(string[] permissions, FacebookSessionDefaultAudience audience) { }

	public static void logout() { loggedOut = true; Debug.Log("Facebook session closed"); }
}

public class Facebook
{
	public static Facebook instance = new Facebook();

	static bool LoggedIn()
	{
		return !FacebookAndroid.loggedOut && Environment.GetEnvironmentVariable("FACEBOOK_ID") != null && Environment.GetEnvironmentVariable("FACEBOOK_NAME") != null;
	}

	/// <summary>
	/// graphPath is ignored: every request gets the same id and name, whereas the Graph API answers
	/// according to the path.
	/// </summary>
	public void graphRequest(string graphPath, Action<string, object> completionHandler)
	{
		if (!LoggedIn()) {
			completionHandler("not logged in", null);
			return;
		}
		Dictionary<string, object> me = new Dictionary<string, object>();
		me["id"] = Environment.GetEnvironmentVariable("FACEBOOK_ID");
		me["name"] = Environment.GetEnvironmentVariable("FACEBOOK_NAME");
		completionHandler(null, me);
	}

	public void postMessageWithLinkAndLinkToImage(string message, string link, string linkName, string linkToImage, string caption, Action<string, object> completionHandler)
	{
		if (!LoggedIn()) {
			completionHandler("not logged in", null);
			return;
		}
		Debug.Log("Facebook post: " + message + " | " + link + " | " + linkName + " | " + linkToImage + " | " + caption);
		completionHandler(null, null);
	}
}

namespace Prime31
{
	public static class Utils
	{
		public static void logObject(object obj)
		{
			if (obj is IDictionary) {
				foreach (DictionaryEntry e in (IDictionary)obj) Debug.Log(e.Key + "=" + e.Value);
			} else {
				Debug.Log(obj);
			}
		}
	}
}

public class Analytics : MonoBehaviour
{
	public static Analytics Instance;
	public static Tracker gua = new Tracker();

	public Analytics() { Instance = this; }

	public static void changeScreen(string name) { Debug.Log("Analytics screen: " + name); }

	public class Tracker
	{
		public void sendEventHit(string category, string action, string label, int value)
		{
			Debug.Log("Analytics event: " + category + " / " + action + " / " + label + " / " + value);
		}
	}
}

public class StoreKitGUIManager : MonoBehaviour
{
}

public class ChartBoostEventListener : MonoBehaviour
{
}
