// Stand-in for the Prime31 Twitter Android plug-in: a local account on this machine. Logging in always
// succeeds; a post is kept in memory and printed ("twitter post: ..."). Events arrive on the next frame.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class TwitterAndroidManager
{
	public static event Action twitterInitializedEvent;
	public static event Action<string> loginDidSucceedEvent;
	public static event Action<string> loginDidFailEvent;
	public static event Action<object> requestSucceededEvent;
	public static event Action<string> requestFailedEvent;

	internal static void Initialized() { Host.Post(() => { if (twitterInitializedEvent != null) twitterInitializedEvent(); }); }
	internal static void LoggedIn(string user) { Host.Post(() => { if (loginDidSucceedEvent != null) loginDidSucceedEvent(user); }); }
	internal static void RequestSucceeded(object r) { Host.Post(() => { if (requestSucceededEvent != null) requestSucceededEvent(r); }); }
	internal static void RequestFailed(string e) { Host.Post(() => { if (requestFailedEvent != null) requestFailedEvent(e); }); }
}

public static class TwitterAndroid
{
	public const string LocalUser = "player";
	/// <summary>The account's posts, newest last.</summary>
	public static readonly List<string> Posts = new List<string>();
	static bool initialized, loggedIn;

	/// <summary>
	/// The consumer key and secret are ignored, whereas the plug-in uses them to sign its requests
	/// to Twitter.
	/// </summary>
	public static void init(string consumerKey, string consumerSecret)
	{
		initialized = true;
		TwitterAndroidManager.Initialized();
	}

	public static bool isLoggedIn() { return initialized && loggedIn; }

	public static void showLoginDialog()
	{
		if (!initialized) return;
		loggedIn = true;
		TwitterAndroidManager.LoggedIn(LocalUser);
	}

	public static void logout() { loggedIn = false; }

	public static void postUpdate(string update)
	{
		if (!isLoggedIn()) { TwitterAndroidManager.RequestFailed("not logged in"); return; }
		Posts.Add(update);
		Host.Output("twitter post: " + update);
		Dictionary<string, object> status = new Dictionary<string, object>();
		status["id"] = Posts.Count.ToString();
		status["text"] = update;
		TwitterAndroidManager.RequestSucceeded(status);
	}
}
