// Stand-in for the Prime31 Facebook Android plug-in: a local account on this machine with no friends.
// Logging in always succeeds; posts and app requests (the game's app data) are kept in memory, posts are
// printed ("facebook post: ..."), and graph results are built from that state. Events and results arrive on
// the next frame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Prime31
{
	public enum FacebookSessionDefaultAudience { None, OnlyMe, Friends, Everyone }

	public class FacebookFriend
	{
		public string id;
		public string name;
	}

	public class FacebookFriendsResult
	{
		public List<FacebookFriend> data = new List<FacebookFriend>();
	}

	public class FacebookMeResult
	{
		public string id;
		public string name;
	}
}

public static class FacebookManager
{
	public static event Action loginSucceededEvent;
	public static event Action<string> loginFailedEvent;
	public static event Action loggedOutEvent;
	public static event Action<DateTime> accessTokenExtendedEvent;
	public static event Action sessionInvalidatedEvent;
	public static event Action dialogCompletedEvent;
	public static event Action<string> dialogCompletedWithUrlEvent;
	public static event Action dialogDidNotCompleteEvent;
	public static event Action<string> dialogFailedEvent;
	public static event Action<object> customRequestReceivedEvent;
	public static event Action<string> customRequestFailedEvent;
	public static event Action<bool> facebookComposerCompletedEvent;
	public static event Action<string> facebookReauthorizationWithReadPermissionsFailedEvent;
	public static event Action facebookReauthorizationWithReadPermissionsSucceededEvent;
	public static event Action<string> facebookReauthorizationWithPublishPermissionsFailedEvent;
	public static event Action facebookReauthorizationWithPublishPermissionsSucceededEvent;

	internal static void LoginSucceeded() { Host.Post(() => { if (loginSucceededEvent != null) loginSucceededEvent(); }); }
	internal static void LoggedOut() { Host.Post(() => { if (loggedOutEvent != null) loggedOutEvent(); }); }
	internal static void ReauthorizedForPublish() { Host.Post(() => { if (facebookReauthorizationWithPublishPermissionsSucceededEvent != null) facebookReauthorizationWithPublishPermissionsSucceededEvent(); }); }
	internal static void ReauthorizeForPublishFailed(string e) { Host.Post(() => { if (facebookReauthorizationWithPublishPermissionsFailedEvent != null) facebookReauthorizationWithPublishPermissionsFailedEvent(e); }); }
	internal static void DialogCompleted(string url) { Host.Post(() => { if (dialogCompletedWithUrlEvent != null) dialogCompletedWithUrlEvent(url); }); }
	internal static void DialogFailed(string e) { Host.Post(() => { if (dialogFailedEvent != null) dialogFailedEvent(e); }); }
}

public static class FacebookAndroid
{
	static bool initialized, session;
	internal static readonly List<string> permissions = new List<string>();

	public static void init(string appId) { initialized = true; }

	public static bool isSessionValid() { return initialized && session; }

	public static void loginWithRequestedPermissions(string[] requested)
	{
		if (!initialized) return;
		session = true;
		foreach (string p in requested) if (!permissions.Contains(p)) permissions.Add(p);
		FacebookManager.LoginSucceeded();
	}

	public static void login() { loginWithReadPermissions(new string[0]); }
	public static void loginWithReadPermissions(string[] requested) { loginWithRequestedPermissions(requested); }

	public static void reauthorizeWithPublishPermissions(string[] requested, Prime31.FacebookSessionDefaultAudience audience)
	{
		if (!isSessionValid()) { FacebookManager.ReauthorizeForPublishFailed("session is not valid"); return; }
		// Every requested permission is granted with no prompt, where the real plug-in asks the
		// user through Facebook's permission dialog.
		foreach (string p in requested) if (!permissions.Contains(p)) permissions.Add(p);
		FacebookManager.ReauthorizedForPublish();
	}

	public static void logout()
	{
		session = false;
		permissions.Clear();
		FacebookManager.LoggedOut();
	}

	public static List<object> getSessionPermissions() { return new List<object>(isSessionValid() ? permissions : new List<string>()); }

	/// <summary>The feed dialog: the local user always posts the message.</summary>
	public static void showDialog(string dialogType, Dictionary<string, string> options)
	{
		string message;
		if (!isSessionValid() || !options.TryGetValue("description", out message)) { FacebookManager.DialogFailed("dialog not shown"); return; }
		Facebook.instance.Posts.Add(message);
		Host.Output("facebook post: " + message);
		FacebookManager.DialogCompleted("fbconnect://success?post_id=" + Facebook.LocalUserId + "_" + Facebook.instance.Posts.Count);
	}
}

public class Facebook
{
	public const string LocalUserId = "100000000000001";
	public const string LocalUserName = "player";
	static readonly Facebook shared = new Facebook();
	public static Facebook instance { get { return shared; } }

	/// <summary>The account's posts, newest last.</summary>
	public readonly List<string> Posts = new List<string>();

	public void postMessage(string message, Action<string, object> completionHandler)
	{
		if (!FacebookAndroid.isSessionValid())
		{
			if (completionHandler != null) Host.Post(() => completionHandler("session is not valid", null));
			return;
		}
		Posts.Add(message);
		Host.Output("facebook post: " + message);
		Dictionary<string, object> result = new Dictionary<string, object>();
		result["id"] = LocalUserId + "_" + Posts.Count;
		if (completionHandler != null) Host.Post(() => completionHandler(null, result));
	}

	public void getMe(Action<string, Prime31.FacebookMeResult> completionHandler)
	{
		Prime31.FacebookMeResult me = null;
		if (FacebookAndroid.isSessionValid()) me = new Prime31.FacebookMeResult { id = LocalUserId, name = LocalUserName };
		Host.Post(() => completionHandler(me == null ? "session is not valid" : null, me));
	}

	/// <summary>
	/// A valid session always gets an empty list, where the real call asks the Graph API for the
	/// user's friends.
	/// </summary>
	public void getFriends(Action<string, Prime31.FacebookFriendsResult> completionHandler)
	{
		Prime31.FacebookFriendsResult friends = FacebookAndroid.isSessionValid() ? new Prime31.FacebookFriendsResult() : null;
		Host.Post(() => completionHandler(friends == null ? "session is not valid" : null, friends));
	}

	// App requests the local user sent to itself: id, from and the data text.
	readonly List<string[]> requests = new List<string[]>();
	int requestIds;

	/// <summary>
	/// The graph paths the game asks: GET me/permissions, me/invitable_friends and me/apprequests (JSON text),
	/// POST me/apprequests (message, data) and DELETE of a request id.
	/// </summary>
	public void graphRequest(string graphPath, string httpMethod, Dictionary<string, object> parameters, Action<string, object> completionHandler)
	{
		// Only the paths listed above are answered here, and any other gives an error, where the
		// real call sends any path to the Graph API.
		string error = null;
		object result = null;
		if (!FacebookAndroid.isSessionValid()) error = "session is not valid";
		else if (httpMethod == "GET" && graphPath == "me/permissions") result = ListJson(FacebookAndroid.permissions, p => "{\"permission\":" + Quote(p) + ",\"status\":\"granted\"}");
		else if (httpMethod == "GET" && graphPath == "me/invitable_friends") result = "{\"data\":[]}";
		else if (httpMethod == "GET" && graphPath == "me/apprequests")
			result = ListJson(requests, r => "{\"id\":" + Quote(r[0]) + ",\"from\":{\"id\":" + Quote(LocalUserId) + ",\"name\":" + Quote(LocalUserName) + "}" + (r[1] == null ? "" : ",\"data\":" + Quote(r[1])) + "}");
		else if (httpMethod == "POST" && graphPath == "me/apprequests")
		{
			object data;
			parameters.TryGetValue("data", out data);
			string id = (++requestIds).ToString();
			requests.Add(new[] { id, data == null ? null : data.ToString() });
			result = "{\"request\":" + Quote(id) + "}";
		}
		else if (httpMethod == "DELETE")
		{
			int n = requests.RemoveAll(r => r[0] == graphPath);
			if (n == 0) error = "no request " + graphPath; else result = "true";
		}
		else error = "unsupported graph request " + httpMethod + " " + graphPath;
		Host.Post(() => completionHandler(error, result));
	}

	static string ListJson<T>(List<T> items, Func<T, string> item)
	{
		List<string> parts = new List<string>();
		foreach (T t in items) parts.Add(item(t));
		return "{\"data\":[" + string.Join(",", parts) + "]}";
	}

	static string Quote(string s) { return System.Text.Json.JsonSerializer.Serialize(s); }
}
