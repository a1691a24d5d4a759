// Stand-in for Unity's WWW: a real HTTP GET through .NET's HttpClient, run in the background.
// A coroutine polls isDone (or yields on it); text, error and progress are read as Unity gives them.
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : IEngineWait
	{
		static readonly HttpClient client = new HttpClient();
		volatile bool done;
		long received, length = -1;
		byte[] data;
		string failure;

		public WWW(string url)
		{
			Task.Run(() => fetch(url));
		}

		async Task fetch(string url)
		{
			try
			{
				using (HttpResponseMessage response = await client.GetAsync(url, HttpCompletionOption.ResponseHeadersRead))
				{
					if (!response.IsSuccessStatusCode) { failure = (int)response.StatusCode + " " + response.ReasonPhrase; return; }
					Interlocked.Exchange(ref length, response.Content.Headers.ContentLength ?? -1);
					MemoryStream memory = new MemoryStream();
					using (Stream body = await response.Content.ReadAsStreamAsync())
					{
						byte[] buffer = new byte[8192];
						int n;
						while ((n = await body.ReadAsync(buffer, 0, buffer.Length)) > 0) { memory.Write(buffer, 0, n); Interlocked.Add(ref received, n); }
					}
					data = memory.ToArray();
				}
			}
			catch (Exception e) { failure = e.Message; }
			finally { done = true; }
		}

		public bool isDone { get { return done; } }
		// null unless the request failed
		public string error { get { return done ? failure : null; } }
		public string text { get { return done && data != null ? Encoding.UTF8.GetString(data) : ""; } }
		public float progress
		{
			get
			{
				if (done) return 1f;
				long total = Interlocked.Read(ref length);
				return total > 0 ? (float)Interlocked.Read(ref received) / total : 0f;
			}
		}
	}
}
