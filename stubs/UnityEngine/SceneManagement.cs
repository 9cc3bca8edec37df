// Stands in for UnityEngine.SceneManagement: scenes loaded by name, built by code the host registers.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }

	public struct Scene : IEquatable<Scene>
	{
		internal int id;
		public string name { get; internal set; }
		public int buildIndex { get; internal set; }
		public int handle => id;
		public bool isLoaded { get { int me = id; return SceneManager.loaded.Any(s => s.id == me); } }
		/// <summary>
		/// Returns the scene name here, whereas Unity's path is the project path of the scene
		/// asset.
		/// </summary>
		public string path => name;
		public bool IsValid() => id != 0;
		public int rootCount => GetRootGameObjects().Length;
		public GameObject[] GetRootGameObjects() { var me = this; return Engine.Roots().Where(g => g.scene == me).ToArray(); }
		public static bool operator ==(Scene a, Scene b) => a.id == b.id;
		public static bool operator !=(Scene a, Scene b) => a.id != b.id;
		public bool Equals(Scene o) => id == o.id;
		public override bool Equals(object o) => o is Scene s && s.id == id;
		public override int GetHashCode() => id;
	}

	public static class SceneManager
	{
		static readonly List<string> buildOrder = new List<string>();
		static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
		internal static readonly List<Scene> loaded = new List<Scene>();
		static Scene active;
		static int nextId = 2;
		internal static Scene dontDestroyScene = new Scene { id = 1, name = "DontDestroyOnLoad", buildIndex = -1 };
		class Pending { public string name; public LoadSceneMode mode; public AsyncOperation op; public int frames; }
		static readonly List<Pending> pending = new List<Pending>();

		public static event Action<Scene, LoadSceneMode> sceneLoaded;
		public static event Action<Scene> sceneUnloaded;
		public static event Action<Scene, Scene> activeSceneChanged;

		internal static void Register(string name, Action build)
		{
			if (!buildOrder.Contains(name)) buildOrder.Add(name);
			builders[name] = build;
		}
		internal static void Reset()
		{
			loaded.Clear(); pending.Clear(); active = default;
		}

		public static int sceneCount => loaded.Count;
		public static int sceneCountInBuildSettings => buildOrder.Count;
		public static Scene GetActiveScene()
		{
			if (!active.IsValid()) { active = new Scene { id = nextId++, name = "Untitled", buildIndex = -1 }; loaded.Add(active); }
			return active;
		}
		public static bool SetActiveScene(Scene s) { if (!s.isLoaded) return false; var old = active; active = s; activeSceneChanged?.Invoke(old, s); return true; }
		public static Scene GetSceneAt(int i) => loaded[i];
		public static Scene GetSceneByName(string n) => loaded.FirstOrDefault(s => s.name == n);
		public static Scene GetSceneByBuildIndex(int i) => loaded.FirstOrDefault(s => s.buildIndex == i);

		static string NameOf(int index) => index >= 0 && index < buildOrder.Count ? buildOrder[index] : throw new ArgumentException("Scene with build index " + index + " couldn't be loaded.");
		public static void LoadScene(string name) => LoadScene(name, LoadSceneMode.Single);
		public static void LoadScene(int index) => LoadScene(NameOf(index), LoadSceneMode.Single);
		public static void LoadScene(int index, LoadSceneMode mode) => LoadScene(NameOf(index), mode);
		public static void LoadScene(string name, LoadSceneMode mode) => Queue(name, mode, 0);
		public static AsyncOperation LoadSceneAsync(string name) => LoadSceneAsync(name, LoadSceneMode.Single);
		public static AsyncOperation LoadSceneAsync(int index) => LoadSceneAsync(NameOf(index), LoadSceneMode.Single);
		public static AsyncOperation LoadSceneAsync(int index, LoadSceneMode mode) => LoadSceneAsync(NameOf(index), mode);
		public static AsyncOperation LoadSceneAsync(string name, LoadSceneMode mode) => Queue(name, mode, 3);

		static AsyncOperation Queue(string name, LoadSceneMode mode, int frames)
		{
			if (!builders.ContainsKey(name)) { Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings."); return null; }
			var p = new Pending { name = name, mode = mode, op = new AsyncOperation(), frames = frames };
			pending.Add(p);
			return p.op;
		}

		/// <summary>Called at the start of each frame: advances async loads and completes those that are due.</summary>
		internal static void ProcessLoads()
		{
			foreach (var p in pending.ToArray())
			{
				if (p.frames > 0)
				{
					p.frames--;
					// Each waiting frame raises progress by 0.3, capped at 0.9, so an async load
					// here finishes after three frames. Unity's progress follows the real loading
					// instead.
					p.op.progress = Mathf.Min(0.9f, p.op.progress + 0.3f);
					continue;
				}
				if (!p.op.allowSceneActivation) { p.op.progress = 0.9f; continue; }
				pending.Remove(p);
				Load(p.name, p.mode);
				p.op.Complete();
			}
		}

		static void Load(string name, LoadSceneMode mode)
		{
			if (mode == LoadSceneMode.Single)
			{
				foreach (var g in Engine.Roots().Where(g => g.scene != dontDestroyScene).ToArray()) Engine.DestroyNow(g);
				foreach (var s in loaded.ToArray()) { loaded.Remove(s); sceneUnloaded?.Invoke(s); }
			}
			var scene = new Scene { id = nextId++, name = name, buildIndex = buildOrder.IndexOf(name) };
			loaded.Add(scene);
			var old = active;
			if (mode == LoadSceneMode.Single || !active.IsValid()) active = scene;
			// The scene's contents are created in the loaded scene, then it becomes active as Unity does on a single load.
			var keep = active;
			active = scene;
			Time.levelLoadTime = Time.time;
			try { builders[name]?.Invoke(); }
			catch (Exception ex) { Engine.Report(ex); }
			active = keep;
			if (old != active) activeSceneChanged?.Invoke(old, active);
			sceneLoaded?.Invoke(scene, mode);
		}

		public static AsyncOperation UnloadSceneAsync(string name) => UnloadSceneAsync(GetSceneByName(name));
		public static AsyncOperation UnloadSceneAsync(int index) => UnloadSceneAsync(GetSceneByBuildIndex(index));
		/// <summary>
		/// This stub destroys the scene's roots and removes the scene at once, then returns an
		/// already completed operation. Unity unloads over later frames and refuses to unload the
		/// last loaded scene.
		/// </summary>
		public static AsyncOperation UnloadSceneAsync(Scene s)
		{
			if (!s.isLoaded) return null;
			foreach (var g in Engine.Roots().Where(g => g.scene == s).ToArray()) Engine.DestroyNow(g);
			loaded.Remove(s);
			if (active == s) active = loaded.FirstOrDefault();
			sceneUnloaded?.Invoke(s);
			return AsyncOperation.Completed();
		}
	}
}
