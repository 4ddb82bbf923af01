// Stand-in for Unity's GameObject: components, activation and look-ups. A placeholder object
// (made by a scene, a prefab or Resources.Load) adds a component it is asked for and lacks.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfFlag = true;
		internal bool placeholder;
		internal bool asset;
		internal bool keptOnLoad;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			components = components ?? new Type[0];
			// Every object gets a RectTransform here, while an ordinary Unity GameObject gets a
			// plain Transform.
			transformField = new RectTransform();
			transformField.Attach(this);
			this.components.Add(transformField);
			Engine.AddRoot(this);
			foreach (Type t in components)
				AddComponent(t);
		}

		internal GameObject(string name, bool placeholder, bool asset)
		{
			this.name = name;
			this.placeholder = placeholder;
			this.asset = asset;
			transformField = new RectTransform();
			transformField.Attach(this);
			this.components.Add(transformField);
			if (!asset) Engine.AddRoot(this);
		}

		readonly RectTransform transformField;
		public Transform transform { get { return transformField; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return activeSelfFlag; } }
		public bool activeInHierarchy
		{
			get
			{
				if (destroyed || !activeSelfFlag) return false;
				Transform p = transformField.parent;
				if (p == null) return !asset;
				return p.gameObject.activeInHierarchy;
			}
		}

		public void SetActive(bool value)
		{
			if (activeSelfFlag == value) return;
			bool was = activeInHierarchy;
			activeSelfFlag = value;
			bool now = activeInHierarchy;
			if (!was && now) Engine.Activate(this);
			else if (was && !now) Engine.Deactivate(this);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			if (type == typeof(Transform) || type == typeof(RectTransform)) return transformField;
			Component c = (Component)Activator.CreateInstance(type, true);
			c.Attach(this);
			components.Add(c);
			if (placeholder) Engine.Fill(c, new HashSet<Type> { type });
			if (activeInHierarchy) Engine.Wake(c);
			return c;
		}

		static bool Fits(Type want, Component c) { return !c.destroyed && want.IsInstanceOfType(c); }

		internal Component Find(Type type) { return components.FirstOrDefault(c => Fits(type, c)); }

		internal Component Need(Type type)
		{
			Component c = Find(type);
			if (c == null && placeholder && !type.IsAbstract && !type.IsInterface && typeof(Component).IsAssignableFrom(type))
				c = AddComponent(type);
			return c;
		}

		public T GetComponent<T>() { return (T)(object)Need(typeof(T)); }
		public Component GetComponent(Type type) { return Need(type); }
		public Component GetComponent(string type) { return components.FirstOrDefault(c => !c.destroyed && c.GetType().Name == type); }
		public T[] GetComponents<T>() { return components.Where(c => Fits(typeof(T), c)).Cast<T>().ToArray(); }
		public Component[] GetComponents(Type type) { return components.Where(c => Fits(type, c)).ToArray(); }

		internal IEnumerable<GameObject> SelfAndDescendants(bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy && !asset) yield break;
			yield return this;
			foreach (Transform child in transformField.children.ToList())
				foreach (GameObject g in child.gameObject.SelfAndDescendants(includeInactive))
					yield return g;
		}

		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
		public T GetComponentInChildren<T>(bool includeInactive) { return (T)(object)GetComponentInChildren(typeof(T), includeInactive); }
		public Component GetComponentInChildren(Type type, bool includeInactive = false)
		{
			foreach (GameObject g in SelfAndDescendants(includeInactive))
			{
				Component c = g.Find(type);
				if (c != null) return c;
			}
			return Need(type);
		}

		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			return SelfAndDescendants(includeInactive).SelectMany(g => g.GetComponents<T>()).ToArray();
		}

		public T GetComponentInParent<T>()
		{
			for (Transform t = transformField; t != null; t = t.parent)
			{
				Component c = t.gameObject.Find(typeof(T));
				if (c != null) return (T)(object)c;
			}
			return default(T);
		}

		/// <summary>
		/// The options argument is ignored here; in Unity, RequireReceiver logs an error when no
		/// component has the method.
		/// </summary>
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			foreach (Component c in components.ToList())
				Engine.CallByName(c, methodName, value);
		}

		public static GameObject Find(string name)
		{
			foreach (GameObject g in Engine.AllObjects())
				if (g.activeInHierarchy && (g.name == name || Engine.PathOf(g).EndsWith("/" + name.TrimStart('/')) || Engine.PathOf(g) == name.TrimStart('/')))
					return g;
			return null;
		}
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
}
