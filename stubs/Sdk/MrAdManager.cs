// Stand-in for the SDK's MrAdManager (ads and analytics events: a service this machine lacks); each call is logged, a rewarded ad counts as watched and its answer comes back through CallbackManager. Compiled with the game's scripts (src/Game.csproj), as the SDK's C# side is in Unity.
using System;
using UnityEngine;
using VELMENEX;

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

	/// <summary>
	/// A rewarded ad: none is shown. The callback is registered with CallbackManager under Reward,
	/// then, playing the native side, the ad is reported watched at once as "guid|Reward|".
	/// </summary>
	public void ShowIncent(Action onWatched)
	{
		Debug.Log("[SDK] MrAdManager.ShowIncent: no ad shown, reported watched");
		CallbackInfo info = new CallbackInfo();
		info.Set(VELMENEX.EventType.Reward, onWatched);
		string guid = CallbackManager.Set(info);
		GameObject.Find("CallbackManager").SendMessage("ExternCallback", guid + "|Reward|");
	}

	public static void Event(string name, string key = "", string value = "")
	{
		Debug.Log("[SDK] MrAdManager.Event " + name + " " + key + " " + value);
	}
}
