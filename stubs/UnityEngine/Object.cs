// Stand-in for the Unity engine (not Unity's code): objects, components, copies and destruction,
// written from the calls the game's scripts make.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }

	public class Object
	{
		internal bool destroyed;
		string objectName = "";

		public virtual string name { get { return objectName; } set { objectName = value; } }

		// A destroyed object compares equal to null, as in Unity.
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object other ? this == other : o == null && destroyed; }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name; }

		public static T Instantiate<T>(T original) where T : Object
		{
			return Engine.instantiate(original, null);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			// The rotation argument is ignored in this stub, where Unity gives the copy that
			// rotation.
			return Engine.instantiate(original, position);
		}

		public static void Destroy(Object obj, float t = 0f)
		{
			if (obj == null) return;
			Engine.scheduleDestroy(obj, t);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject.kept = true;
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelf_ = true, kept, prefab;
		public string tag = "Untagged";
		public Transform transform { get; private set; }

		public GameObject(string name = "GameObject")
		{
			this.name = name;
			// Every object gets a RectTransform in this stub, where Unity gives a new GameObject a
			// plain Transform.
			transform = new RectTransform();
			attach(transform);
			Engine.objects.Add(this);
		}

		internal void attach(Component c)
		{
			c.gameObject = this;
			components.Add(c);
			c.order = Engine.nextOrder++;
		}

		public bool activeSelf { get { return activeSelf_; } }
		public bool activeInHierarchy
		{
			get { return activeSelf_ && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}
		internal bool isPrefab { get { return transform.root.gameObject.prefab; } }

		public void SetActive(bool value)
		{
			if (activeSelf_ == value) return;
			activeSelf_ = value;
			if (value && activeInHierarchy) Engine.awakeTree(this);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			Component c = (Component)Engine.create(type);
			attach(c);
			Engine.giveEmptyFields(c);
			if (activeInHierarchy) Engine.awake(c);
			return c;
		}

		public T GetComponent<T>() { return transform.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return transform.GetComponentInChildren<T>(); }
		public T GetComponentInParent<T>() { return transform.GetComponentInParent<T>(); }
		public void SendMessage(string methodName, object value = null) { Engine.send(this, methodName, value); }

		public static GameObject Find(string name)
		{
			return Engine.objects.FirstOrDefault(g => !g.destroyed && !g.isPrefab && g.activeInHierarchy && g.name == name);
		}
	}

	public class Component : Object
	{
		internal GameObject go;
		internal long order;
		public GameObject gameObject { get { return go; } internal set { go = value; } }
		public Transform transform { get { return go?.transform; } }
		public override string name { get { return go?.name; } set { go.name = value; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }

		public T GetComponent<T>()
		{
			foreach (Component c in go.components)
				if (!c.destroyed && c is T t) return t;
			return default(T);
		}

		public T[] GetComponents<T>() { return go.components.Where(c => !c.destroyed).OfType<T>().ToArray(); }

		public T GetComponentInChildren<T>()
		{
			if (!go.activeInHierarchy) return default(T);
			T own = GetComponent<T>();
			if (own != null) return own;
			foreach (Transform child in transform.children)
			{
				T found = child.GetComponentInChildren<T>();
				if (found != null) return found;
			}
			return default(T);
		}

		public T GetComponentInParent<T>()
		{
			for (Transform t = transform; t != null; t = t.parent)
			{
				T found = t.GetComponent<T>();
				if (found != null) return found;
			}
			return default(T);
		}

		public void SendMessage(string methodName, object value = null) { Engine.send(go, methodName, value); }
	}

	public class Behaviour : Component
	{
		// Kept as its opposite, so that a behaviour made without its constructor starts enabled.
		bool disabled;
		public bool enabled { get { return !disabled; } set { disabled = !value; } }
		public bool isActiveAndEnabled { get { return !disabled && go != null && go.activeInHierarchy; } }
	}

	public class Transform : Component, IEnumerable
	{
		Vector3 localPos;
		Vector3 scale = Vector3.one;
		Transform parent_;
		internal readonly List<Transform> children = new List<Transform>();
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localEulerAngles;

		public Transform parent { get { return parent_; } set { SetParent(value); } }
		public Transform root { get { return parent_ == null ? this : parent_.root; } }
		public int childCount { get { return children.Count; } }

		public void SetParent(Transform newParent, bool worldPositionStays = true)
		{
			Vector3 world = position, worldScale = lossyScale;
			parent_?.children.Remove(this);
			parent_ = newParent;
			newParent?.children.Add(this);
			if (worldPositionStays)
			{
				position = world;
				Vector3 ps = newParent == null ? Vector3.one : newParent.lossyScale;
				scale = new Vector3(div(worldScale.x, ps.x), div(worldScale.y, ps.y), div(worldScale.z, ps.z));
			}
			if (newParent != null && gameObject.activeInHierarchy && !gameObject.isPrefab) Engine.awakeTree(gameObject);
		}

		static float div(float a, float b) { return b == 0 ? a : a / b; }

		public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
		public Vector3 localScale { get { return scale; } set { scale = value; } }
		public Vector3 lossyScale
		{
			get { return parent_ == null ? scale : Vector3.Scale(parent_.lossyScale, scale); }
		}
		public Vector3 position
		{
			// The parent's rotation plays no part in the world position here, unlike Unity, which
			// applies it.
			get { return parent_ == null ? localPos : parent_.position + Vector3.Scale(parent_.lossyScale, localPos); }
			set
			{
				if (parent_ == null) { localPos = value; return; }
				Vector3 d = value - parent_.position, s = parent_.lossyScale;
				localPos = new Vector3(div(d.x, s.x), div(d.y, s.y), div(d.z, s.z));
			}
		}
		/// <summary>
		/// The world rotation is just the local one in this stub, where Unity combines it with the
		/// rotations of the parents.
		/// </summary>
		public Quaternion rotation { get { return localRotation; } set { localRotation = value; } }

		/// <summary>
		/// Only localEulerAngles changes here, and localRotation and rotation stay as they were; in
		/// Unity, Rotate turns the transform and keeps all of its rotation values in step.
		/// </summary>
		public void Rotate(Vector3 axis, float angle) { localEulerAngles += axis * angle; }

		public void SetSiblingIndex(int index)
		{
			if (parent_ == null) return;
			parent_.children.Remove(this);
			parent_.children.Insert(Math.Min(index, parent_.children.Count), this);
		}

		/// <summary>
		/// Only a direct child whose name matches exactly is found in this stub, where Unity also
		/// follows a path such as "a/b" down through the children.
		/// </summary>
		public Transform Find(string name)
		{
			foreach (Transform c in children)
				if (c.name == name) return c;
			return null;
		}

		public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
	}

	public class RectTransform : Transform
	{
		public Vector2 sizeDelta = new Vector2(100, 100);
		/// <summary>
		/// The centre is taken as the pivot and sizeDelta as the whole size here, where Unity's
		/// rect also depends on the anchors and the pivot.
		/// </summary>
		public Rect rect { get { return new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y); } }
	}
}
