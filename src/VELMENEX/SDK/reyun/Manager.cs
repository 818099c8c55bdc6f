/*
 * Creates one persistent component after the first scene loads and, on Android only, sends a
 * scene-load event through a static Java API. On Android, OnInit sends register, logged-in and
 * scene-start calls.
 */
using UnityEngine;

namespace VELMENEX.SDK.reyun{
	public class Manager : DevKit.KBI<Manager>
	{
		static Manager ins = null;
		
		[RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.AfterSceneLoad)]
		static void Init()
		{
			if(ins == null)
			{
				ins = new GameObject("reyun").AddComponent<Manager>();
				DontDestroyOnLoad(ins);
				
				if(Application.platform == RuntimePlatform.Android)
				{
					using(var cs = new AndroidJavaClass("tj.sdk.reyun.Api"))
					{
						cs.CallStatic("Event", null, "reyun_Scene_Load");
					}
				}
			}
		}
		
		public override void OnInit()
		{
			if(Application.platform == RuntimePlatform.Android)
			{
				using(var cs = new AndroidJavaClass("tj.sdk.reyun.Api"))
				{
					cs.CallStatic("Register", null);
					cs.CallStatic("Loggedin", null);
					cs.CallStatic("Event", null, "reyun_Scene_Start");
				}
			}
		}

		/// <summary>
		/// Start hands off to the base class's DoInit.
		/// </summary>
		void Start(){
			DoInit();
		}
	}
}
