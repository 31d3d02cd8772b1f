// Stands in for the social sign-in SDK (FB, FBResult, and Facebook's HttpMethod, InitDelegate,
// HideUnityDelegate). It never logs in: Init reports itself done, Login answers a cancelled result,
// and API calls answer an error, each at once through the callback the game passes.
using System;

namespace Facebook
{
	public delegate void InitDelegate();

	public delegate void HideUnityDelegate(bool isGameShown);

	public enum HttpMethod { GET }
}

/// <summary>The reply of a call: Text holds the body, Error is null on success.</summary>
public class FBResult
{
	public FBResult(string text, string error)
	{
		Text = text;
		Error = error;
	}

	public string Text { get; private set; }
	public string Error { get; private set; }
}

public static class FB
{
	public static bool IsLoggedIn { get { return false; } }
	public static string UserId { get { return string.Empty; } }
	public static string AccessToken { get { return string.Empty; } }

	public static void Init(Facebook.InitDelegate onInitComplete, Facebook.HideUnityDelegate onHideUnity, string authResponse = null)
	{
		if (onInitComplete != null)
		{
			onInitComplete();
		}
	}

	public static void Login(string scope, Action<FBResult> callback)
	{
		if (callback != null)
		{
			callback(new FBResult(string.Empty, "Login cancelled"));
		}
	}

	public static void Logout()
	{
	}

	public static void API(string query, Facebook.HttpMethod method, Action<FBResult> callback)
	{
		if (callback != null)
		{
			callback(new FBResult(string.Empty, "Not logged in"));
		}
	}

	/// <summary>The app was not opened from a link: the result's text is empty.</summary>
	public static void GetDeepLink(Action<FBResult> callback)
	{
		if (callback != null)
		{
			callback(new FBResult(string.Empty, null));
		}
	}

	public static void ActivateApp()
	{
	}
}
