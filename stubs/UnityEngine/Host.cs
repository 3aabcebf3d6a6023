// Stand-in for the Unity engine (UnityEngine): the frame loop, scene loading and the Host driver for tests and the example.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	/// <summary>Drives the stand-in engine: scenes, frames, keys, clicks.</summary>
	public static class Host
	{
		/// <summary>Urls given to Application.OpenURL, in order.</summary>
		public static readonly List<string> OpenedUrls = new List<string>();
		/// <summary>Errors logged (Debug.LogError, exceptions thrown by engine callbacks), in order.</summary>
		public static readonly List<string> Errors = new List<string>();
		public static bool QuitRequested { get; internal set; }

		/// <summary>Destroys every object and clears scenes, time, input, PlayerPrefs and the stand-in's other state.</summary>
		public static void Reset()
		{
			Engine.Reset();
			OpenedUrls.Clear();
			Errors.Clear();
			QuitRequested = false;
		}

		public static void RegisterScene(string name, Action build) { Engine.s_scenes[name] = build; }

		/// <summary>At once: drops the objects not kept by DontDestroyOnLoad, then builds the scene.</summary>
		public static void LoadScene(string name)
		{
			if (!Engine.s_scenes.ContainsKey(name)) throw new ArgumentException("No scene registered as '" + name + "'");
			Engine.DoLoad(name);
		}

		public static string CurrentScene { get { return Engine.s_currentScene; } }

		/// <summary>One frame of dt seconds.</summary>
		public static void Step(float dt = 1f / 30f) { Engine.Step(dt); }

		/// <summary>Frames of dt until seconds have passed.</summary>
		public static void Run(float seconds, float dt = 1f / 30f)
		{
			int n = Math.Max(1, (int)Math.Ceiling(seconds / dt - 1e-4));
			for (int i = 0; i < n; i++) Engine.Step(dt);
		}

		/// <summary>Input.GetKeyDown(key) / GetKey(key) are true during the next frame.</summary>
		public static void PressKey(KeyCode key) { Input.s_pending.Add(key); }

		/// <summary>A press and release: OnPress(true), one frame (a press lasts at least a frame), then OnPress(false) and OnClick.</summary>
		public static void Click(GameObject go)
		{
			go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
			Step();
			go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
			go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		}

		/// <summary>A template object: outside the scene and the frame loop, no Awake; Instantiate copies it into the scene.</summary>
		public static GameObject CreatePrefab(string name) { return new GameObject(name, false); }

		/// <summary>Live scene objects, children included (and those kept by DontDestroyOnLoad).</summary>
		public static IEnumerable<GameObject> Objects { get { return Engine.LiveObjects(); } }
	}

	internal static class Engine
	{
		class InvokeEntry { public MonoBehaviour owner; public string method; public float due; }
		class PendingLoad { public string name; public AsyncOperation op; }
		class PendingDestroy { public Object obj; public float due; }

		internal static readonly Dictionary<string, Action> s_scenes = new Dictionary<string, Action>();
		internal static string s_currentScene = "";
		static readonly List<GameObject> s_objects = new List<GameObject>();
		static readonly List<InvokeEntry> s_invokes = new List<InvokeEntry>();
		static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
		static readonly List<PendingLoad> s_loads = new List<PendingLoad>();
		static readonly List<PendingDestroy> s_destroys = new List<PendingDestroy>();
		static readonly Dictionary<string, MethodInfo> s_methods = new Dictionary<string, MethodInfo>();
		static readonly Dictionary<string, Type> s_types = new Dictionary<string, Type>();

		internal static void Reset()
		{
			foreach (GameObject go in s_objects.ToArray())
				if (!go.m_destroyed && go.m_transform.m_parent == null) DestroyNow(go);
			s_objects.Clear();
			s_scenes.Clear();
			s_currentScene = "";
			s_invokes.Clear();
			s_coroutines.Clear();
			s_loads.Clear();
			s_destroys.Clear();
			Time.Reset();
			Input.Reset();
			PlayerPrefs.DeleteAll();
			Resources.Reset();
			// After a reset the screen is always 1280 by 720, and these fields can be assigned; in
			// Unity, Screen.width and Screen.height are read-only and come from the real window or
			// display.
			Screen.width = 1280;
			Screen.height = 720;
			Application.targetFrameRate = -1;
			Random.InitState(Environment.TickCount);
		}

		// ---- objects ----

		internal static GameObject[] LiveObjects() { return s_objects.ToArray(); }

		internal static void Register(GameObject root)
		{
			foreach (GameObject go in GameObject.Descendants(root, true))
				if (!go.m_live && !go.m_destroyed) { go.m_live = true; s_objects.Add(go); }
		}

		static void Unregister(GameObject root)
		{
			foreach (GameObject go in GameObject.Descendants(root, true))
				if (go.m_live) { go.m_live = false; s_objects.Remove(go); }
		}

		/// <summary>Follows the new parent in or out of the scene, then runs what activation changed.</summary>
		internal static void Reparented(GameObject go)
		{
			Transform p = go.m_transform.m_parent;
			if (p != null && p.gameObject.m_live && !go.m_live) Register(go);
			else if (p != null && !p.gameObject.m_live && go.m_live) Unregister(go);
			if (go.m_live) Refresh(go);
		}

		/// <summary>Brings every component under go in line with its active/enabled state: Awake, OnEnable, OnDisable.</summary>
		internal static void Refresh(GameObject go, bool recurse = true)
		{
			if (!go.m_live || go.m_destroyed) return;
			foreach (Component c in go.m_components.ToArray())
			{
				if (c.m_destroyed) continue;
				if (go.activeInHierarchy && !c.m_awoken)
				{
					c.m_awoken = true;
					if (c is MonoBehaviour) CallMessage(c, "Awake");
					if (c.m_destroyed || go.m_destroyed) continue;
				}
				bool on = go.activeInHierarchy && (!(c is Behaviour) || ((Behaviour)c).m_enabled);
				if (on && !c.m_enabledCalled)
				{
					c.m_enabledCalled = true;
					c.EngineEnable();
					if (c is MonoBehaviour) CallMessage(c, "OnEnable");
				}
				else if (!on && c.m_enabledCalled)
				{
					c.m_enabledCalled = false;
					c.EngineDisable();
					if (c is MonoBehaviour) CallMessage(c, "OnDisable");
				}
				if (!go.activeInHierarchy && c is MonoBehaviour)
					foreach (Coroutine co in ((MonoBehaviour)c).m_coroutines.ToArray()) StopCoroutine(co);
			}
			if (recurse)
				foreach (Transform child in go.m_transform.m_children.ToArray()) Refresh(child.gameObject);
		}

		internal static void QueueDestroy(Object obj, float t)
		{
			s_destroys.Add(new PendingDestroy { obj = obj, due = Time.time + t });
		}

		/// <summary>OnDisable then OnDestroy down the tree; the objects then equal null.</summary>
		internal static void DestroyNow(Object obj)
		{
			if (obj.m_destroyed) return;
			GameObject go = obj as GameObject;
			Component comp = obj as Component;
			if (go != null)
			{
				List<GameObject> tree = GameObject.Descendants(go, true);
				List<Component> comps = new List<Component>();
				foreach (GameObject g in tree) comps.AddRange(g.m_components);
				foreach (Component c in comps) Disable(c);
				foreach (Component c in comps) Finish(c);
				if (go.m_transform.m_parent != null) go.m_transform.m_parent.m_children.Remove(go.m_transform);
				foreach (GameObject g in tree)
				{
					g.m_destroyed = true;
					if (g.m_live) { g.m_live = false; s_objects.Remove(g); }
				}
			}
			else if (comp != null)
			{
				if (comp is Transform) { Debug.LogError("Can't destroy Transform component of '" + comp.name + "'"); return; }
				Disable(comp);
				Finish(comp);
				comp.m_gameObject.m_components.Remove(comp);
			}
			else obj.m_destroyed = true;
		}

		static void Disable(Component c)
		{
			if (!c.m_enabledCalled) return;
			c.m_enabledCalled = false;
			c.EngineDisable();
			if (c is MonoBehaviour) CallMessage(c, "OnDisable");
		}

		static void Finish(Component c)
		{
			if (c.m_destroyed) return;
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null)
			{
				foreach (Coroutine co in mb.m_coroutines.ToArray()) StopCoroutine(co);
				s_invokes.RemoveAll(e => e.owner == mb);
				if (c.m_awoken && c.m_gameObject.m_live) CallMessage(c, "OnDestroy");
			}
			c.m_destroyed = true;
		}

		// ---- reflection ----

		/// <summary>A method by name and parameter count, of any access, looked up the class chain (cached).</summary>
		internal static MethodInfo FindMethod(Type type, string name, int paramCount)
		{
			string key = type.AssemblyQualifiedName + ":" + name + ":" + paramCount;
			MethodInfo found;
			if (s_methods.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject) && t != typeof(object); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length == paramCount && !m.ContainsGenericParameters) { found = m; break; }
				if (found != null) break;
			}
			s_methods[key] = found;
			return found;
		}

		/// <summary>Calls a lifecycle message; an exception is logged (as Unity does) and the frame goes on.</summary>
		internal static object CallMessage(object target, string name)
		{
			MethodInfo m = FindMethod(target.GetType(), name, 0);
			if (m == null) return null;
			object result = null;
			try { result = m.Invoke(target, null); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
			if (result is IEnumerator && target is MonoBehaviour) StartCoroutine((MonoBehaviour)target, (IEnumerator)result);
			return result;
		}

		/// <summary>SendMessage's delivery to one component; exceptions reach the caller.</summary>
		internal static bool SendTo(Component c, string name, object value)
		{
			MethodInfo m = FindMethod(c.GetType(), name, 1);
			object[] args = null;
			if (m != null && (value == null || m.GetParameters()[0].ParameterType.IsInstanceOfType(value))) args = new[] { value };
			else m = FindMethod(c.GetType(), name, 0);
			if (m == null) return false;
			try { m.Invoke(c, args); }
			catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
			return true;
		}

		internal static Type FindType(string name)
		{
			Type found;
			if (s_types.TryGetValue(name, out found)) return found;
			List<Type> matches = new List<Type>();
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type[] types;
				try { types = a.GetTypes(); }
				catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
				foreach (Type t in types)
				{
					if (t.FullName == name) { s_types[name] = t; return t; }
					if (t.Name == name) matches.Add(t);
				}
			}
			if (matches.Count > 1) matches = matches.Where(t => typeof(Object).IsAssignableFrom(t)).ToList();
			if (matches.Count != 1) throw new ArgumentException(matches.Count == 0 ? "No type named '" + name + "'" : "Type name '" + name + "' is ambiguous: use the full name");
			return s_types[name] = matches[0];
		}

		// ---- invoke ----

		internal static void AddInvoke(MonoBehaviour owner, string method, float time)
		{
			s_invokes.Add(new InvokeEntry { owner = owner, method = method, due = Time.time + time });
		}

		static void RunInvokes()
		{
			foreach (InvokeEntry e in s_invokes.ToArray())
			{
				if (e.due > Time.time || !s_invokes.Contains(e)) continue;
				if (e.owner.m_destroyed) { s_invokes.Remove(e); continue; }
				s_invokes.Remove(e);
				if (FindMethod(e.owner.GetType(), e.method, 0) == null)
					Debug.LogError("Trying to Invoke method: " + e.owner.GetType().Name + "." + e.method + " couldn't be called.");
				else CallMessage(e.owner, e.method);
			}
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null) return null;
			if (owner.m_destroyed || !owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine { m_owner = owner };
			co.m_stack.Push(routine);
			owner.m_coroutines.Add(co);
			s_coroutines.Add(co);
			Advance(co);
			return co;
		}

		internal static void StopCoroutine(Coroutine co)
		{
			co.m_done = true;
			co.m_owner.m_coroutines.Remove(co);
			s_coroutines.Remove(co);
		}

		static void Advance(Coroutine co)
		{
			while (!co.m_done)
			{
				IEnumerator top = co.m_stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); StopCoroutine(co); return; }
				if (co.m_done) return;
				if (!more)
				{
					co.m_stack.Pop();
					if (co.m_stack.Count == 0) { StopCoroutine(co); return; }
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator) { co.m_stack.Push((IEnumerator)y); continue; }
				co.m_wait = y;
				co.m_yieldFrame = Time.frameCount;
				if (y is WaitForSeconds) co.m_waitUntil = Time.time + ((WaitForSeconds)y).m_seconds;
				return;
			}
		}

		static bool Ready(Coroutine co)
		{
			object w = co.m_wait;
			if (w is AsyncOperation) return ((AsyncOperation)w).isDone;
			if (w is Coroutine) return ((Coroutine)w).m_done;
			if (Time.frameCount <= co.m_yieldFrame) return false;
			if (w is WaitForSeconds) return Time.time >= co.m_waitUntil;
			return true;
		}

		static void RunCoroutines()
		{
			foreach (Coroutine co in s_coroutines.ToArray())
				if (!co.m_done && !co.m_owner.m_destroyed && Ready(co)) Advance(co);
		}

		// ---- the frame ----

		static List<MonoBehaviour> Running()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in s_objects.ToArray())
				foreach (Component c in go.m_components)
					if (c is MonoBehaviour && c.m_enabledCalled && !c.m_destroyed) list.Add((MonoBehaviour)c);
			return list;
		}

		static void CallAll(List<MonoBehaviour> list, string message)
		{
			foreach (MonoBehaviour b in list)
				if (b.m_enabledCalled && !b.m_destroyed && b.m_started) CallMessage(b, message);
		}

		internal static void Step(float dt)
		{
			Time.Advance(dt);
			Input.NextFrame();
			foreach (MonoBehaviour b in Running())
				if (!b.m_started && b.m_enabledCalled && !b.m_destroyed) { b.m_started = true; CallMessage(b, "Start"); }
			List<MonoBehaviour> running = Running();
			// FixedUpdate runs exactly once per Step, whatever dt is, unlike Unity, which runs it
			// zero or more times a frame on its own fixed timestep.
			CallAll(running, "FixedUpdate");
			CallAll(running, "Update");
			foreach (GameObject go in s_objects.ToArray())
				foreach (Component c in go.m_components.ToArray())
					if (c.m_enabledCalled && !c.m_destroyed && !(c is MonoBehaviour)) c.EngineFrame();
			RunInvokes();
			RunCoroutines();
			CallAll(Running(), "LateUpdate");
			PostRender();
			FlushDestroys();
			RunLoads();
		}

		/// <summary>OnPostRender to the enabled scripts on the object of each enabled camera on an active object.</summary>
		static void PostRender()
		{
			foreach (GameObject go in s_objects.ToArray())
				foreach (Component c in go.m_components.ToArray())
					if (c is Camera && c.m_enabledCalled && !c.m_destroyed) CallAll(go.m_components.OfType<MonoBehaviour>().ToList(), "OnPostRender");
		}

		static void FlushDestroys()
		{
			foreach (PendingDestroy d in s_destroys.ToArray())
			{
				if (d.due > Time.time) continue;
				s_destroys.Remove(d);
				DestroyNow(d.obj);
			}
		}

		internal static void RequestLoad(string name, AsyncOperation op)
		{
			s_loads.Add(new PendingLoad { name = name, op = op });
		}

		/// <summary>Loads asked before this frame's end, in order; a held async load holds later async ones (not plain LoadLevel).</summary>
		static void RunLoads()
		{
			bool held = false;
			foreach (PendingLoad p in s_loads.ToArray())
			{
				if (p.op != null && (held || !p.op.allowSceneActivation)) { held = true; continue; }
				s_loads.Remove(p);
				if (!s_scenes.ContainsKey(p.name)) { Debug.LogError("Level '" + p.name + "' couldn't be loaded: no scene registered under that name"); continue; }
				DoLoad(p.name);
				if (p.op != null) p.op.m_isDone = true;
			}
		}

		internal static void DoLoad(string name)
		{
			foreach (GameObject go in s_objects.ToArray())
				if (!go.m_destroyed && go.m_transform.m_parent == null && !go.m_keep) DestroyNow(go);
			s_currentScene = name;
			Time.s_timeSinceLevelLoad = 0f;
			s_scenes[name]();
			FlushDestroys();
		}
	}
}
