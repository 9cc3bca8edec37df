// Stands in for the Unity player loop: the host's entry (Step, Reset, assets, scenes), lifecycle messages, coroutines, Invoke and Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Coroutine> running = new List<Coroutine>();
		class InvokeCall { public MonoBehaviour mb; public string name; public float time; public float repeat; }
		static readonly List<InvokeCall> invokes = new List<InvokeCall>();
		static readonly List<(Object obj, float time)> toDestroy = new List<(Object, float)>();
		static readonly Dictionary<(Type, string, int), MethodInfo> methodCache = new Dictionary<(Type, string, int), MethodInfo>();
		internal static int creatingAssets;
		static float fixedAccumulator;

		/// <summary>Exceptions thrown by game code during messages, logged as Unity would.</summary>
		public static readonly List<Exception> Exceptions = new List<Exception>();

		// ---- host entry ----
		/// <summary>Runs one frame: Start, FixedUpdate, Update, coroutines, Invoke timers, LateUpdate, end of frame, destroys, scene loads.</summary>
		public static void Step(float deltaTime = 1f / 60f)
		{
			Time.BeginFrame(deltaTime);
			Input.BeginFrame();
			SceneManagement.SceneManager.ProcessLoads();
			RunStarts();
			fixedAccumulator += Time.deltaTime;
			while (fixedAccumulator >= Time.fixedDeltaTime && Time.fixedDeltaTime > 0)
			{
				fixedAccumulator -= Time.fixedDeltaTime;
				ForEachBehaviour("FixedUpdate");
				TickCoroutines(Phase.Fixed);
			}
			ForEachBehaviour("Update");
			TickCoroutines(Phase.Update);
			TickInvokes();
			ForEachBehaviour("LateUpdate");
			TickCoroutines(Phase.EndOfFrame);
			// Destroy requests run only here, after LateUpdate and after WaitForEndOfFrame
			// coroutines have resumed. Those coroutines therefore still see objects destroyed
			// earlier in the same frame. Unity destroys them after the Update loop and before
			// rendering, and rendering comes before the end of frame.
			ProcessDestroys();
			Input.EndFrame();
		}

		/// <summary>Runs frames for the given game time.</summary>
		public static void Run(float seconds, float deltaTime = 1f / 60f)
		{
			int n = Mathf.CeilToInt(seconds / deltaTime);
			for (int i = 0; i < n; i++) Step(deltaTime);
		}

		/// <summary>Destroys every object and clears the engine's state (between tests).</summary>
		public static void Reset()
		{
			// Objects are only flagged as destroyed here, and no OnDisable or OnDestroy message is
			// sent. Unity sends both when a scene's objects are destroyed, for example on unload.
			foreach (var g in objects.ToArray()) { g.destroyed = true; foreach (var c in g.components) c.destroyed = true; }
			objects.Clear(); running.Clear(); invokes.Clear(); toDestroy.Clear(); Exceptions.Clear();
			fixedAccumulator = 0; creatingAssets = 0;
			Time.Reset(); Input.Reset(); Screen.Reset(); PlayerPrefs.DeleteAll(); Resources.Reset();
			SceneManagement.SceneManager.Reset();
			EventSystems.EventSystem.current = null;
			Cursor.lockState = CursorLockMode.None; Cursor.visible = true;
		}

		/// <summary>Builds an asset (a prefab): objects made inside build are not in any scene and get no messages until instantiated.</summary>
		public static GameObject CreateAsset(string name, Action<GameObject> build = null)
		{
			creatingAssets++;
			try { var g = new GameObject(name); build?.Invoke(g); return g; }
			finally { creatingAssets--; }
		}

		/// <summary>Registers an asset under a Resources path, as the engine would find it in a Resources folder.</summary>
		public static void RegisterResource(string path, Object asset) => Resources.Register(path, asset);

		/// <summary>Registers the code that builds a scene's objects when the scene is loaded.</summary>
		public static void RegisterScene(string name, Action build) => SceneManagement.SceneManager.Register(name, build);

		// ---- object registry ----
		internal static void Register(GameObject g) => objects.Add(g);
		internal static IEnumerable<GameObject> AllObjects() => objects.Where(g => !g.destroyed).ToArray();
		internal static IEnumerable<GameObject> Roots() => AllObjects().Where(g => g.transform.parent == null);
		internal static IEnumerable<Object> FindAll(Type t, bool includeInactive)
		{
			if (t == typeof(GameObject) || t == typeof(Object)) return AllObjects().Where(g => includeInactive || g.activeInHierarchy).Cast<Object>();
			return AllObjects().Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.components.Where(c => !c.destroyed && t.IsInstanceOfType(c) && (includeInactive || !(c is Behaviour b) || b.enabled))).Cast<Object>();
		}
		static IEnumerable<MonoBehaviour> LiveBehaviours() =>
			objects.ToArray().Where(g => !g.destroyed && g.activeInHierarchy).SelectMany(g => g.components.ToArray()).OfType<MonoBehaviour>();

		// ---- messages ----
		internal static MethodInfo FindMethod(Type type, string name, int args)
		{
			var key = (type, name, args);
			if (methodCache.TryGetValue(key, out var m)) return m;
			for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
			{
				var ms = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(x => x.Name == name && !x.IsGenericMethodDefinition).ToArray();
				m = ms.FirstOrDefault(x => x.GetParameters().Length == args) ?? ms.FirstOrDefault(x => x.GetParameters().Length <= 1);
				if (m != null) break;
			}
			if (m == null && args == 0)
			{
				for (var t = type; t != null && m == null; t = t.BaseType)
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name && x.GetParameters().Length == 0);
			}
			methodCache[key] = m;
			return m;
		}

		internal static bool CallMessage(Object target, string name, object arg = null, bool hasArg = false)
		{
			var m = FindMethod(target.GetType(), name, hasArg ? 1 : 0);
			if (m == null) return false;
			Invoke(target, m, arg);
			return true;
		}

		static void Invoke(Object target, MethodInfo m, object arg)
		{
			try
			{
				var ps = m.GetParameters();
				object[] args = null;
				if (ps.Length == 1)
				{
					var pt = ps[0].ParameterType;
					if (arg != null && !pt.IsInstanceOfType(arg) && arg is IConvertible) arg = Convert.ChangeType(arg, pt);
					if (arg == null && pt.IsValueType) arg = Activator.CreateInstance(pt);
					args = new[] { arg };
				}
				var r = m.Invoke(target, args);
				if (r is IEnumerator e && target is MonoBehaviour mb) mb.StartCoroutine(e);
			}
			catch (TargetInvocationException ex) { Report(ex.InnerException); }
			catch (Exception ex) when (!(ex is OutOfMemoryException)) { Report(ex); }
		}

		internal static void Report(Exception ex)
		{
			Exceptions.Add(ex);
			Debug.LogException(ex);
		}

		internal static bool SendMessageTo(GameObject g, string name, object value)
		{
			if (g == null || !g.activeInHierarchy) return false;
			bool any = false;
			foreach (var c in g.components.ToArray().OfType<MonoBehaviour>())
			{
				if (c.destroyed) continue;
				var m = FindMethod(c.GetType(), name, value == null ? 0 : 1);
				if (m == null) continue;
				any = true;
				Invoke(c, m, value);
			}
			return any;
		}

		// ---- lifecycle ----
		internal static void ComponentAdded(Component c)
		{
			if (!(c is MonoBehaviour mb) || !c.gameObject.activeInHierarchy) return;
			Awaken(mb);
			if (mb.enabled && !mb.destroyed && !mb.enabledCalled) { mb.enabledCalled = true; CallMessage(mb, "OnEnable"); }
		}

		static void Awaken(MonoBehaviour mb)
		{
			if (mb.awoken) return;
			mb.awoken = true;
			CallMessage(mb, "Awake");
		}

		internal static Dictionary<GameObject, bool> ActiveSnapshot(GameObject g) =>
			g.SelfAndDescendants(true).ToDictionary(x => x, x => x.activeInHierarchy);

		internal static void ActiveChanged(GameObject g, Dictionary<GameObject, bool> before)
		{
			foreach (var x in g.SelfAndDescendants(true).ToArray())
			{
				if (!before.TryGetValue(x, out bool was)) continue;
				bool now = x.activeInHierarchy;
				if (was == now) continue;
				foreach (var mb in x.components.ToArray().OfType<MonoBehaviour>())
				{
					if (mb.destroyed) continue;
					if (now)
					{
						Awaken(mb);
						if (mb.enabled && !mb.enabledCalled && x.activeInHierarchy) { mb.enabledCalled = true; CallMessage(mb, "OnEnable"); }
					}
					else
					{
						if (mb.enabledCalled) { mb.enabledCalled = false; CallMessage(mb, "OnDisable"); }
						foreach (var co in mb.coroutines.ToArray()) StopCoroutine(co);
					}
				}
			}
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (!(b is MonoBehaviour mb) || mb.gameObject == null || !mb.gameObject.activeInHierarchy || mb.destroyed) return;
			if (mb.enabled && !mb.enabledCalled) { Awaken(mb); mb.enabledCalled = true; CallMessage(mb, "OnEnable"); }
			else if (!mb.enabled && mb.enabledCalled) { mb.enabledCalled = false; CallMessage(mb, "OnDisable"); }
		}

		static void RunStarts()
		{
			for (int pass = 0; pass < 10; pass++)
			{
				var pending = LiveBehaviours().Where(mb => !mb.started && mb.awoken && mb.enabled && !mb.destroyed).ToArray();
				if (pending.Length == 0) return;
				foreach (var mb in pending)
				{
					if (mb.started || mb.destroyed || !mb.isActiveAndEnabled) continue;
					mb.started = true;
					CallMessage(mb, "Start");
				}
			}
		}

		static void ForEachBehaviour(string message)
		{
			foreach (var mb in LiveBehaviours().ToArray())
			{
				if (!mb.started || mb.destroyed || !mb.isActiveAndEnabled) continue;
				var m = FindMethod(mb.GetType(), message, 0);
				if (m != null) Invoke(mb, m, null);
			}
		}

		// ---- coroutines ----
		enum Phase { Update, Fixed, EndOfFrame }
		class CoState { public float resumeAt; public int frame; }
		static readonly Dictionary<Coroutine, CoState> states = new Dictionary<Coroutine, CoState>();

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, Coroutine parent)
		{
			var c = new Coroutine { routine = routine, owner = owner, parent = parent };
			owner.coroutines.Add(c);
			running.Add(c);
			states[c] = new CoState();
			Advance(c);
			return c;
		}

		internal static void StopCoroutine(Coroutine c)
		{
			if (c.done) return;
			c.done = true;
			running.Remove(c);
			states.Remove(c);
			c.owner?.coroutines.Remove(c);
			if (c.child != null) StopCoroutine(c.child);
		}

		static void Advance(Coroutine c)
		{
			var st = states[c];
			st.frame = Time.frameCount;
			while (true)
			{
				bool more;
				try { more = c.routine.MoveNext(); }
				catch (Exception ex) { Report(ex); more = false; }
				if (!more || c.done) { Finish(c); return; }
				object y = c.routine.Current;
				c.waitingOn = y;
				switch (y)
				{
					case WaitForSecondsRealtime wr: st.resumeAt = Time.realtimeSinceStartup + wr.waitTime; return;
					case CustomYieldInstruction _: return;
					case IEnumerator nested:
						var child = StartCoroutine(c.owner, nested, c);
						if (child.done) continue;
						c.child = child; c.waitingOn = child;
						return;
					case Coroutine co:
						if (co.done) continue;
						return;
					case WaitForSeconds w: st.resumeAt = Time.time + w.seconds; return;
					default: return;
				}
			}
		}

		static void Finish(Coroutine c)
		{
			if (c.done) return;
			c.done = true;
			running.Remove(c);
			states.Remove(c);
			c.owner?.coroutines.Remove(c);
		}

		static void TickCoroutines(Phase phase)
		{
			foreach (var c in running.ToArray())
			{
				if (c.done || !states.TryGetValue(c, out var st)) continue;
				if (c.owner == null || c.owner.destroyed) { StopCoroutine(c); continue; }
				object y = c.waitingOn;
				if (y is Coroutine child && c.child == child) continue; // resumed by its child
				bool ready;
				switch (y)
				{
					case WaitForFixedUpdate _: ready = phase == Phase.Fixed; break;
					case WaitForEndOfFrame _: ready = phase == Phase.EndOfFrame; break;
					case WaitForSeconds _: ready = phase == Phase.Update && Time.time >= st.resumeAt; break;
					case WaitForSecondsRealtime _: ready = phase == Phase.Update && Time.realtimeSinceStartup >= st.resumeAt; break;
					case CustomYieldInstruction cy: ready = phase == Phase.Update && !cy.keepWaiting; break;
					case AsyncOperation op: ready = phase == Phase.Update && op.isDone; break;
					case Coroutine co: ready = phase == Phase.Update && co.done; break;
					default: ready = phase == Phase.Update && st.frame < Time.frameCount; break;
				}
				if (!ready) continue;
				Advance(c);
				if (c.done && c.parent != null && !c.parent.done && c.parent.child == c)
				{
					c.parent.child = null;
					Advance(c.parent);
				}
			}
		}

		// ---- Invoke ----
		internal static void AddInvoke(MonoBehaviour mb, string name, float time, float repeat) =>
			invokes.Add(new InvokeCall { mb = mb, name = name, time = Time.time + time, repeat = repeat });
		internal static void CancelInvoke(MonoBehaviour mb, string name) => invokes.RemoveAll(i => i.mb == (object)mb && (name == null || i.name == name));
		internal static bool IsInvoking(MonoBehaviour mb, string name) => invokes.Any(i => i.mb == (object)mb && (name == null || i.name == name));
		static void TickInvokes()
		{
			foreach (var i in invokes.ToArray())
			{
				if (i.mb.destroyed) { invokes.Remove(i); continue; }
				if (Time.time < i.time || !invokes.Contains(i)) continue;
				if (i.repeat > 0) i.time += i.repeat; else invokes.Remove(i);
				if (!CallMessage(i.mb, i.name)) Debug.LogError("Trying to Invoke method: " + i.mb.GetType().Name + "." + i.name + " couldn't be called.");
			}
		}

		// ---- Destroy ----
		internal static void ScheduleDestroy(Object o, float t) => toDestroy.Add((o, Time.time + t));
		static void ProcessDestroys()
		{
			foreach (var d in toDestroy.ToArray())
			{
				if (d.time > Time.time) continue;
				toDestroy.Remove(d);
				DestroyNow(d.obj);
			}
		}

		internal static void DestroyNow(Object o)
		{
			if (Object.IsNull(o)) return;
			switch (o)
			{
				case GameObject g:
					foreach (var ch in g.transform.children.ToArray()) DestroyNow(ch.gameObject);
					bool active = g.activeInHierarchy;
					foreach (var c in g.components.ToArray()) DestroyComponent(c, active);
					g.transform.m_Parent?.children.Remove(g.transform);
					g.destroyed = true;
					objects.Remove(g);
					break;
				case Transform t:
					Debug.LogError("Can't destroy Transform component of '" + t.name + "'.");
					break;
				case Component c:
					DestroyComponent(c, c.gameObject != null && c.gameObject.activeInHierarchy);
					c.gameObject?.components.Remove(c);
					break;
				default:
					o.destroyed = true;
					break;
			}
		}

		static void DestroyComponent(Component c, bool active)
		{
			if (c.destroyed) return;
			if (c is MonoBehaviour mb)
			{
				if (mb.enabledCalled && active) { mb.enabledCalled = false; CallMessage(mb, "OnDisable"); }
				if (mb.awoken) CallMessage(mb, "OnDestroy");
				foreach (var co in mb.coroutines.ToArray()) StopCoroutine(co);
				invokes.RemoveAll(i => i.mb == (object)mb);
			}
			c.destroyed = true;
		}
	}
}
