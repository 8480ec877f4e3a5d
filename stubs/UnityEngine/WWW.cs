// Stands in for Unity's WWW: real HTTP through HttpClient, started in the background; host names in Engine.HostMap go to this machine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : CustomYieldInstruction
	{
		static readonly HttpClient s_client = new HttpClient(new HttpClientHandler { UseCookies = false });

		readonly Task m_task;
		byte[] m_bytes = new byte[0];
		string m_error;
		Dictionary<string, string> m_headers = new Dictionary<string, string>();

		public string url { get; private set; }

		public WWW(string url) : this(url, null, null) { }

		public WWW(string url, byte[] postData, Hashtable headers)
		{
			this.url = url;
			Uri uri;
			// Only http and https URLs are accepted here, so a file URL, which Unity's WWW reads
			// from disk, ends at once with a Malformed URL error.
			if (!Uri.TryCreate(url, UriKind.Absolute, out uri) || (uri.Scheme != "http" && uri.Scheme != "https"))
			{
				m_error = "Malformed URL: " + url;
				m_task = Task.CompletedTask;
				return;
			}
			// Unity's WWW does not check reachability first; here the Engine.InternetReachable
			// flag fails the request at once with a resolve error, without any network call.
			if (!Engine.InternetReachable)
			{
				m_error = "Could not resolve host: " + uri.Host;
				m_task = Task.CompletedTask;
				return;
			}
			HttpRequestMessage req = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, uri);
			string mapped;
			if (Engine.HostMap.TryGetValue(uri.Host, out mapped))
			{
				req.RequestUri = new Uri("http://" + mapped + uri.PathAndQuery);
				req.Headers.Host = uri.IsDefaultPort ? uri.Host : uri.Host + ":" + uri.Port;
			}
			string contentType = "application/x-www-form-urlencoded";
			if (headers != null)
				foreach (DictionaryEntry h in headers)
				{
					string name = h.Key.ToString(), value = h.Value == null ? "" : h.Value.ToString();
					if (string.Equals(name, "Content-Type", StringComparison.OrdinalIgnoreCase))
						contentType = value;
					else
						req.Headers.TryAddWithoutValidation(name, value);
				}
			if (postData != null)
			{
				req.Content = new ByteArrayContent(postData);
				req.Content.Headers.TryAddWithoutValidation("Content-Type", contentType);
			}
			m_task = Task.Run(() => Send(req));
		}

		async Task Send(HttpRequestMessage req)
		{
			try
			{
				using (HttpResponseMessage resp = await s_client.SendAsync(req))
				{
					byte[] body = await resp.Content.ReadAsByteArrayAsync();
					Dictionary<string, string> hs = new Dictionary<string, string>();
					hs["STATUS"] = "HTTP/" + resp.Version.ToString(2) + " " + (int)resp.StatusCode + " " + resp.ReasonPhrase;
					foreach (KeyValuePair<string, IEnumerable<string>> h in resp.Headers)
						hs[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
					foreach (KeyValuePair<string, IEnumerable<string>> h in resp.Content.Headers)
						hs[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
					m_headers = hs;
					m_bytes = body;
					if (!resp.IsSuccessStatusCode)
						m_error = (int)resp.StatusCode + " " + resp.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				m_error = e.InnerException != null ? e.InnerException.Message : e.Message;
			}
		}

		public override bool keepWaiting { get { return !isDone; } }
		public bool isDone { get { return m_task.IsCompleted; } }
		public string error { get { return isDone ? m_error : null; } }
		public string text { get { return isDone ? Engine.DecodeText(m_bytes) : ""; } }
		public Dictionary<string, string> responseHeaders { get { return isDone ? m_headers : new Dictionary<string, string>(); } }

		/// <summary>A new texture each call, as Unity gives.</summary>
		public Texture2D texture { get { return new Texture2D(2, 2); } }
	}
}
