// Part of the plain stand-in for the Unity engine: Engine, the control class the host and tests drive (frames, life cycle, messages, scenes).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static partial class Engine
	{
		public static float FrameTime = 1f / 30f;
		public static Action<string> SceneMissing = DefaultSceneMissing;

		internal static List<GameObject> s_objects = new List<GameObject>();
		internal static List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
		internal static List<Coroutine> s_coroutines = new List<Coroutine>();
		internal static List<AsyncOperation> s_pendingOps = new List<AsyncOperation>();
		internal static string s_level = "", s_pendingLevel;
		static List<Object> s_destroyQueue = new List<Object>();
		static Dictionary<string, Action> s_scenes = new Dictionary<string, Action>();
		static Dictionary<(Type, string), MethodInfo[]> s_methods = new Dictionary<(Type, string), MethodInfo[]>();
		static int s_building;
		const double Epsilon = 1e-6;

		static partial void ResetPeripherals();

		static void DefaultSceneMissing(string name) { Debug.LogWarning("No scene named '" + name + "' is built here; the scene is empty."); }

		/// <summary>Fresh state: every object gone (no messages), no scenes, Time at zero; then the peripherals' reset.</summary>
		public static void Reset()
		{
			// As when the game closes: the live objects get OnDisable and OnDestroy first.
			foreach (GameObject go in s_objects.FindAll(g => !g.m_destroyed && g.m_transform.m_parent == null))
				DestroyNow(go);
			MarkDestroyed(s_objects);
			s_objects.Clear();
			s_behaviours.Clear();
			s_coroutines.Clear();
			s_pendingOps.Clear();
			s_destroyQueue.Clear();
			s_scenes.Clear();
			s_level = "";
			s_pendingLevel = null;
			s_building = 0;
			FrameTime = 1f / 30f;
			SceneMissing = DefaultSceneMissing;
			Time.Reset();
			ResetPeripherals();
		}

		public static void RegisterScene(string name, Action build) { s_scenes[name] = build; }

		/// <summary>The root objects of the scene (active or not), prefabs and destroyed objects left out.</summary>
		public static GameObject[] Roots
		{
			get { return s_objects.FindAll(g => !g.m_destroyed && g.m_transform.m_parent == null && !g.m_asset).ToArray(); }
		}

		/// <summary>A prefab root: kept out of the scene like Unity's assets; objects parented under it are part of it.</summary>
		public static GameObject NewPrefab(string name)
		{
			GameObject go = new GameObject(name);
			go.m_asset = true;
			return go;
		}

		/// <summary>Runs build with Awake/OnEnable held back, then wakes the scene, as Unity does after loading a scene's objects and their values.</summary>
		public static void Build(Action build)
		{
			s_building++;
			try
			{
				build();
			}
			finally
			{
				s_building--;
			}
			if (s_building == 0)
				foreach (GameObject go in Roots)
					RefreshTree(go);
		}

		public static bool RunUntil(Func<bool> condition, int maxFrames)
		{
			for (int i = 0; i < maxFrames; i++)
			{
				if (condition())
					return true;
				Step();
			}
			return condition();
		}

		/// <summary>One frame: Start, Update, coroutines, FixedUpdate, LateUpdate, OnGUI, destroy queue, Time, pending level load.</summary>
		public static void Step()
		{
			Time.BeginFrame();
			MonoBehaviour[] mbs = s_behaviours.ToArray();
			foreach (MonoBehaviour mb in mbs)
				if (mb.m_onEnabled && !mb.m_started && !mb.m_destroyed)
				{
					mb.m_started = true;
					Call(mb, "Start", null, false);
				}
			// Update comes before FixedUpdate here, which runs at most once a frame; Unity runs
			// FixedUpdate first, zero or more times a frame as fixed steps fall due.
			CallEnabled(mbs, "Update");
			ResumeCoroutines();
			// As in Unity, no fixed step runs while time stands still.
			if (Time.timeScale > 0f)
				CallEnabled(mbs, "FixedUpdate");
			CallEnabled(mbs, "LateUpdate");
			// OnGUI is called once a frame here; Unity calls it at least twice a frame, once for
			// the layout event and once for the repaint.
			CallEnabled(mbs, "OnGUI");
			// Queued Destroy calls take effect after OnGUI here; Unity carries them out after the
			// Update loop, before the frame renders.
			Object[] doomed = s_destroyQueue.ToArray();
			s_destroyQueue.Clear();
			foreach (Object obj in doomed)
				DestroyNow(obj);
			Time.EndFrame();
			if (s_pendingLevel != null)
				LoadPendingLevel();
			s_objects.RemoveAll(g => g.m_destroyed);
			s_behaviours.RemoveAll(b => b.m_destroyed);
		}

		static void CallEnabled(MonoBehaviour[] mbs, string message)
		{
			foreach (MonoBehaviour mb in mbs)
				if (mb.m_onEnabled && mb.m_started && !mb.m_destroyed)
					Call(mb, message, null, false);
		}

		static void LoadPendingLevel()
		{
			string name = s_pendingLevel;
			s_pendingLevel = null;
			foreach (GameObject go in Roots)
				if (!go.m_keep)
					DestroyNow(go);
			s_level = name;
			Time.s_sinceLevel = 0;
			Action build;
			if (s_scenes.TryGetValue(name, out build))
				Build(build);
			else
				Build(() => SceneMissing(name));
			foreach (AsyncOperation op in s_pendingOps)
				op.m_done = true;
			s_pendingOps.Clear();
		}

		// ---- objects ----

		internal static IEnumerable<GameObject> ActiveObjects()
		{
			foreach (GameObject go in s_objects.ToArray())
				if (go.Live)
					yield return go;
		}

		/// <summary>The object, and with tree its children depth first.</summary>
		internal static List<GameObject> Objects(GameObject go, bool tree)
		{
			List<GameObject> gos = new List<GameObject> { go };
			if (tree)
				foreach (Transform c in go.m_transform.m_children)
					gos.AddRange(Objects(c.m_gameObject, true));
			return gos;
		}

		static List<MonoBehaviour> Behaviours(List<GameObject> gos)
		{
			List<MonoBehaviour> mbs = new List<MonoBehaviour>();
			foreach (GameObject g in gos)
				foreach (Component c in g.m_components)
					if (c is MonoBehaviour)
						mbs.Add((MonoBehaviour)c);
			return mbs;
		}

		internal static Component AddComponent(GameObject go, Type t)
		{
			if (t == null || !typeof(Component).IsAssignableFrom(t) || t.IsAbstract)
			{
				Debug.LogError("AddComponent asking for invalid type " + t);
				return null;
			}
			Component c = (Component)Activator.CreateInstance(t, true);
			Attach(go, c);
			if (c is MonoBehaviour)
				Refresh((MonoBehaviour)c);
			return c;
		}

		internal static void Attach(GameObject go, Component c)
		{
			c.m_gameObject = go;
			go.m_components.Add(c);
			if (c is MonoBehaviour)
				s_behaviours.Add((MonoBehaviour)c);
		}

		internal static void QueueDestroy(Object obj)
		{
			if (!Object.IsNull(obj))
				s_destroyQueue.Add(obj);
		}

		internal static void DestroyNow(Object obj)
		{
			if (Object.IsNull(obj))
				return;
			GameObject go = obj as GameObject;
			Component comp = obj as Component;
			if (comp is Transform)
			{
				Debug.LogError("Destroying the transform component is not allowed.");
				return;
			}
			List<GameObject> gos = go != null ? Objects(go, true) : new List<GameObject>();
			List<MonoBehaviour> mbs = Behaviours(gos);
			if (comp is MonoBehaviour)
				mbs.Add((MonoBehaviour)comp);
			foreach (MonoBehaviour mb in mbs)
				if (mb.m_onEnabled && !mb.m_destroyed)
				{
					mb.m_onEnabled = false;
					Call(mb, "OnDisable", null, false);
				}
			foreach (MonoBehaviour mb in mbs)
				if (mb.m_awoken && !mb.m_destroyed)
					Call(mb, "OnDestroy", null, false);
			foreach (MonoBehaviour mb in mbs)
				StopCoroutines(mb);
			if (go != null)
			{
				Transform p = go.m_transform.m_parent;
				if ((object)p != null)
					p.m_children.Remove(go.m_transform);
				MarkDestroyed(gos);
			}
			else if (comp != null)
				comp.m_gameObject.m_components.Remove(comp);
			obj.m_destroyed = true;
		}

		static void MarkDestroyed(List<GameObject> gos)
		{
			foreach (GameObject g in gos)
			{
				g.m_destroyed = true;
				foreach (Component c in g.m_components)
					c.m_destroyed = true;
			}
		}

		// ---- life cycle ----

		internal static void RefreshTree(GameObject go)
		{
			foreach (MonoBehaviour mb in Behaviours(Objects(go, true)))
				Refresh(mb);
		}

		/// <summary>Brings a behaviour's Awake/OnEnable/OnDisable up to date with its object's state.</summary>
		internal static void Refresh(MonoBehaviour mb)
		{
			if (mb.m_destroyed || s_building > 0)
				return;
			bool active = mb.m_gameObject.Live;
			if (!active)
				StopCoroutines(mb);
			if (active && !mb.m_awoken)
			{
				mb.m_awoken = true;
				Call(mb, "Awake", null, false);
				if (mb.m_destroyed)
					return;
				active = mb.m_gameObject.Live;
			}
			bool on = active && mb.m_enabled && mb.m_awoken;
			if (on != mb.m_onEnabled)
			{
				mb.m_onEnabled = on;
				Call(mb, on ? "OnEnable" : "OnDisable", null, false);
			}
		}

		// ---- messages ----

		internal static void Send(GameObject go, bool broadcast, string name, object value, bool hasArg, SendMessageOptions options)
		{
			bool found = false;
			foreach (GameObject g in Objects(go, broadcast))
			{
				if (!g.Live)
					continue;
				foreach (Component c in g.m_components.ToArray())
					if (c is MonoBehaviour && !c.m_destroyed && Call((MonoBehaviour)c, name, value, hasArg))
						found = true;
			}
			if (!found && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + name + " has no receiver!");
		}

		/// <summary>Calls the named method of a script by reflection; an IEnumerator result runs as a coroutine. False when it has none.</summary>
		internal static bool Call(MonoBehaviour mb, string name, object value, bool hasArg)
		{
			MethodInfo m = FindMethod(mb.GetType(), name, value, hasArg);
			if (m == null)
				return false;
			IEnumerator e = Invoke(mb, m, value) as IEnumerator;
			if (e != null)
				mb.StartCoroutine(e);
			return true;
		}

		internal static object Invoke(MonoBehaviour mb, MethodInfo m, object value)
		{
			try
			{
				return m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { value });
			}
			catch (TargetInvocationException ex)
			{
				Debug.LogException(ex.InnerException ?? ex);
			}
			catch (Exception ex)
			{
				Debug.LogException(ex);
			}
			return null;
		}

		internal static MethodInfo FindMethod(Type type, string name, object value, bool hasArg)
		{
			MethodInfo[] ms;
			(Type, string) key = (type, name);
			if (!s_methods.TryGetValue(key, out ms))
			{
				List<MethodInfo> l = new List<MethodInfo>();
				for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1)
							l.Add(m);
				s_methods[key] = ms = l.ToArray();
			}
			if (hasArg)
				foreach (MethodInfo m in ms)
				{
					ParameterInfo[] ps = m.GetParameters();
					if (ps.Length == 1 && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value)))
						return m;
				}
			foreach (MethodInfo m in ms)
				if (m.GetParameters().Length == 0)
					return m;
			return null;
		}

		// ---- coroutines ----

		/// <summary>Runs a coroutine on to its next wait; a finished CustomYieldInstruction does not hold it.</summary>
		internal static void Run(Coroutine c)
		{
			c.m_frame = Time.s_frameCount;
			object y;
			do
			{
				try
				{
					if (!c.m_routine.MoveNext())
					{
						c.m_done = true;
						return;
					}
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					c.m_done = true;
					return;
				}
				y = c.m_routine.Current;
			}
			while (!c.m_done && y is CustomYieldInstruction && !((CustomYieldInstruction)y).keepWaiting);
			c.m_wait = y as CustomYieldInstruction;
			c.m_until = y is WaitForSeconds ? Time.s_time + ((WaitForSeconds)y).m_Seconds : 0;
		}

		static void ResumeCoroutines()
		{
			foreach (Coroutine c in s_coroutines.ToArray())
				if (!c.m_done && c.m_frame != Time.s_frameCount && c.m_until <= Time.s_time + Epsilon && (c.m_wait == null || !c.m_wait.keepWaiting))
					Run(c);
			s_coroutines.RemoveAll(c => c.m_done);
		}

		internal static void StopCoroutines(MonoBehaviour mb)
		{
			foreach (Coroutine c in s_coroutines)
				if (ReferenceEquals(c.m_owner, mb))
					c.m_done = true;
		}
	}
}
