// Stand-in for what Unity draws and plays: cameras with real screen/world math, plain-field renderers,
// materials, textures, lights and audio (nothing is drawn or heard), and legacy particles that move and
// collide. GUI calls are recorded for the Player's screen print; GUI.Button is true on the frame a tap ends
// inside it.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public bool orthographic;
		public float orthographicSize = 5;
		public float fieldOfView = 60;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000;
		public float depth;
		public int cullingMask = -1;

		public static Camera main
		{
			get
			{
				foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera"))
				{
					Camera c = go.GetComponent<Camera>();
					if (c != null && c.enabled) return c;
				}
				return null;
			}
		}

		public float aspect { get { return (float)Screen.width / Screen.height; } }

		// Half extents of the view at distance d in front of the camera.
		void HalfExtents(float d, out float hw, out float hh)
		{
			hh = orthographic ? orthographicSize : d * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			hw = hh * aspect;
		}

		/// <summary>Screen pixels (origin bottom left) and z = distance in front of the camera, to world.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			float hw, hh;
			HalfExtents(p.z, out hw, out hh);
			float nx = p.x / Screen.width * 2 - 1;
			float ny = p.y / Screen.height * 2 - 1;
			Vector3 local = new Vector3(nx * hw, ny * hh, p.z);
			Transform t = transform;
			return t.position + t.rotation * local;
		}

		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			return ScreenToWorldPoint(new Vector3(v.x * Screen.width, v.y * Screen.height, v.z));
		}

		/// <summary>World to screen pixels; z is the distance in front of the camera.</summary>
		public Vector3 WorldToScreenPoint(Vector3 w)
		{
			Transform t = transform;
			Vector3 local = Quaternion.Inverse(t.rotation) * (w - t.position);
			float hw, hh;
			HalfExtents(local.z, out hw, out hh);
			float nx = hw == 0 ? 0 : local.x / hw;
			float ny = hh == 0 ? 0 : local.y / hh;
			return new Vector3((nx + 1) * 0.5f * Screen.width, (ny + 1) * 0.5f * Screen.height, local.z);
		}
	}

	public class Texture : Object
	{
		public int width { get; set; } = 64;
		public int height { get; set; } = 64;
	}

	public class Texture2D : Texture
	{
		public Texture2D() { }
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class Shader : Object
	{
		public static Shader Find(string name) { Shader s = new Shader(); s.name = name; return s; }
	}

	public class Material : Object
	{
		readonly Dictionary<string, object> props = new Dictionary<string, object>();
		public Material() { }
		public Material(Material source)
		{
			name = source.name;
			shader = source.shader;
			foreach (KeyValuePair<string, object> kv in source.props) props[kv.Key] = kv.Value;
		}
		public Shader shader { get; set; }
		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
		public void SetColor(string propertyName, Color c) { props[propertyName] = c; }
		public Color GetColor(string propertyName) { object v; return props.TryGetValue(propertyName, out v) ? (Color)v : Color.white; }
		public void SetTexture(string propertyName, Texture t) { props[propertyName] = t; }
		public Texture GetTexture(string propertyName) { object v; return props.TryGetValue(propertyName, out v) ? (Texture)v : null; }
		public void SetTextureOffset(string propertyName, Vector2 offset) { props[propertyName + "_ST_offset"] = offset; }
		public void SetTextureScale(string propertyName, Vector2 scale) { props[propertyName + "_ST_scale"] = scale; }
	}

	public static class RenderSettings
	{
		public static Material skybox { get; set; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material mat;
		bool own;
		/// <summary>As in Unity, the first read gives this renderer its own copy of the shared material.</summary>
		public Material material
		{
			get
			{
				if (!own && mat != null) { mat = new Material(mat); own = true; }
				return mat;
			}
			set { mat = value; own = true; }
		}
		public Material sharedMaterial { get { return mat; } set { mat = value; own = false; } }
	}

	public class MeshRenderer : Renderer { }

	public class TrailRenderer : Renderer
	{
		public float startWidth;
		public float time;
	}

	// Legacy particles. The emitter sends out particles (emission a second, energy = life in seconds, world
	// velocity plus the local velocity turned with the object); the animator pushes them with its force and,
	// with autodestruct, destroys the object once its particles are gone and it emits no more; a
	// WorldParticleCollider ends a particle that enters a collider of its layers and sends
	// OnParticleCollision(that object) to the scripts of both objects.
	public class ParticleEmitter : Component
	{
		public bool emit = true;
		public Vector3 worldVelocity;
		public Vector3 localVelocity;
		public float minEmission, maxEmission;
		public float minEnergy = 1, maxEnergy = 1;
		public float minSize = 0.1f, maxSize = 0.1f;
		public bool enabled = true;
		List<Particle> particles = new List<Particle>();
		float due;
		bool emitted;

		struct Particle { public Vector3 position, velocity; public float energy; }

		public int particleCount { get { return particles.Count; } }

		internal override void CopyFrom(Component src) { particles = new List<Particle>(); due = 0; emitted = false; }

		internal static void StepAll()
		{
			if (Time.deltaTime <= 0) return;
			foreach (Object o in Object.FindObjectsOfType(typeof(ParticleEmitter)))
			{
				ParticleEmitter e = (ParticleEmitter)o;
				if (e.enabled && !e.destroyed) e.Step(Time.deltaTime);
			}
		}

		void Step(float dt)
		{
			ParticleAnimator anim = GetComponent<ParticleAnimator>();
			WorldParticleCollider hit = GetComponent<WorldParticleCollider>();
			if (emit)
			{
				for (due += (minEmission + maxEmission) * 0.5f * dt; due >= 1; due--)
				{
					Particle p = new Particle();
					p.position = transform.position;
					p.velocity = worldVelocity + transform.rotation * localVelocity;
					p.energy = (minEnergy + maxEnergy) * 0.5f;
					particles.Add(p);
					emitted = true;
				}
			}
			List<Collider> colliders = hit == null ? null : Physics.Live().FindAll(c => (hit.collidesWith & (1 << c.gameObject.layer)) != 0);
			for (int i = particles.Count - 1; i >= 0; i--)
			{
				Particle p = particles[i];
				if (anim != null) p.velocity += anim.force * dt;
				p.position += p.velocity * dt;
				p.energy -= dt;
				Collider c = colliders == null ? null : colliders.Find(col => !col.destroyed && Physics.SphereHits(col, p.position, (minSize + maxSize) * 0.25f));
				if (p.energy <= 0 || c != null) particles.RemoveAt(i); else particles[i] = p;
				if (c != null && hit.sendCollisionMessage)
				{
					Deliver(gameObject, c.gameObject);
					Deliver(c.gameObject, gameObject);
				}
			}
			if (anim != null && anim.autodestruct && emitted && !emit && particles.Count == 0) Object.Destroy(gameObject);
		}

		static void Deliver(GameObject go, GameObject other)
		{
			if (go.destroyed || !go.activeInHierarchy) return;
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour && !c.destroyed) Host.Call(c, "OnParticleCollision", other, true);
		}
	}

	public class ParticleAnimator : Component
	{
		public Vector3 force;
		public bool autodestruct;
	}

	public class WorldParticleCollider : Component
	{
		public int collidesWith = -1;
		public bool sendCollisionMessage;
	}

	public class ParticleRenderer : Renderer { }

	public class Light : Behaviour
	{
		public Color color = Color.white;
		public float intensity = 1;
	}

	public class AudioClip : Object
	{
		public float length = 1;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public bool loop;
		public bool isPlaying { get; private set; }
		/// <summary>The clip of the last PlayOneShot.</summary>
		public AudioClip lastOneShot;
		public void Play() { isPlaying = clip != null; }
		public void Stop() { isPlaying = false; }
		public void PlayOneShot(AudioClip c) { lastOneShot = c; }
		public static void PlayClipAtPoint(AudioClip c, Vector3 position, float volume) { }
	}

	public class GUISkin : Object { }

	public class GUIStyle
	{
		public string styleName = "";
		public static implicit operator GUIStyle(string str) { GUIStyle s = new GUIStyle(); s.styleName = str; return s; }
	}

	/// <summary>One GUI call of the frame, in GUI pixels (origin top left).</summary>
	public struct GuiDraw
	{
		public string Kind;
		public Rect Rect;
		public string Text;
		public override string ToString()
		{
			return Kind + " " + Rect + (string.IsNullOrEmpty(Text) ? "" : " \"" + Text + "\"");
		}
	}

	public static class GUI
	{
		static readonly List<GuiDraw> draws = new List<GuiDraw>();
		/// <summary>The draws of the last frame's OnGUI.</summary>
		public static readonly List<GuiDraw> LastDraws = new List<GuiDraw>();

		public static int depth { get; set; }
		public static Color color { get; set; } = Color.white;
		public static GUISkin skin { get; set; }

		internal static void Reset() { draws.Clear(); LastDraws.Clear(); }

		internal static void BeginFrame() { draws.Clear(); }

		internal static void EndFrame()
		{
			LastDraws.Clear();
			LastDraws.AddRange(draws);
		}

		static void Record(string kind, Rect r, string text)
		{
			GuiDraw d = new GuiDraw();
			d.Kind = kind;
			d.Rect = r;
			d.Text = text;
			draws.Add(d);
		}

		public static bool Button(Rect position, string text)
		{
			Record("button", position, text);
			if (!Input.GetMouseButtonUp(0)) return false;
			Vector3 m = Input.mousePosition;
			return position.Contains(new Vector2(m.x, Screen.height - m.y));
		}
		public static void Label(Rect position, string text) { Record("label", position, text); }
		public static void Label(Rect position, string text, GUIStyle style) { Record("label", position, text); }
		public static void DrawTexture(Rect position, Texture image) { Record("texture", position, image == null ? "" : image.name); }
		public static void DrawTextureWithTexCoords(Rect position, Texture image, Rect texCoords) { DrawTexture(position, image); }
	}
}
