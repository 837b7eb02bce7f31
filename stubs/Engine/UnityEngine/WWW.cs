// Stand-in for UnityEngine.WWW and UnityEngine.WWWForm (Unity engine): fetches a URL. file:// URLs and plain
// paths are read from disk at once; http:// goes through HttpClient (loopback hosts only) and is taken in by
// EngineRuntime.Step when it has finished. An asset bundle read this way is a placeholder bundle (see AssetBundle).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		private static readonly HttpClient s_http = new HttpClient();

		private readonly string m_strUrl;
		private byte[] m_bytes;
		private string m_strError;
		private bool m_bDone;
		private AssetBundle m_assetBundle;
		private Texture m_texture;
		private Task<KeyValuePair<byte[], string>> m_task;
		private CancellationTokenSource m_cancel;
		private Action m_poll;

		public WWW(string url) : this(url, null)
		{
		}

		public WWW(string url, WWWForm form)
		{
			m_strUrl = url ?? string.Empty;
			// Only http and https URLs go over the network. Any other URL is read from disk inside
			// the constructor, so isDone is already true when the constructor returns.
			if (m_strUrl.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || m_strUrl.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
				StartHttp(form);
			else
				ReadFile(m_strUrl.StartsWith("file://", StringComparison.OrdinalIgnoreCase) ? Uri.UnescapeDataString(m_strUrl.Substring(7)) : m_strUrl);
		}

		internal bool isDone { get { return m_bDone; } }

		public string error { get { return m_strError; } }

		public byte[] bytes { get { return m_bytes ?? new byte[0]; } }

		public string text { get { return m_bytes == null ? string.Empty : Encoding.UTF8.GetString(m_bytes); } }

		public Texture texture
		{
			get
			{
				// The texture decodes no pixels from the bytes and only takes a name from the
				// URL's file name, whereas Unity decodes the image.
				if (m_texture == null && m_bDone && m_strError == null)
				{
					m_texture = new Texture();
					m_texture.name = FileName();
				}
				return m_texture;
			}
		}

		public AssetBundle assetBundle
		{
			get
			{
				if (m_assetBundle == null && m_bDone && m_strError == null)
					m_assetBundle = new AssetBundle(FileName(), PlaceholderKind());
				return m_assetBundle;
			}
		}

		public static string EscapeURL(string s)
		{
			return WebUtility.UrlEncode(s);
		}

		public void Dispose()
		{
			if (m_cancel != null)
				m_cancel.Cancel();
			if (m_poll != null)
				EngineRuntime.RemovePoller(m_poll);
			m_poll = null;
		}

		private string FileName()
		{
			string s = m_strUrl;
			int nQuery = s.IndexOf('?');
			if (nQuery >= 0)
				s = s.Substring(0, nQuery);
			s = s.Replace('\\', '/').TrimEnd('/');
			return Path.GetFileNameWithoutExtension(s.Substring(s.LastIndexOf('/') + 1));
		}

		// What a placeholder file holds (empty for anything that is not a short text).
		private string PlaceholderKind()
		{
			if (m_bytes == null || m_bytes.Length > 4096 || Array.IndexOf(m_bytes, (byte)0) >= 0)
				return string.Empty;
			return text;
		}

		private void ReadFile(string strPath)
		{
			try
			{
				m_bytes = File.ReadAllBytes(strPath);
			}
			catch (Exception e)
			{
				m_strError = "Couldn't open file " + strPath + ": " + e.Message;
			}
			m_bDone = true;
		}

		private void StartHttp(WWWForm form)
		{
			Uri uri;
			// Unity requests any host. Here a host other than localhost or a loopback address
			// fails at once with an error, and no request is sent.
			if (!Uri.TryCreate(m_strUrl, UriKind.Absolute, out uri) || !IsLoopback(uri.Host))
			{
				m_strError = "Cannot connect to destination host " + m_strUrl + " (the stand-in reaches loopback only)";
				m_bDone = true;
				return;
			}
			m_cancel = new CancellationTokenSource();
			CancellationToken token = m_cancel.Token;
			HttpContent content = form == null ? null : new FormUrlEncodedContent(form.m_lstFields);
			m_task = Task.Run(async () =>
			{
				try
				{
					HttpResponseMessage response = content == null ? await s_http.GetAsync(uri, token) : await s_http.PostAsync(uri, content, token);
					byte[] arr = await response.Content.ReadAsByteArrayAsync(token);
					string strError = response.IsSuccessStatusCode ? null : ((int)response.StatusCode + " " + response.ReasonPhrase);
					return new KeyValuePair<byte[], string>(arr, strError);
				}
				catch (Exception e)
				{
					return new KeyValuePair<byte[], string>(null, e.Message);
				}
			});
			m_poll = Poll;
			EngineRuntime.AddPoller(m_poll);
		}

		private void Poll()
		{
			if (!m_task.IsCompleted)
				return;
			m_bytes = m_task.Result.Key;
			m_strError = m_task.Result.Value;
			m_bDone = true;
			EngineRuntime.RemovePoller(m_poll);
			m_poll = null;
		}

		private static bool IsLoopback(string strHost)
		{
			if (string.Equals(strHost, "localhost", StringComparison.OrdinalIgnoreCase))
				return true;
			IPAddress addr;
			return IPAddress.TryParse(strHost.Trim('[', ']'), out addr) && IPAddress.IsLoopback(addr);
		}
	}

	public class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> m_lstFields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value)
		{
			m_lstFields.Add(new KeyValuePair<string, string>(fieldName, value));
		}
	}
}
