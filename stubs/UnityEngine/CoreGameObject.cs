// Part of the plain stand-in for the Unity engine: GameObject (activation, components, messages, finding).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	public sealed class GameObject : Object
	{
		internal Transform m_transform;
		internal List<Component> m_components = new List<Component>();
		internal bool m_activeSelf = true, m_asset, m_keep;
		string m_tag = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			m_transform = new Transform();
			m_transform.m_gameObject = this;
			m_components.Add(m_transform);
			Engine.s_objects.Add(this);
		}

		public Transform transform { get { return m_transform; } }
		public GameObject gameObject { get { return this; } }
		/// <summary>
		/// Any string is accepted as a tag in this stub, while Unity throws for a tag that is not
		/// defined in the Tag Manager.
		/// </summary>
		public string tag { get { return m_tag; } set { m_tag = value; } }
		/// <summary>
		/// Any int is kept here, while Unity rejects a layer outside 0 to 31 with an error and
		/// leaves the layer unchanged.
		/// </summary>
		public int layer { get; set; }

		public bool activeSelf { get { return m_activeSelf; } }
		public bool activeInHierarchy
		{
			get { return m_activeSelf && (m_transform.m_parent == null || m_transform.m_parent.m_gameObject.activeInHierarchy); }
		}
		/// <summary>Active in the scene: not destroyed, active in the hierarchy, and not part of an asset.</summary>
		internal bool Live { get { return !m_destroyed && activeInHierarchy && !m_transform.root.gameObject.m_asset; } }

		public void SetActive(bool value)
		{
			if (m_activeSelf == value)
				return;
			m_activeSelf = value;
			Engine.RefreshTree(this);
		}

		public Component AddComponent(Type componentType) { return Engine.AddComponent(this, componentType); }
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_components)
				if (type.IsInstanceOfType(c))
					return c;
			return null;
		}
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public T[] GetComponents<T>() { return Collect<T>(typeof(T), false, true, false).ToArray(); }
		public Component GetComponentInChildren(Type type, bool includeInactive)
		{
			List<Component> l = Collect<Component>(type, true, includeInactive, true);
			return l.Count > 0 ? l[0] : null;
		}
		public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T), false); }
		public T[] GetComponentsInChildren<T>() { return Collect<T>(typeof(T), true, false, false).ToArray(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return Collect<T>(typeof(T), true, includeInactive, false).ToArray(); }

		List<T> Collect<T>(Type type, bool children, bool includeInactive, bool firstOnly)
		{
			List<T> res = new List<T>();
			foreach (GameObject go in Engine.Objects(this, children))
			{
				if (children && !includeInactive && !go.activeInHierarchy)
					continue;
				foreach (Component c in go.m_components)
				{
					if (!type.IsInstanceOfType(c))
						continue;
					res.Add((T)(object)c);
					if (firstOnly)
						return res;
				}
			}
			return res;
		}

		public void SendMessage(string methodName) { Engine.Send(this, false, methodName, null, false, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { Engine.Send(this, false, methodName, value, true, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { Engine.Send(this, false, methodName, value, true, options); }
		public void SendMessage(string methodName, SendMessageOptions options) { Engine.Send(this, false, methodName, null, false, options); }
		public void BroadcastMessage(string methodName) { Engine.Send(this, true, methodName, null, false, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { Engine.Send(this, true, methodName, null, false, options); }

		public GUIText guiText { get { return GetComponent<GUIText>(); } }

		/// <summary>An active object by name, or by a path of names below it ("/" first: from a root).</summary>
		public static GameObject Find(string name)
		{
			bool rootOnly = name.StartsWith("/");
			string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
			foreach (GameObject go in Engine.ActiveObjects())
			{
				if (go.name != parts[0] || (rootOnly && go.m_transform.m_parent != null))
					continue;
				Transform t = parts.Length > 1 ? go.m_transform.Find(parts[1]) : go.m_transform;
				if (t != null && t.m_gameObject.activeInHierarchy)
					return t.m_gameObject;
			}
			return null;
		}

		/// <summary>
		/// A tag that is not defined just gives null in this stub, unlike Unity, which throws.
		/// </summary>
		public static GameObject FindWithTag(string tag)
		{
			foreach (GameObject go in Engine.ActiveObjects())
				if (go.m_tag == tag)
					return go;
			return null;
		}
	}
}
