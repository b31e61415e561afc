// Part of the Unity engine stand-in: WWW, a real HTTP GET in the background.
using System;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	// The environment variable WWW_HOSTS ("name=host:port", several separated by ',' or ';') sends the requests for a
	// host name to another address, e.g. games.example to the game-server stand-in on this machine.
	public sealed class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

		readonly Task<string[]> m_task;   // { text, error }
		readonly CancellationTokenSource m_cancel = new CancellationTokenSource();
		readonly int m_startFrame;
		public readonly string url;

		public WWW(string url)
		{
			this.url = url;
			m_startFrame = Host.frameCount;
			string target = Map(url);
			m_task = Task.Run(() => Fetch(target, m_cancel.Token));
		}

		// A request that was started in an earlier frame is waited for (up to the time-out), so a response is
		// seen by the frame after the request, whatever the network's timing.
		public bool isDone
		{
			get
			{
				if (!m_task.IsCompleted && Host.frameCount > m_startFrame) m_task.Wait(TimeSpan.FromSeconds(15));
				return m_task.IsCompleted;
			}
		}
		public string text { get { return isDone ? m_task.Result[0] : ""; } }
		public string error { get { return isDone ? m_task.Result[1] : null; } }

		// Aborts a request still under way; a finished one keeps its text and error.
		public void Dispose() { m_cancel.Cancel(); }

		static async Task<string[]> Fetch(string url, CancellationToken cancel)
		{
			try
			{
				using (HttpResponseMessage r = await client.GetAsync(url, cancel).ConfigureAwait(false))
				{
					string body = await r.Content.ReadAsStringAsync(cancel).ConfigureAwait(false);
					return new[] { body, r.IsSuccessStatusCode ? null : (int)r.StatusCode + " " + r.ReasonPhrase };
				}
			}
			catch (Exception e)
			{
				Exception inner = e.InnerException ?? e;
				return new[] { "", inner.Message };
			}
		}

		static string Map(string url)
		{
			string map = Environment.GetEnvironmentVariable("WWW_HOSTS");
			if (string.IsNullOrEmpty(map) || !Uri.TryCreate(url, UriKind.Absolute, out Uri uri)) return url;
			foreach (string entry in map.Split(',', ';'))
			{
				int eq = entry.IndexOf('=');
				if (eq < 0 || !string.Equals(entry.Substring(0, eq).Trim(), uri.Host, StringComparison.OrdinalIgnoreCase)) continue;
				string to = entry.Substring(eq + 1).Trim();
				var b = new UriBuilder(uri);
				int colon = to.LastIndexOf(':');
				if (colon > 0 && int.TryParse(to.Substring(colon + 1), out int port)) { b.Host = to.Substring(0, colon); b.Port = port; }
				else b.Host = to;
				return b.Uri.AbsoluteUri;
			}
			return url;
		}

		// spaces become '+', everything but unreserved characters is percent-encoded (UTF-8, upper-case hex)
		public static string EscapeURL(string s)
		{
			var sb = new StringBuilder();
			foreach (byte c in Encoding.UTF8.GetBytes(s))
			{
				if ((c >= 'A' && c <= 'Z') || (c >= 'a' && c <= 'z') || (c >= '0' && c <= '9') || c == '-' || c == '_' || c == '.' || c == '~') sb.Append((char)c);
				else if (c == ' ') sb.Append('+');
				else sb.Append('%').Append(c.ToString("X2"));
			}
			return sb.ToString();
		}
	}
}
