// Stand-in for the game's own server (http://games.example/...): a small HTTP server on 127.0.0.1 at a free
// port, asked as a proxy. User register hands out the next user id, score register keeps the scores, and every
// other address answers a blank image. A request that turns the proxy off (the score upload sets Proxy = null)
// still reaches it: the server's host name is routed here, as a hosts entry would. Each request is printed as
// "web: METHOD URL".
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading;
using UnityEngine;

namespace GamePlayer
{
	/// <summary>
	/// Serves HTTP on a loopback port from a background thread, and watches the HTTP stack's
	/// diagnostic events to send requests for ServerHost to that port. The request log and the
	/// scores are shared with the server thread and locked with gate.
	/// </summary>
	public sealed class WebStandIn : IDisposable, IObserver<DiagnosticListener>, IObserver<KeyValuePair<string, object>>
	{
		public const string ServerHost = "games.example";
		/// <summary>
		/// The diagnostic subscriptions; they are locked because new listeners can be announced on
		/// other threads, and they are disposed in Dispose.
		/// </summary>
		readonly List<IDisposable> routes = new List<IDisposable>();

		public sealed class Score
		{
			public string LeaderboardId;
			public int Value;
			public string UserId;
		}

		readonly TcpListener listener;
		readonly Thread thread;
		readonly object gate = new object();
		/// <summary>
		/// The last user number handed out, raised under gate, so the first registration gets 1.
		/// </summary>
		int users;
		public readonly List<string> Requests = new List<string>();
		public readonly List<Score> Scores = new List<Score>();

		public int Port { get; private set; }
		public Uri Address { get { return new Uri("http://127.0.0.1:" + Port + "/"); } }

		public WebStandIn()
		{
			// Port 0 lets the system pick a free port, which is read back once the listener has
			// started.
			listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			Port = ((IPEndPoint)listener.LocalEndpoint).Port;
			// A background thread does not keep the process alive after the main thread ends.
			thread = new Thread(Serve) { IsBackground = true, Name = "web stand-in" };
			thread.Start();
			routes.Add(DiagnosticListener.AllListeners.Subscribe(this));
		}

		// The HTTP stack announces each request before it connects: one for the server's host goes to this port.
		void IObserver<DiagnosticListener>.OnNext(DiagnosticListener listener)
		{
			// Only the HTTP handler's listener is subscribed; its events reach the key-value
			// OnNext below.
			if (listener.Name == "HttpHandlerDiagnosticListener") lock (routes) routes.Add(listener.Subscribe(this));
		}

		void IObserver<KeyValuePair<string, object>>.OnNext(KeyValuePair<string, object> e)
		{
			if (e.Key != "System.Net.Http.HttpRequestOut.Start" || e.Value == null) return;
			// The event payload's Request property is read by reflection; anything that is not an
			// HttpRequestMessage is ignored.
			System.Net.Http.HttpRequestMessage request = e.Value.GetType().GetProperty("Request").GetValue(e.Value) as System.Net.Http.HttpRequestMessage;
			if (request == null || request.RequestUri.Host != ServerHost) return;
			request.Headers.Host = ServerHost;
			request.RequestUri = new UriBuilder(request.RequestUri) { Host = "127.0.0.1", Port = Port }.Uri;
		}

		void IObserver<DiagnosticListener>.OnError(Exception e) { }
		void IObserver<DiagnosticListener>.OnCompleted() { }
		void IObserver<KeyValuePair<string, object>>.OnError(Exception e) { }
		void IObserver<KeyValuePair<string, object>>.OnCompleted() { }

		/// <summary>
		/// Both properties return copies taken under gate, so a caller can enumerate them while the
		/// server thread adds entries.
		/// </summary>
		public string[] RequestLog { get { lock (gate) return Requests.ToArray(); } }
		public Score[] ScoreList { get { lock (gate) return Scores.ToArray(); } }

		void Serve()
		{
			while (true)
			{
				TcpClient client;
				// AcceptTcpClient throws once Dispose stops the listener, which ends the loop and
				// the thread.
				try { client = listener.AcceptTcpClient(); }
				catch (Exception) { return; }
				// One request per connection; an error is printed and the next connection is still
				// served.
				try { using (client) Handle(client.GetStream()); }
				catch (Exception e) { Console.Error.WriteLine("web stand-in: " + e.Message); }
			}
		}

		void Handle(NetworkStream stream)
		{
			string requestLine = ReadLine(stream);
			// A connection closed before any request line gets no response.
			if (string.IsNullOrEmpty(requestLine)) return;
			Dictionary<string, string> headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
			// Headers are read up to the blank line; names ignore case, a repeated name keeps its
			// last value, and a line with no colon is dropped.
			for (string h = ReadLine(stream); !string.IsNullOrEmpty(h); h = ReadLine(stream))
			{
				int colon = h.IndexOf(':');
				if (colon > 0) headers[h.Substring(0, colon).Trim()] = h.Substring(colon + 1).Trim();
			}
			string length;
			// Without Content-Length the body is empty; if the stream ends early, the unread bytes
			// stay zero.
			byte[] body = new byte[headers.TryGetValue("Content-Length", out length) ? int.Parse(length) : 0];
			for (int read = 0; read < body.Length;)
			{
				int n = stream.Read(body, read, body.Length - read);
				if (n <= 0) break;
				read += n;
			}
			string[] parts = requestLine.Split(' ');
			string method = parts[0];
			string target = parts.Length > 1 ? parts[1] : "/";
			// A request sent through the proxy carries a full URL as its target, while a direct
			// one carries only a path; either way path ends up as path and query.
			string path = target.StartsWith("/") ? target : new Uri(target).PathAndQuery;
			// Logged under the address the game asked for, also where its host name was routed here.
			string host;
			bool routed = target.StartsWith("/") || new Uri(target).IsLoopback;
			string url = routed && headers.TryGetValue("Host", out host) ? "http://" + host + path : target;
			lock (gate) Requests.Add(method + " " + url);
			Host.Output("web: " + method + " " + url);

			if (method == "GET" && path.StartsWith("/api/TmpUserRegister"))
			{
				int n;
				lock (gate) n = ++users;
				// The first registration answers with tmpUserId "tmp-user-1" and tmpUserNumber 1.
				string json = "{\"tmpUserId\":\"tmp-user-" + n + "\",\"tmpUserNumber\":" + n + "}";
				Respond(stream, 200, "application/json", Encoding.UTF8.GetBytes(json));
			}
			else if (method == "POST" && path.StartsWith("/api/ScoreRegister"))
			{
				try
				{
					// The body must hold leaderboardId and userId as strings and score as a 32-bit
					// integer. Bad JSON, a missing field or a wrong type answers 400 and keeps no
					// score.
					using (JsonDocument doc = JsonDocument.Parse(body))
					{
						JsonElement root = doc.RootElement;
						Score s = new Score
						{
							LeaderboardId = root.GetProperty("leaderboardId").GetString(),
							Value = root.GetProperty("score").GetInt32(),
							UserId = root.GetProperty("userId").GetString(),
						};
						lock (gate) Scores.Add(s);
					}
					Respond(stream, 200, "application/json", Encoding.UTF8.GetBytes("{\"result\":\"ok\"}"));
				}
				catch (Exception)
				{
					Respond(stream, 400, "application/json", Encoding.UTF8.GetBytes("{\"result\":\"bad request\"}"));
				}
			}
			else if (method == "GET")
			{
				// Every other GET gets the blank image, so any picture the game downloads loads.
				Respond(stream, 200, "image/png", BlankPng);
			}
			else Respond(stream, 404, "text/plain", Encoding.UTF8.GetBytes("not found"));
		}

		static string ReadLine(Stream s)
		{
			StringBuilder sb = new StringBuilder();
			int b;
			while ((b = s.ReadByte()) >= 0 && b != '\n') if (b != '\r') sb.Append((char)b);
			// Null only at the end of the stream with nothing read; a last line without a newline
			// is still returned.
			return b < 0 && sb.Length == 0 ? null : sb.ToString();
		}

		static void Respond(Stream s, int status, string type, byte[] body)
		{
			// Any status other than 200 says "Error"; Connection: close matches the
			// one-request-per-connection loop.
			string head = "HTTP/1.1 " + status + (status == 200 ? " OK" : " Error") + "\r\nContent-Type: " + type +
				"\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n";
			byte[] h = Encoding.ASCII.GetBytes(head);
			s.Write(h, 0, h.Length);
			s.Write(body, 0, body.Length);
			s.Flush();
		}

		/// <summary>A 1x1 blank (transparent) PNG.</summary>
		static readonly byte[] BlankPng = Convert.FromBase64String(
			"iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg==");

		public void Dispose()
		{
			// The subscriptions go first, then stopping the listener makes Serve's accept throw
			// and return.
			lock (routes) foreach (IDisposable r in routes) r.Dispose();
			listener.Stop();
		}
	}
}
