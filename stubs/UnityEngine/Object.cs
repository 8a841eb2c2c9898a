// Stand-in for Unity's object model: Object, GameObject, Component, Behaviour, MonoBehaviour and Transform
// (Unity 3.x: `active` is the object's own flag). The frame, messages and copies live in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// A GameObject adds itself to Engine.s_objects when built and always gets its Transform first,
	/// lookups, destruction, coroutines and invokes all go through Engine's shared lists, and
	/// equality treats a destroyed object as equal to null.
	/// </summary>
	public class Object
	{
		[NonSerialized] internal bool m_destroyed;
		[NonSerialized] string m_name = "";

		public virtual string name { get { return m_name; } set { m_name = value; } }

		static bool Dead(Object o) { return (object)o == null || o.m_destroyed; }
		public static bool operator ==(Object a, Object b) { return Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object ? this == (Object)o : o == null && m_destroyed; }
		public override int GetHashCode() { return base.GetHashCode(); }

		public static Object FindObjectOfType(Type type)
		{
			Object[] all = FindObjectsOfType(type);
			return all.Length > 0 ? all[0] : null;
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			foreach(GameObject go in Engine.s_objects)
				if(go.active)
					foreach(Component c in go.components)
						if(type.IsInstanceOfType(c))
							found.Add(c);
			Object[] array = (Object[])Array.CreateInstance(type, found.Count);
			found.CopyTo(array);
			return array;
		}

		public static void Destroy(Object obj) { if(obj != null) Engine.s_toDestroy.Add(obj); }

		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject go = obj is Component ? ((Component)obj).gameObject : obj as GameObject;
			if(go != null)
				go.transform.root.gameObject.m_keep = true;
		}

		public static Object Instantiate(Object original) { return Engine.Clone(original); }
	}

	public class HideInInspector : Attribute {}

	public class Component : Object
	{
		[NonSerialized] internal GameObject m_gameObject;

		public GameObject gameObject { get { return m_gameObject; } }
		public Transform transform { get { return m_gameObject.transform; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public override string name { get { return m_gameObject.name; } set { m_gameObject.name = value; } }
		public T GetComponent<T>() where T : Component { return m_gameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() where T : Component { return m_gameObject.GetComponentInChildren<T>(); }
	}

	public class Behaviour : Component
	{
		bool m_enabled = true;
		/// <summary>
		/// Only stores the flag: no OnEnable or OnDisable is sent here, unlike Unity.
		/// </summary>
		public bool enabled { get { return m_enabled; } set { m_enabled = value; } }
	}

	public class Coroutine
	{
		internal MonoBehaviour m_owner;
		internal Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
		internal object m_wait;
		internal bool m_done;
		internal int m_frame;
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool m_awoken, m_started;
		[NonSerialized] internal int m_guiDepth;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine co = new Coroutine { m_owner = this };
			co.m_stack.Push(routine);
			Engine.Resume(co);
			if(!co.m_done)
				Engine.s_coroutines.Add(co);
			return co;
		}

		public void Invoke(string methodName, float time) { Engine.s_invokes.Add(new Engine.Timer { m_owner = this, m_name = methodName, m_at = Time.time + time }); }
		public void CancelInvoke(string methodName) { Engine.s_invokes.RemoveAll(t => t.m_owner == this && t.m_name == methodName); }
	}

	public class GameObject : Object
	{
		[NonSerialized] internal List<Component> components = new List<Component>();
		[NonSerialized] internal bool m_keep;
		[NonSerialized] bool m_active = true;
		[NonSerialized] Transform m_transform;

		public GameObject() : this("New Game Object") {}
		public GameObject(string name)
		{
			this.name = name;
			Engine.s_objects.Add(this);
			m_transform = AddComponent<Transform>();
		}

		public Transform transform { get { return m_transform; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }

		public bool active
		{
			get { return m_active; }
			set
			{
				if(m_active == value)
					return;
				m_active = value;
				if(value)
					Engine.AwakeObject(this);
				else
					Engine.s_coroutines.RemoveAll(c => c.m_owner.m_gameObject == this);
			}
		}

		public void SetActiveRecursively(bool state)
		{
			active = state;
			foreach(Transform child in transform.m_children.ToArray())
				child.gameObject.SetActiveRecursively(state);
		}

		/// <summary>
		/// Compares the whole name only, so a path such as "a/b" never finds a child here, unlike
		/// Unity.
		/// </summary>
		public static GameObject Find(string name)
		{
			foreach(GameObject go in Engine.s_objects)
				if(go.active && go.name == name)
					return go;
			return null;
		}

		public T AddComponent<T>() where T : Component { return (T)Engine.Add(this, typeof(T)); }

		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

		Component GetComponent(Type type)
		{
			foreach(Component c in components)
				if(type.IsInstanceOfType(c) && !c.m_destroyed)
					return c;
			return null;
		}

		public Component GetComponent(string type)
		{
			foreach(Component c in components)
				if(c.GetType().Name == type && !c.m_destroyed)
					return c;
			return null;
		}

		public T GetComponentInChildren<T>() where T : Component
		{
			T c = active ? GetComponent<T>() : null;
			foreach(Transform child in transform.m_children)
				if(c == null)
					c = child.gameObject.GetComponentInChildren<T>();
			return c;
		}
	}

	public class Transform : Component
	{
		[NonSerialized] internal Transform m_parent;
		[NonSerialized] internal List<Transform> m_children = new List<Transform>();
		Vector3 m_position, m_scale = Vector3.one;
		Quaternion m_rotation = Quaternion.identity;

		public Vector3 localPosition { get { return m_position; } set { m_position = value; } }
		public Quaternion localRotation { get { return m_rotation; } set { m_rotation = value; } }
		public Vector3 localScale { get { return m_scale; } set { m_scale = value; } }

		// World point of a point given in this transform's space.
		internal Vector3 TransformPoint(Vector3 p)
		{
			p = m_position + m_rotation * Vector3.Scale(m_scale, p);
			return m_parent == null ? p : m_parent.TransformPoint(p);
		}

		internal Vector3 InverseTransformPoint(Vector3 p)
		{
			p = (m_parent == null ? p : m_parent.InverseTransformPoint(p)) - m_position;
			p = Quaternion.Inverse(m_rotation) * p;
			return new Vector3(p.x / m_scale.x, p.y / m_scale.y, p.z / m_scale.z);
		}

		public Vector3 position
		{
			get { return m_parent == null ? m_position : m_parent.TransformPoint(m_position); }
			set { m_position = m_parent == null ? value : m_parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return m_parent == null ? m_rotation : m_parent.rotation * m_rotation; }
			set { m_rotation = m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value; }
		}

		public Vector3 lossyScale { get { return m_parent == null ? m_scale : Vector3.Scale(m_parent.lossyScale, m_scale); } }

		public Vector3 up
		{
			get { return rotation * Vector3.up; }
			set { rotation = Quaternion.FromToRotation(Vector3.up, value); }
		}

		public Transform root { get { return m_parent == null ? this : m_parent.root; } }

		// Keeps the world position, rotation and scale, as the engine does.
		public Transform parent
		{
			get { return m_parent; }
			set
			{
				Vector3 p = position, s = lossyScale;
				Quaternion r = rotation;
				if(m_parent != null)
					m_parent.m_children.Remove(this);
				m_parent = value;
				if(value != null)
				{
					value.m_children.Add(this);
					Vector3 ps = value.lossyScale;
					s = new Vector3(s.x / ps.x, s.y / ps.y, s.z / ps.z);
				}
				position = p;
				rotation = r;
				m_scale = s;
			}
		}

		public int childCount { get { return m_children.Count; } }
		public int GetChildCount() { return m_children.Count; }
		public Transform GetChild(int index) { return m_children[index]; }

		// The old form: turns about an axis in world space through the object's own position.
		public void RotateAround(Vector3 axis, float angle) { rotation = Quaternion.AngleAxis(angle, axis) * rotation; }
	}
}
