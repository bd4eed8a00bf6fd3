// Stand-in for Unity's WWW (not Unity's code): a real HTTP GET through HttpClient, which honours http_proxy.
using System;
using System.Net;
using System.Net.Http;

namespace UnityEngine {
	public class WWW {
		public string text { get; } = "";
		public string error { get; }

		// The request is done before the script yields it, so the coroutine goes on next frame.
		public WWW(string url) {
			try {
				using (HttpClient client = new HttpClient()) {
					HttpResponseMessage response = client.GetAsync(url).GetAwaiter().GetResult();
					text = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
					if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			} catch (Exception e) {
				error = e.Message;
			}
		}

		public static string EscapeURL(string s) { return WebUtility.UrlEncode(s); }
	}
}
