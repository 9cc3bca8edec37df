// Stands in for UnityEngine's built-in components and assets (rendering, audio, physics, animation, camera, particles): they keep the values set on them and draw nothing.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	// ---- assets ----
	public class Texture : Object
	{
		public int width = 64, height = 64;
		public FilterMode filterMode { get; set; }
		public TextureWrapMode wrapMode { get; set; }
	}
	public enum FilterMode { Point, Bilinear, Trilinear }
	public enum TextureWrapMode { Repeat, Clamp, Mirror, MirrorOnce }
	public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }
	public class Texture2D : Texture
	{
		Color[] pixels;
		public Texture2D(int w, int h) { width = w; height = h; pixels = new Color[w * h]; }
		public Texture2D(int w, int h, TextureFormat f, bool mip) : this(w, h) { }
		public void SetPixel(int x, int y, Color c) => pixels[y * width + x] = c;
		public Color GetPixel(int x, int y) => pixels[y * width + x];
		public void SetPixels(Color[] c) => pixels = (Color[])c.Clone();
		public Color[] GetPixels() => (Color[])pixels.Clone();
		public void Apply() { }
		/// <summary>
		/// Each read makes a new 4x4 texture whose pixels keep the default color, unlike Unity,
		/// which gives one shared texture of white or black pixels.
		/// </summary>
		public static Texture2D whiteTexture => new Texture2D(4, 4);
		public static Texture2D blackTexture => new Texture2D(4, 4);
	}
	public enum RenderTextureFormat { ARGB32, Depth, Default = 7 }
	public class RenderTexture : Texture
	{
		public RenderTexture(int w, int h, int d) { width = w; height = h; }
		public RenderTexture(int w, int h, int d, RenderTextureFormat f) : this(w, h, d) { }
		public static RenderTexture active { get; set; }
		public bool Create() => true;
		public void Release() { }
		public static RenderTexture GetTemporary(int w, int h) => new RenderTexture(w, h, 0);
		public static void ReleaseTemporary(RenderTexture t) { }
	}
	public class Sprite : Object
	{
		public Texture2D texture { get; set; }
		public Rect rect { get; set; }
		public Rect textureRect => rect;
		public Vector2 pivot { get; set; }
		/// <summary>
		/// Centered on the origin whatever the pivot, unlike Unity, where the pivot shifts the
		/// bounds; size is rect over pixelsPerUnit, so 200x100 at 100 gives 2x1.
		/// </summary>
		public Bounds bounds => new Bounds(Vector3.zero, new Vector3(rect.width, rect.height, 0) / pixelsPerUnit);
		public float pixelsPerUnit { get; set; } = 100f;
		public static Sprite Create(Texture2D t, Rect r, Vector2 pivot) => new Sprite { texture = t, rect = r, pivot = pivot, name = t?.name ?? "" };
		public static Sprite Create(Texture2D t, Rect r, Vector2 pivot, float ppu) => new Sprite { texture = t, rect = r, pivot = pivot, pixelsPerUnit = ppu };
	}
	public class Shader : Object
	{
		/// <summary>
		/// Never null: any name gives a new shader, while Unity returns null for a shader it cannot
		/// find.
		/// </summary>
		public static Shader Find(string name) => new Shader { name = name };
		public static int PropertyToID(string name) => name.GetHashCode();
		public static void SetGlobalFloat(string n, float v) { }
		public static void SetGlobalColor(string n, Color v) { }
		public static void SetGlobalTexture(string n, Texture v) { }
		public static void SetGlobalVector(string n, Vector4 v) { }
	}
	public class Material : Object
	{
		[NonSerialized] readonly Dictionary<string, object> props = new Dictionary<string, object>();
		public Shader shader { get; set; }
		public int renderQueue { get; set; }
		public Material(Shader s) { shader = s; }
		public Material(Material m) { shader = m.shader; name = m.name; foreach (var kv in m.props) props[kv.Key] = kv.Value; }
		T Get<T>(string n, T d) => props.TryGetValue(n, out var v) && v is T t ? t : d;
		public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
		public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
		public Vector2 mainTextureOffset { get => GetTextureOffset("_MainTex"); set => SetTextureOffset("_MainTex", value); }
		public Vector2 mainTextureScale { get => GetTextureScale("_MainTex"); set => SetTextureScale("_MainTex", value); }
		public void SetColor(string n, Color c) => props[n] = c;
		/// <summary>
		/// Values set by ID are stored under the ID's decimal text, so name-based getters do not
		/// see them, unlike Unity, where a name and its PropertyToID address one property.
		/// </summary>
		public void SetColor(int id, Color c) => props[id.ToString()] = c;
		public Color GetColor(string n) => Get(n, Color.white);
		public void SetFloat(string n, float f) => props[n] = f;
		public void SetFloat(int id, float f) => props[id.ToString()] = f;
		public float GetFloat(string n) => Get(n, 0f);
		public void SetInt(string n, int i) => props[n] = (float)i;
		public int GetInt(string n) => (int)Get(n, 0f);
		public void SetVector(string n, Vector4 v) => props[n] = v;
		public Vector4 GetVector(string n) => Get(n, Vector4.zero);
		public void SetTexture(string n, Texture t) => props[n] = t;
		public void SetTexture(int id, Texture t) => props[id.ToString()] = t;
		public Texture GetTexture(string n) => Get<Texture>(n, null);
		public void SetTextureOffset(string n, Vector2 o) => props[n + "_ST_offset"] = o;
		public Vector2 GetTextureOffset(string n) => Get(n + "_ST_offset", Vector2.zero);
		public void SetTextureScale(string n, Vector2 s) => props[n + "_ST_scale"] = s;
		public Vector2 GetTextureScale(string n) => Get(n + "_ST_scale", Vector2.one);
		/// <summary>
		/// Always true, unlike Unity, which returns false for a name the shader lacks.
		/// </summary>
		public bool HasProperty(string n) => true;
		public void EnableKeyword(string k) => props["kw:" + k] = true;
		public void DisableKeyword(string k) => props.Remove("kw:" + k);
		public bool IsKeywordEnabled(string k) => props.ContainsKey("kw:" + k);
		public void CopyPropertiesFromMaterial(Material m) { foreach (var kv in m.props) props[kv.Key] = kv.Value; }
	}
	public class MaterialPropertyBlock
	{
		readonly Dictionary<string, object> props = new Dictionary<string, object>();
		public void SetFloat(string n, float v) => props[n] = v;
		public void SetFloat(int id, float v) => props[id.ToString()] = v;
		public float GetFloat(string n) => props.TryGetValue(n, out var v) && v is float f ? f : 0f;
		public void SetColor(string n, Color v) => props[n] = v;
		public void SetColor(int id, Color v) => props[id.ToString()] = v;
		public Color GetColor(string n) => props.TryGetValue(n, out var v) && v is Color c ? c : Color.white;
		public void SetVector(string n, Vector4 v) => props[n] = v;
		public void SetVector(int id, Vector4 v) => props[id.ToString()] = v;
		public Vector4 GetVector(string n) => props.TryGetValue(n, out var v) && v is Vector4 c ? c : Vector4.zero;
		public void SetTexture(string n, Texture v) => props[n] = v;
		public void SetTexture(int id, Texture v) => props[id.ToString()] = v;
		public Texture GetTexture(string n) => props.TryGetValue(n, out var v) ? v as Texture : null;
		public void Clear() => props.Clear();
		public bool isEmpty => props.Count == 0;
		internal void CopyTo(MaterialPropertyBlock o) { o.props.Clear(); foreach (var kv in props) o.props[kv.Key] = kv.Value; }
	}
	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public int[] triangles = new int[0];
		public Vector2[] uv = new Vector2[0];
		public Vector3[] normals = new Vector3[0];
		public Color[] colors = new Color[0];
		public Bounds bounds;
		public int vertexCount => vertices.Length;
		/// <summary>
		/// Leaves normals in place, unlike Unity's Clear, which drops all vertex data;
		/// RecalculateNormals below does nothing, so normals change only when assigned.
		/// </summary>
		public void Clear() { vertices = new Vector3[0]; triangles = new int[0]; uv = new Vector2[0]; colors = new Color[0]; }
		public void RecalculateNormals() { }
		public void RecalculateBounds() { if (vertices.Length == 0) return; var b = new Bounds(vertices[0], Vector3.zero); foreach (var v in vertices) b.Encapsulate(v); bounds = b; }
		public void SetVertices(List<Vector3> v) => vertices = v.ToArray();
		/// <summary>
		/// The submesh index, and the channel in SetUVs, are ignored, so each call replaces the
		/// whole triangle or uv array.
		/// </summary>
		public void SetTriangles(List<int> t, int sub) => triangles = t.ToArray();
		public void SetUVs(int ch, List<Vector2> u) => uv = u.ToArray();
		public void SetColors(List<Color> c) => colors = c.ToArray();
	}
	public class Font : Object { }
	public class AnimationClip : Object
	{
		public float length = 1f;
		public float frameRate = 30f;
		public bool isLooping;
		public WrapMode wrapMode;
		public AnimationEvent[] events = new AnimationEvent[0];
		public void AddEvent(AnimationEvent e) { var l = events.ToList(); l.Add(e); events = l.ToArray(); }
	}
	public class AnimationEvent { public string functionName; public float time; public int intParameter; public float floatParameter; public string stringParameter; }
	public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8 }
	public class AudioClip : Object
	{
		public float length = 1f;
		public int samples = 44100, channels = 1, frequency = 44100;
		public AudioDataLoadState loadState => AudioDataLoadState.Loaded;
		public bool LoadAudioData() => true;
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) => new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency, length = (float)lengthSamples / frequency };
	}
	public enum AudioDataLoadState { Unloaded, Loading, Loaded, Failed }
	public class PhysicMaterial : Object { public float bounciness, dynamicFriction, staticFriction; }
	public class Avatar : Object { }
	public class RuntimeAnimatorController : Object { public AnimationClip[] animationClips = new AnimationClip[0]; }
	public class AnimatorOverrideController : RuntimeAnimatorController
	{
		[NonSerialized] readonly Dictionary<AnimationClip, AnimationClip> overrides = new Dictionary<AnimationClip, AnimationClip>();
		public RuntimeAnimatorController runtimeAnimatorController { get; set; }
		public AnimatorOverrideController() { }
		public AnimatorOverrideController(RuntimeAnimatorController c) { runtimeAnimatorController = c; }
		public int overridesCount => (runtimeAnimatorController?.animationClips ?? animationClips).Length;
		AnimationClip[] Originals => runtimeAnimatorController?.animationClips ?? animationClips;
		public AnimationClip this[string name]
		{
			get { var o = Originals.FirstOrDefault(c => c != null && c.name == name); return o == null ? null : this[o]; }
			set { var o = Originals.FirstOrDefault(c => c != null && c.name == name); if (o != null) this[o] = value; }
		}
		public AnimationClip this[AnimationClip original]
		{
			get => overrides.TryGetValue(original, out var c) ? c : null;
			set { if (value == null) overrides.Remove(original); else overrides[original] = value; }
		}
		public void GetOverrides(List<KeyValuePair<AnimationClip, AnimationClip>> list)
		{
			list.Clear();
			foreach (var o in Originals) list.Add(new KeyValuePair<AnimationClip, AnimationClip>(o, this[o]));
		}
		public void ApplyOverrides(IList<KeyValuePair<AnimationClip, AnimationClip>> list) { foreach (var kv in list) this[kv.Key] = kv.Value; }
	}

	// ---- rendering ----
	public class Renderer : Component
	{
		[SerializeField] bool m_Enabled = true;
		public bool enabled { get => m_Enabled; set => m_Enabled = value; }
		[SerializeField] Material[] m_Materials = new Material[0];
		[NonSerialized] bool instanced;
		[NonSerialized] MaterialPropertyBlock block;
		public Material sharedMaterial { get => m_Materials.Length > 0 ? m_Materials[0] : null; set { if (m_Materials.Length == 0) m_Materials = new Material[1]; m_Materials[0] = value; } }
		public Material[] sharedMaterials { get => (Material[])m_Materials.Clone(); set => m_Materials = (Material[])value.Clone(); }
		public Material material
		{
			get { Instance(); return sharedMaterial; }
			set { sharedMaterial = value; instanced = true; }
		}
		public Material[] materials { get { Instance(); return (Material[])m_Materials.Clone(); } set { m_Materials = (Material[])value.Clone(); instanced = true; } }
		void Instance()
		{
			if (instanced) return;
			instanced = true;
			if (m_Materials.Length == 0) m_Materials = new[] { new Material((Shader)null) };
			for (int i = 0; i < m_Materials.Length; i++) if (m_Materials[i] != null) m_Materials[i] = new Material(m_Materials[i]) { name = m_Materials[i].name + " (Instance)" };
		}
		/// <summary>
		/// Just enabled and in an active hierarchy, unlike Unity, which asks whether any camera
		/// renders it.
		/// </summary>
		public bool isVisible => m_Enabled && gameObject.activeInHierarchy;
		/// <summary>
		/// Built from the transform's position and lossy scale, not from a mesh or sprite as in
		/// Unity.
		/// </summary>
		public Bounds bounds => new Bounds(transform.position, transform.lossyScale);
		public Rendering.ShadowCastingMode shadowCastingMode { get; set; } = Rendering.ShadowCastingMode.On;
		public bool receiveShadows { get; set; } = true;
		public int sortingOrder { get; set; }
		public string sortingLayerName { get; set; } = "Default";
		public void SetPropertyBlock(MaterialPropertyBlock b) { block = new MaterialPropertyBlock(); b.CopyTo(block); }
		/// <summary>
		/// The material index is ignored, so one block serves every slot.
		/// </summary>
		public void SetPropertyBlock(MaterialPropertyBlock b, int i) => SetPropertyBlock(b);
		public void GetPropertyBlock(MaterialPropertyBlock b) { if (block != null) block.CopyTo(b); else b.Clear(); }
		public void GetPropertyBlock(MaterialPropertyBlock b, int i) => GetPropertyBlock(b);
		public bool HasPropertyBlock() => block != null;
	}
	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer
	{
		public Mesh sharedMesh { get; set; }
		public Transform[] bones = new Transform[0];
		public Transform rootBone { get; set; }
		public bool updateWhenOffscreen { get; set; }
		/// <summary>
		/// Weights are dropped: GetBlendShapeWeight gives 0 whatever was set.
		/// </summary>
		public void SetBlendShapeWeight(int i, float w) { }
		public float GetBlendShapeWeight(int i) => 0;
	}
	public class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
		public bool flipX { get; set; }
		public bool flipY { get; set; }
		public Vector2 size { get; set; }
	}
	public enum LineTextureMode { Stretch, Tile, DistributePerSegment, RepeatPerSegment }
	public class LineRenderer : Renderer
	{
		Vector3[] positions = new Vector3[2];
		public int positionCount { get => positions.Length; set => Array.Resize(ref positions, value); }
		public float startWidth { get; set; } = 1f;
		public float endWidth { get; set; } = 1f;
		public float widthMultiplier { get; set; } = 1f;
		public Color startColor { get; set; } = Color.white;
		public Color endColor { get; set; } = Color.white;
		public bool useWorldSpace { get; set; } = true;
		public bool loop { get; set; }
		public LineTextureMode textureMode { get; set; }
		public void SetPosition(int i, Vector3 p) => positions[i] = p;
		public Vector3 GetPosition(int i) => positions[i];
		public void SetPositions(Vector3[] p) { positions = (Vector3[])p.Clone(); }
		public int GetPositions(Vector3[] p) { Array.Copy(positions, p, Math.Min(p.Length, positions.Length)); return positions.Length; }
		public void SetVertexCount(int n) => positionCount = n;
		public void SetWidth(float a, float b) { startWidth = a; endWidth = b; }
	}
	public class TrailRenderer : Renderer
	{
		public float time { get; set; } = 5f;
		public bool emitting { get; set; } = true;
		public float startWidth { get; set; } = 1f;
		public float endWidth { get; set; } = 1f;
		public void Clear() { }
	}
	public class MeshFilter : Component
	{
		public Mesh sharedMesh { get; set; }
		public Mesh mesh { get => sharedMesh ??= new Mesh(); set => sharedMesh = value; }
	}
	public class TextMesh : Component
	{
		public string text { get; set; } = "";
		public Color color { get; set; } = Color.white;
		public int fontSize { get; set; }
		public float characterSize { get; set; } = 1f;
	}
	public class Light : Behaviour
	{
		public float intensity { get; set; } = 1f;
		public Color color { get; set; } = Color.white;
		public float range { get; set; } = 10f;
		public float spotAngle { get; set; } = 30f;
		public LightType type { get; set; } = LightType.Point;
		public LightShadows shadows { get; set; }
	}
	public enum LightType { Spot, Directional, Point, Area }
	public enum LightShadows { None, Hard, Soft }
	public class LODGroup : Component { }
	public class Skybox : Behaviour { public Material material { get; set; } }
	public class Projector : Behaviour { public Material material { get; set; } }
	public static class RenderSettings
	{
		public static Material skybox { get; set; }
		public static bool fog { get; set; }
		public static Color fogColor { get; set; }
		public static float fogDensity { get; set; }
		public static float fogStartDistance { get; set; }
		public static float fogEndDistance { get; set; }
		public static Color ambientLight { get; set; }
		public static float ambientIntensity { get; set; }
	}
	public static class QualitySettings
	{
		public static int vSyncCount { get; set; }
		public static void SetQualityLevel(int l) { level = l; }
		public static void SetQualityLevel(int l, bool apply) { level = l; }
		public static int GetQualityLevel() => level;
		static int level;
		public static string[] names => new[] { "Low", "Medium", "High" };
		public static float shadowDistance { get; set; }
		public static int antiAliasing { get; set; }
	}
	public static class Gizmos
	{
		public static Color color { get; set; }
		public static Matrix4x4 matrix { get; set; }
		public static void DrawLine(Vector3 a, Vector3 b) { }
		public static void DrawSphere(Vector3 c, float r) { }
		public static void DrawWireSphere(Vector3 c, float r) { }
		public static void DrawCube(Vector3 c, Vector3 s) { }
		public static void DrawWireCube(Vector3 c, Vector3 s) { }
		public static void DrawRay(Vector3 f, Vector3 d) { }
		public static void DrawIcon(Vector3 c, string n) { }
	}
	public struct Matrix4x4
	{
		/// <summary>
		/// Both give the default matrix with every element zero, not the identity or a transform
		/// matrix as in Unity.
		/// </summary>
		public static Matrix4x4 identity => default;
		public static Matrix4x4 TRS(Vector3 p, Quaternion q, Vector3 s) => default;
	}

	public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }
	public enum DepthTextureMode { None = 0, Depth = 1, DepthNormals = 2, MotionVectors = 4 }
	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 o, Vector3 d) { origin = o; direction = d.normalized; }
		public Vector3 GetPoint(float d) => origin + direction * d;
	}
	public class Camera : Behaviour
	{
		public float fieldOfView { get; set; } = 60f;
		public float nearClipPlane { get; set; } = 0.3f;
		public float farClipPlane { get; set; } = 1000f;
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5f;
		public float depth { get; set; }
		public int cullingMask { get; set; } = -1;
		public Color backgroundColor { get; set; }
		public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
		public RenderTexture targetTexture { get; set; }
		public DepthTextureMode depthTextureMode { get; set; }
		public float aspect { get; set; } = 16f / 9f;
		public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
		public int pixelWidth => Screen.width;
		public int pixelHeight => Screen.height;
		public bool useOcclusionCulling { get; set; }
		public bool allowHDR { get; set; }
		public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.CompareTag("MainCamera"));
		public static Camera current => main;
		public static Camera[] allCameras => Object.FindObjectsOfType<Camera>();
		/// <summary>
		/// Perspective only: orthographic and orthographicSize are ignored here and in
		/// ScreenToWorldPoint, unlike Unity.
		/// </summary>
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			var l = transform.InverseTransformPoint(p);
			if (Mathf.Abs(l.z) < 1e-5f) l.z = 1e-5f;
			float f = 1f / Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2f);
			return new Vector3((l.x * f / aspect / l.z + 1f) * pixelWidth / 2f, (l.y * f / l.z + 1f) * pixelHeight / 2f, l.z);
		}
		public Vector3 WorldToViewportPoint(Vector3 p) { var s = WorldToScreenPoint(p); return new Vector3(s.x / pixelWidth, s.y / pixelHeight, s.z); }
		public Vector3 ScreenToWorldPoint(Vector3 s)
		{
			float f = Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2f);
			var l = new Vector3((s.x / pixelWidth * 2f - 1f) * f * aspect * s.z, (s.y / pixelHeight * 2f - 1f) * f * s.z, s.z);
			return transform.TransformPoint(l);
		}
		public Vector3 ViewportToWorldPoint(Vector3 v) => ScreenToWorldPoint(new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z));
		public Vector3 ScreenToViewportPoint(Vector3 s) => new Vector3(s.x / pixelWidth, s.y / pixelHeight, s.z);
		/// <summary>
		/// The ray starts at the camera's position, whereas Unity starts it on the near clip plane.
		/// </summary>
		public Ray ScreenPointToRay(Vector3 s) { var p = ScreenToWorldPoint(new Vector3(s.x, s.y, 1f)); return new Ray(transform.position, p - transform.position); }
		public Ray ViewportPointToRay(Vector3 v) => ScreenPointToRay(new Vector3(v.x * pixelWidth, v.y * pixelHeight, 0));
		public void Render() { }
		public void ResetAspect() { }
	}
	public class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;
		public static bool pause { get; set; }
	}
	public class FlareLayer : Behaviour { }

	// ---- audio ----
	public enum AudioRolloffMode { Logarithmic, Linear, Custom }
	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool loop { get; set; }
		public bool mute { get; set; }
		public bool playOnAwake { get; set; } = true;
		public float spatialBlend { get; set; }
		public float panStereo { get; set; }
		public int priority { get; set; } = 128;
		public float minDistance { get; set; } = 1f;
		public float maxDistance { get; set; } = 500f;
		public float dopplerLevel { get; set; } = 1f;
		public float spread { get; set; }
		public bool ignoreListenerPause { get; set; }
		public bool bypassEffects { get; set; }
		public AudioRolloffMode rolloffMode { get; set; }
		public Audio.AudioMixerGroup outputAudioMixerGroup { get; set; }
		public float time { get; set; }
		public int timeSamples { get; set; }
		public bool isPlaying { get; private set; }
		/// <summary>Clips given to PlayOneShot, newest last, so a run can see what was played.</summary>
		[NonSerialized] public readonly List<AudioClip> playedOneShots = new List<AudioClip>();
		/// <summary>
		/// isPlaying stays true until Stop or Pause, since no clip ever ends here, unlike Unity,
		/// where a non-looping clip stops by itself.
		/// </summary>
		public void Play() { isPlaying = clip != null; }
		public void Play(ulong delay) => Play();
		public void PlayDelayed(float d) => Play();
		public void PlayScheduled(double t) => Play();
		public void Stop() { isPlaying = false; time = 0; }
		public void Pause() { isPlaying = false; }
		public void UnPause() { isPlaying = clip != null; }
		public void PlayOneShot(AudioClip c) { if (c != null) playedOneShots.Add(c); }
		public void PlayOneShot(AudioClip c, float volumeScale) => PlayOneShot(c);
		/// <summary>
		/// Plays nothing and creates no object, unlike Unity, which spawns a temporary AudioSource
		/// at the point.
		/// </summary>
		public static void PlayClipAtPoint(AudioClip c, Vector3 p) { }
		public static void PlayClipAtPoint(AudioClip c, Vector3 p, float v) { }
		public void GetSpectrumData(float[] s, int ch, FFTWindow w) { }
		public void GetOutputData(float[] s, int ch) { }
	}
	public enum FFTWindow { Rectangular, Triangle, Hamming, Hanning, Blackman, BlackmanHarris }
	public class AudioReverbZone : Behaviour { }
	public class AudioLowPassFilter : Behaviour { public float cutoffFrequency { get; set; } = 5000f; }

	// ---- animation ----
	public enum AnimatorCullingMode { AlwaysAnimate, CullUpdateTransforms, CullCompletely }
	public enum AnimatorUpdateMode { Normal, AnimatePhysics, UnscaledTime }
	public enum AvatarIKGoal { LeftFoot, RightFoot, LeftHand, RightHand }
	public enum AvatarIKHint { LeftKnee, RightKnee, LeftElbow, RightElbow }
	public enum HumanBodyBones { Hips, LeftUpperLeg, RightUpperLeg, LeftLowerLeg, RightLowerLeg, LeftFoot, RightFoot, Spine, Chest, Neck, Head, LeftShoulder, RightShoulder, LeftUpperArm, RightUpperArm, LeftLowerArm, RightLowerArm, LeftHand, RightHand, LeftToes, RightToes, LeftEye, RightEye, Jaw, UpperChest = 54 }
	public struct AnimatorStateInfo
	{
		internal int hash; internal float t; internal float len;
		public bool IsName(string n) => Animator.StringToHash(n) == hash;
		public int shortNameHash => hash;
		public int fullPathHash => hash;
		public float normalizedTime => t;
		public float length => len;
		public bool IsTag(string t) => false;
	}
	public struct AnimatorClipInfo { public AnimationClip clip; public float weight; }
	public class Animator : Behaviour
	{
		[NonSerialized] readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
		[NonSerialized] readonly HashSet<string> triggers = new HashSet<string>();
		[NonSerialized] string state = "";
		[NonSerialized] float stateTime;
		public RuntimeAnimatorController runtimeAnimatorController { get; set; }
		public Avatar avatar { get; set; }
		public float speed { get; set; } = 1f;
		public bool applyRootMotion { get; set; }
		public AnimatorCullingMode cullingMode { get; set; }
		public AnimatorUpdateMode updateMode { get; set; }
		public bool isHuman => avatar != null;
		public bool isInitialized => true;
		public int layerCount => 1;
		public bool keepAnimatorStateOnDisable { get; set; }
		/// <summary>The state last started with Play or CrossFade.</summary>
		public string CurrentState => state;
		public static int StringToHash(string name) { unchecked { int h = 23; foreach (char c in name) h = h * 31 + c; return h; } }
		static string Key(int id) => "#" + id;
		public void SetBool(string n, bool v) => parameters[n] = v;
		/// <summary>
		/// ID-keyed parameters are stored apart from named ones, under "#" plus the ID, so
		/// SetBool("x") is not seen by GetBool(StringToHash("x")), unlike Unity.
		/// </summary>
		public void SetBool(int id, bool v) => parameters[Key(id)] = v;
		public bool GetBool(string n) => parameters.TryGetValue(n, out var v) && v is bool b && b;
		public bool GetBool(int id) => GetBool(Key(id));
		public void SetFloat(string n, float v) => parameters[n] = v;
		public void SetFloat(string n, float v, float damp, float dt) => parameters[n] = v;
		public void SetFloat(int id, float v) => parameters[Key(id)] = v;
		public float GetFloat(string n) => parameters.TryGetValue(n, out var v) && v is float f ? f : 0f;
		public float GetFloat(int id) => GetFloat(Key(id));
		public void SetInteger(string n, int v) => parameters[n] = v;
		public void SetInteger(int id, int v) => parameters[Key(id)] = v;
		public int GetInteger(string n) => parameters.TryGetValue(n, out var v) && v is int i ? i : 0;
		public int GetInteger(int id) => GetInteger(Key(id));
		/// <summary>
		/// Triggers stay set until ResetTrigger, since no transition consumes them as Unity's
		/// would.
		/// </summary>
		public void SetTrigger(string n) => triggers.Add(n);
		public void SetTrigger(int id) => triggers.Add(Key(id));
		public void ResetTrigger(string n) => triggers.Remove(n);
		public void ResetTrigger(int id) => triggers.Remove(Key(id));
		/// <summary>Whether a trigger is set and not yet reset.</summary>
		public bool IsTriggerSet(string n) => triggers.Contains(n);
		public void Play(string s) { state = s; stateTime = Time.time; }
		public void Play(string s, int layer) => Play(s);
		/// <summary>
		/// The layer and start time are dropped; the state always starts now.
		/// </summary>
		public void Play(string s, int layer, float t) => Play(s);
		/// <summary>
		/// The state is stored as "#" plus the hash, so GetCurrentAnimatorStateInfo hashes that
		/// text and its shortNameHash will not equal the hash passed in.
		/// </summary>
		public void Play(int hash) { state = Key(hash); stateTime = Time.time; }
		public void Play(int hash, int layer) => Play(hash);
		public void Play(int hash, int layer, float t) => Play(hash);
		/// <summary>
		/// Cross-fades switch state at once, and IsInTransition stays false.
		/// </summary>
		public void CrossFade(string s, float d) => Play(s);
		public void CrossFade(string s, float d, int l) => Play(s);
		public void CrossFade(string s, float d, int l, float t) => Play(s);
		public void CrossFadeInFixedTime(string s, float d) => Play(s);
		public void CrossFadeInFixedTime(string s, float d, int l) => Play(s);
		/// <summary>
		/// normalizedTime is seconds since Play, not a fraction of a clip, and never wraps: 2.5 s
		/// after Play it reads 2.5 with length 1.
		/// </summary>
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) => new AnimatorStateInfo { hash = StringToHash(state), t = Time.time - stateTime, len = 1f };
		public AnimatorStateInfo GetNextAnimatorStateInfo(int layer) => default;
		public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layer) => new AnimatorClipInfo[0];
		public bool IsInTransition(int layer) => false;
		public void SetLayerWeight(int l, float w) => parameters["layer" + l] = w;
		public float GetLayerWeight(int l) => parameters.TryGetValue("layer" + l, out var v) && v is float f ? f : (l == 0 ? 1f : 0f);
		public int GetLayerIndex(string n) => 0;
		public void Rebind() { }
		public void Update(float dt) { }
		public void StopPlayback() { }
		/// <summary>
		/// Always null, even for a humanoid; the IK and look-at calls below are ignored.
		/// </summary>
		public Transform GetBoneTransform(HumanBodyBones b) => null;
		public void SetIKPosition(AvatarIKGoal g, Vector3 p) { }
		public void SetIKRotation(AvatarIKGoal g, Quaternion q) { }
		public void SetIKPositionWeight(AvatarIKGoal g, float w) { }
		public void SetIKRotationWeight(AvatarIKGoal g, float w) { }
		public void SetIKHintPosition(AvatarIKHint h, Vector3 p) { }
		public void SetIKHintPositionWeight(AvatarIKHint h, float w) { }
		public void SetLookAtPosition(Vector3 p) { }
		public void SetLookAtWeight(float w) { }
		public void SetLookAtWeight(float w, float b, float h, float e, float c) { }
		public Vector3 deltaPosition => Vector3.zero;
		public Quaternion deltaRotation => Quaternion.identity;
	}
	public class Animation : Behaviour, System.Collections.IEnumerable
	{
		public AnimationClip clip { get; set; }
		public bool playAutomatically { get; set; } = true;
		public WrapMode wrapMode { get; set; }
		public bool isPlaying { get; private set; }
		public bool Play() { isPlaying = clip != null; return isPlaying; }
		/// <summary>
		/// Reports playing for any name, without checking for a clip of that name as Unity does.
		/// </summary>
		public bool Play(string n) { isPlaying = true; return true; }
		public void Stop() { isPlaying = false; }
		public void Rewind() { }
		public void CrossFade(string n) => Play(n);
		public bool IsPlaying(string n) => isPlaying;
		public System.Collections.IEnumerator GetEnumerator() { yield break; }
	}

	// ---- particles ----
	public enum ParticleSystemStopBehavior { StopEmittingAndClear, StopEmitting }
	public enum ParticleSystemSimulationSpace { Local, World, Custom }
	public struct ParticleSystemMinMaxCurve
	{
		public float constant, constantMin, constantMax;
		public ParticleSystemMinMaxCurve(float c) { constant = constantMin = constantMax = c; }
		public ParticleSystemMinMaxCurve(float min, float max) { constant = max; constantMin = min; constantMax = max; }
		public static implicit operator ParticleSystemMinMaxCurve(float c) => new ParticleSystemMinMaxCurve(c);
	}
	public struct ParticleSystemMinMaxGradient
	{
		public Color color, colorMin, colorMax;
		public ParticleSystemMinMaxGradient(Color c) { color = colorMin = colorMax = c; }
		public static implicit operator ParticleSystemMinMaxGradient(Color c) => new ParticleSystemMinMaxGradient(c);
	}
	public class ParticleSystem : Component
	{
		public class MainModule
		{
			public ParticleSystemMinMaxGradient startColor = Color.white;
			public ParticleSystemMinMaxCurve startSize = 1f, startSpeed = 5f, startLifetime = 5f, startRotation = 0f, gravityModifier = 0f;
			public float duration = 5f, simulationSpeed = 1f;
			public bool loop = true, playOnAwake = true;
			public int maxParticles = 1000;
			public ParticleSystemSimulationSpace simulationSpace;
			public float startSizeMultiplier = 1f, startSpeedMultiplier = 1f, startLifetimeMultiplier = 1f;
		}
		public class EmissionModule
		{
			public bool enabled = true;
			public ParticleSystemMinMaxCurve rateOverTime = 10f, rateOverDistance = 0f;
			public float rateOverTimeMultiplier = 10f;
		}
		public class ShapeModule { public bool enabled = true; public float radius = 1f, angle = 25f; public Vector3 scale = Vector3.one, position; public MeshRenderer meshRenderer; public SkinnedMeshRenderer skinnedMeshRenderer; }
		public class ColorOverLifetimeModule { public bool enabled; }
		public class TextureSheetAnimationModule { public bool enabled; public int numTilesX = 1, numTilesY = 1; public void SetSprite(int i, Sprite s) { } }
		public class VelocityOverLifetimeModule { public bool enabled; public ParticleSystemMinMaxCurve x, y, z; }
		public class RendererModule { }
		public struct EmitParams { public Vector3 position, velocity; public float startSize, startLifetime; public Color32 startColor; }
		public struct Particle { public Vector3 position, velocity; public float remainingLifetime, startLifetime, startSize; public Color32 startColor; }
		[NonSerialized] MainModule m_Main = new MainModule();
		[NonSerialized] EmissionModule m_Emission = new EmissionModule();
		[NonSerialized] ShapeModule m_Shape = new ShapeModule();
		public MainModule main => m_Main;
		public EmissionModule emission => m_Emission;
		public ShapeModule shape => m_Shape;
		public ColorOverLifetimeModule colorOverLifetime { get; } = new ColorOverLifetimeModule();
		public TextureSheetAnimationModule textureSheetAnimation { get; } = new TextureSheetAnimationModule();
		public VelocityOverLifetimeModule velocityOverLifetime { get; } = new VelocityOverLifetimeModule();
		public bool isPlaying { get; private set; }
		public bool isStopped => !isPlaying;
		public bool isEmitting => isPlaying;
		public bool isPaused { get; private set; }
		public int particleCount { get; private set; }
		public float time { get; set; }
		public float duration => m_Main.duration;
		public bool playOnAwake { get => m_Main.playOnAwake; set => m_Main.playOnAwake = value; }
		public bool loop { get => m_Main.loop; set => m_Main.loop = value; }
		public float startSize { get => m_Main.startSize.constant; set => m_Main.startSize = value; }
		public Color startColor { get => m_Main.startColor.color; set => m_Main.startColor = value; }
		public float startLifetime { get => m_Main.startLifetime.constant; set => m_Main.startLifetime = value; }
		public float startSpeed { get => m_Main.startSpeed.constant; set => m_Main.startSpeed = value; }
		public float emissionRate { get => m_Emission.rateOverTimeMultiplier; set => m_Emission.rateOverTimeMultiplier = value; }
		public bool enableEmission { get => m_Emission.enabled; set => m_Emission.enabled = value; }
		/// <summary>
		/// Nothing is simulated: Play emits no particles and time does not advance, particleCount
		/// moves only through Emit, Clear, SetParticles and a clearing Stop, and GetParticles fills
		/// nothing.
		/// </summary>
		public void Play() { isPlaying = true; isPaused = false; }
		public void Play(bool withChildren) => Play();
		public void Stop() { isPlaying = false; }
		public void Stop(bool withChildren) => Stop();
		public void Stop(bool withChildren, ParticleSystemStopBehavior b) { Stop(); if (b == ParticleSystemStopBehavior.StopEmittingAndClear) particleCount = 0; }
		public void Pause() { isPaused = true; isPlaying = false; }
		public void Clear() => particleCount = 0;
		public void Clear(bool withChildren) => Clear();
		public void Emit(int n) => particleCount += n;
		public void Emit(EmitParams p, int n) => particleCount += n;
		public bool IsAlive() => isPlaying || particleCount > 0;
		public bool IsAlive(bool withChildren) => IsAlive();
		public void Simulate(float t) { }
		public int GetParticles(Particle[] ps) => 0;
		public void SetParticles(Particle[] ps, int n) { particleCount = n; }
	}
	public class ParticleSystemRenderer : Renderer { }
}
