// Stand-in for the engine's web request and system information: a real HTTP GET or POST through HttpClient.
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Runtime.InteropServices;
using System.Threading.Tasks;

namespace UnityEngine {
	public class WWW : IDisposable {
		readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		volatile bool done;

		public WWW(string url) {
			Send(new HttpRequestMessage(HttpMethod.Get, url));
		}

		public WWW(string url, byte[] postData) {
			ByteArrayContent content = new ByteArrayContent(postData);
			content.Headers.ContentType = new MediaTypeHeaderValue("application/x-www-form-urlencoded");
			Send(new HttpRequestMessage(HttpMethod.Post, url) { Content = content });
		}

		public bool isDone {
			get { return done; }
		}

		public string text { get; private set; } = "";
		public string error { get; private set; }

		void Send(HttpRequestMessage request) {
			Task.Run(async () => {
				try {
					using (HttpResponseMessage response = await client.SendAsync(request)) {
						text = await response.Content.ReadAsStringAsync();
						if (!response.IsSuccessStatusCode)
							error = (int)response.StatusCode + " " + response.ReasonPhrase;
					}
				} catch (Exception e) {
					error = e.Message;
				}
				done = true;
			});
		}

		public void Dispose() {
			client.Dispose();
		}
	}

	public static class SystemInfo {
		public static string deviceModel {
			get { return RuntimeInformation.OSDescription + " (" + RuntimeInformation.OSArchitecture + ")"; }
		}

		/// <summary>
		/// Always 0 here; Unity reports the graphics memory in megabytes.
		/// </summary>
		public static int graphicsMemorySize {
			get { return 0; }
		}

		public static int graphicsPixelFillrate {
			get { return -1; }
		}
	}
}
