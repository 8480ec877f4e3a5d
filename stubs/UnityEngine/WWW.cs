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

		public WWW(string url) : this(url, null, (Dictionary<string, string>)null) { }

		public WWW(string url, byte[] postData, Hashtable headers) : this(url, postData, ToDictionary(headers)) { }

		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			this.url = url;
			Uri uri;
			if (!Uri.TryCreate(url, UriKind.Absolute, out uri) || (uri.Scheme != "http" && uri.Scheme != "https"))
			{
				m_error = "Malformed URL: " + url;
				m_task = Task.CompletedTask;
				return;
			}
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
				foreach (KeyValuePair<string, string> h in headers)
				{
					if (string.Equals(h.Key, "Content-Type", StringComparison.OrdinalIgnoreCase))
						contentType = h.Value;
					else
						req.Headers.TryAddWithoutValidation(h.Key, h.Value);
				}
			if (postData != null)
			{
				req.Content = new ByteArrayContent(postData);
				req.Content.Headers.TryAddWithoutValidation("Content-Type", contentType);
			}
			m_task = Task.Run(() => Send(req));
		}

		static Dictionary<string, string> ToDictionary(Hashtable table)
		{
			if (table == null)
				return null;
			Dictionary<string, string> d = new Dictionary<string, string>();
			foreach (DictionaryEntry e in table)
				d[e.Key.ToString()] = e.Value == null ? "" : e.Value.ToString();
			return d;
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
		public byte[] bytes { get { return isDone ? m_bytes : new byte[0]; } }
		public string text { get { return Engine.DecodeText(bytes); } }
		public Dictionary<string, string> responseHeaders { get { return isDone ? m_headers : new Dictionary<string, string>(); } }

		/// <summary>A new texture from the downloaded image; 8 by 8 when the data is no image.</summary>
		public Texture2D texture
		{
			get
			{
				Texture2D tex = new Texture2D(2, 2);
				tex.LoadImage(bytes);
				return tex;
			}
		}
	}
}
