// Stand-in for the Unity engine (headless): WWW, a download with HttpClient on a background task. There is
// no network: UNITY_WWW_HOST_MAP ("host=http://127.0.0.1:PORT[;host2=...]") points a host at a server on
// this machine; for any other host no request is made and the download ends at once, empty ("offline").
using System;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW
	{
		static readonly HttpClient http = new HttpClient();
		volatile bool done;
		byte[] data = new byte[0];

		public WWW(string url)
		{
			string target = Map(url);
			Debug.Log("WWW: " + url + (target == null ? " (offline)" : " -> " + target));
			if (target == null) { done = true; return; }
			Task.Run(async () =>
			{
				try
				{
					using HttpResponseMessage response = await http.GetAsync(target);
					if (response.IsSuccessStatusCode) data = await response.Content.ReadAsByteArrayAsync();
				}
				finally { done = true; }
			});
		}

		internal bool isDone { get { return done; } }
		public byte[] bytes { get { return data; } }
		public int bytesDownloaded { get { return done ? data.Length : 0; } }

		static string Map(string url)
		{
			Uri uri = new Uri(url);
			string map = Environment.GetEnvironmentVariable("UNITY_WWW_HOST_MAP") ?? "";
			string to = map.Split(';').Select(e => e.Split('=', 2)).Where(kv => kv.Length == 2 && kv[0].Trim() == uri.Host).Select(kv => kv[1].Trim()).FirstOrDefault();
			return to == null ? null : to.TrimEnd('/') + uri.PathAndQuery;
		}
	}
}
