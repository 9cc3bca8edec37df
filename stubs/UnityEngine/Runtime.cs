// Stands in for UnityEngine's runtime services: Time, Input, Debug, Application, Screen, Cursor, PlayerPrefs, Resources, JsonUtility, yield instructions and attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		/// <summary>
		/// No smoothing is done here, unlike Unity.
		/// </summary>
		public static float smoothDeltaTime => deltaTime;
		public static float time { get; private set; }
		public static float unscaledTime { get; private set; }
		/// <summary>
		/// This is the sum of the frame times the host passed in, not wall-clock time as in Unity.
		/// </summary>
		public static float realtimeSinceStartup => unscaledTime;
		public static float timeSinceLevelLoad => time - levelLoadTime;
		/// <summary>
		/// This equals time, whereas Unity's fixedTime advances in fixedDeltaTime steps.
		/// </summary>
		public static float fixedTime => time;
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float fixedUnscaledDeltaTime => fixedDeltaTime;
		public static float timeScale { get; set; } = 1f;
		public static int frameCount { get; private set; }
		public static float maximumDeltaTime { get; set; } = 0.333f;
		internal static float levelLoadTime;
		internal static void BeginFrame(float dt)
		{
			// The frame time is not clamped to maximumDeltaTime, unlike Unity.
			unscaledDeltaTime = dt; deltaTime = dt * timeScale;
			time += deltaTime; unscaledTime += dt; frameCount++;
		}
		internal static void Reset() { deltaTime = unscaledDeltaTime = time = unscaledTime = levelLoadTime = 0; frameCount = 0; timeScale = 1f; fixedDeltaTime = 0.02f; }
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Delete = 127, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
		Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9, KeypadPeriod, KeypadDivide, KeypadMultiply, KeypadMinus, KeypadPlus, KeypadEnter, KeypadEquals,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
		F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12, F13, F14, F15,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		Exclaim = 33, DoubleQuote = 34, Hash = 35, Dollar = 36, Percent = 37, Ampersand = 38, Quote = 39, LeftParen = 40, RightParen = 41, Asterisk = 42, Plus = 43, Comma = 44, Minus = 45, Period = 46, Slash = 47,
		Colon = 58, Semicolon = 59, Less = 60, Equals = 61, Greater = 62, Question = 63, At = 64,
		LeftBracket = 91, Backslash = 92, RightBracket = 93, Caret = 94, Underscore = 95, BackQuote = 96,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		LeftCurlyBracket = 123, Pipe = 124, RightCurlyBracket = 125, Tilde = 126,
		Numlock = 300, CapsLock, ScrollLock, RightShift, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt, RightCommand, LeftCommand, LeftWindows = 311, RightWindows, AltGr, Help = 315, Print, SysReq, Break, Menu,
		Mouse0 = 323, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6,
		JoystickButton0 = 330, JoystickButton1, JoystickButton2, JoystickButton3, JoystickButton4, JoystickButton5, JoystickButton6, JoystickButton7, JoystickButton8, JoystickButton9,
	}

	/// <summary>Keyboard, mouse and axes, set by the host before a frame and read by the game.</summary>
	public static class Input
	{
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), prev = new HashSet<KeyCode>();
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		/// <summary>
		/// Only these six buttons exist. Any other name reads as not pressed, whereas Unity throws
		/// an ArgumentException for a button that is not set up.
		/// </summary>
		static readonly Dictionary<string, KeyCode> buttons = new Dictionary<string, KeyCode>
		{
			{ "Jump", KeyCode.Space }, { "Fire1", KeyCode.Mouse0 }, { "Fire2", KeyCode.Mouse1 }, { "Fire3", KeyCode.Mouse2 },
			{ "Submit", KeyCode.Return }, { "Cancel", KeyCode.Escape },
		};
		/// <summary>
		/// The keys are lowercased enum names. Parse strips spaces, so "left shift" finds
		/// LeftShift. An unknown name gives None and reads as not pressed, whereas Unity throws an
		/// ArgumentException.
		/// </summary>
		static readonly Dictionary<string, KeyCode> names = Enum.GetValues(typeof(KeyCode)).Cast<KeyCode>().GroupBy(k => k.ToString().ToLowerInvariant()).ToDictionary(g => g.Key, g => g.First());

		// Host side.
		public static void SetKey(KeyCode key, bool down) { if (down) held.Add(key); else held.Remove(key); }
		public static void SetAxis(string axis, float value) => axes[axis] = value;
		public static void SetMousePosition(Vector3 p) => mousePosition = p;
		public static void SetScroll(Vector2 s) => mouseScrollDelta = s;
		internal static void BeginFrame() { }
		internal static void EndFrame() { prev.Clear(); prev.UnionWith(held); inputString = ""; }
		internal static void Reset() { held.Clear(); prev.Clear(); axes.Clear(); mousePosition = Vector3.zero; mouseScrollDelta = Vector2.zero; inputString = ""; }

		public static Vector3 mousePosition { get; private set; }
		/// <summary>
		/// This keeps the host's last value across frames, whereas Unity reports the scroll for the
		/// current frame only.
		/// </summary>
		public static Vector2 mouseScrollDelta { get; private set; }
		public static string inputString { get; set; } = "";
		public static bool anyKey => held.Count > 0;
		public static bool anyKeyDown => held.Any(k => !prev.Contains(k));
		public static bool mousePresent => true;
		public static bool GetKey(KeyCode k) => held.Contains(k);
		public static bool GetKeyDown(KeyCode k) => held.Contains(k) && !prev.Contains(k);
		public static bool GetKeyUp(KeyCode k) => !held.Contains(k) && prev.Contains(k);
		static KeyCode Parse(string name) => names.TryGetValue(name.Replace(" ", "").ToLowerInvariant(), out var k) ? k : KeyCode.None;
		public static bool GetKey(string name) => GetKey(Parse(name));
		public static bool GetKeyDown(string name) => GetKeyDown(Parse(name));
		public static bool GetKeyUp(string name) => GetKeyUp(Parse(name));
		public static bool GetMouseButton(int b) => GetKey(KeyCode.Mouse0 + b);
		public static bool GetMouseButtonDown(int b) => GetKeyDown(KeyCode.Mouse0 + b);
		public static bool GetMouseButtonUp(int b) => GetKeyUp(KeyCode.Mouse0 + b);
		public static bool GetButton(string n) => buttons.TryGetValue(n, out var k) && GetKey(k);
		public static bool GetButtonDown(string n) => buttons.TryGetValue(n, out var k) && GetKeyDown(k);
		public static bool GetButtonUp(string n) => buttons.TryGetValue(n, out var k) && GetKeyUp(k);
		/// <summary>
		/// A value the host set wins. Otherwise Horizontal and Vertical jump straight to -1, 0 or 1
		/// with no smoothing, and any other unknown axis gives 0, whereas Unity smooths the keys
		/// and throws for an axis that is not set up. For example, holding D and LeftArrow gives 1
		/// - 1 = 0.
		/// </summary>
		public static float GetAxis(string n)
		{
			if (axes.TryGetValue(n, out var v)) return v;
			switch (n)
			{
				case "Horizontal": return (GetKey(KeyCode.D) || GetKey(KeyCode.RightArrow) ? 1 : 0) - (GetKey(KeyCode.A) || GetKey(KeyCode.LeftArrow) ? 1 : 0);
				case "Vertical": return (GetKey(KeyCode.W) || GetKey(KeyCode.UpArrow) ? 1 : 0) - (GetKey(KeyCode.S) || GetKey(KeyCode.DownArrow) ? 1 : 0);
				case "Mouse ScrollWheel": return mouseScrollDelta.y;
			}
			return 0f;
		}
		public static float GetAxisRaw(string n) => GetAxis(n);
		public static string[] GetJoystickNames() => new string[0];
	}

	public enum LogType { Error, Assert, Warning, Log, Exception }

	public static class Debug
	{
		public static bool isDebugBuild => true;
		public static readonly List<string> Lines = new List<string>();
		static void Write(LogType type, object message)
		{
			string s = message?.ToString() ?? "Null";
			Lines.Add(s);
			Console.WriteLine(type == LogType.Log ? s : type + ": " + s);
			Application.RaiseLog(s, type);
		}
		public static void Log(object message) => Write(LogType.Log, message);
		public static void Log(object message, Object context) => Write(LogType.Log, message);
		public static void LogFormat(string format, params object[] args) => Write(LogType.Log, string.Format(format, args));
		public static void LogWarning(object message) => Write(LogType.Warning, message);
		public static void LogWarning(object message, Object context) => Write(LogType.Warning, message);
		public static void LogError(object message) => Write(LogType.Error, message);
		public static void LogError(object message, Object context) => Write(LogType.Error, message);
		public static void LogErrorFormat(string format, params object[] args) => Write(LogType.Error, string.Format(format, args));
		public static void LogException(Exception ex) => Write(LogType.Exception, ex);
		public static void DrawLine(Vector3 a, Vector3 b) { }
		public static void DrawLine(Vector3 a, Vector3 b, Color c) { }
		public static void DrawLine(Vector3 a, Vector3 b, Color c, float d) { }
		public static void DrawRay(Vector3 a, Vector3 d) { }
		public static void DrawRay(Vector3 a, Vector3 d, Color c) { }
		public static void DrawRay(Vector3 a, Vector3 d, Color c, float t) { }
		public static void Break() { }
	}

	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16, PS4 = 25, XboxOne = 27, Switch = 32, PS5 = 44 }
	public enum SystemLanguage { Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hugarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown, Hungarian = 18 }

	public static class Application
	{
		static string dataPath_;
		/// <summary>A real folder: UNITY_PERSISTENT_DATA_PATH, else one under the temp folder; the host may set it.</summary>
		public static string persistentDataPath
		{
			get
			{
				if (dataPath_ == null)
				{
					dataPath_ = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
					if (string.IsNullOrEmpty(dataPath_)) dataPath_ = Path.Combine(Path.GetTempPath(), "unity-persistent");
				}
				Directory.CreateDirectory(dataPath_);
				return dataPath_;
			}
			set => dataPath_ = value;
		}
		public static string dataPath => AppContext.BaseDirectory;
		public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
		public static bool isPlaying => true;
		public static bool isEditor => false;
		public static bool isFocused => true;
		public static bool isMobilePlatform => false;
		/// <summary>
		/// The platform is fixed, whatever the machine.
		/// </summary>
		public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
		public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
		public static string version { get; set; } = "1.0";
		public static string productName { get; set; } = "Game";
		public static string companyName { get; set; } = "";
		public static int targetFrameRate { get; set; } = -1;
		public static bool runInBackground { get; set; }
		public static bool QuitRequested { get; private set; }
		/// <summary>
		/// This only sets QuitRequested and logs, whereas Unity ends the player.
		/// </summary>
		public static void Quit() { QuitRequested = true; Debug.Log("Application.Quit"); }
		public static void Quit(int code) => Quit();
		/// <summary>
		/// The URL is only logged, not opened.
		/// </summary>
		public static void OpenURL(string url) => Debug.Log("OpenURL " + url);
		public delegate void LogCallback(string condition, string stackTrace, LogType type);
		public static event LogCallback logMessageReceived;
		/// <summary>
		/// Listeners always get an empty stack trace, unlike Unity.
		/// </summary>
		internal static void RaiseLog(string s, LogType t) => logMessageReceived?.Invoke(s, "", t);
	}

	public enum FullScreenMode { ExclusiveFullScreen, FullScreenWindow, MaximizedWindow, Windowed }
	public struct Resolution
	{
		public int width, height;
		public int refreshRate;
		public override string ToString() => width + " x " + height + " @ " + refreshRate + "Hz";
	}

	public static class Screen
	{
		public static int width { get; private set; } = 1920;
		public static int height { get; private set; } = 1080;
		public static float dpi => 96f;
		public static FullScreenMode fullScreenMode { get; set; } = FullScreenMode.FullScreenWindow;
		public static bool fullScreen { get => fullScreenMode != FullScreenMode.Windowed; set => fullScreenMode = value ? FullScreenMode.FullScreenWindow : FullScreenMode.Windowed; }
		public static Resolution currentResolution => new Resolution { width = width, height = height, refreshRate = 60 };
		public static Resolution[] resolutions { get; set; } =
		{
			new Resolution { width = 1280, height = 720, refreshRate = 60 }, new Resolution { width = 1600, height = 900, refreshRate = 60 },
			new Resolution { width = 1920, height = 1080, refreshRate = 60 },
		};
		internal static void Reset() { width = 1920; height = 1080; fullScreenMode = FullScreenMode.FullScreenWindow; }
		/// <summary>
		/// The size changes at once, whereas Unity applies it at the end of the frame.
		/// </summary>
		public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
		public static void SetResolution(int w, int h, FullScreenMode mode) { width = w; height = h; fullScreenMode = mode; }
		/// <summary>
		/// The refresh rate is ignored, and currentResolution always reports 60.
		/// </summary>
		public static void SetResolution(int w, int h, bool full, int rate) => SetResolution(w, h, full);
		public static void SetResolution(int w, int h, FullScreenMode mode, int rate) => SetResolution(w, h, mode);
	}

	public enum CursorLockMode { None, Locked, Confined }
	public static class Cursor
	{
		public static CursorLockMode lockState { get; set; }
		public static bool visible { get; set; } = true;
		public static void SetCursor(Texture2D t, Vector2 hot, CursorMode m) { }
	}
	public enum CursorMode { Auto, ForceSoftware }

	/// <summary>Unity's PlayerPrefs, kept in memory.</summary>
	public static class PlayerPrefs
	{
		/// <summary>
		/// Values live only in memory, so they are lost at exit, and Save writes nothing. Unity
		/// stores them on disk.
		/// </summary>
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		public static void SetInt(string k, int v) => values[k] = v;
		public static void SetFloat(string k, float v) => values[k] = v;
		public static void SetString(string k, string v) => values[k] = v;
		public static int GetInt(string k, int d = 0) => values.TryGetValue(k, out var v) && v is int i ? i : d;
		public static float GetFloat(string k, float d = 0f) => values.TryGetValue(k, out var v) && v is float f ? f : d;
		public static string GetString(string k, string d = "") => values.TryGetValue(k, out var v) && v is string s ? s : d;
		public static bool HasKey(string k) => values.ContainsKey(k);
		public static void DeleteKey(string k) => values.Remove(k);
		public static void DeleteAll() => values.Clear();
		public static void Save() { }
	}

	public class TextAsset : Object
	{
		readonly byte[] data;
		public TextAsset() : this("") { }
		public TextAsset(string text) { data = System.Text.Encoding.UTF8.GetBytes(text); }
		internal TextAsset(byte[] bytes) { data = bytes; }
		public string text => System.Text.Encoding.UTF8.GetString(data).TrimStart('\uFEFF');
		public byte[] bytes => data;
		public override string ToString() => text;
	}

	/// <summary>Assets the host registered by path, else files shipped under Resources/ beside the game's assembly.</summary>
	public static class Resources
	{
		static readonly Dictionary<string, Object> registered = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
		internal static void Register(string path, Object asset) => registered[path] = asset;
		internal static void Reset() => registered.Clear();
		public static string Folder { get; set; } = Path.Combine(AppContext.BaseDirectory, "Resources");

		/// <summary>
		/// A registered asset wins. Otherwise the first file named path plus any extension is read
		/// as a TextAsset, so Load&lt;Texture2D&gt; of such a file gives null, unlike Unity.
		/// </summary>
		public static Object Load(string path)
		{
			if (registered.TryGetValue(path, out var o)) return o;
			var dir = Path.GetDirectoryName(Path.Combine(Folder, path));
			if (!Directory.Exists(dir)) return null;
			var file = Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault();
			if (file == null) return null;
			var ta = new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileName(path) };
			return ta;
		}
		public static T Load<T>(string path) where T : Object => Load(path) as T;
		public static Object Load(string path, Type t) { var o = Load(path); return o != null && t.IsInstanceOfType(o) ? o : null; }
		/// <summary>
		/// Only registered assets are searched, never the Resources folder, unlike Unity.
		/// </summary>
		public static T[] LoadAll<T>(string path) where T : Object => registered.Where(kv => kv.Key.StartsWith(path, StringComparison.OrdinalIgnoreCase)).Select(kv => kv.Value).OfType<T>().ToArray();
		public static AsyncOperation UnloadUnusedAssets() => AsyncOperation.Completed();
		public static void UnloadAsset(Object o) { }
	}

	/// <summary>Unity's JsonUtility rules (public and [SerializeField] fields, no properties or dictionaries), handed on to Newtonsoft.Json.</summary>
	public static class JsonUtility
	{
		class UnityRules : DefaultContractResolver
		{
			protected override List<MemberInfo> GetSerializableMembers(Type t)
			{
				var l = new List<MemberInfo>();
				for (var b = t; b != null && b != typeof(object) && b != typeof(Object) && b != typeof(MonoBehaviour) && b != typeof(ScriptableObject); b = b.BaseType)
					foreach (var f in b.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (!f.IsNotSerialized && !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && Serializable(f.FieldType)) l.Insert(0, f);
				return l;
			}
			static bool Serializable(Type t)
			{
				if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return true;
				if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
				if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
				// Fields that reference UnityEngine.Object types are left out, whereas Unity
				// writes them as instance IDs.
				if (typeof(Object).IsAssignableFrom(t) || t.IsGenericType || typeof(Delegate).IsAssignableFrom(t)) return false;
				return t.IsDefined(typeof(SerializableAttribute), false);
			}
			protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization ms)
			{
				var p = base.CreateProperty(member, ms);
				p.Readable = true; p.Writable = true;
				return p;
			}
			protected override JsonObjectContract CreateObjectContract(Type t)
			{
				var c = base.CreateObjectContract(t);
				if (t.GetConstructor(Type.EmptyTypes) == null && !t.IsValueType) c.DefaultCreator = () => System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
				return c;
			}
		}
		static JsonSerializerSettings Settings(bool pretty) => new JsonSerializerSettings
		{
			ContractResolver = new UnityRules(), Formatting = pretty ? Formatting.Indented : Formatting.None,
			ObjectCreationHandling = ObjectCreationHandling.Replace, ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
			FloatFormatHandling = FloatFormatHandling.DefaultValue,
		};
		public static string ToJson(object obj) => ToJson(obj, false);
		public static string ToJson(object obj, bool prettyPrint) => obj == null ? "" : JsonConvert.SerializeObject(obj, Settings(prettyPrint));
		public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));
		public static object FromJson(string json, Type type)
		{
			if (string.IsNullOrEmpty(json)) return null;
			if (typeof(Object).IsAssignableFrom(type)) throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + type.Name + ".'");
			return JsonConvert.DeserializeObject(json, type, Settings(false));
		}
		public static void FromJsonOverwrite(string json, object target) => JsonConvert.PopulateObject(json, target, Settings(false));
	}

	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float s) { seconds = s; } }
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }
	public abstract class CustomYieldInstruction : System.Collections.IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current => null;
		public bool MoveNext() => keepWaiting;
		public void Reset() { }
	}
	public class WaitForSecondsRealtime : CustomYieldInstruction
	{
		public float waitTime;
		public WaitForSecondsRealtime(float t) { waitTime = t; }
		/// <summary>
		/// This never waits, unlike Unity, which waits waitTime real seconds.
		/// </summary>
		public override bool keepWaiting => false;
	}
	public sealed class WaitUntil : CustomYieldInstruction { readonly Func<bool> p; public WaitUntil(Func<bool> p) { this.p = p; } public override bool keepWaiting => !p(); }
	public sealed class WaitWhile : CustomYieldInstruction { readonly Func<bool> p; public WaitWhile(Func<bool> p) { this.p = p; } public override bool keepWaiting => p(); }

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
		public float progress { get; internal set; }
		public bool allowSceneActivation { get; set; } = true;
		public int priority { get; set; }
		public event Action<AsyncOperation> completed;
		internal void Complete() { progress = 1f; isDone = true; completed?.Invoke(this); }
		internal static AsyncOperation Completed() { var a = new AsyncOperation(); a.Complete(); return a; }
	}

	// Attributes the scripts carry.
	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class HeaderAttribute : Attribute { public HeaderAttribute(string h) { } }
	/// <summary>
	/// The arguments are discarded, whereas Unity keeps min and max on the attribute.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)] public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
	[AttributeUsage(AttributeTargets.Field)] public class MinAttribute : Attribute { public MinAttribute(float min) { } }
	[AttributeUsage(AttributeTargets.Field)] public class TooltipAttribute : Attribute { public TooltipAttribute(string t) { } }
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class SpaceAttribute : Attribute { public SpaceAttribute() { } public SpaceAttribute(float h) { } }
	[AttributeUsage(AttributeTargets.Field)] public class TextAreaAttribute : Attribute { public TextAreaAttribute() { } public TextAreaAttribute(int min, int max) { } }
	[AttributeUsage(AttributeTargets.Field)] public class MultilineAttribute : Attribute { public MultilineAttribute() { } public MultilineAttribute(int lines) { } }
	[AttributeUsage(AttributeTargets.Field)] public class ColorUsageAttribute : Attribute { public ColorUsageAttribute(bool alpha) { } public ColorUsageAttribute(bool alpha, bool hdr) { } }
	[AttributeUsage(AttributeTargets.Method)] public class ContextMenu : Attribute { public ContextMenu(string n) { } }
	[AttributeUsage(AttributeTargets.Class)] public sealed class CreateAssetMenuAttribute : Attribute { public string fileName { get; set; } public string menuName { get; set; } public int order { get; set; } }
	[AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteAlways : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public sealed class DisallowMultipleComponent : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public sealed class SelectionBase : Attribute { }
	[AttributeUsage(AttributeTargets.Class)] public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string m) { } public AddComponentMenu(string m, int o) { } }
	[AttributeUsage(AttributeTargets.Class)] public sealed class DefaultExecutionOrder : Attribute { public DefaultExecutionOrder(int o) { } }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0, m_Type1, m_Type2;
		public RequireComponent(Type t) { m_Type0 = t; }
		public RequireComponent(Type t, Type t1) { m_Type0 = t; m_Type1 = t1; }
		public RequireComponent(Type t, Type t1, Type t2) { m_Type0 = t; m_Type1 = t1; m_Type2 = t2; }
	}
	[AttributeUsage(AttributeTargets.Method)] public sealed class RuntimeInitializeOnLoadMethodAttribute : Attribute { public RuntimeInitializeOnLoadMethodAttribute() { } public RuntimeInitializeOnLoadMethodAttribute(RuntimeInitializeLoadType t) { } }
	public enum RuntimeInitializeLoadType { AfterSceneLoad, BeforeSceneLoad }
}

namespace UnityEngine.Serialization
{
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class FormerlySerializedAsAttribute : Attribute { public FormerlySerializedAsAttribute(string n) { } }
}
