// Stands in for UnityEngine.AI, Audio, Playables, Rendering, Profiling and Networking's WWW: plain components and assets that keep their values.
using System;
using System.Collections.Generic;

namespace UnityEngine.AI
{
	/// <summary>
	/// Imitates Unity's navigation, audio mixer, timeline, rendering, profiling and WWW types as
	/// plain objects that store what is set on them. The one exception is the director, which
	/// advances itself through a component it adds on Play.
	/// </summary>
	public enum ObstacleAvoidanceType { NoObstacleAvoidance, LowQualityObstacleAvoidance, MedQualityObstacleAvoidance, GoodQualityObstacleAvoidance, HighQualityObstacleAvoidance }
	public enum NavMeshPathStatus { PathComplete, PathPartial, PathInvalid }
	public class NavMeshPath { public Vector3[] corners = new Vector3[0]; public NavMeshPathStatus status; public void ClearCorners() { corners = new Vector3[0]; } }
	public struct NavMeshHit { public Vector3 position; public Vector3 normal; public float distance; public bool hit; }
	public static class NavMesh
	{
		public const int AllAreas = -1;
		/// <summary>
		/// Always succeeds and returns the input point, whereas Unity returns false when no NavMesh
		/// point lies within maxDistance.
		/// </summary>
		public static bool SamplePosition(Vector3 p, out NavMeshHit hit, float maxDistance, int areaMask) { hit = new NavMeshHit { position = p, hit = true }; return true; }
		public static bool CalculatePath(Vector3 a, Vector3 b, int mask, NavMeshPath path) { path.corners = new[] { a, b }; path.status = NavMeshPathStatus.PathComplete; return true; }
		/// <summary>
		/// Always reports no hit, whereas Unity returns true when the NavMesh boundary blocks the
		/// ray.
		/// </summary>
		public static bool Raycast(Vector3 a, Vector3 b, out NavMeshHit hit, int mask) { hit = default; return false; }
	}
	/// <summary>Keeps its destination and settings; no path finding moves it.</summary>
	public class NavMeshAgent : Behaviour
	{
		Vector3 dest;
		public Vector3 destination { get => dest; set => SetDestination(value); }
		public bool SetDestination(Vector3 d) { dest = d; hasPath = true; return true; }
		public float speed { get; set; } = 3.5f;
		public float angularSpeed { get; set; } = 120f;
		public float acceleration { get; set; } = 8f;
		public float stoppingDistance { get; set; }
		public float radius { get; set; } = 0.5f;
		public float height { get; set; } = 2f;
		public float baseOffset { get; set; }
		public bool isStopped { get; set; }
		public bool updatePosition { get; set; } = true;
		public bool updateRotation { get; set; } = true;
		public bool autoBraking { get; set; } = true;
		public bool hasPath { get; private set; }
		public bool pathPending => false;
		public bool isOnNavMesh => enabled && gameObject.activeInHierarchy;
		public bool isOnOffMeshLink => false;
		public Vector3 velocity { get; set; }
		public Vector3 desiredVelocity => Vector3.zero;
		public Vector3 nextPosition { get => transform.position; set => transform.position = value; }
		/// <summary>
		/// Straight-line distance to the destination, whereas Unity measures along the computed
		/// path.
		/// </summary>
		public float remainingDistance => hasPath ? Vector3.Distance(transform.position, dest) : 0f;
		public NavMeshPath path { get; set; } = new NavMeshPath();
		public ObstacleAvoidanceType obstacleAvoidanceType { get; set; }
		public int areaMask { get; set; } = -1;
		public bool Warp(Vector3 p) { transform.position = p; return true; }
		public void ResetPath() { hasPath = false; }
		public void Stop() { isStopped = true; }
		public void Resume() { isStopped = false; }
		public void Move(Vector3 offset) => transform.position += offset;
		public bool CalculatePath(Vector3 t, NavMeshPath p) => NavMesh.CalculatePath(transform.position, t, -1, p);
		public bool SetPath(NavMeshPath p) { path = p; hasPath = true; return true; }
	}
	public class NavMeshObstacle : Behaviour { public bool carving { get; set; } }
	/// <summary>Stands in for the NavMeshSurface component of Unity's NavMesh components: no mesh is built.</summary>
	public class NavMeshSurface : Behaviour
	{
		public void BuildNavMesh() { }
		public void RemoveData() { }
		public void UpdateNavMesh(object data) { }
		public object navMeshData { get; set; }
	}
}

namespace UnityEngine.Audio
{
	public class AudioMixerGroup : Object { public AudioMixer audioMixer { get; set; } }
	public class AudioMixerSnapshot : Object { public AudioMixer audioMixer { get; set; } public void TransitionTo(float t) { } }
	/// <summary>Keeps exposed parameters set on it.</summary>
	public class AudioMixer : Object
	{
		readonly Dictionary<string, float> values = new Dictionary<string, float>();
		/// <summary>
		/// Accepts any name, whereas Unity returns false for a parameter the mixer does not expose.
		/// </summary>
		public bool SetFloat(string name, float value) { values[name] = value; return true; }
		public bool GetFloat(string name, out float value) => values.TryGetValue(name, out value);
		public bool ClearFloat(string name) => values.Remove(name);
		public AudioMixerGroup[] FindMatchingGroups(string path) => new[] { new AudioMixerGroup { name = path, audioMixer = this } };
		public AudioMixerSnapshot FindSnapshot(string name) => new AudioMixerSnapshot { name = name, audioMixer = this };
		public AudioMixerGroup outputAudioMixerGroup { get; set; }
	}
}

namespace UnityEngine.Playables
{
	public enum PlayState { Paused, Playing, Delayed }
	public enum DirectorWrapMode { Hold, Loop, None }
	public enum DirectorUpdateMode { DSPClock, GameTime, UnscaledGameTime, Manual }
	public class PlayableAsset : ScriptableObject { public virtual double duration => 1.0; }
	/// <summary>Plays a timeline by the clock: time advances each frame and stopped fires at its end (wrap mode None).</summary>
	public class PlayableDirector : Behaviour
	{
		public PlayableAsset playableAsset { get; set; }
		public double time { get; set; }
		public double initialTime { get; set; }
		public double duration => playableAsset != null ? playableAsset.duration : durationOverride;
		public double durationOverride { get; set; } = 1.0;
		public PlayState state { get; private set; }
		public DirectorWrapMode extrapolationMode { get; set; } = DirectorWrapMode.None;
		public DirectorUpdateMode timeUpdateMode { get; set; } = DirectorUpdateMode.GameTime;
		public bool playOnAwake { get; set; }
		public event Action<PlayableDirector> played, paused, stopped;
		public void Play() { state = PlayState.Playing; played?.Invoke(this); Driver.Add(this); }
		public void Play(PlayableAsset a) { playableAsset = a; Play(); }
		public void Pause() { state = PlayState.Paused; paused?.Invoke(this); }
		public void Resume() { state = PlayState.Playing; }
		public void Stop() { if (state == PlayState.Paused && time == 0) return; state = PlayState.Paused; time = 0; stopped?.Invoke(this); }
		public void Evaluate() { }
		public void RebuildGraph() { }
		public void SetGenericBinding(Object key, Object value) { }
		internal void Tick(float dt)
		{
			if (state != PlayState.Playing) return;
			time += dt;
			if (time >= duration)
			{
				if (extrapolationMode == DirectorWrapMode.Loop) time = 0;
				else if (extrapolationMode == DirectorWrapMode.Hold) time = duration;
				else Stop();
			}
		}
		/// <summary>
		/// Added once per GameObject on Play, it ticks every enabled director there each frame.
		/// Unity advances directors without adding any component.
		/// </summary>
		class Driver : MonoBehaviour
		{
			internal static void Add(PlayableDirector d) { if (d.gameObject.GetComponent<Driver>() == null) d.gameObject.AddComponent<Driver>(); }
			void Update() { foreach (var d in GetComponents<PlayableDirector>()) if (d.enabled) d.Tick(d.timeUpdateMode == DirectorUpdateMode.UnscaledGameTime ? Time.unscaledDeltaTime : Time.deltaTime); }
		}
	}
}

namespace UnityEngine.Rendering
{
	public enum ShadowCastingMode { Off, On, TwoSided, ShadowsOnly }
	public enum ReflectionProbeUsage { Off, BlendProbes, BlendProbesAndSkybox, Simple }
	public struct RenderTargetIdentifier { public int nameID; public RenderTargetIdentifier(int nameID) { this.nameID = nameID; } }
	/// <summary>Runs nothing; keeps the blits recorded on it.</summary>
	public class CommandBuffer
	{
		public readonly List<(RenderTargetIdentifier source, RenderTargetIdentifier destination, object material, int pass)> blits = new List<(RenderTargetIdentifier, RenderTargetIdentifier, object, int)>();
	}
}

namespace UnityEngine.Profiling
{
	public static class Profiler
	{
		public static void BeginSample(string name) { }
		public static void BeginSample(string name, Object target) { }
		public static void EndSample() { }
		public static long GetTotalAllocatedMemoryLong() => GC.GetTotalMemory(false);
	}
}

namespace UnityEngine
{
	/// <summary>Stands in for Unity's WWW: reads local files (file:// addresses); there is no network.</summary>
	[Obsolete]
	public class WWW : CustomYieldInstruction, IDisposable
	{
		public string url { get; }
		public string error { get; }
		public byte[] bytes { get; } = new byte[0];
		/// <summary>
		/// Reads the file synchronously in the constructor, so isDone is already true; Unity loads
		/// asynchronously.
		/// </summary>
		public WWW(string url)
		{
			this.url = url;
			var path = url.StartsWith("file://") ? url.Substring(7) : url;
			try { bytes = System.IO.File.ReadAllBytes(path); } catch (Exception e) { error = e.Message; }
		}
		public string text => System.Text.Encoding.UTF8.GetString(bytes);
		public bool isDone => true;
		public float progress => 1f;
		public override bool keepWaiting => false;
		public AudioClip GetAudioClip() => GetAudioClip(false, false);
		public AudioClip GetAudioClip(bool threeD) => GetAudioClip(threeD, false);
		public AudioClip GetAudioClip(bool threeD, bool stream) => error == null ? new AudioClip { name = System.IO.Path.GetFileNameWithoutExtension(url), length = bytes.Length / 176400f } : null;
		public AudioClip GetAudioClip(bool threeD, bool stream, AudioType t) => GetAudioClip(threeD, stream);
		public void Dispose() { }
	}
	public enum AudioType { UNKNOWN, ACC, AIFF, MOD = 12, MPEG = 13, OGGVORBIS = 14, WAV = 20 }
}
