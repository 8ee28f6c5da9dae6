// Stand-in for the Facebook SDK (a sign-in service, not rebuilt): only the members the game calls.
// It starts signed in as the user id in the environment variable FACEBOOK_USER_ID when that is set,
// else signed out; AppRequest and Feed print what they would send and call back with a result built
// from their input.
using System.Collections.Generic;
using UnityEngine;

namespace Facebook
{
	public delegate void FacebookDelegate(FBResult result);
}

public class FBResult
{
	public string Error { get; private set; }
	public string Text { get; private set; }
	public Texture2D Texture { get; private set; }
	public FBResult(string text, string error) { Text = text; Error = error; }
}

public static class FB
{
	static string userId = System.Environment.GetEnvironmentVariable("FACEBOOK_USER_ID") ?? "";
	public static bool IsLoggedIn { get; private set; } = userId != "";
	public static string AppId { get { return "0"; } }
	public static string UserId { get { return userId; } }

	public static void Logout()
	{
		IsLoggedIn = false;
		userId = "";
		Debug.Log("FB: logged out");
	}

	static void Answer(string call, string request, Facebook.FacebookDelegate callback)
	{
		Debug.Log("FB." + call + ": " + request);
		FBResult result = IsLoggedIn ? new FBResult(request, null) : new FBResult(null, "not logged in");
		if (callback != null) callback(result);
	}

	public static void AppRequest(string message, string[] to = null, string filters = "", string[] excludeIds = null,
		int? maxRecipients = null, string data = "", string title = "", Facebook.FacebookDelegate callback = null)
	{
		string request = "message=" + message + "; to=" + (to == null ? "none" : string.Join(",", to)) + "; filters=" + filters
			+ "; exclude=" + (excludeIds == null ? "none" : excludeIds.Length + " (" + string.Join(",", excludeIds) + ")")
			+ "; max=" + (maxRecipients.HasValue ? maxRecipients.Value.ToString() : "none") + "; data=" + data + "; title=" + title;
		Answer("AppRequest", request, callback);
	}

	public static void Feed(string toId = "", string link = "", string linkName = "", string linkCaption = "",
		string linkDescription = "", string picture = "", string mediaSource = "", string actionName = "",
		string actionLink = "", string reference = "", Dictionary<string, string[]> properties = null,
		Facebook.FacebookDelegate callback = null)
	{
		string request = "to=" + toId + "; link=" + link + "; description=" + linkDescription
			+ "; properties=" + (properties == null ? "none" : properties.Count.ToString());
		Answer("Feed", request, callback);
	}
}
