// Stand-in for the SDK's OPPO native ads (VELMENEX.SDK.oppo.mobad: a service this machine lacks); the images come from NATIVE_AD_IMAGE_BASE, each call is logged.
using System;
using UnityEngine;

namespace VELMENEX.SDK.oppo.mobad
{
	public static class Manager
	{
		/// <summary>A native ad whose three images are under the URL in NATIVE_AD_IMAGE_BASE (empty when it is unset).</summary>
		public static NativeData GetNative()
		{
			Debug.Log("[SDK] mobad.Manager.GetNative");
			string imageBase = Environment.GetEnvironmentVariable("NATIVE_AD_IMAGE_BASE");
			return new NativeData
			{
				title = "Native ad",
				desc = "A native ad placeholder",
				iconUrl = ImageUrl(imageBase, "icon.png"),
				imgUrl = ImageUrl(imageBase, "img.png"),
				logoUrl = ImageUrl(imageBase, "logo.png")
			};
		}

		static string ImageUrl(string imageBase, string file)
		{
			return string.IsNullOrEmpty(imageBase) ? "" : imageBase.TrimEnd('/') + "/" + file;
		}
	}

	public class NativeData
	{
		public string title, desc, iconUrl, imgUrl, logoUrl;

		public void OnShow()
		{
			Debug.Log("[SDK] NativeData.OnShow " + title);
		}

		public void OnClick()
		{
			Debug.Log("[SDK] NativeData.OnClick " + title);
		}
	}
}
