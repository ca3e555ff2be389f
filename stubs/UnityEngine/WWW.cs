// Stand-in for the Unity engine (UnityEngine): WWW and WWWForm over real HTTP. The setting
// GAME_SERVER_URL (e.g. http://127.0.0.1:8765) replaces the scheme and host of every URL the game
// requests, so its hard-coded addresses reach the game-server stand-in on this machine.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> m_Fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) { m_Fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
	}

	public class WWW : IDisposable
	{
		static readonly HttpClient s_Client = new HttpClient { Timeout = TimeSpan.FromSeconds(60) };
		static int s_Pending;
		internal static int Pending { get { return s_Pending; } }

		readonly Task m_Task;
		byte[] m_Bytes;
		string m_Error;
		Texture2D m_Texture;
		public string url { get; private set; }

		public WWW(string url) : this(url, null) { }
		public WWW(string url, WWWForm form)
		{
			this.url = url;
			Interlocked.Increment(ref s_Pending);
			m_Task = Fetch(Address(url), form);
		}

		/// <summary>The address actually requested: scheme and host replaced by GAME_SERVER_URL when it is set.</summary>
		public static string Address(string url)
		{
			string server = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
			Uri u;
			if (string.IsNullOrEmpty(server) || !Uri.TryCreate(url, UriKind.Absolute, out u)) return url;
			return server.TrimEnd('/') + u.PathAndQuery;
		}

		async Task Fetch(string address, WWWForm form)
		{
			try
			{
				HttpResponseMessage res = form == null
					? await s_Client.GetAsync(address).ConfigureAwait(false)
					: await s_Client.PostAsync(address, new FormUrlEncodedContent(form.m_Fields)).ConfigureAwait(false);
				m_Bytes = await res.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
				if (!res.IsSuccessStatusCode) m_Error = (int)res.StatusCode + " " + res.ReasonPhrase;
			}
			catch (Exception e)
			{
				m_Error = e.GetBaseException().Message;
				m_Bytes = new byte[0];
			}
			finally
			{
				Interlocked.Decrement(ref s_Pending);
			}
		}

		public bool isDone { get { return m_Task.IsCompleted; } }
		public float progress { get { return isDone ? 1f : 0f; } }
		public string error { get { return isDone ? m_Error : null; } }
		public byte[] bytes { get { return isDone ? m_Bytes : new byte[0]; } }
		public string text { get { return isDone ? Encoding.UTF8.GetString(m_Bytes) : string.Empty; } }

		// A PNG gives its size; anything else is Unity's small "?" texture.
		public Texture2D texture
		{
			get
			{
				if (m_Texture != null || !isDone) return m_Texture;
				byte[] b = m_Bytes;
				bool png = b.Length >= 24 && b[1] == 'P' && b[2] == 'N' && b[3] == 'G';
				m_Texture = png ? new Texture2D(b[16] << 24 | b[17] << 16 | b[18] << 8 | b[19], b[20] << 24 | b[21] << 16 | b[22] << 8 | b[23]) : new Texture2D(8, 8);
				return m_Texture;
			}
		}

		public void Dispose() { }
	}
}
