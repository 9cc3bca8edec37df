// Stands in for UnityEngine.Object, GameObject, Component, Behaviour, MonoBehaviour and ScriptableObject: the object model and its lifecycle.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Imitates Unity's object model. An Object counts as null once destroyed, GameObjects hold a
	/// component list led by their Transform, and lookups walk that list and the Transform
	/// hierarchy. Creation, destruction, activation and messages are handed to Engine, which
	/// registers scene objects and runs lifecycle calls, coroutines and invokes.
	/// </summary>
	public enum HideFlags { None = 0, HideInHierarchy = 1, DontSave = 52, HideAndDontSave = 61 }
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
	public enum PrimitiveType { Sphere, Capsule, Cylinder, Cube, Plane, Quad }

	public class Object
	{
		static int nextId = 1;
		[NonSerialized] internal bool destroyed;
		[NonSerialized] internal int instanceId = nextId++;
		[NonSerialized] string m_Name = "";
		public virtual string name { get => m_Name; set => m_Name = value; }
		public HideFlags hideFlags { get; set; }
		public int GetInstanceID() => instanceId;

		internal static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !IsNull(o);
		public override bool Equals(object o) => o is Object ob ? this == ob : (o == null && IsNull(this));
		public override int GetHashCode() => instanceId;
		public override string ToString() => IsNull(this) ? "null" : name + " (" + GetType().FullName + ")";

		public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Instantiate(original, null, false, null, null);
		public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Cloner.Instantiate(original, parent, false, null, null);
		public static T Instantiate<T>(T original, Transform parent, bool instantiateInWorldSpace) where T : Object => (T)Cloner.Instantiate(original, parent, instantiateInWorldSpace, null, null);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Cloner.Instantiate(original, null, true, position, rotation);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)Cloner.Instantiate(original, parent, true, position, rotation);
		public static Object Instantiate(Object original) => Cloner.Instantiate(original, null, false, null, null);
		public static Object Instantiate(Object original, Transform parent) => Cloner.Instantiate(original, parent, false, null, null);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Cloner.Instantiate(original, null, true, position, rotation);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) => Cloner.Instantiate(original, parent, true, position, rotation);

		public static void Destroy(Object obj) => Destroy(obj, 0f);
		public static void Destroy(Object obj, float t)
		{
			if (IsNull(obj)) return;
			Engine.ScheduleDestroy(obj, t);
		}
		public static void DestroyImmediate(Object obj) => Engine.DestroyNow(obj);
		/// <summary>
		/// allowAssets is ignored here, whereas Unity refuses to destroy an asset unless it is
		/// true.
		/// </summary>
		public static void DestroyImmediate(Object obj, bool allowAssets) => Engine.DestroyNow(obj);
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go == null) return;
			// Moves the root hierarchy of any object, whereas Unity acts only on root GameObjects
			// and components on them.
			go.transform.root.gameObject.SetSceneRecursive(SceneManagement.SceneManager.dontDestroyScene);
		}
		public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
		public static T FindObjectOfType<T>(bool includeInactive) where T : Object => FindObjectsOfType<T>(includeInactive).FirstOrDefault();
		public static Object FindObjectOfType(Type type) => FindObjectsOfType(type).FirstOrDefault();
		public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
		public static T[] FindObjectsOfType<T>(bool includeInactive) where T : Object => Engine.FindAll(typeof(T), includeInactive).Cast<T>().ToArray();
		public static Object[] FindObjectsOfType(Type type) => Engine.FindAll(type, false).ToArray();
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
		public static ScriptableObject CreateInstance(Type t)
		{
			var so = (ScriptableObject)Activator.CreateInstance(t, true);
			Engine.CallMessage(so, "Awake");
			Engine.CallMessage(so, "OnEnable");
			return so;
		}
	}

	public class Component : Object
	{
		[NonSerialized] internal GameObject m_GameObject;
		public GameObject gameObject => m_GameObject;
		public Transform transform => m_GameObject?.transform;
		public override string name { get => m_GameObject != null ? m_GameObject.name : base.name; set { if (m_GameObject != null) m_GameObject.name = value; else base.name = value; } }
		public string tag { get => gameObject.tag; set => gameObject.tag = value; }
		public bool CompareTag(string t) => gameObject.CompareTag(t);
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public Component GetComponent(Type t) => gameObject.GetComponent(t);
		public Component GetComponent(string t) => gameObject.GetComponent(t);
		public bool TryGetComponent<T>(out T c) => gameObject.TryGetComponent(out c);
		public T[] GetComponents<T>() => gameObject.GetComponents<T>();
		public void GetComponents<T>(List<T> results) => gameObject.GetComponents(results);
		public Component[] GetComponents(Type t) => gameObject.GetComponents(t);
		public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
		public T GetComponentInChildren<T>(bool includeInactive) => gameObject.GetComponentInChildren<T>(includeInactive);
		public Component GetComponentInChildren(Type t) => gameObject.GetComponentInChildren(t);
		public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
		public T[] GetComponentsInChildren<T>(bool includeInactive) => gameObject.GetComponentsInChildren<T>(includeInactive);
		public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
		public T[] GetComponentsInParent<T>() => gameObject.GetComponentsInParent<T>();
		public T[] GetComponentsInParent<T>(bool includeInactive) => gameObject.GetComponentsInParent<T>(includeInactive);
		public void SendMessage(string m) => gameObject.SendMessage(m);
		public void SendMessage(string m, object v) => gameObject.SendMessage(m, v);
		public void SendMessage(string m, SendMessageOptions o) => gameObject.SendMessage(m, o);
		public void SendMessage(string m, object v, SendMessageOptions o) => gameObject.SendMessage(m, v, o);
		public void SendMessageUpwards(string m, object v = null, SendMessageOptions o = SendMessageOptions.RequireReceiver) => gameObject.SendMessageUpwards(m, v, o);
		public void BroadcastMessage(string m, object v = null, SendMessageOptions o = SendMessageOptions.RequireReceiver) => gameObject.BroadcastMessage(m, v, o);
		public void BroadcastMessage(string m, SendMessageOptions o) => gameObject.BroadcastMessage(m, null, o);
	}

	public class Behaviour : Component
	{
		[SerializeField] bool m_Enabled = true;
		public bool enabled
		{
			get => m_Enabled;
			set
			{
				if (m_Enabled == value) return;
				m_Enabled = value;
				Engine.EnabledChanged(this);
			}
		}
		public bool isActiveAndEnabled => m_Enabled && m_GameObject != null && m_GameObject.activeInHierarchy && !destroyed;
	}

	public class Coroutine : YieldInstruction
	{
		internal IEnumerator routine;
		internal MonoBehaviour owner;
		internal object waitingOn;
		internal bool done;
		internal Coroutine child;
		internal Coroutine parent;
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool awoken, started, enabledCalled;
		[NonSerialized] internal List<Coroutine> coroutines = new List<Coroutine>();
		public bool useGUILayout { get; set; }

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (routine == null) return null;
			if (destroyed || m_GameObject == null || !m_GameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			return Engine.StartCoroutine(this, routine, null);
		}
		public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
		public Coroutine StartCoroutine(string methodName, object value)
		{
			var m = Engine.FindMethod(GetType(), methodName, value == null ? 0 : 1);
			if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
			return StartCoroutine((IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value }));
		}
		public void StopCoroutine(Coroutine c) { if (c != null) Engine.StopCoroutine(c); }
		public void StopCoroutine(IEnumerator r) { foreach (var c in coroutines.ToArray()) if (c.routine == r) Engine.StopCoroutine(c); }
		public void StopCoroutine(string methodName) { foreach (var c in coroutines.ToArray()) if (c.routine != null && c.routine.GetType().Name.Contains("<" + methodName + ">")) Engine.StopCoroutine(c); }
		public void StopAllCoroutines() { foreach (var c in coroutines.ToArray()) Engine.StopCoroutine(c); }

		public void Invoke(string methodName, float time) => Engine.AddInvoke(this, methodName, time, -1f);
		public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.AddInvoke(this, methodName, time, repeatRate);
		public void CancelInvoke() => Engine.CancelInvoke(this, null);
		public void CancelInvoke(string methodName) => Engine.CancelInvoke(this, methodName);
		public bool IsInvoking() => Engine.IsInvoking(this, null);
		public bool IsInvoking(string methodName) => Engine.IsInvoking(this, methodName);
		public static void print(object message) => Debug.Log(message);
	}

	public sealed class GameObject : Object
	{
		[NonSerialized] internal Transform m_Transform;
		[NonSerialized] internal List<Component> components = new List<Component>();
		[NonSerialized] internal bool m_ActiveSelf = true;
		[NonSerialized] internal bool isAsset;
		[NonSerialized] internal SceneManagement.Scene m_Scene;
		public string tag { get; set; } = "Untagged";
		public int layer { get; set; }
		public bool isStatic { get; set; }

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, new Type[0]) { }
		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			isAsset = Engine.creatingAssets > 0;
			m_Transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
			m_Transform.m_GameObject = this;
			this.components.Add(m_Transform);
			if (!isAsset) { m_Scene = SceneManagement.SceneManager.GetActiveScene(); Engine.Register(this); }
			foreach (var t in components) if (t != typeof(Transform) && t != typeof(RectTransform)) AddComponent(t);
		}

		public Transform transform => m_Transform;
		public GameObject gameObject => this;
		public SceneManagement.Scene scene => m_Scene;
		public bool activeSelf => m_ActiveSelf;
		public bool activeInHierarchy => !isAsset && !destroyed && m_ActiveSelf && (m_Transform.parent == null || m_Transform.parent.gameObject.activeInHierarchy);
		[Obsolete] public bool active { get => activeInHierarchy; set => SetActive(value); }

		internal void SetSceneRecursive(SceneManagement.Scene s)
		{
			m_Scene = s;
			foreach (var c in m_Transform.children) c.gameObject.SetSceneRecursive(s);
		}

		public void SetActive(bool value)
		{
			if (m_ActiveSelf == value) return;
			var before = Engine.ActiveSnapshot(this);
			m_ActiveSelf = value;
			Engine.ActiveChanged(this, before);
		}

		public bool CompareTag(string t) => tag == t;

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type t)
		{
			if (t == typeof(Transform)) return m_Transform;
			if (t == typeof(RectTransform))
			{
				if (m_Transform is RectTransform rt0) return rt0;
				var rt = new RectTransform();
				rt.CopyFrom(m_Transform);
				rt.m_GameObject = this;
				components[components.IndexOf(m_Transform)] = rt;
				m_Transform = rt;
				return rt;
			}
			var c = (Component)Activator.CreateInstance(t, true);
			c.m_GameObject = this;
			components.Add(c);
			foreach (RequireComponent rc in t.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (var rt in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
					if (rt != null && GetComponent(rt) == null) AddComponent(rt);
			Engine.ComponentAdded(c);
			return c;
		}

		IEnumerable<Component> Live() => components.Where(c => !c.destroyed);
		public T GetComponent<T>() { foreach (var c in Live()) if (c is T t) return t; return default; }
		public Component GetComponent(Type type) { foreach (var c in Live()) if (type.IsInstanceOfType(c)) return c; return null; }
		public Component GetComponent(string type) { foreach (var c in Live()) if (c.GetType().Name == type) return c; return null; }
		public bool TryGetComponent<T>(out T comp) { comp = GetComponent<T>(); return comp != null; }
		public T[] GetComponents<T>() => Live().OfType<T>().ToArray();
		public void GetComponents<T>(List<T> results) { results.Clear(); results.AddRange(GetComponents<T>()); }
		public Component[] GetComponents(Type type) => Live().Where(type.IsInstanceOfType).ToArray();

		// The object searched from is always included, as Unity does; below it, children switched off are left out.
		internal IEnumerable<GameObject> SelfAndDescendants(bool includeInactive, bool isChild = false)
		{
			if (isChild && !includeInactive && !activeSelf && !isAsset) yield break;
			yield return this;
			foreach (var ch in m_Transform.children.ToArray())
				foreach (var g in ch.gameObject.SelfAndDescendants(includeInactive, true)) yield return g;
		}
		public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
		public T GetComponentInChildren<T>(bool includeInactive) { foreach (var g in SelfAndDescendants(includeInactive)) { var c = g.GetComponent<T>(); if (c != null) return c; } return default; }
		public Component GetComponentInChildren(Type t) => GetComponentInChildren(t, false);
		public Component GetComponentInChildren(Type t, bool includeInactive) { foreach (var g in SelfAndDescendants(includeInactive)) { var c = g.GetComponent(t); if (c != null) return c; } return null; }
		public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
		public T[] GetComponentsInChildren<T>(bool includeInactive) => SelfAndDescendants(includeInactive).SelectMany(g => g.GetComponents<T>()).ToArray();
		public void GetComponentsInChildren<T>(bool includeInactive, List<T> results) { results.Clear(); results.AddRange(GetComponentsInChildren<T>(includeInactive)); }
		/// <summary>
		/// Ignores whether each GameObject is active, whereas Unity's overload without
		/// includeInactive skips inactive GameObjects.
		/// </summary>
		public T GetComponentInParent<T>() { for (var t = m_Transform; t != null; t = t.parent) { var c = t.gameObject.GetComponent<T>(); if (c != null) return c; } return default; }
		public T[] GetComponentsInParent<T>() => GetComponentsInParent<T>(false);
		public T[] GetComponentsInParent<T>(bool includeInactive)
		{
			var l = new List<T>();
			for (var t = m_Transform; t != null; t = t.parent) if (includeInactive || t.gameObject.activeInHierarchy) l.AddRange(t.gameObject.GetComponents<T>());
			return l.ToArray();
		}

		public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
		public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
		public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!Engine.SendMessageTo(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool any = false;
			for (var t = m_Transform; t != null; t = t.parent) any |= Engine.SendMessageTo(t.gameObject, methodName, value);
			if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool any = false;
			foreach (var g in SelfAndDescendants(false).ToArray()) any |= Engine.SendMessageTo(g, methodName, value);
			if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
		}

		public static GameObject Find(string name)
		{
			if (name.Contains("/"))
			{
				var parts = name.TrimStart('/').Split('/');
				foreach (var g in Engine.Roots()) if (g.activeInHierarchy && g.name == parts[0])
				{
					var t = parts.Length == 1 ? g.transform : g.transform.Find(string.Join("/", parts.Skip(1)));
					if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
				}
				return null;
			}
			return Engine.AllObjects().FirstOrDefault(g => g.activeInHierarchy && g.name == name);
		}
		public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);
		public static GameObject FindGameObjectWithTag(string tag) => Engine.AllObjects().FirstOrDefault(g => g.activeInHierarchy && g.tag == tag);
		public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.AllObjects().Where(g => g.activeInHierarchy && g.tag == tag).ToArray();
		public static GameObject CreatePrimitive(PrimitiveType type)
		{
			var g = new GameObject(type.ToString());
			g.AddComponent<MeshFilter>();
			g.AddComponent<MeshRenderer>();
			switch (type)
			{
				case PrimitiveType.Sphere: g.AddComponent<SphereCollider>(); break;
				case PrimitiveType.Capsule: g.AddComponent<CapsuleCollider>(); break;
				// Cylinder, Plane and Quad get a BoxCollider here, whereas Unity gives the
				// cylinder a CapsuleCollider and the plane and quad a MeshCollider.
				default: g.AddComponent<BoxCollider>(); break;
			}
			return g;
		}
	}
}
