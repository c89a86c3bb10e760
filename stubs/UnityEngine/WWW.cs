// Stand-in for UnityEngine.WWW and WWWForm: a blocking HTTP request made when constructed (HttpClient). Env
// WWW_HOSTS ("host=ip:port,...") sends a host to this machine; any other non-loopback host fails at once.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
	public class WWW
	{
		/// <summary>
		/// Each request gives up after 10 seconds and reports the exception message in error;
		/// Unity's WWW sets no such limit.
		/// </summary>
		static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		static Dictionary<string, string> hosts;

		public WWW(string url) : this(url, null, null) { }
		public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }
		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			try
			{
				if (hosts == null)
				{
					hosts = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
					foreach (string e in (Environment.GetEnvironmentVariable("WWW_HOSTS") ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries))
					{
						string[] kv = e.Split('=');
						hosts[kv[0].Trim()] = kv[1].Trim();
					}
				}
				UriBuilder u = new UriBuilder(url);
				if (hosts.TryGetValue(u.Host, out string to)) { string[] hp = to.Split(':'); u.Host = hp[0]; if (hp.Length > 1) u.Port = int.Parse(hp[1]); }
				else if (u.Host != "localhost" && u.Host != "127.0.0.1") { error = "host not reachable: " + u.Host + " (no WWW_HOSTS entry)"; return; }
				HttpRequestMessage rq = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, u.Uri);
				if (postData != null) { rq.Content = new ByteArrayContent(postData); rq.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded"); }
				if (headers != null)
					foreach (KeyValuePair<string, string> h in headers)
						if (!rq.Headers.TryAddWithoutValidation(h.Key, h.Value) && rq.Content != null) { rq.Content.Headers.Remove(h.Key); rq.Content.Headers.TryAddWithoutValidation(h.Key, h.Value); }
				using HttpResponseMessage r = http.Send(rq);
				MemoryStream ms = new MemoryStream();
				r.Content.ReadAsStream().CopyTo(ms);
				bytes = ms.ToArray();
				if (!r.IsSuccessStatusCode) error = (int)r.StatusCode + " " + r.ReasonPhrase;
			}
			catch (Exception e) { error = e.Message; }
		}
		public string error { get; private set; }
		public byte[] bytes { get; private set; } = new byte[0];
		public string text { get { return Encoding.UTF8.GetString(bytes); } }
		public Texture2D texture { get { Texture2D t = new Texture2D(2, 2); t.LoadImage(bytes); return t; } }
	}

	public class WWWForm
	{
		readonly List<string> fields = new List<string>();
		public void AddField(string fieldName, string value) { fields.Add(Uri.EscapeDataString(fieldName) + "=" + Uri.EscapeDataString(value)); }
		public byte[] data { get { return Encoding.UTF8.GetBytes(string.Join("&", fields)); } }
		public Dictionary<string, string> headers { get { return new Dictionary<string, string> { ["Content-Type"] = "application/x-www-form-urlencoded" }; } }
	}
}
