// Stand-in for the Unity engine's object model (the engine is not rebuilt): objects, game objects, components and transforms.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Object
	{
		internal bool isDestroyed;

		public virtual string name { get; set; } = string.Empty;

		internal virtual bool alive { get { return !isDestroyed; } }

		/// <summary>
		/// Unity's null: a destroyed object equals null.
		/// </summary>
		public static bool operator ==(Object a, Object b)
		{
			bool aLive = !ReferenceEquals(a, null) && a.alive;
			bool bLive = !ReferenceEquals(b, null) && b.alive;
			if (!aLive || !bLive)
			{
				return aLive == bLive;
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public override bool Equals(object other) { return other is Object o ? this == o : other == null && !alive; }

		public override int GetHashCode() { return RuntimeHelpers.GetHashCode(this); }

		/// <summary>
		/// Clones a game object with its components and children, or a component's game object and
		/// answers the clone's matching component.
		/// </summary>
		public static T Instantiate<T>(T original) where T : Object
		{
			if (original is GameObject gameObject)
			{
				return (T)(Object)gameObject.Clone(null, gameObject.name + "(Clone)");
			}
			Component component = (Component)(Object)original;
			GameObject copy = component.gameObject.Clone(null, component.gameObject.name + "(Clone)");
			return (T)(Object)copy.components[component.gameObject.components.IndexOf(component)];
		}

		/// <summary>
		/// The first active script or component of that type in the scene.
		/// </summary>
		public static Object FindObjectOfType(Type type)
		{
			foreach (GameObject candidate in Engine.objects)
			{
				if (candidate.activeInHierarchy && candidate.TryGetComponent(type, out Component found))
				{
					return found;
				}
			}
			return null;
		}

		/// <summary>
		/// Destroys at the end of the frame, as the engine does.
		/// </summary>
		public static void Destroy(Object obj)
		{
			if (!ReferenceEquals(obj, null))
			{
				Engine.pendingDestroy.Add(obj);
			}
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool isPlaceholder;
		bool mActive = true;

		public GameObject(string name) : this(name, true)
		{
		}

		internal GameObject(string name, bool inScene)
		{
			this.name = name;
			Attach(new Transform());
			if (inScene)
			{
				Engine.objects.Add(this);
			}
		}

		public Transform transform { get { return (Transform)components[0]; } }

		public GameObject gameObject { get { return this; } }

		public bool activeSelf { get { return mActive; } }

		public bool activeInHierarchy { get { return mActive && alive && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value) { mActive = value; }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			Component component = (Component)Activator.CreateInstance(type);
			Attach(component);
			Engine.Call(component, "Awake");
			return component;
		}

		/// <summary>
		/// A placeholder makes a blank component of the asked type where it has none.
		/// </summary>
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			Component found;
			return TryGetComponent(type, out found) || !isPlaceholder || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract ? found : AddComponent(type);
		}

		/// <summary>
		/// Like GetComponent, but a placeholder makes nothing.
		/// </summary>
		public bool TryGetComponent(Type type, out Component component)
		{
			component = components.Find(c => type.IsInstanceOfType(c) && c.alive);
			return component != null;
		}

		/// <summary>
		/// Finds an active object by name, or by a path of names ("A/B/C") read from its end.
		/// </summary>
		public static GameObject Find(string name)
		{
			string[] parts = name.Trim('/').Split('/');
			foreach (GameObject candidate in Engine.objects)
			{
				if (candidate.name != parts[parts.Length - 1] || !candidate.activeInHierarchy)
				{
					continue;
				}
				Transform step = candidate.transform;
				int i = parts.Length - 2;
				while (i >= 0 && step.parent != null && step.parent.name == parts[i])
				{
					step = step.parent;
					i--;
				}
				if (i < 0)
				{
					return candidate;
				}
			}
			return null;
		}

		void Attach(Component component)
		{
			component.mGameObject = this;
			components.Add(component);
		}

		internal GameObject Clone(Transform parent, string cloneName)
		{
			GameObject copy = new GameObject(cloneName, true);
			copy.isPlaceholder = isPlaceholder;
			copy.mActive = mActive;
			copy.transform.parent = parent;
			copy.transform.localPosition = transform.localPosition;
			copy.transform.localScale = transform.localScale;
			copy.transform.eulerAngles = transform.eulerAngles;
			foreach (Component component in components.ToArray())
			{
				if (!(component is Transform))
				{
					copy.Attach(component.Copy());
				}
			}
			foreach (Transform child in transform.children.ToArray())
			{
				child.gameObject.Clone(copy.transform, child.name);
			}
			foreach (Component component in copy.components.ToArray())
			{
				Engine.Call(component, "Awake");
			}
			return copy;
		}

		internal void Remove()
		{
			isDestroyed = true;
			Engine.objects.Remove(this);
			foreach (Component component in components)
			{
				Engine.Call(component, "OnDestroy");
			}
			foreach (Transform child in transform.children.ToArray())
			{
				child.gameObject.Remove();
			}
			transform.parent = null;
		}
	}

	public class Component : Object
	{
		internal GameObject mGameObject;

		public GameObject gameObject { get { return mGameObject; } }

		public Transform transform { get { return mGameObject.transform; } }

		public override string name { get { return mGameObject.name; } set { mGameObject.name = value; } }

		internal override bool alive { get { return !isDestroyed && mGameObject.alive; } }

		public T GetComponent<T>() { return mGameObject.GetComponent<T>(); }

		internal virtual Component Copy() { return (Component)MemberwiseClone(); }
	}

	public class Transform : Component
	{
		Transform mParent;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get; set; }
		public Vector3 localScale { get; set; } = new Vector3(1f, 1f, 1f);
		public Vector3 eulerAngles { get; set; }

		/// <summary>
		/// Positions add up along the parents; a new parent keeps the world position.
		/// </summary>
		public Vector3 position
		{
			get { return mParent == null ? localPosition : mParent.position + localPosition; }
			set { localPosition = mParent == null ? value : value - mParent.position; }
		}

		public Transform parent
		{
			get { return mParent; }
			set
			{
				Vector3 world = position;
				if (mParent != null)
				{
					mParent.children.Remove(this);
				}
				mParent = value;
				if (mParent != null)
				{
					mParent.children.Add(this);
				}
				position = world;
			}
		}

		public int childCount { get { return children.Count; } }

		/// <summary>
		/// A placeholder makes blank children, named by their index, as they are asked for.
		/// </summary>
		public Transform GetChild(int index)
		{
			while (gameObject.isPlaceholder && children.Count <= index)
			{
				GameObject blank = new GameObject(children.Count.ToString(), Engine.objects.Contains(gameObject));
				blank.isPlaceholder = true;
				blank.transform.parent = this;
				blank.transform.localPosition = new Vector3(0f, 0f, 0f);
			}
			return children[index];
		}

		/// <summary>
		/// Finds a child, active or not, by name or by a path of names below this one.
		/// </summary>
		public Transform Find(string path)
		{
			Transform step = this;
			foreach (string part in path.Split('/'))
			{
				step = step.children.Find(child => child.name == part);
				if (step == null)
				{
					return null;
				}
			}
			return step;
		}

		public Transform FindChild(string path) { return Find(path); }

		public void Translate(float x, float y, float z) { localPosition += new Vector3(x, y, z); }
	}

	public class RectTransform : Component
	{
		public Vector2 anchoredPosition { get; set; }
		public Vector2 sizeDelta { get; set; }
	}
}
