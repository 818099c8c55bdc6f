// Stand-in for the SDK's TJGsa (level analytics: a service this machine lacks); each call is logged.
using UnityEngine;

public static class TJGsa
{
	public class Param
	{
		public string id;
	}

	public static void LevelFinish(Param param)
	{
		Debug.Log("[SDK] TJGsa.LevelFinish " + param.id);
	}

	public static void LevelFail(Param param)
	{
		Debug.Log("[SDK] TJGsa.LevelFail " + param.id);
	}
}
