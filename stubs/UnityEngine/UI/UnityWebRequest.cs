// Stand-in for Unity's UnityEngine.Networking.UnityWebRequest (on .NET's HttpClient): Unity is a host this machine lacks.
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
	public class UnityWebRequest : IDisposable
	{
		private static readonly HttpClient client = new HttpClient();

		private readonly string url;
		private Task<byte[]> task;
		private string failure;

		public DownloadHandler downloadHandler { get; private set; }

		// Null while the request runs and when it succeeded; otherwise what went wrong.
		public string error
		{
			get { return isDone ? failure : null; }
		}

		public bool isDone
		{
			get { return task != null && task.IsCompleted; }
		}

		private UnityWebRequest(string url)
		{
			this.url = url;
			downloadHandler = new DownloadHandler();
		}

		public static UnityWebRequest Get(string uri)
		{
			return new UnityWebRequest(uri);
		}

		// Starts the download on another thread; a coroutine yielding the operation waits until it is done.
		public UnityWebRequestAsyncOperation SendWebRequest()
		{
			task = Task.Run(Fetch);
			return new UnityWebRequestAsyncOperation(this);
		}

		private async Task<byte[]> Fetch()
		{
			try
			{
				Uri uri = new Uri(url);
				byte[] bytes;
				if (uri.IsFile)
				{
					bytes = File.ReadAllBytes(uri.LocalPath);
				}
				else
				{
					using (HttpResponseMessage response = await client.GetAsync(uri))
					{
						bytes = await response.Content.ReadAsByteArrayAsync();
						if (!response.IsSuccessStatusCode)
							failure = "HTTP/1.1 " + (int)response.StatusCode + " " + response.ReasonPhrase;
					}
				}
				downloadHandler.data = bytes;
				return bytes;
			}
			catch (Exception e)
			{
				failure = e.Message;
				return null;
			}
		}

		// Lets go of the downloaded bytes; there is no native memory behind this request.
		public void Dispose()
		{
			task = null;
			downloadHandler = null;
		}
	}

	public class UnityWebRequestAsyncOperation : AsyncOperation
	{
		private readonly UnityWebRequest request;

		internal UnityWebRequestAsyncOperation(UnityWebRequest request)
		{
			this.request = request;
		}

		public override bool isDone
		{
			get { return request.isDone; }
		}
	}

	public class DownloadHandler
	{
		public byte[] data { get; internal set; }

		public string text
		{
			get { return data == null ? "" : Encoding.UTF8.GetString(data); }
		}
	}
}
