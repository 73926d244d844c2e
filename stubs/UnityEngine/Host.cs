// Stand-in for the Unity engine: the host's part (scene, frame loop, main-thread context, cloning, destroying).
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;

namespace UnityEngine
{
	public static class Host
	{
		internal static List<GameObject> roots = new List<GameObject>();
		internal static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<Object> pendingDestroy = new List<Object>();
		internal static HashSet<KeyCode> keysPressed = new HashSet<KeyCode>(), keysUp = new HashSet<KeyCode>();
		static MainThreadContext context = new MainThreadContext();
		internal static int mainThread;
		static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static int frameCount;

		public static IReadOnlyList<GameObject> Roots { get { return roots; } }

		public static void Frame(float _deltaTime = 1f / 60f)
		{
			Run(() =>
			{
				frameCount++;
				Time.deltaTime = _deltaTime * Time.timeScale;
				Time.time += Time.deltaTime;
				keysUp = keysPressed;
				keysPressed = new HashSet<KeyCode>();
				context.Drain();

				var scripts = new List<MonoBehaviour>();
				foreach (GameObject go in roots.ToArray())
					CollectScripts(go, scripts);
				foreach (MonoBehaviour mb in scripts)
				{
					if (Runs(mb) && !mb.started)
					{
						mb.started = true;
						if (Call(mb, "Start") is IEnumerator routine)
							mb.StartCoroutine(routine);
					}
				}
				Each(scripts, "FixedUpdate");
				Each(scripts, "Update");
				foreach (Coroutine c in coroutines.ToArray())
				{
					if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy)
						c.done = true;
					else if (c.frame != frameCount && Time.time >= c.until && (c.waitFor is null || c.waitFor.done))
						Step(c);
					if (c.done)
						coroutines.Remove(c);
				}
				Each(scripts, "LateUpdate");
				while (pendingDestroy.Count > 0)
				{
					Object o = pendingDestroy[0];
					pendingDestroy.RemoveAt(0);
					DestroyNow(o);
				}
				keysUp.Clear();
			});
		}

		// Runs _action as script code on the main thread; its exceptions reach the caller.
		public static void Invoke(Action _action) { Run(_action); }

		public static void Reset()
		{
			foreach (GameObject go in roots.ToArray())
				Kill(go, false);
			foreach (GameObject go in prefabs.Values)
				Kill(go, false);
			roots.Clear();
			prefabs.Clear();
			coroutines.Clear();
			pendingDestroy.Clear();
			keysPressed.Clear();
			keysUp.Clear();
			Time.time = 0f;
			Time.deltaTime = 0f;
			Time.timeScale = 1f;
			context = new MainThreadContext();
			mainThread = Environment.CurrentManagedThreadId;
			SetScreen(1080, 1920);
		}

		// The prefab leaves the scene until instantiated. Register the root before adding
		// components to it (or to children parented under it), so that none of them wakes up.
		public static void RegisterPrefab(string _path, GameObject _prefab)
		{
			roots.Remove(_prefab);
			prefabs[_path] = _prefab;
		}

		public static void PressKey(KeyCode _key) { keysPressed.Add(_key); }

		public static void SetScreen(int _width, int _height)
		{
			Screen.deviceWidth = Screen.curWidth = _width;
			Screen.deviceHeight = Screen.curHeight = _height;
		}

		// Script code runs with the main thread's context current, as in Unity.
		static void Run(Action _body)
		{
			mainThread = Environment.CurrentManagedThreadId;
			SynchronizationContext before = SynchronizationContext.Current;
			SynchronizationContext.SetSynchronizationContext(context);
			try
			{
				_body();
			}
			finally
			{
				SynchronizationContext.SetSynchronizationContext(before);
			}
		}

		static void CollectScripts(GameObject _go, List<MonoBehaviour> _list)
		{
			if (!_go.active)
				return;
			foreach (Component c in _go.comps)
				if (c is MonoBehaviour mb)
					_list.Add(mb);
			foreach (Transform child in _go.transform.children.ToArray())
				CollectScripts(child.gameObject, _list);
		}

		static bool Runs(MonoBehaviour _mb)
		{
			return !_mb.destroyed && _mb.enabled && _mb.gameObject.activeInHierarchy;
		}

		static void Each(List<MonoBehaviour> _scripts, string _method)
		{
			foreach (MonoBehaviour mb in _scripts)
				if (mb.started && Runs(mb))
					Call(mb, _method);
		}

		// Script messages: a method of that name without parameters, private or public, found on
		// the script's type or its bases below MonoBehaviour.
		static object Call(MonoBehaviour _mb, string _method)
		{
			Type type = _mb.GetType();
			if (!methods.TryGetValue((type, _method), out MethodInfo m))
			{
				for (Type t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
					m = t.GetMethod(_method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				methods[(type, _method)] = m;
			}
			return m == null ? null : Call(_mb, m, null);
		}

		// Like Unity's console: a script's exception is printed and the frame goes on.
		internal static object Call(object _target, MethodInfo _method, object[] _args)
		{
			try
			{
				return _method.Invoke(_target, BindingFlags.DoNotWrapExceptions, null, _args, null);
			}
			catch (Exception e)
			{
				Console.WriteLine(e);
				return null;
			}
		}

		internal static void Awake(MonoBehaviour _mb)
		{
			_mb.awoken = true;
			Call(_mb, "Awake");
		}

		// Awake for the scripts that have not had it, once the object is active in the hierarchy.
		internal static void Wake(GameObject _go)
		{
			if (_go.activeInHierarchy)
				WakeTree(_go);
		}
		static void WakeTree(GameObject _go)
		{
			if (!_go.active || _go.destroyed)
				return;
			foreach (Component c in _go.comps.ToArray())
				if (c is MonoBehaviour mb && !mb.awoken && !mb.destroyed)
					Awake(mb);
			foreach (Transform child in _go.transform.children.ToArray())
				WakeTree(child.gameObject);
		}

		// Runs a coroutine to its next yield; nested IEnumerators run inside it.
		internal static void Step(Coroutine _c)
		{
			_c.frame = frameCount;
			_c.waitFor = null;
			while (_c.stack.Count > 0)
			{
				IEnumerator e = _c.stack.Peek();
				bool more;
				try
				{
					more = e.MoveNext();
				}
				catch (Exception ex)
				{
					Console.WriteLine(ex);
					break;
				}
				if (!more)
				{
					_c.stack.Pop();
					continue;
				}
				object y = e.Current;
				if (y is IEnumerator nested)
				{
					_c.stack.Push(nested);
					continue;
				}
				_c.until = y is WaitForSeconds w ? Time.time + w.seconds : 0f;
				_c.waitFor = y as Coroutine;
				return;
			}
			_c.done = true;
		}

		internal static void DestroyNow(Object _obj)
		{
			if (_obj is null || _obj.destroyed)
				return;
			if (_obj is GameObject go)
			{
				Transform p = go.transform.parent;
				if (p is null)
					roots.Remove(go);
				else
					p.children.Remove(go.transform);
				Kill(go, true);
			}
			else if (_obj is Component c && !(c is Transform))
			{
				c.gameObject.comps.Remove(c);
				if (c is MonoBehaviour mb && mb.awoken)
					Call(mb, "OnDestroy");
				c.destroyed = true;
			}
			else if (!(_obj is Component))
			{
				_obj.destroyed = true;
			}
		}

		static void Kill(GameObject _go, bool _onDestroy)
		{
			_go.destroyed = true;
			foreach (Component c in _go.comps)
			{
				if (_onDestroy && c is MonoBehaviour mb && mb.awoken)
					Call(mb, "OnDestroy");
				c.destroyed = true;
			}
			foreach (Transform child in _go.transform.children.ToArray())
				Kill(child.gameObject, _onDestroy);
		}

		// Copies the tree (outside the scene), then every component's own fields, with references
		// into the tree pointed at the copies.
		internal static GameObject Clone(GameObject _src, Dictionary<object, object> _map)
		{
			var pairs = new List<Component>();
			GameObject copy = CloneTree(_src, _map, pairs);
			foreach (Component c in pairs)
			{
				var dst = (Component)_map[c];
				if (c is Behaviour b)
					((Behaviour)dst).enabled = b.enabled;
				CopyFields(c, dst, _map);
			}
			return copy;
		}

		static GameObject CloneTree(GameObject _src, Dictionary<object, object> _map, List<Component> _pairs)
		{
			var go = new GameObject(_src.name, false);
			go.active = _src.active;
			Transform from = _src.transform, to = go.transform;
			to.localPosition = from.localPosition;
			to.localRotation = from.localRotation;
			to.localScale = from.localScale;
			_map[_src] = go;
			_map[from] = to;
			foreach (Component c in _src.comps)
			{
				if (c is Transform || c.destroyed)
					continue;
				var dst = (Component)Activator.CreateInstance(c.GetType(), true);
				dst.gameObject = go;
				go.comps.Add(dst);
				_map[c] = dst;
				_pairs.Add(c);
			}
			foreach (Transform child in from.children)
			{
				if (!child.gameObject.destroyed)
					CloneTree(child.gameObject, _map, _pairs).transform.Attach(to);
			}
			return go;
		}

		// Fields declared below Component/Behaviour/MonoBehaviour (or in a plain class), except
		// [NonSerialized] ones.
		static void CopyFields(object _src, object _dst, Dictionary<object, object> _map)
		{
			for (Type t = _src.GetType(); t != typeof(object) && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsNotSerialized)
						f.SetValue(_dst, Map(f.GetValue(_src), _map));
			}
		}

		// Objects inside the copied tree become their copies; arrays, lists and plain classes of
		// this assembly are copied so that instances never share them.
		static object Map(object _value, Dictionary<object, object> _map)
		{
			if (_value is null || _value is string || _value is Delegate || _value.GetType().IsValueType)
				return _value;
			if (_map.TryGetValue(_value, out object mapped))
				return mapped;
			if (_value is Object)
				return _value;
			Type t = _value.GetType();
			if (_value is Array a)
			{
				Array r = Array.CreateInstance(t.GetElementType(), a.Length);
				_map[_value] = r;
				for (int i = 0; i < a.Length; i++)
					r.SetValue(Map(a.GetValue(i), _map), i);
				return r;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var l = (IList)Activator.CreateInstance(t);
				_map[_value] = l;
				foreach (object x in (IList)_value)
					l.Add(Map(x, _map));
				return l;
			}
			if (t.Assembly != typeof(Host).Assembly)
				return _value;
			object c = RuntimeHelpers.GetUninitializedObject(t);
			_map[_value] = c;
			CopyFields(_value, c, _map);
			return c;
		}

		// Like Unity's main-thread context: what is posted to it (a continuation on
		// TaskScheduler.FromCurrentSynchronizationContext()) runs at the start of a later frame.
		sealed class MainThreadContext : SynchronizationContext
		{
			ConcurrentQueue<(SendOrPostCallback, object)> queue = new ConcurrentQueue<(SendOrPostCallback, object)>();

			public override void Post(SendOrPostCallback d, object state) { queue.Enqueue((d, state)); }

			internal void Drain()
			{
				for (int n = queue.Count; n > 0 && queue.TryDequeue(out var posted); n--)
					posted.Item1(posted.Item2);
			}
		}
	}
}
