// Stand-in for Unity's UnityEngine.WWW (the old download class, on UnityWebRequest): Unity is a host this machine lacks.
using UnityEngine.Networking;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction
	{
		private readonly UnityWebRequest request;
		private Texture2D downloadedTexture;

		public WWW(string url)
		{
			request = UnityWebRequest.Get(url);
			request.SendWebRequest();
		}

		// A coroutine yielding this waits until the download is done.
		public override bool keepWaiting
		{
			get { return !request.isDone; }
		}

		public string error
		{
			get { return request.error; }
		}

		// The downloaded image, as the host's art: a blank 1x1 placeholder (like a Resources .png);
		// null while downloading or when nothing came.
		public Texture2D texture
		{
			get
			{
				byte[] data = request.downloadHandler.data;
				if (downloadedTexture == null && request.isDone && data != null && data.Length > 0)
					downloadedTexture = new Texture2D(1, 1);
				return downloadedTexture;
			}
		}
	}
}
