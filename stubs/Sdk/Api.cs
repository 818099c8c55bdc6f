// Stand-in for the SDK's VELMENEX.APP.Api (the app's channel and legal pages: a service this machine lacks); each call is logged.
using UnityEngine;

namespace VELMENEX.APP
{
	public static class Api
	{
		public static string channel = "oppo";

		public static void UserAgreement()
		{
			Debug.Log("[SDK] Api.UserAgreement");
		}

		public static void PrivacyPolicy()
		{
			Debug.Log("[SDK] Api.PrivacyPolicy");
		}
	}
}
