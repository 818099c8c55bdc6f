// Stand-in for the SDK's TJCfg (remote config: a service this machine lacks); ads are on, every module is on, the data is there at once.
using System;
using UnityEngine;

public static class TJCfg
{
	public static bool adOpen = true;

	public static void WaitForData(Action callback)
	{
		Debug.Log("[SDK] TJCfg.WaitForData");
		if (callback != null) callback();
	}

	public static bool GetModuleState(string name)
	{
		Debug.Log("[SDK] TJCfg.GetModuleState " + name);
		return true;
	}
}
