// Stand-in for the Unity engine (UnityEngine): the object model. Object (destroyed objects compare
// equal to null), GameObject, Component, Transform, Behaviour and MonoBehaviour, with messages and
// coroutines. The frame loop that drives them is in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		static int s_NextId;
		internal int m_Id = ++s_NextId;
		internal bool m_Destroyed;
		string m_Name = string.Empty;

		public virtual string name { get { return m_Name; } set { m_Name = value; } }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_Destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public override bool Equals(object o) { return o is Object && this == (Object)o; }
		public override int GetHashCode() { return m_Id; }
		/// <summary>
		/// Gives only the name here, unlike Unity, whose ToString adds the object's type in
		/// brackets after the name.
		/// </summary>
		public override string ToString() { return name; }

		// As in Unity the object goes at the end of the frame.
		public static void Destroy(Object obj) { Engine.Destroy(obj); }
		/// <summary>
		/// Does nothing here, unlike Unity, which keeps the target's root object alive when a new
		/// scene loads.
		/// </summary>
		public static void DontDestroyOnLoad(Object target) { }
		public static Object Instantiate(Object original) { return Engine.Instantiate(original); }
	}

	[AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
	/// <summary>
	/// The bounds are dropped here, unlike Unity, whose RangeAttribute keeps them in its min and
	/// max fields.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field)] public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
	[AttributeUsage(AttributeTargets.Class)] public class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		internal bool m_ActiveSelf = true;
		// A placeholder stands in for an object of an unwritten scene or prefab: it answers FindChild
		// and GetComponent<T> with new placeholder children and components.
		internal bool m_IsPlaceholder;
		// A prefab asset (a template for Instantiate) is outside the world and never runs.
		internal bool m_IsAsset;
		public Transform transform { get; private set; }
		public int layer;
		public string tag = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			transform.m_GameObject = this;
			m_Components.Add(transform);
			Engine.AddRoot(this);
		}

		public bool activeSelf { get { return m_ActiveSelf; } }
		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = transform; t != null; t = t.m_Parent)
				{
					if (!t.m_GameObject.m_ActiveSelf) return false;
				}
				return !m_IsAsset;
			}
		}
		public void SetActive(bool value)
		{
			if (m_ActiveSelf == value) return;
			Engine.ChangeActive(this, () => m_ActiveSelf = value);
		}

		public T GetComponent<T>() where T : class { return GetComponent(typeof(T)) as T; }
		public Component GetComponent(string type) { Type t = Engine.FindType(type); return t == null ? null : GetComponent(t); }
		public Component GetComponent(Type type)
		{
			foreach (Component c in m_Components)
			{
				if (!c.m_Destroyed && type.IsInstanceOfType(c)) return c;
			}
			if (m_IsPlaceholder && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract)
			{
				return Engine.AddPlaceholderComponent(this, type);
			}
			return null;
		}
		public T[] GetComponentsInChildren<T>() where T : class
		{
			List<T> list = new List<T>();
			Engine.Walk(this, go => { if (go.activeInHierarchy) foreach (Component c in go.m_Components) if (c is T && !c.m_Destroyed) list.Add(c as T); });
			return list.ToArray();
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type) { return Engine.AddComponent(this, type); }

		public void SendMessage(string methodName) { Engine.SendMessage(this, methodName, null, false, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { Engine.SendMessage(this, methodName, value, true, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { Engine.SendMessage(this, methodName, null, false, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { Engine.SendMessage(this, methodName, value, true, options); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { Engine.Broadcast(this, methodName, null, false, options); }
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) { Engine.Broadcast(this, methodName, parameter, true, options); }
	}

	public class Component : Object
	{
		internal GameObject m_GameObject;
		public GameObject gameObject { get { return m_GameObject; } }
		public Transform transform { get { return m_GameObject.transform; } }
		public override string name { get { return m_GameObject.name; } set { m_GameObject.name = value; } }
		public string tag { get { return m_GameObject.tag; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		public T GetComponent<T>() where T : class { return m_GameObject.GetComponent<T>(); }
		public Component GetComponent(string type) { return m_GameObject.GetComponent(type); }
		public T[] GetComponentsInChildren<T>() where T : class { return m_GameObject.GetComponentsInChildren<T>(); }
		public void SendMessage(string methodName) { m_GameObject.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { m_GameObject.SendMessage(methodName, value); }
		public void SendMessage(string methodName, SendMessageOptions options) { m_GameObject.SendMessage(methodName, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { m_GameObject.SendMessage(methodName, value, options); }
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options) { m_GameObject.BroadcastMessage(methodName, parameter, options); }
	}

	public class Behaviour : Component
	{
		internal bool m_Enabled = true;
		public bool enabled
		{
			get { return m_Enabled; }
			set { if (m_Enabled != value) Engine.ChangeEnabled(this, value); }
		}
		// The engine's own components (animation, audio) advance here each frame.
		internal virtual void Tick() { }
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
		public Coroutine StartCoroutine(string methodName, object value)
		{
			IEnumerator routine = Engine.Invoke(this, methodName, value, value != null) as IEnumerator;
			if (routine == null)
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			return Engine.StartCoroutine(this, routine, methodName);
		}
		public void StopCoroutine(string methodName) { Engine.StopCoroutines(this, methodName); }
	}

	public class YieldInstruction { }

	public class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_Owner;
		internal string m_Name;
		internal Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
		internal object m_Wait;
		internal bool m_Done;
	}

	public class WaitForSeconds : YieldInstruction
	{
		internal float m_Seconds;
		internal float m_Until = -1;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}

	public class AsyncOperation : YieldInstruction
	{
		internal bool m_IsDone;
		public bool isDone { get { return m_IsDone; } }
		/// <summary>
		/// Only ever 0 or 1 here, unlike Unity, which reports values in between while the operation
		/// runs.
		/// </summary>
		public float progress { get { return m_IsDone ? 1 : 0; } }
	}

	public class Transform : Component
	{
		internal Transform m_Parent;
		internal readonly List<Transform> m_Children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent
		{
			get { return m_Parent; }
			set
			{
				if (m_Parent == value) return;
				Vector3 pos = position;
				Quaternion rot = rotation;
				Engine.ChangeActive(m_GameObject, () =>
				{
					if (m_Parent != null) m_Parent.m_Children.Remove(this); else Engine.RemoveRoot(m_GameObject);
					m_Parent = value;
					if (value != null) value.m_Children.Add(this); else Engine.AddRoot(m_GameObject);
				});
				rotation = rot;
				position = pos;
			}
		}
		public int childCount { get { return m_Children.Count; } }
		public Transform GetChild(int index) { return m_Children[index]; }

		public Vector3 position
		{
			get { return m_Parent == null ? localPosition : m_Parent.TransformPoint(localPosition); }
			set { localPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return m_Parent == null ? localRotation : m_Parent.rotation * localRotation; }
			set { localRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
		public Vector3 lossyScale { get { return m_Parent == null ? localScale : Vector3.Scale(m_Parent.lossyScale, localScale); } }

		public void Rotate(float xAngle, float yAngle, float zAngle) { localRotation = localRotation * Quaternion.Euler(xAngle, yAngle, zAngle); }
		public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 s = lossyScale, q = Quaternion.Inverse(rotation) * (p - position);
			return new Vector3(s.x == 0 ? 0 : q.x / s.x, s.y == 0 ? 0 : q.y / s.y, s.z == 0 ? 0 : q.z / s.z);
		}

		// Finds a child by name, or by a path "a/b". Inactive children are found too.
		public Transform FindChild(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				Transform found = null;
				foreach (Transform c in t.m_Children)
				{
					if (c.name == part && !c.m_GameObject.m_Destroyed) { found = c; break; }
				}
				if (found == null && t.m_GameObject.m_IsPlaceholder) found = Engine.AddPlaceholderChild(t.m_GameObject, part).transform;
				if (found == null) return null;
				t = found;
			}
			return t;
		}
		public Transform Find(string name) { return FindChild(name); }
	}
}
