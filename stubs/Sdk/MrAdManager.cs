// Stand-in for the SDK's MrAdManager (ads and analytics events: a service this machine lacks); each call is logged, a rewarded ad counts as watched.
using System;
using UnityEngine;

public class MrAdManager
{
	public static readonly MrAdManager Instance = new MrAdManager();

	public void ShowBanner()
	{
		Debug.Log("[SDK] MrAdManager.ShowBanner");
	}

	public void CloseBanner()
	{
		Debug.Log("[SDK] MrAdManager.CloseBanner");
	}

	public void ShowInsert()
	{
		Debug.Log("[SDK] MrAdManager.ShowInsert");
	}

	public void EnableCommentPanel()
	{
		Debug.Log("[SDK] MrAdManager.EnableCommentPanel");
	}

	/// <summary>A rewarded ad: none is shown, it is reported watched at once.</summary>
	public void ShowIncent(Action onWatched)
	{
		Debug.Log("[SDK] MrAdManager.ShowIncent: no ad shown, reported watched");
		if (onWatched != null) onWatched();
	}

	public static void Event(string name, string key = "", string value = "")
	{
		Debug.Log("[SDK] MrAdManager.Event " + name + " " + key + " " + value);
	}
}
