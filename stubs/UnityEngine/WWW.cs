// Stand-in for the Unity engine's WWW: an HTTP GET that the frame loop's coroutines wait on.
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

		readonly Task<byte[]> download;

		public WWW(string url)
		{
			download = client.GetByteArrayAsync(url);
		}

		public bool isDone { get { return download.IsCompleted; } }

		public string error { get { return download.IsFaulted ? download.Exception.InnerException.Message : null; } }

		public byte[] bytes { get { return download.Status == TaskStatus.RanToCompletion ? download.Result : new byte[0]; } }

		public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }

		public void LoadImageIntoTexture(Texture2D texture) { texture.LoadImage(bytes); }
	}
}
