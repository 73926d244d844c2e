// Stand-in for the Unity engine: Object, GameObject, Component, Behaviour, MonoBehaviour, Transform, coroutines.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;

		public virtual string name { get; set; }

		// Destroyed objects compare equal to null, as in Unity.
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
			if (aNull || bNull)
				return aNull && bNull;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return o != null; }

		public static void Destroy(Object obj)
		{
			if (!(obj is null))
				Host.pendingDestroy.Add(obj);
		}
		public static void DestroyObject(Object obj) { Destroy(obj); }
		public static void DestroyImmediate(Object obj) { Host.DestroyNow(obj); }

		/// <summary>
		/// The copy keeps the original's name, while Unity appends "(Clone)". The copy is built
		/// outside the scene and then parented with its local pose kept; SetParent's Wake then
		/// gives Awake to its active scripts.
		/// </summary>
		public static GameObject Instantiate(GameObject original, Transform parent)
		{
			GameObject copy = Host.Clone(original, new Dictionary<object, object>());
			copy.transform.SetParent(parent, false);
			return copy;
		}

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }
	}

	public sealed class GameObject : Object
	{
		internal List<Component> comps = new List<Component>();
		internal bool active = true;
		Transform myTransform;

		public GameObject(string name) : this(name, true) { }
		internal GameObject(string _name, bool _inScene)
		{
			name = _name;
			myTransform = new Transform();
			myTransform.gameObject = this;
			comps.Add(myTransform);
			if (_inScene)
				Host.roots.Add(this);
		}

		public Transform transform { get { return myTransform; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy
		{
			get
			{
				if (!active || destroyed)
					return false;
				Transform p = myTransform.parent;
				return p is null ? Host.roots.Contains(this) : p.gameObject.activeInHierarchy;
			}
		}

		/// <summary>
		/// Only Awake runs here, for scripts that have not had it. Unlike Unity, no OnEnable or
		/// OnDisable is sent, neither here nor anywhere else in this stub.
		/// </summary>
		public void SetActive(bool value)
		{
			if (Environment.CurrentManagedThreadId != Host.mainThread)
				throw new InvalidOperationException("SetActive can only be called from the main thread.");
			active = value;
			if (value)
				Host.Wake(this);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}
		public Component AddComponent(Type componentType)
		{
			var c = (Component)Activator.CreateInstance(componentType, true);
			c.gameObject = this;
			comps.Add(c);
			if (c is MonoBehaviour mb && activeInHierarchy)
				Host.Awake(mb);
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in comps)
				if (c is T t && !c.destroyed)
					return t;
			return default(T);
		}
		public Component GetComponent(Type type)
		{
			foreach (Component c in comps)
				if (type.IsInstanceOfType(c) && !c.destroyed)
					return c;
			return null;
		}

		public T[] GetComponents<T>()
		{
			var found = new List<T>();
			foreach (Component c in comps)
				if (c is T t && !c.destroyed)
					found.Add(t);
			return found.ToArray();
		}

		// Unity's default leaves out inactive objects (the whole branch under one).
		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var found = new List<T>();
			Collect(this, includeInactive, found);
			return found.ToArray();
		}
		static void Collect<T>(GameObject _go, bool _inactive, List<T> _found)
		{
			if (!_inactive && !_go.active)
				return;
			_found.AddRange(_go.GetComponents<T>());
			foreach (Transform child in _go.transform.children.ToArray())
				Collect(child.gameObject, _inactive, _found);
		}

		public void SendMessage(string methodName, object value = null)
		{
			bool received = false;
			foreach (Component c in comps.ToArray())
			{
				if (!(c is MonoBehaviour) || c.destroyed)
					continue;
				foreach (var m in c.GetType().GetMethods(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic))
				{
					if (m.Name != methodName || m.GetParameters().Length > 1)
						continue;
					Host.Call(c, m, m.GetParameters().Length == 0 ? null : new[] { value });
					received = true;
					break;
				}
			}
			if (!received)
				Console.WriteLine("SendMessage " + methodName + " has no receiver!");
		}
	}

	public class Component : Object
	{
		internal GameObject gameObjectRef;

		public GameObject gameObject { get { return gameObjectRef; } internal set { gameObjectRef = value; } }
		public Transform transform { get { return gameObjectRef.transform; } }
		public override string name { get { return gameObjectRef.name; } set { gameObjectRef.name = value; } }

		public T GetComponent<T>() { return gameObjectRef.GetComponent<T>(); }
		public Component GetComponent(Type type) { return gameObjectRef.GetComponent(type); }
		public T[] GetComponents<T>() { return gameObjectRef.GetComponents<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return gameObjectRef.GetComponentsInChildren<T>(includeInactive); }
		public void SendMessage(string methodName, object value = null) { gameObjectRef.SendMessage(methodName, value); }
	}

	public class Behaviour : Component
	{
		public bool enabled { get; set; } = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		/// <summary>
		/// Unity refuses to start a coroutine on an inactive object and logs an error. Here the
		/// routine runs to its first yield regardless, and the frame loop ends it on a later frame
		/// if its owner is inactive or destroyed.
		/// </summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var c = new Coroutine { owner = this };
			c.stack.Push(routine);
			Host.Step(c);
			if (!c.done)
				Host.coroutines.Add(c);
			return c;
		}
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal float until;
		internal Coroutine waitFor;
		internal int frame;
		internal bool done;
	}

	public sealed class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class Transform : Component
	{
		internal List<Transform> children = new List<Transform>();
		Transform myParent;

		public Vector3 localPosition { get; set; }
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		public Vector3 localScale { get; set; } = Vector3.one;

		public Vector3 localEulerAngles
		{
			get { return localRotation.eulerAngles; }
			set { localRotation = Quaternion.Euler(value); }
		}

		public Vector3 position
		{
			get { return myParent is null ? localPosition : myParent.TransformPoint(localPosition); }
			set { localPosition = myParent is null ? value : myParent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return myParent is null ? localRotation : myParent.rotation * localRotation; }
			set { localRotation = myParent is null ? value : Quaternion.Inverse(myParent.rotation) * value; }
		}

		public Vector3 lossyScale
		{
			get { return myParent is null ? localScale : Vector3.Scale(myParent.lossyScale, localScale); }
		}

		public Vector3 TransformPoint(Vector3 position)
		{
			Vector3 p = localPosition + localRotation * Vector3.Scale(localScale, position);
			return myParent is null ? p : myParent.TransformPoint(p);
		}

		public Vector3 InverseTransformPoint(Vector3 position)
		{
			Vector3 p = myParent is null ? position : myParent.InverseTransformPoint(position);
			p = Quaternion.Inverse(localRotation) * (p - localPosition);
			return new Vector3(p.x / localScale.x, p.y / localScale.y, p.z / localScale.z);
		}

		// Like Unity's `transform.parent = x`: the world position, rotation and scale stay.
		public Transform parent
		{
			get { return myParent; }
			set { SetParent(value, true); }
		}

		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (worldPositionStays)
			{
				Vector3 pos = position, scale = lossyScale;
				Quaternion rot = rotation;
				Attach(p);
				position = pos;
				rotation = rot;
				localScale = p is null ? scale : new Vector3(scale.x / p.lossyScale.x, scale.y / p.lossyScale.y, scale.z / p.lossyScale.z);
			}
			else
			{
				Attach(p);
			}
			Host.Wake(gameObject);
		}

		internal void Attach(Transform p)
		{
			if (myParent is null)
				Host.roots.Remove(gameObject);
			else
				myParent.children.Remove(this);
			myParent = p;
			if (p is null)
				Host.roots.Add(gameObject);
			else
				p.children.Add(this);
		}

		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
	}
}
