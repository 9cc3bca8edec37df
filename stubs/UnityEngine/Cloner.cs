// Stands in for Unity's Instantiate: clones a whole hierarchy and copies serialized fields, remapping references inside it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	/// <summary>
	/// Clones objects for Instantiate. For a GameObject or component, CloneGo first builds bare
	/// copies of the whole hierarchy and maps each source object to its copy. CopyFields then
	/// copies serialized values through that map, so references inside the hierarchy point at the
	/// copies and outside ones stay shared. Only then is the root placed, parented and registered
	/// in the scene.
	/// </summary>
	static class Cloner
	{
		internal static Object Instantiate(Object original, Transform parent, bool worldSpace, Vector3? pos, Quaternion? rot)
		{
			if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
			if (srcGo == null)
			{
				// Other objects are copied field by field, every field and shallowly, so
				// reference-typed contents are shared; Unity copies only serialized data.
				var copy = (Object)RuntimeHelpers.GetUninitializedObject(original.GetType());
				foreach (var f in AllFields(original.GetType())) f.SetValue(copy, f.GetValue(original));
				copy.destroyed = false;
				copy.instanceId = new Object().instanceId;
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var pairs = new List<(Component src, Component dst)>();
			Engine.creatingAssets++;
			GameObject root;
			try { root = CloneGo(srcGo, map, pairs); }
			finally { Engine.creatingAssets--; }
			foreach (var (src, dst) in pairs) CopyFields(src, dst, map);
			root.name = srcGo.name + "(Clone)";
			// Place the clone, then bring it into the scene.
			var t = root.transform;
			t.m_Parent = null;
			if (parent != null && !worldSpace && pos == null)
			{
				t.m_Parent = parent; parent.children.Add(t);
			}
			else
			{
				if (pos != null) { t.m_LocalPosition = pos.Value; t.m_LocalRotation = rot.Value; }
				else if (!srcGo.isAsset) { t.m_LocalPosition = srcGo.transform.position; t.m_LocalRotation = srcGo.transform.rotation; }
				if (parent != null)
				{
					var wp = t.m_LocalPosition; var wr = t.m_LocalRotation;
					t.m_Parent = parent; parent.children.Add(t);
					t.position = wp; t.rotation = wr;
				}
			}
			var scene = parent != null ? parent.gameObject.scene : SceneManagement.SceneManager.GetActiveScene();
			foreach (var g in root.SelfAndDescendants(true).ToArray())
			{
				g.isAsset = false; g.m_Scene = scene;
				Engine.Register(g);
			}
			foreach (var g in root.SelfAndDescendants(true).ToArray())
				if (g.activeInHierarchy)
					foreach (var c in g.components.ToArray()) if (!c.destroyed) Engine.ComponentAdded(c);
			return original is GameObject ? root : (Object)map[original];
		}

		static GameObject CloneGo(GameObject src, Dictionary<object, object> map, List<(Component, Component)> pairs)
		{
			var g = new GameObject(src.name, src.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
			g.tag = src.tag; g.layer = src.layer; g.m_ActiveSelf = src.m_ActiveSelf; g.isStatic = src.isStatic;
			map[src] = g;
			map[src.transform] = g.transform;
			pairs.Add((src.transform, g.transform));
			foreach (var c in src.components)
			{
				if (c is Transform || c.destroyed) continue;
				var nc = (Component)Activator.CreateInstance(c.GetType(), true);
				nc.m_GameObject = g;
				g.components.Add(nc);
				map[c] = nc;
				pairs.Add((c, nc));
			}
			foreach (var ch in src.transform.children)
			{
				var cg = CloneGo(ch.gameObject, map, pairs);
				cg.transform.m_Parent = g.transform;
				g.transform.children.Add(cg.transform);
			}
			return g;
		}

		static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
		static IEnumerable<FieldInfo> AllFields(Type t)
		{
			for (; t != null && t != typeof(object); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) yield return f;
		}

		static bool IsStubType(Type t) => t.Assembly == typeof(Cloner).Assembly;

		// Unity serializes public fields and [SerializeField] ones; the stand-in's own components keep all their state.
		static FieldInfo[] SerializedFields(Type type)
		{
			if (fieldCache.TryGetValue(type, out var fs)) return fs;
			fs = AllFields(type).Where(f => !f.IsNotSerialized && !f.IsInitOnly && !f.IsLiteral
				&& (IsStubType(f.DeclaringType) || f.IsPublic || f.IsDefined(typeof(SerializeField), true))
				&& IsSerializableType(f.FieldType, IsStubType(f.DeclaringType))).ToArray();
			fieldCache[type] = fs;
			return fs;
		}

		static bool IsSerializableType(Type t, bool lenient)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType(), lenient);
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializableType(t.GetGenericArguments()[0], lenient);
			if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract || t.IsPointer) return false;
			if (lenient) return true;
			return t.IsDefined(typeof(SerializableAttribute), false) && !(t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Dictionary<,>));
		}

		static void CopyFields(object src, object dst, Dictionary<object, object> map)
		{
			foreach (var f in SerializedFields(src.GetType()))
				f.SetValue(dst, CopyValue(f.GetValue(src), f.FieldType, map, IsStubType(f.DeclaringType), 0));
		}

		static object CopyValue(object v, Type declared, Dictionary<object, object> map, bool lenient, int depth)
		{
			if (v == null) return null;
			if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
			var t = v.GetType();
			if (t.IsPrimitive || t.IsEnum || v is string) return v;
			if (depth > 8) return v;
			if (v is Array arr)
			{
				var na = Array.CreateInstance(t.GetElementType(), arr.Length);
				for (int i = 0; i < arr.Length; i++) na.SetValue(CopyValue(arr.GetValue(i), t.GetElementType(), map, lenient, depth + 1), i);
				return na;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var nl = (IList)Activator.CreateInstance(t);
				foreach (var e in (IList)v) nl.Add(CopyValue(e, t.GetGenericArguments()[0], map, lenient, depth + 1));
				return nl;
			}
			if (!IsSerializableType(t, lenient)) return v;
			if (t.IsValueType && IsStubType(t)) return v;
			bool hasCtor = !t.IsValueType && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null;
			object copy = hasCtor ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
			foreach (var f in (IsStubType(t) ? AllFields(t).Where(f => !f.IsNotSerialized && !f.IsInitOnly) : SerializedFields(t)))
				f.SetValue(copy, CopyValue(f.GetValue(v), f.FieldType, map, lenient || IsStubType(t), depth + 1));
			return copy;
		}
	}
}
