// Stand-in for the Unity player loop: objects, lifecycle messages, coroutines, frames and scene
// loading from the plain JSON layouts under Scenes/ (plain .NET replacement, not the engine).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static bool s_BuildingAsset;
		static readonly List<GameObject> s_Objects = new List<GameObject>();
		static readonly List<Object> s_DestroyQueue = new List<Object>();
		static readonly List<AsyncOperation> s_PendingLoads = new List<AsyncOperation>();
		static readonly Dictionary<string, MethodInfo[]> s_Methods = new Dictionary<string, MethodInfo[]>();

		/// <summary>Errors thrown by game code during messages and coroutines (logged, as Unity does).</summary>
		public static readonly List<Exception> Errors = new List<Exception>();
		public static string LoadedScene { get; private set; }
		public static bool QuitRequested { get; internal set; }
		public static string DataFolder { get { return AppContext.BaseDirectory; } }

		/// <summary>Forgets every object, the save cache and the clocks: a fresh start of the program.</summary>
		public static void Reset()
		{
			foreach (GameObject go in s_Objects)
			{
				go.m_Destroyed = true;
				foreach (Component c in go.m_Components) c.m_Destroyed = true;
			}
			s_Objects.Clear();
			s_DestroyQueue.Clear();
			s_PendingLoads.Clear();
			Errors.Clear();
			Resources.ClearCache();
			PlayerPrefs.Unload();
			Time.Reset();
			Input.Reset();
			LoadedScene = null;
			QuitRequested = false;
		}

		// ---- objects ----

		internal static void Register(GameObject go)
		{
			if (!go.m_IsAsset) s_Objects.Add(go);
		}

		public static IEnumerable<GameObject> Objects { get { return s_Objects.ToArray(); } }

		public static IEnumerable<GameObject> Roots
		{
			get
			{
				foreach (GameObject go in s_Objects.ToArray())
					if (!go.m_Destroyed && go.transform.parent == null) yield return go;
			}
		}

		internal static GameObject Find(string name)
		{
			if (name.Contains("/"))
			{
				bool rooted = name.StartsWith("/");
				string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
				foreach (GameObject go in s_Objects)
				{
					if (go.m_Destroyed || go.name != parts[0] || (rooted && go.transform.parent != null)) continue;
					Transform t = parts.Length > 1 ? go.transform.Find(parts[1]) : go.transform;
					if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
				}
				return null;
			}
			foreach (GameObject go in s_Objects)
				if (go.name == name && go.activeInHierarchy) return go;
			return null;
		}

		internal static GameObject[] FindWithTag(string tag)
		{
			List<GameObject> list = new List<GameObject>();
			foreach (GameObject go in s_Objects) if (go.tag == tag && go.activeInHierarchy) list.Add(go);
			return list.ToArray();
		}

		internal static Object FindObjectOfType(Type type)
		{
			foreach (GameObject go in s_Objects)
			{
				if (!go.activeInHierarchy) continue;
				if (type == typeof(GameObject)) return go;
				Component c = go.GetComponent(type);
				if (c != null) return c;
			}
			return null;
		}

		static void Walk(GameObject go, List<GameObject> list)
		{
			list.Add(go);
			foreach (Transform c in go.transform.m_Children.ToArray()) Walk(c.gameObject, list);
		}

		// ---- lifecycle ----

		static bool Live(GameObject go) { return !go.m_IsAsset && !go.m_Destroyed; }

		static void Activate(Component c)
		{
			Behaviour b = c as Behaviour;
			if (b == null || c.m_Destroyed || !c.gameObject.activeInHierarchy) return;
			if (!b.m_Awoken) { b.m_Awoken = true; Invoke(b, "Awake", null, false); }
			if (b.enabled && !b.m_OnEnabled && !c.m_Destroyed && c.gameObject.activeInHierarchy)
			{
				b.m_OnEnabled = true;
				Invoke(b, "OnEnable", null, false);
			}
		}

		static void Deactivate(Component c)
		{
			Behaviour b = c as Behaviour;
			if (b == null) return;
			if (b.m_OnEnabled) { b.m_OnEnabled = false; Invoke(b, "OnDisable", null, false); }
			if (b is MonoBehaviour mb && !mb.gameObject.activeInHierarchy) mb.StopAllCoroutines();
		}

		static void ActivateTree(GameObject root)
		{
			List<GameObject> list = new List<GameObject>();
			Walk(root, list);
			foreach (GameObject go in list)
				foreach (Component c in go.m_Components.ToArray()) Activate(c);
		}

		internal static void ComponentAdded(Component c)
		{
			if (Live(c.gameObject) && !s_Building) Activate(c);
		}

		internal static void ActiveChanged(GameObject go, bool was) { HierarchyChanged(go, was); }
		internal static void ParentChanged(GameObject go, bool was) { HierarchyChanged(go, was); }

		static void HierarchyChanged(GameObject go, bool was)
		{
			if (!Live(go) || s_Building) return;
			bool now = go.activeInHierarchy;
			if (was == now) return;
			List<GameObject> list = new List<GameObject>();
			Walk(go, list);
			foreach (GameObject g in list)
			{
				if (now && !g.activeInHierarchy) continue;
				foreach (Component c in g.m_Components.ToArray())
				{
					if (now) Activate(c); else Deactivate(c);
				}
			}
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (!Live(b.gameObject) || s_Building || !b.gameObject.activeInHierarchy) return;
			if (b.enabled) Activate(b);
			else if (b.m_OnEnabled) { b.m_OnEnabled = false; Invoke(b, "OnDisable", null, false); }
		}

		internal static void Destroy(Object obj, bool immediate)
		{
			if (ReferenceEquals(obj, null) || obj.m_Destroyed) return;
			if (immediate) DestroyNow(obj);
			else if (!s_DestroyQueue.Contains(obj)) s_DestroyQueue.Add(obj);
		}

		static void DestroyNow(Object obj)
		{
			if (obj.m_Destroyed) return;
			if (obj is GameObject go)
			{
				List<GameObject> list = new List<GameObject>();
				Walk(go, list);
				foreach (GameObject g in list)
					foreach (Component c in g.m_Components.ToArray()) DestroyComponent(c);
				foreach (GameObject g in list) { g.m_Destroyed = true; s_Objects.Remove(g); }
				Transform p = go.transform.m_Parent;
				if (p != null) p.m_Children.Remove(go.transform);
			}
			else if (obj is Transform t) DestroyNow(t.gameObject);
			else if (obj is Component c)
			{
				DestroyComponent(c);
				c.gameObject.m_Components.Remove(c);
			}
			else obj.m_Destroyed = true;
		}

		static void DestroyComponent(Component c)
		{
			if (c.m_Destroyed) return;
			if (c is Behaviour b && !c.gameObject.m_IsAsset)
			{
				if (b.m_OnEnabled) { b.m_OnEnabled = false; Invoke(b, "OnDisable", null, false); }
				if (b is MonoBehaviour mb) mb.StopAllCoroutines();
				if (b.m_Awoken) Invoke(b, "OnDestroy", null, false);
			}
			c.m_Destroyed = true;
		}

		// ---- messages ----

		static MethodInfo[] Methods(Type type, string name)
		{
			string key = type.FullName + "::" + name;
			if (s_Methods.TryGetValue(key, out MethodInfo[] found)) return found;
			List<MethodInfo> list = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= 1 && !list.Exists(x => x.GetBaseDefinition() == m.GetBaseDefinition()))
						list.Add(m);
			found = list.ToArray();
			s_Methods[key] = found;
			return found;
		}

		/// <summary>Calls a method by name the way Unity sends a message; errors are logged, not thrown.</summary>
		internal static object Invoke(Component target, string name, object arg, bool forCoroutine)
		{
			MethodInfo[] ms = Methods(target.GetType(), name);
			if (ms.Length == 0)
			{
				if (forCoroutine) Debug.LogError("Coroutine '" + name + "' couldn't be started!");
				return null;
			}
			MethodInfo m = Array.Find(ms, x => x.GetParameters().Length == (arg != null ? 1 : 0)) ?? ms[0];
			object[] args = m.GetParameters().Length == 1 ? new[] { arg } : null;
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException e) { Report(e.InnerException); }
			return null;
		}

		internal static void Report(Exception e)
		{
			Errors.Add(e);
			Debug.LogError(e.ToString());
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			Coroutine c = new Coroutine { routine = routine, owner = owner, methodName = methodName };
			owner.m_Coroutines.Add(c);
			Step(c);
			return c;
		}

		static int s_Frame;

		static void Step(Coroutine c)
		{
			c.lastFrame = s_Frame;
			try
			{
				if (!c.routine.MoveNext()) { c.done = true; return; }
			}
			catch (Exception e) { c.done = true; Report(e); return; }
			object cur = c.routine.Current;
			if (cur is WaitForSeconds w) c.waitUntil = Time.time + w.m_Seconds;
			if (cur is IEnumerator nested) cur = StartCoroutine(c.owner, nested, null);
			c.waiting = cur;
		}

		static bool Ready(Coroutine c)
		{
			object w = c.waiting;
			if (w is WaitForSeconds) return Time.time >= c.waitUntil;
			if (w is Coroutine other) return other.done;
			if (w is AsyncOperation op) return op.isDone;
			return true;
		}

		// ---- frames ----

		static List<Behaviour> LiveBehaviours()
		{
			List<Behaviour> list = new List<Behaviour>();
			foreach (GameObject go in s_Objects.ToArray())
				if (go.activeInHierarchy)
					foreach (Component c in go.m_Components.ToArray())
						if (c is Behaviour b && !c.m_Destroyed) list.Add(b);
			return list;
		}

		static bool Runs(Behaviour b) { return !b.m_Destroyed && b.enabled && b.gameObject.activeInHierarchy; }

		/// <summary>Runs one frame: Start, Update, coroutines, LateUpdate, destroys, scene loads.</summary>
		public static void Frame()
		{
			s_Frame++;
			Time.Advance();
			StartPending();
			foreach (Behaviour b in LiveBehaviours()) if (Runs(b) && b.m_Started) Invoke(b, "Update", null, false);
			foreach (Behaviour b in LiveBehaviours())
			{
				if (!(b is MonoBehaviour mb)) continue;
				foreach (Coroutine c in mb.m_Coroutines.ToArray())
					if (!c.done && c.lastFrame != s_Frame && !mb.m_Destroyed && mb.gameObject.activeInHierarchy && Ready(c)) Step(c);
				mb.m_Coroutines.RemoveAll(x => x.done);
			}
			foreach (Behaviour b in LiveBehaviours()) if (Runs(b) && b.m_Started) Invoke(b, "LateUpdate", null, false);
			// OnGUI is called once a frame; nothing is drawn.
			foreach (Behaviour b in LiveBehaviours()) if (Runs(b) && b.m_Started) Invoke(b, "OnGUI", null, false);
			foreach (AsyncOperation op in s_PendingLoads.ToArray())
			{
				if (!op.allowSceneActivation) continue;
				s_PendingLoads.Remove(op);
				op.m_Activate();
				op.m_Done = true;
			}
			// After the loads, so an object that destroys itself in Awake of a loaded scene is gone before Start.
			while (s_DestroyQueue.Count > 0)
			{
				Object o = s_DestroyQueue[0];
				s_DestroyQueue.RemoveAt(0);
				DestroyNow(o);
			}
			Input.EndFrame();
		}

		/// <summary>Start for every enabled object not yet started, as the player does before a frame's
		/// Updates (and so before NGUI's Update delivers a touch).</summary>
		public static void StartPending()
		{
			// Objects made during a Start get their own Start before the Update pass.
			for (bool started = true; started; )
			{
				started = false;
				foreach (Behaviour b in LiveBehaviours())
				{
					if (!Runs(b) || b.m_Started || !b.m_Awoken) continue;
					b.m_Started = started = true;
					if (Invoke(b, "Start", null, false) is IEnumerator e && b is MonoBehaviour mb) StartCoroutine(mb, e, null);
				}
			}
		}

		public static void Frames(int count) { for (int i = 0; i < count; i++) Frame(); }

		/// <summary>What the player does on quit: OnApplicationQuit to every object.</summary>
		public static void Quit()
		{
			foreach (Behaviour b in LiveBehaviours()) Invoke(b, "OnApplicationQuit", null, false);
			QuitRequested = true;
		}

		// ---- scenes ----

		internal static AsyncOperation QueueLoad(string scene, bool additive)
		{
			AsyncOperation op = new AsyncOperation();
			op.m_Activate = () => LoadScene(scene, additive);
			s_PendingLoads.Add(op);
			return op;
		}

		/// <summary>Loads a scene now from Scenes/NAME.json; all but the kept objects go unless additive.</summary>
		public static void LoadScene(string scene, bool additive = false)
		{
			string path = Path.Combine(DataFolder, "Scenes", scene + ".json");
			if (!File.Exists(path)) { Debug.LogError("Scene '" + scene + "' couldn't be loaded: no " + path); return; }
			if (!additive)
			{
				foreach (GameObject go in s_Objects.ToArray())
					if (!go.m_Destroyed && go.transform.parent == null && !go.m_Persistent) DestroyNow(go);
				LoadedScene = scene;
			}
			List<GameObject> roots = Layout.Build(File.ReadAllText(path), false);
			foreach (GameObject go in roots) ActivateTree(go);
		}

		internal static bool s_Building;

		internal static void BeginBuild(bool asset) { s_Building = true; s_BuildingAsset = asset; }
		internal static void EndBuild() { s_Building = false; s_BuildingAsset = false; }

		// ---- instantiate ----

		internal static Object Clone(Object original)
		{
			if (original is GameObject go) return CloneTree(go, null);
			if (original is Component c)
			{
				Dictionary<Object, Object> map = new Dictionary<Object, Object>();
				CloneTree(c.gameObject, map);
				return map[c];
			}
			Object copy = original.ShallowCopy();
			copy.m_Destroyed = false;
			return copy;
		}

		static GameObject CloneTree(GameObject original, Dictionary<Object, Object> map)
		{
			map = map ?? new Dictionary<Object, Object>();
			GameObject root = CloneObjects(original, map, null);
			root.name = original.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Key is Component src) Layout.CopyFields(src, (Component)pair.Value, map);
			if (!s_Building) ActivateTree(root);
			return root;
		}

		static GameObject CloneObjects(GameObject original, Dictionary<Object, Object> map, Transform parent)
		{
			GameObject copy = new GameObject(original.name, false);
			copy.tag = original.tag;
			copy.layer = original.layer;
			copy.m_Active = original.m_Active;
			map[original] = copy;
			Transform t = copy.transform;
			t.localPosition = original.transform.localPosition;
			t.localScale = original.transform.localScale;
			t.localRotation = original.transform.localRotation;
			if (parent != null) { t.m_Parent = parent; parent.m_Children.Add(t); }
			map[original.transform] = t;
			foreach (Component c in original.m_Components)
			{
				if (c is Transform || c.m_Destroyed) continue;
				Component nc = (Component)Activator.CreateInstance(c.GetType(), true);
				nc.m_GameObject = copy;
				copy.m_Components.Add(nc);
				map[c] = nc;
			}
			foreach (Transform child in original.transform.m_Children) CloneObjects(child.gameObject, map, t);
			return copy;
		}
	}

	/// <summary>Marks a private field as an inspector value, as in Unity.</summary>
	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }
}
