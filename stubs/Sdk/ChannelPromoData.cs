// Stand-in for the SDK's cross-promotion data (VELMENEX.SDK.redsystem.ChannelPromoData: a service this machine lacks); two promoted games, each call is logged.
using System.Collections.Generic;
using UnityEngine;

namespace VELMENEX.SDK.redsystem
{
	public class ChannelPromoData
	{
		public string id;
		public string promoPackageName;
		public string promoValue;

		public static void Install()
		{
			Debug.Log("[SDK] ChannelPromoData.Install");
		}

		public static void Event(string name)
		{
			Debug.Log("[SDK] ChannelPromoData.Event " + name);
		}

		public static List<ChannelPromoData> GetList()
		{
			Debug.Log("[SDK] ChannelPromoData.GetList");
			return new List<ChannelPromoData>
			{
				new ChannelPromoData { id = "promo1", promoPackageName = "com.example.promo1", promoValue = "1" },
				new ChannelPromoData { id = "promo2", promoPackageName = "com.example.promo2", promoValue = "2" }
			};
		}
	}
}
