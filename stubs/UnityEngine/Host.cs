// Stand-in for the Unity player loop: the scene's object list, the script lifecycle (Awake, OnEnable, Start,
// Update, LateUpdate, OnGUI, OnDisable, OnDestroy), messages by name, coroutines, Instantiate, end-of-frame
// destroys and scene loads. The console Player (player/) drives it: it hands in the scene builder and the
// asset table, sets the input and calls Step once a frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		/// <summary>Builds the named scene's objects; false when the scene is unknown.</summary>
		public static Func<string, bool> SceneBuilder;
		/// <summary>Gives the asset at a Resources path (null type: whatever the path holds), or null.</summary>
		public static Func<string, Type, Object> AssetLoader;
		/// <summary>Lines the host prints: scene loads, opened urls, posts.</summary>
		public static Action<string> Output = s => Console.WriteLine(s);
		public static string DataPath = Path.Combine(Path.GetTempPath(), "game-data");
		public static int? FixedSeed;
		public static bool QuitRequested;
		public static readonly List<string> Errors = new List<string>();

		internal static bool buildingAssets;
		static int suspended;
		// Copies an Instantiate is still waking, parent first: a change to one of them made in an earlier Awake
		// leaves its Awake to that pass, as in Unity.
		static readonly HashSet<GameObject> awaiting = new HashSet<GameObject>();
		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<MonoBehaviour> pendingStarts = new List<MonoBehaviour>();
		static readonly List<KeyValuePair<Object, float>> pendingDestroys = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
		static readonly List<Action> posted = new List<Action>();
		static string pendingScene;
		static bool pendingAdditive;
		internal static string activeScene = "";

		/// <summary>Clears every object and all engine state, for a fresh start in the same process.</summary>
		public static void Reset()
		{
			objects.Clear();
			behaviours.Clear();
			pendingStarts.Clear();
			pendingDestroys.Clear();
			posted.Clear();
			assets.Clear();
			Errors.Clear();
			pendingScene = null;
			activeScene = "";
			QuitRequested = false;
			suspended = 0;
			awaiting.Clear();
			buildingAssets = false;
			Time.Reset();
			Input.Reset();
			GUI.Reset();
			Physics.Reset();
			PlayerPrefs.Reset();
			Random.Reset(FixedSeed ?? 0);
			RenderSettings.skybox = null;
		}

		public static string ActiveSceneName { get { return activeScene; } }
		public static IList<GameObject> Objects { get { return objects.AsReadOnly(); } }

		internal static void Register(GameObject go)
		{
			if (!go.isAsset) objects.Add(go);
		}

		/// <summary>Runs build with new objects made as assets (not in the scene, no Awake), as prefabs are.</summary>
		public static T BuildAsset<T>(Func<T> build)
		{
			bool prev = buildingAssets;
			buildingAssets = true;
			try { return build(); }
			finally { buildingAssets = prev; }
		}

		internal static Object LoadAsset(string path, Type type)
		{
			string key = path + "|" + (type == null ? "" : type.Name);
			Object found;
			if (assets.TryGetValue(key, out found)) return found;
			found = AssetLoader == null ? null : BuildAsset(() => AssetLoader(path, type));
			// When the loader has nothing and a type is given, a new object named after the path's
			// last part stands in and is cached; Unity's Resources.Load gives null for a missing
			// asset.
			if (found == null && type != null) found = BuildAsset(() => Placeholder(path, type));
			assets[key] = found;
			return found;
		}

		static Object Placeholder(string path, Type type)
		{
			string n = path.Substring(path.LastIndexOf('/') + 1);
			if (type == typeof(GameObject)) return new GameObject(n);
			Object o = (Object)Activator.CreateInstance(type, true);
			o.name = n;
			return o;
		}

		// ---- finding ----

		internal static bool IsNamed(Type t, string n)
		{
			for (; t != null && t != typeof(Object); t = t.BaseType)
				if (t.Name == n) return true;
			return false;
		}

		internal static GameObject Find(string n)
		{
			bool rooted = n.StartsWith("/");
			string[] parts = n.Trim('/').Split(new[] { '/' }, 2);
			foreach (GameObject go in objects)
			{
				if (go.destroyed || go.name != parts[0] || !go.activeInHierarchy) continue;
				if (rooted && go.tr.parentTr != null) continue;
				if (parts.Length == 1) return go;
				Transform t = go.tr.Find(parts[1]);
				if (t != null && t.go.activeInHierarchy) return t.go;
			}
			return null;
		}

		/// <summary>
		/// Any tag string is accepted, and an unknown one finds nothing; Unity throws for a tag not
		/// defined in its tag manager.
		/// </summary>
		internal static GameObject[] FindWithTag(string tag)
		{
			List<GameObject> list = new List<GameObject>();
			foreach (GameObject go in objects)
				if (!go.destroyed && go.tag == tag && go.activeInHierarchy) list.Add(go);
			return list.ToArray();
		}

		internal static List<Object> FindObjects(Type type)
		{
			List<Object> list = new List<Object>();
			foreach (GameObject go in objects)
			{
				if (go.destroyed || !go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) list.Add(go);
				foreach (Component c in go.components)
					if (!c.destroyed && type.IsInstanceOfType(c)) list.Add(c);
			}
			return list;
		}

		// ---- lifecycle ----

		/// <summary>Brings every script under go in step with its active and enabled state.</summary>
		internal static void Refresh(GameObject go)
		{
			if (go.isAsset || go.destroyed) return;
			foreach (Component c in go.components)
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && !mb.registered) { mb.registered = true; behaviours.Add(mb); }
			}
			if (suspended > 0 || awaiting.Contains(go)) return;
			RefreshTree(go.tr);
		}

		static void RefreshTree(Transform t)
		{
			GameObject go = t.go;
			awaiting.Remove(go);
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.destroyed) continue;
				bool act = go.activeInHierarchy;
				if (act && !mb.awoken)
				{
					mb.awoken = true;
					Call(mb, "Awake");
					if (mb.destroyed) continue;
					act = go.activeInHierarchy;
				}
				bool en = act && mb.enabled;
				if (en && !mb.onEnabled)
				{
					mb.onEnabled = true;
					if (!mb.started && !mb.queued) { mb.queued = true; pendingStarts.Add(mb); }
					Call(mb, "OnEnable");
				}
				else if (!en && mb.onEnabled)
				{
					mb.onEnabled = false;
					Call(mb, "OnDisable");
				}
				if (!go.activeInHierarchy) mb.StopAllCoroutines();
			}
			foreach (Transform c in t.children.ToArray())
				if (!c.go.destroyed) RefreshTree(c);
		}

		// ---- messages ----

		static readonly Dictionary<string, MethodInfo[]> methodCache = new Dictionary<string, MethodInfo[]>();

		internal static MethodInfo[] Methods(Type type, string name)
		{
			string key = type.FullName + "::" + name;
			MethodInfo[] found;
			if (methodCache.TryGetValue(key, out found)) return found;
			found = new MethodInfo[0];
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Object); t = t.BaseType)
			{
				List<MethodInfo> list = new List<MethodInfo>();
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && !m.IsAbstract) list.Add(m);
				if (list.Count > 0) { found = list.ToArray(); break; }
			}
			methodCache[key] = found;
			return found;
		}

		internal static bool HasMethod(Component c, string name) { return Methods(c.GetType(), name).Length > 0; }

		/// <summary>Calls a message on one script; true when it has a method of that name.</summary>
		internal static bool Call(Component target, string name, object arg = null, bool hasArg = false)
		{
			MethodInfo[] ms = Methods(target.GetType(), name);
			if (ms.Length == 0) return false;
			MethodInfo pick = null;
			object[] args = null;
			foreach (MethodInfo m in ms)
			{
				ParameterInfo[] ps = m.GetParameters();
				if (ps.Length == 1 && hasArg)
				{
					object converted;
					if (Convert(arg, ps[0].ParameterType, out converted)) { pick = m; args = new[] { converted }; break; }
				}
				else if (ps.Length == 0 && pick == null) { pick = m; args = null; }
			}
			if (pick == null)
			{
				LogError("Failed to call function " + name + " of class " + target.GetType().Name);
				return true;
			}
			Invoke(target, pick, args);
			return true;
		}

		static bool Convert(object arg, Type to, out object result)
		{
			result = arg;
			if (arg == null) { result = to.IsValueType ? Activator.CreateInstance(to) : null; return true; }
			if (to.IsInstanceOfType(arg)) return true;
			if (arg is IConvertible && to.IsPrimitive)
			{
				result = System.Convert.ChangeType(arg, to);
				return true;
			}
			return false;
		}

		internal static object Invoke(Component target, MethodInfo m, object[] args)
		{
			try
			{
				object r = m.Invoke(target, args);
				IEnumerator e = r as IEnumerator;
				// An Awake that returns IEnumerator also runs as a coroutine here, which Unity
				// does not do.
				if (e != null && target is MonoBehaviour && (m.Name == "Start" || m.Name == "Awake")) StartCoroutine((MonoBehaviour)target, e);
				return r;
			}
			catch (TargetInvocationException ex)
			{
				ReportException(ex.InnerException);
				return null;
			}
		}

		internal static void ReportException(Exception ex)
		{
			LogError(ex.GetType().Name + ": " + ex.Message + "\n" + ex.StackTrace);
		}

		internal static void LogError(string message)
		{
			Errors.Add(message);
			Console.Error.WriteLine("error: " + message);
		}

		internal static void SendMessage(GameObject go, string name, object value, bool hasArg)
		{
			if (go.destroyed || !go.activeInHierarchy) return;
			bool received = false;
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour && !c.destroyed) received |= Call(c, name, value, hasArg);
			if (!received) LogError("SendMessage " + name + " has no receiver!");
		}

		/// <summary>Sends a message to every script of every active object, as the player does for app events.</summary>
		public static void Broadcast(string name, object value)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (!mb.destroyed && mb.go.activeInHierarchy) Call(mb, name, value, true);
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine co = new Coroutine();
			co.owner = owner;
			co.stack.Push(routine);
			owner.coroutines.Add(co);
			Advance(co);
			return co;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, string name, object value, bool hasArg)
		{
			MethodInfo[] ms = Methods(owner.GetType(), name);
			if (ms.Length == 0)
			{
				LogError("Coroutine '" + name + "' couldn't be started!");
				return null;
			}
			MethodInfo m = ms[0];
			object r = Invoke(owner, m, hasArg && m.GetParameters().Length == 1 ? new[] { value } : null);
			IEnumerator e = r as IEnumerator;
			return e == null ? null : StartCoroutine(owner, e);
		}

		// Runs the coroutine until it waits; finished or stopped coroutines are dropped.
		static void Advance(Coroutine co)
		{
			while (!co.done)
			{
				if (co.owner.destroyed) { co.done = true; break; }
				IEnumerator top = co.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception ex) { ReportException(ex); co.done = true; break; }
				if (!more)
				{
					co.stack.Pop();
					if (co.stack.Count == 0) { co.done = true; break; }
					continue;
				}
				object y = top.Current;
				co.waitFor = null;
				if (y is IEnumerator) { co.stack.Push((IEnumerator)y); continue; }
				if (y is Coroutine && ((Coroutine)y).done) continue;
				if (y is WaitForSeconds) co.resumeAt = Time.time + ((WaitForSeconds)y).seconds;
				else co.resumeAt = -1;
				co.waitFor = y;
				co.yieldFrame = Time.frameCount;
				break;
			}
			if (co.done) co.owner.coroutines.Remove(co);
		}

		// A coroutine goes on no earlier than the frame after the one it waited in.
		static bool Ready(Coroutine co)
		{
			if (co.yieldFrame >= Time.frameCount) return false;
			object w = co.waitFor;
			if (w is WaitForSeconds) return Time.time >= co.resumeAt;
			if (w is Coroutine) return ((Coroutine)w).done;
			if (w is WWW) return ((WWW)w).isDone;
			// Any other yielded value resumes in the next frame's coroutine pass after Update; in
			// Unity, WaitForEndOfFrame resumes late in the same frame and WaitForFixedUpdate
			// resumes after the physics step.
			return true;
		}

		static void StepCoroutines()
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
			{
				if (mb.destroyed || mb.coroutines.Count == 0) continue;
				foreach (Coroutine co in mb.coroutines.ToArray())
					if (!co.done && Ready(co)) Advance(co);
			}
		}

		// ---- instantiate and destroy ----

		internal static Object Clone(Object original)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject srcGo = original as GameObject ?? (original is Component ? ((Component)original).go : null);
			if (srcGo == null)
			{
				// A plain Object is copied by MemberwiseClone, so its reference fields point at
				// the same objects as the original's; Unity copies its serialized data instead.
				Object copy = (Object)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(original, null);
				copy.destroyed = false;
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
			bool prevAssets = buildingAssets;
			buildingAssets = false;
			suspended++;
			GameObject dst;
			try
			{
				dst = CopyTree(srcGo, null, map, pairs);
				foreach (Object o in map.Values) if (o is GameObject && o != dst) awaiting.Add((GameObject)o);
				foreach (KeyValuePair<Component, Component> p in pairs) CopyFields(p.Key, p.Value, map);
				dst.name = srcGo.name + "(Clone)";
				dst.tr.localPosition = srcGo.tr.position;
				dst.tr.localRotation = srcGo.tr.rotation;
			}
			finally
			{
				suspended--;
				buildingAssets = prevAssets;
			}
			Refresh(dst);
			foreach (Object o in map.Values) if (o is GameObject) awaiting.Remove((GameObject)o);
			return original is GameObject ? dst : map[original];
		}

		static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			GameObject dst = new GameObject(src.name);
			dst.layer = src.layer;
			dst.tag = src.tag;
			dst.selfActive = src.selfActive;
			map[src] = dst;
			map[src.tr] = dst.tr;
			dst.tr.CopyFrom(src.tr);
			if (parent != null)
			{
				dst.tr.parentTr = parent;
				parent.children.Add(dst.tr);
			}
			foreach (Component c in src.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.go = dst;
				dst.components.Add(n);
				map[c] = n;
				pairs.Add(new KeyValuePair<Component, Component>(c, n));
			}
			foreach (Transform child in src.tr.children) CopyTree(child.go, dst.tr, map, pairs);
			Refresh(dst);
			return dst;
		}

		static readonly Assembly engineAssembly = typeof(Host).Assembly;

		// Scripts keep their serialized fields (public or [SerializeField]); engine components copy all their state.
		static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
		{
			if (src is Behaviour) ((Behaviour)dst).enabled = ((Behaviour)src).enabled;
			for (Type t = src.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
			{
				bool engine = t.Assembly == engineAssembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.GetCustomAttribute<NonSerializedAttribute>() != null) continue;
					if (!engine && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
					f.SetValue(dst, Remap(f.GetValue(src), map));
				}
			}
			dst.CopyFrom(src);
		}

		static object Remap(object v, Dictionary<Object, Object> map)
		{
			Object o = v as Object;
			if (o != null)
			{
				Object m;
				return map.TryGetValue(o, out m) ? m : v;
			}
			Array a = v as Array;
			if (a != null)
			{
				Array copy = (Array)a.Clone();
				if (a.Rank == 1 && !a.GetType().GetElementType().IsValueType)
					for (int i = 0; i < a.Length; i++) copy.SetValue(Remap(a.GetValue(i), map), i);
				return copy;
			}
			IList list = v as IList;
			if (list != null && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
			{
				IList copy = (IList)Activator.CreateInstance(v.GetType());
				foreach (object e in list) copy.Add(Remap(e, map));
				return copy;
			}
			// Any other reference, such as an instance of a plain serializable class or a
			// Dictionary, ends up shared by original and copy; Unity gives the copy its own deep
			// copy of a serializable class and leaves an unserializable field at the copy's
			// initial value.
			return v;
		}

		internal static void Destroy(Object obj, float delay)
		{
			if (obj == null) return;
			pendingDestroys.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj == null) return;
			GameObject go = obj as GameObject;
			if (go != null) { DestroyTree(go); return; }
			Component c = obj as Component;
			if (c != null)
			{
				// Destroying a Transform destroys its whole object here; Unity refuses with an
				// error and leaves the object alone.
				if (c is Transform) { DestroyTree(c.go); return; }
				DestroyComponent(c);
				c.go.components.Remove(c);
				return;
			}
			obj.destroyed = true;
		}

		static void DestroyTree(GameObject go)
		{
			if (go.destroyed) return;
			if (go.tr.parentTr != null) go.tr.parentTr.children.Remove(go.tr);
			go.tr.parentTr = null;
			DestroyRecursive(go);
		}

		static void DestroyRecursive(GameObject go)
		{
			foreach (Transform child in go.tr.children.ToArray()) DestroyRecursive(child.go);
			foreach (Component c in go.components.ToArray()) DestroyComponent(c);
			go.destroyed = true;
			objects.Remove(go);
		}

		static void DestroyComponent(Component c)
		{
			if (c.destroyed) return;
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null)
			{
				if (mb.onEnabled) { mb.onEnabled = false; Call(mb, "OnDisable"); }
				if (mb.awoken) Call(mb, "OnDestroy");
				mb.StopAllCoroutines();
				behaviours.Remove(mb);
				pendingStarts.Remove(mb);
			}
			c.destroyed = true;
		}

		static void ProcessDestroys()
		{
			if (pendingDestroys.Count == 0) return;
			List<KeyValuePair<Object, float>> due = pendingDestroys.FindAll(p => p.Value <= Time.time);
			pendingDestroys.RemoveAll(p => p.Value <= Time.time);
			foreach (KeyValuePair<Object, float> p in due) DestroyNow(p.Key);
		}

		// ---- scenes ----

		internal static void RequestScene(string name, bool additive)
		{
			pendingScene = name;
			pendingAdditive = additive;
		}

		/// <summary>Loads a scene now: every object not kept goes, the builder makes the new ones, then they wake.</summary>
		public static void LoadScene(string name, bool additive = false)
		{
			if (!additive)
			{
				foreach (GameObject go in objects.ToArray())
					if (!go.destroyed && go.tr.parentTr == null && !go.keep) DestroyTree(go);
				// Delayed destroys still pending on kept objects are dropped with the rest, so
				// they never happen; in Unity, a timed Destroy on an object that survives the load
				// still runs.
				pendingDestroys.Clear();
				activeScene = name;
			}
			int first = objects.Count;
			suspended++;
			bool built;
			try { built = SceneBuilder != null && SceneBuilder(name); }
			finally { suspended--; }
			if (!built) LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
			Output("scene: " + name);
			List<GameObject> made = objects.GetRange(first, objects.Count - first);
			foreach (GameObject go in made)
				if (!go.destroyed && go.tr.parentTr == null) Refresh(go);
			// The load ends a frame: what its Awakes destroyed goes before the first Update.
			ProcessDestroys();
		}

		// ---- the frame ----

		static void CallAll(string name)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (!mb.destroyed && mb.started && mb.isActiveAndEnabled) Call(mb, name);
		}

		static void RunStarts()
		{
			while (pendingStarts.Count > 0)
			{
				MonoBehaviour[] batch = pendingStarts.ToArray();
				pendingStarts.Clear();
				foreach (MonoBehaviour mb in batch)
				{
					mb.queued = false;
					if (mb.destroyed || mb.started || !mb.isActiveAndEnabled) continue;
					mb.started = true;
					Call(mb, "Start");
				}
			}
		}

		/// <summary>For plug-in stand-ins: runs the action at the start of the next frame, as a native callback arrives.</summary>
		public static void Post(Action action) { posted.Add(action); }

		/// <summary>One frame of the player loop.</summary>
		public static void Step()
		{
			Time.Advance();
			Action[] due = posted.ToArray();
			posted.Clear();
			foreach (Action a in due)
			{
				try { a(); }
				catch (Exception ex) { ReportException(ex); }
			}
			Physics.Step();
			RunStarts();
			CallAll("Update");
			StepCoroutines();
			Animation.StepAll();
			ParticleEmitter.StepAll();
			CallAll("LateUpdate");
			GUI.BeginFrame();
			// OnGUI runs once per frame here; Unity calls it at least twice a frame, once for
			// layout and once for repaint, plus once per input event.
			CallAll("OnGUI");
			GUI.EndFrame();
			ProcessDestroys();
			if (pendingScene != null)
			{
				string s = pendingScene;
				pendingScene = null;
				LoadScene(s, pendingAdditive);
			}
			Input.EndFrame();
		}
	}
}
