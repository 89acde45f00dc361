// The Player's run of the game: settings, the web stand-in, the first scene, then one typed command at a time.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using UnityEngine;

namespace GamePlayer
{
	public sealed class Session : IDisposable
	{
		/// <summary>
		/// The scene loaded when Start is given no scene name.
		/// </summary>
		public const string FirstScene = "logo";

		public WebStandIn Web { get; private set; }
		public string DataDir { get; private set; }
		/// <summary>
		/// Set once the game asks to quit or a "quit" command runs; after that Frames steps
		/// nothing.
		/// </summary>
		public bool Ended { get; private set; }

		/// <summary>
		/// Private, so a Session only comes from Start, which sets up every Host hook before the
		/// first frame.
		/// </summary>
		Session() { }

		/// <summary>Starts the game as Unity's player does: settings, then the first scene (logo unless named).</summary>
		public static Session Start(string scene = null, string dataDir = null, int seed = 1, Action<string> output = null)
		{
			// A relative or null dataDir resolves against the current directory; "data" is the
			// default.
			Session s = new Session();
			s.DataDir = Path.GetFullPath(dataDir ?? "data");
			Directory.CreateDirectory(s.DataDir);
			Host.Output = output ?? Console.WriteLine;
			Host.DataPath = s.DataDir;
			Host.FixedSeed = seed;
			Host.SceneBuilder = Scenes.Build;
			Host.AssetLoader = Assets.Load;
			// Reset runs after the output, paths, seed and hooks are set, so the reset Host starts
			// with them.
			Host.Reset();
			Settings.Apply();
			s.Web = new WebStandIn();
			// The one proxy goes to WebRequest, HttpClient and WWW before the first scene loads,
			// so requests from any of the three reach the local server from the start.
			WebProxy proxy = new WebProxy(s.Web.Address);
			WebRequest.DefaultWebProxy = proxy;
			HttpClient.DefaultProxy = proxy;
			WWW.WebProxy = s.Web.Address;
			Host.LoadScene(scene ?? FirstScene);
			return s;
		}

		public void Frames(int n)
		{
			// Stops early once Ended is set: Frames(5) with a quit request on the second step runs
			// only two steps. A zero or negative n steps nothing.
			for (int i = 0; i < n && !Ended; i++)
			{
				Host.Step();
				if (Host.QuitRequested) Ended = true;
			}
		}

		/// <summary>
		/// The press and the release each get their own frame, so the game sees the touch go down
		/// in one Update and come up in the next.
		/// </summary>
		public void Tap(float x, float y)
		{
			Input.Down(x, y);
			Frames(1);
			Input.Up();
			Frames(1);
		}

		/// <summary>Runs one typed command; false when it is not understood.</summary>
		public bool Command(string line)
		{
			// Splitting on spaces and tabs and dropping empties turns "  tap  100 200" into "tap",
			// "100", "200".
			string[] p = line.Trim().Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
			// A blank line counts as understood and runs nothing.
			if (p.Length == 0) return true;
			try
			{
				switch (p[0])
				{
					// A missing argument throws IndexOutOfRangeException and a bad number
					// FormatException; both are caught below and give false, as does an unknown
					// word that falls out of the switch.
					case "tap": Tap(F(p[1]), F(p[2])); return true;
					case "down": Input.Down(F(p[1]), F(p[2])); Frames(1); return true;
					case "move": Input.Move(F(p[1]), F(p[2])); Frames(1); return true;
					case "up": Input.Up(); Frames(1); return true;
					case "wait": Frames(p.Length > 1 ? int.Parse(p[1]) : 1); return true;
					case "screen": Host.Output(ScreenText()); return true;
					// Going to the background sends focus loss before pause; coming back sends the
					// two in the reverse order.
					case "background": Host.Broadcast("OnApplicationFocus", false); Host.Broadcast("OnApplicationPause", true); return true;
					case "foreground": Host.Broadcast("OnApplicationPause", false); Host.Broadcast("OnApplicationFocus", true); return true;
					// Ends the session without stepping a frame after the broadcast.
					case "quit": Host.Broadcast("OnApplicationQuit", null); Ended = true; return true;
				}
			}
			catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException)
			{
			}
			return false;
		}

		/// <summary>
		/// The invariant culture makes "1.5" parse the same on every machine.
		/// </summary>
		static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

		/// <summary>
		/// The scene name, each visible sprite with its screen centre and size, each object the main camera sees with
		/// its material and screen point, and the frame's GUI draws.
		/// </summary>
		public string ScreenText()
		{
			StringBuilder sb = new StringBuilder();
			sb.Append("screen: ").Append(Host.ActiveSceneName).Append(" frame ").Append(Time.frameCount).Append('\n');
			foreach (VisibleSprite v in VisibleSprites())
				sb.AppendFormat(CultureInfo.InvariantCulture, "  sprite {0} [{1}] at {2:0},{3:0} size {4:0}x{5:0}\n", v.Name, v.Sprite, v.X, v.Y, v.Width, v.Height);
			Camera cam = Camera.main;
			HashSet<GameObject> listed = new HashSet<GameObject>();
			// With no main camera no objects are listed, and the sprites and GUI lines are still
			// written.
			foreach (UnityEngine.Object o in cam == null ? new UnityEngine.Object[0] : UnityEngine.Object.FindObjectsOfType(typeof(Renderer)))
			{
				Renderer r = (Renderer)o;
				Vector3 p = cam.WorldToScreenPoint(r.transform.position);
				// Skips disabled renderers, layers outside the camera's culling mask, points
				// outside the near-to-far depth range or off screen, and any second renderer on an
				// object already listed.
				if (!r.enabled || (cam.cullingMask & (1 << r.gameObject.layer)) == 0 || p.z < cam.nearClipPlane || p.z > cam.farClipPlane ||
					p.x < 0 || p.x > Screen.width || p.y < 0 || p.y > Screen.height || !listed.Add(r.gameObject)) continue;
				string material = r.sharedMaterial == null ? "" : " [" + r.sharedMaterial.name + "]";
				sb.AppendFormat(CultureInfo.InvariantCulture, "  object {0}{1} at {2:0},{3:0}\n", r.name, material, p.x, p.y);
			}
			foreach (GuiDraw d in GUI.LastDraws)
				sb.Append("  gui ").Append(d).Append('\n');
			// Trimming the last newline lets the caller print the text as one block.
			return sb.ToString().TrimEnd('\n');
		}

		public struct VisibleSprite
		{
			public string Name, Sprite;
			public float X, Y, Width, Height;
		}

		/// <summary>Active, enabled, not faded out, inside its panel's clip and under a UI camera.</summary>
		public static List<VisibleSprite> VisibleSprites()
		{
			List<VisibleSprite> list = new List<VisibleSprite>();
			foreach (UnityEngine.Object o in UnityEngine.Object.FindObjectsOfType(typeof(UISprite)))
			{
				UISprite s = (UISprite)o;
				if (!s.enabled || s.alpha <= 0 || s.visibleFlag == 0) continue;
				Camera cam = null;
				// The camera is the nearest ancestor that has one; the search starts at the
				// parent, so a Camera on the sprite itself is not used.
				for (Transform t = s.transform.parent; t != null && cam == null; t = t.parent) cam = t.GetComponent<Camera>();
				if (cam == null || !cam.enabled) continue;
				Vector3 p = cam.WorldToScreenPoint(s.transform.position);
				// An orthographic camera gives pixels per world unit: a 960-pixel-high screen with
				// orthographicSize 1 gives 480, so a lossy scale of 0.25 reads as 120 pixels. A
				// perspective camera reports the world scale as it is.
				float pixels = cam.orthographic ? Screen.height / (2 * cam.orthographicSize) : 1;
				Vector3 size = s.transform.lossyScale;
				// Math.Abs makes a mirrored sprite with negative scale report a positive size.
				list.Add(new VisibleSprite { Name = s.name, Sprite = s.spriteName, X = p.x, Y = p.y, Width = Math.Abs(size.x * pixels), Height = Math.Abs(size.y * pixels) });
			}
			return list;
		}

		/// <summary>The screen point at the centre of the visible sprite of that object name.</summary>
		public Vector2 Where(string objectName)
		{
			// The first sprite with that name wins, in the order FindObjectsOfType returns them.
			foreach (VisibleSprite v in VisibleSprites())
				if (v.Name == objectName) return new Vector2(v.X, v.Y);
			throw new InvalidOperationException("no visible sprite " + objectName);
		}

		public void Dispose()
		{
			if (Web != null) Web.Dispose();
		}
	}
}
