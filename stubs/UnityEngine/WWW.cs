// Stand-in for Unity's WWW: a real HTTP GET, done when constructed. Where the Player has set a web proxy
// (Host.WebProxy, the web stand-in) every address, http or https, is asked of it as a plain proxy request.
using System;
using System.IO;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		public static Uri WebProxy;

		public string url { get; private set; }
		public string error { get; private set; }
		public byte[] bytes { get; private set; }
		public bool isDone { get { return true; } }
		public string text { get { return bytes == null ? "" : Encoding.UTF8.GetString(bytes); } }

		public WWW(string url)
		{
			this.url = url;
			try
			{
				int status;
				bytes = WebProxy != null ? ViaProxy(url, out status) : Direct(url, out status);
				if (status >= 400) error = status + " error";
			}
			catch (Exception e)
			{
				error = e.Message;
				bytes = new byte[0];
			}
		}

		static byte[] Direct(string url, out int status)
		{
			using (HttpClient client = new HttpClient())
			{
				HttpResponseMessage r = client.GetAsync(url).Result;
				status = (int)r.StatusCode;
				return r.Content.ReadAsByteArrayAsync().Result;
			}
		}

		static byte[] ViaProxy(string url, out int status)
		{
			Uri u = new Uri(url);
			using (TcpClient tcp = new TcpClient(WebProxy.Host, WebProxy.Port))
			using (NetworkStream s = tcp.GetStream())
			{
				byte[] req = Encoding.ASCII.GetBytes("GET " + u.AbsoluteUri + " HTTP/1.1\r\nHost: " + u.Authority + "\r\nConnection: close\r\n\r\n");
				s.Write(req, 0, req.Length);
				MemoryStream all = new MemoryStream();
				s.CopyTo(all);
				byte[] raw = all.ToArray();
				string head = Encoding.ASCII.GetString(raw, 0, Math.Min(raw.Length, 4096));
				int end = head.IndexOf("\r\n\r\n", StringComparison.Ordinal);
				if (end < 0) throw new IOException("bad response");
				status = int.Parse(head.Split(' ')[1]);
				byte[] body = new byte[raw.Length - end - 4];
				Array.Copy(raw, end + 4, body, 0, body.Length);
				return body;
			}
		}

		/// <summary>A blank texture of the size a PNG body names (8x8 otherwise, as Unity's "?" image).</summary>
		public Texture2D texture
		{
			get
			{
				Texture2D t = new Texture2D(8, 8);
				t.name = url;
				byte[] b = bytes;
				if (b != null && b.Length >= 24 && b[0] == 0x89 && b[1] == (byte)'P' && b[2] == (byte)'N' && b[3] == (byte)'G')
				{
					t.width = (b[16] << 24) | (b[17] << 16) | (b[18] << 8) | b[19];
					t.height = (b[20] << 24) | (b[21] << 16) | (b[22] << 8) | b[23];
				}
				return t;
			}
		}

		public static string EscapeURL(string s) { return System.Net.WebUtility.UrlEncode(s); }
		public static string UnEscapeURL(string s) { return System.Net.WebUtility.UrlDecode(s); }

		public void Dispose() { }
	}
}
