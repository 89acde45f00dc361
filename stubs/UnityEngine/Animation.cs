// Stand-in for Unity's legacy Animation: clips by name with a length and events, AddClip(clip, name, first,
// last) (length from the frame range at the clip's frame rate), Play/CrossFade/Stop/isPlaying/speed/time, and
// the clip's events sent at their time by name. Nothing moves: only time and events run.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }

	public sealed class AnimationEvent
	{
		public float time { get; set; }
		public string functionName { get; set; }
		public float floatParameter { get; set; }
		public int intParameter { get; set; }
		public string stringParameter { get; set; }
	}

	public class AnimationClip : Object
	{
		public float frameRate = 30;
		public float length;
		public WrapMode wrapMode { get; set; }
		internal readonly List<AnimationEvent> events = new List<AnimationEvent>();

		public AnimationClip() { }
		/// <summary>For the Player's tables: a clip of the given length in frames.</summary>
		public AnimationClip(string name, float frames) { this.name = name; length = frames / frameRate; }

		public void AddEvent(AnimationEvent evt) { events.Add(evt); }
	}

	public sealed class AnimationState
	{
		public string name { get; internal set; }
		public AnimationClip clip { get; internal set; }
		public float speed { get; set; }
		public float time { get; set; }
		public bool enabled { get; set; }
		public WrapMode wrapMode { get; set; }
		public float length { get { return clip.length; } }

		internal AnimationState Copy()
		{
			AnimationState s = new AnimationState();
			s.name = name;
			s.clip = clip;
			s.speed = speed;
			s.wrapMode = wrapMode;
			return s;
		}
	}

	public class Animation : Behaviour, IEnumerable
	{
		public AnimationClip clip;
		public bool playAutomatically = true;
		public WrapMode wrapMode;
		List<AnimationState> states = new List<AnimationState>();
		bool begun;

		/// <summary>For the Player's tables: adds a clip under its own name; the first becomes the default clip.</summary>
		public void AddClip(AnimationClip c, string newName)
		{
			AnimationState s = this[newName];
			if (s == null)
			{
				s = new AnimationState();
				s.name = newName;
				s.speed = 1;
				states.Add(s);
			}
			s.clip = c;
			if (clip == null) clip = c;
		}

		public void AddClip(AnimationClip c, string newName, int firstFrame, int lastFrame)
		{
			AnimationClip part = new AnimationClip();
			part.name = newName;
			part.frameRate = c.frameRate;
			part.length = Math.Max(0, lastFrame - firstFrame) / c.frameRate;
			part.wrapMode = c.wrapMode;
			AddClip(part, newName);
		}

		public AnimationClip GetClip(string n)
		{
			AnimationState s = this[n];
			return s == null ? null : s.clip;
		}

		public AnimationState this[string n]
		{
			get
			{
				foreach (AnimationState s in states) if (s.name == n) return s;
				return null;
			}
		}

		public bool isPlaying
		{
			get
			{
				foreach (AnimationState s in states) if (s.enabled) return true;
				return false;
			}
		}

		public bool IsPlaying(string n)
		{
			AnimationState s = this[n];
			return s != null && s.enabled;
		}

		public bool Play()
		{
			if (clip == null) return false;
			foreach (AnimationState s in states) if (s.clip == clip) return Play(s.name);
			AddClip(clip, clip.name);
			return Play(clip.name);
		}

		public bool Play(string n) { return Play(n, PlayMode.StopSameLayer); }
		/// <summary>
		/// The mode is ignored and every other state stops, as with StopAll; in Unity,
		/// StopSameLayer stops only the states on the target's layer, and this stub has no layers.
		/// </summary>
		public bool Play(string n, PlayMode mode)
		{
			AnimationState target = this[n];
			if (target == null)
			{
				Debug.Log("The animation state " + n + " could not be played because it couldn't be found!");
				return false;
			}
			foreach (AnimationState s in states)
				if (s != target) { s.enabled = false; s.time = 0; }
			if (!target.enabled) target.time = 0;
			target.enabled = true;
			begun = true;
			return true;
		}

		public void Stop()
		{
			foreach (AnimationState s in states) { s.enabled = false; s.time = 0; }
		}

		public IEnumerator GetEnumerator() { return states.GetEnumerator(); }

		internal override void CopyFrom(Component src)
		{
			Animation a = (Animation)src;
			states = new List<AnimationState>();
			foreach (AnimationState s in a.states) states.Add(s.Copy());
			begun = false;
		}

		internal static void StepAll()
		{
			foreach (Object o in Object.FindObjectsOfType(typeof(Animation)))
			{
				Animation a = (Animation)o;
				if (a.enabled && !a.destroyed) a.Step();
			}
		}

		void Step()
		{
			if (!begun)
			{
				begun = true;
				if (playAutomatically && clip != null) Play();
			}
			foreach (AnimationState s in states.ToArray())
			{
				if (!s.enabled || destroyed) continue;
				float from = s.time;
				float to = from + Time.deltaTime * s.speed;
				float len = s.clip.length;
				WrapMode wrap = s.wrapMode != WrapMode.Default ? s.wrapMode : s.clip.wrapMode != WrapMode.Default ? s.clip.wrapMode : wrapMode;
				if (to >= len && len > 0 && wrap == WrapMode.Loop)
				{
					Fire(s.clip, from, len);
					to -= len;
					from = -1;
				}
				Fire(s.clip, from, Math.Min(to, len));
				// PingPong ends like Once here, stopping at the clip's end, where Unity plays the
				// clip back and forth.
				if (to >= len && wrap != WrapMode.Loop)
				{
					if (wrap == WrapMode.ClampForever) s.time = len;
					else { s.enabled = false; s.time = 0; }
				}
				else s.time = to;
			}
		}

		void Fire(AnimationClip c, float from, float to)
		{
			foreach (AnimationEvent e in c.events.ToArray())
			{
				bool startInclusive = from < 0 || (from == 0 && to > 0);
				bool hit = (e.time > from || (startInclusive && e.time >= Math.Max(from, 0))) && e.time <= to;
				if (!hit || gameObject == null || !gameObject.activeInHierarchy) continue;
				foreach (Component comp in gameObject.components.ToArray())
					if (comp is MonoBehaviour && !comp.destroyed) CallEvent(comp, e);
			}
		}

		// The event's function may take the event itself, or its float, int or string parameter, or nothing.
		static void CallEvent(Component comp, AnimationEvent e)
		{
			System.Reflection.MethodInfo[] ms = Host.Methods(comp.GetType(), e.functionName);
			if (ms.Length == 0) return;
			System.Reflection.ParameterInfo[] ps = ms[0].GetParameters();
			object arg = null;
			if (ps.Length == 1)
			{
				Type t = ps[0].ParameterType;
				arg = t == typeof(AnimationEvent) ? e : t == typeof(float) ? e.floatParameter : t == typeof(int) ? (object)e.intParameter : e.stringParameter;
			}
			Host.Call(comp, e.functionName, arg, ps.Length == 1);
		}
	}
}
