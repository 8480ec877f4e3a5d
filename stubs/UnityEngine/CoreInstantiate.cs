// Part of the plain stand-in for the Unity engine: Instantiate, a deep copy of an object's hierarchy and serialized fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public static partial class Engine
	{
		internal static Object Clone(Object original)
		{
			if (Object.IsNull(original))
				throw new ArgumentException("The Object you want to instantiate is null.");
			Component comp = original as Component;
			GameObject src = comp != null ? comp.m_gameObject : original as GameObject;
			if (src == null)
				return original.ShallowCopy();
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			List<Component> sources = new List<Component>();
			GameObject copy = CopyTree(src, null, map, sources);
			copy.name = src.name + "(Clone)";
			copy.m_transform.m_pos = src.m_transform.position;
			copy.m_transform.m_rot = src.m_transform.rotation;
			foreach (Component c in sources)
			{
				if (c is Behaviour)
					((Behaviour)map[c]).m_enabled = ((Behaviour)c).m_enabled;
				CopyFields(c, map[c], c.GetType(), map, 0);
			}
			copy.m_asset = false;
			RefreshTree(copy);
			return comp != null ? map[comp] : copy;
		}

		static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map, List<Component> sources)
		{
			GameObject go = new GameObject(src.name);
			go.tag = src.tag;
			go.layer = src.layer;
			go.m_activeSelf = src.m_activeSelf;
			Transform t = go.m_transform, st = src.m_transform;
			t.m_pos = st.m_pos;
			t.m_rot = st.m_rot;
			t.m_scale = st.m_scale;
			if (parent != null)
			{
				t.m_parent = parent;
				parent.m_children.Add(t);
			}
			else
				go.m_asset = true;
			map[src] = go;
			map[st] = t;
			foreach (Component c in src.m_components)
			{
				if (c is Transform)
					continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				Attach(go, n);
				map[c] = n;
				sources.Add(c);
			}
			foreach (Transform ch in st.m_children)
				CopyTree(ch.m_gameObject, t, map, sources);
			return go;
		}

		// Unity's rule for scripts: public or [SerializeField] fields of serializable types. The stand-ins'
		// own classes (this assembly) keep their state in private fields, so all of theirs are copied.
		static void CopyFields(object src, object dst, Type type, Dictionary<Object, Object> map, int depth)
		{
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
			{
				bool all = t.Assembly == typeof(Object).Assembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || (f.Attributes & FieldAttributes.NotSerialized) != 0 || !(all || f.IsPublic || f.IsDefined(typeof(SerializeField), false)))
						continue;
					object v;
					if (CopyValue(f.GetValue(src), f.FieldType, map, depth, out v))
						f.SetValue(dst, v);
				}
			}
		}

		static bool CopyValue(object v, Type type, Dictionary<Object, Object> map, int depth, out object res)
		{
			res = v;
			if (!Serializable(type) || depth > 7)
				return false;
			// A null array, list or serializable class field stays null in the copy here, while
			// Unity's serializer gives the copy an empty array or list or a new instance.
			if (v == null || type.IsValueType || type == typeof(string))
				return true;
			if (v is Object)
			{
				Object o;
				if (map.TryGetValue((Object)v, out o))
					res = o;
				return true;
			}
			object e;
			if (type.IsArray)
			{
				Array a = (Array)v, n = Array.CreateInstance(type.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++)
					if (CopyValue(a.GetValue(i), type.GetElementType(), map, depth, out e))
						n.SetValue(e, i);
				res = n;
				return true;
			}
			if (IsList(type))
			{
				IList l = (IList)Activator.CreateInstance(type);
				foreach (object x in (IList)v)
					l.Add(CopyValue(x, type.GetGenericArguments()[0], map, depth, out e) ? e : null);
				res = l;
				return true;
			}
			Type vt = v.GetType();
			res = vt.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
				? Activator.CreateInstance(vt, true) : RuntimeHelpers.GetUninitializedObject(vt);
			CopyFields(v, res, vt, map, depth + 1);
			return true;
		}

		static bool IsList(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }

		static bool Serializable(Type t)
		{
			if (t.IsArray)
				return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
			if (IsList(t))
				return Serializable(t.GetGenericArguments()[0]);
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || (t.IsValueType && t.Namespace == "UnityEngine"))
				return true;
			return (t.Attributes & TypeAttributes.Serializable) != 0 && !typeof(Delegate).IsAssignableFrom(t) && !(t.Namespace ?? "").StartsWith("System") && !t.IsAbstract;
		}
	}
}
