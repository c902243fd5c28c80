// Stand-in for Unity's WWW, written from Unity's documentation. http(s) goes through HttpClient on a
// background task, with progress from the bytes read; an HTTP error status or a failure sets error.
// file:// reads the file (a query such as ?p=... is ignored). Other schemes fail with an error.
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW
	{
		private static readonly HttpClient client = new HttpClient();

		private byte[] bytes = new byte[0];
		private volatile bool done;

		public WWW(string url)
		{
			this.url = url;
			if (url.StartsWith("file://")) {
				try {
					bytes = File.ReadAllBytes(new Uri(url.Split('?')[0]).LocalPath);
				}
				catch (Exception e) {
					error = e.Message;
				}
				progress = 1f;
				done = true;
			} else if (url.StartsWith("http://") || url.StartsWith("https://")) {
				Task.Run(load);
			} else {
				error = "unsupported URL " + url;
				done = true;
			}
		}

		public string url { get; private set; }
		public bool isDone { get { return done; } }
		public float progress { get; private set; }
		public string error { get; private set; }
		public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }
		public Texture2D texture { get { return new Texture2D(bytes); } }

		public static string UnEscapeURL(string s)
		{
			return Uri.UnescapeDataString(s);
		}

		private async Task load()
		{
			try {
				using (HttpResponseMessage response = await client.GetAsync(url, HttpCompletionOption.ResponseHeadersRead)) {
					if (!response.IsSuccessStatusCode) {
						error = (int)response.StatusCode + " " + response.ReasonPhrase;
						return;
					}
					long length = response.Content.Headers.ContentLength ?? 0;
					MemoryStream received = new MemoryStream();
					Stream body = await response.Content.ReadAsStreamAsync();
					byte[] buffer = new byte[8192];
					int read;
					while ((read = await body.ReadAsync(buffer, 0, buffer.Length)) > 0) {
						received.Write(buffer, 0, read);
						if (length > 0) progress = (float)received.Length / length;
					}
					bytes = received.ToArray();
				}
			}
			catch (Exception e) {
				error = e.Message;
			}
			finally {
				progress = 1f;
				done = true;
			}
		}
	}
}
