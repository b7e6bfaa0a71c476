// Stands in for the Unity engine's object model: game objects in a tree of transforms, their
// components, the life of a script (Awake, Start, Update, OnDestroy), SendMessage, Invoke and
// coroutines. Nothing is drawn and no physics runs; Engine.cs runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;

		public virtual string name { get; set; }

		static bool dead(Object o)
		{
			return o is null || o.destroyed;
		}

		// Unity's rule: a destroyed object equals null and is false.
		public static bool operator ==(Object a, Object b)
		{
			return dead(a) || dead(b) ? dead(a) && dead(b) : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object o)
		{
			return !dead(o);
		}

		/// <summary>
		/// Equals compares references only, so a destroyed object does not equal null through
		/// Equals as it does through ==; Unity's Equals follows the same rule as ==.
		/// </summary>
		public override bool Equals(object o)
		{
			return ReferenceEquals(this, o);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public static void Destroy(Object o)
		{
			if (!dead(o))
				Engine.doomed.Add(o);
		}

		public static void DontDestroyOnLoad(Object o)
		{
			Transform t = (o as GameObject ?? ((Component)o).gameObject).transform;
			while (t.parent is not null)
				t = t.parent;
			t.gameObject.kept = true;
		}

		public static Object FindObjectOfType(Type type)
		{
			Object[] found = FindObjectsOfType(type);
			return found.Length > 0 ? found[0] : null;
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject g in Engine.objects)
				if (g.activeInHierarchy)
					found.AddRange(g.components.FindAll(c => type.IsInstanceOfType(c)));
			return found.ToArray();
		}

		// Copies the whole tree of the original with its components and their fields; a field that
		// points into the tree points at the copy.
		public static Object Instantiate(Object original)
		{
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject copy = (original as GameObject ?? ((Component)original).gameObject).copy(map, null);
			foreach (object o in map.Values)
				if (o is Component c && o is not Transform)
					for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
						foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
							if (!f.FieldType.IsValueType && f.GetValue(c) is object v && map.TryGetValue(v, out object mapped))
								f.SetValue(c, mapped);
			copy.awake();
			return (Object)map[original];
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Instantiate((Object)original);
		}
	}

	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool kept;

		public Transform transform { get; }
		public bool activeSelf { get; private set; } = true;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			Engine.objects.Add(this);
		}

		public bool activeInHierarchy
		{
			get { return activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy); }
		}

		/// <summary>
		/// Activation here only wakes scripts: OnEnable and OnDisable are never called, unlike
		/// Unity.
		/// </summary>
		public void SetActive(bool value)
		{
			activeSelf = value;
			awake();
		}

		// Awake for each script of this tree that is active and has not woken yet.
		internal void awake()
		{
			if (Engine.loading || !activeInHierarchy)
				return;
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour m && !m.awoken)
				{
					m.awoken = true;
					Engine.call(m, "Awake");
				}
			foreach (Transform child in transform)
				child.gameObject.awake();
		}

		internal GameObject copy(Dictionary<object, object> map, Transform parent)
		{
			// The copy keeps the original's name; Unity appends (Clone) to it.
			GameObject g = new GameObject(name);
			g.activeSelf = activeSelf;
			g.transform.localPosition = transform.localPosition;
			g.transform.localScale = transform.localScale;
			g.transform.localEulerAngles = transform.localEulerAngles;
			g.transform.SetParent(parent);
			map[this] = g;
			map[transform] = g.transform;
			foreach (Component c in components)
			{
				Component n = c.clone(g);
				g.components.Add(n);
				map[c] = n;
			}
			foreach (Transform child in transform)
				child.gameObject.copy(map, g.transform);
			return g;
		}

		/// <summary>
		/// Only an exact name matches here; Unity also accepts a path with slashes.
		/// </summary>
		public static GameObject Find(string name)
		{
			return Engine.objects.Find(g => g.name == name && g.activeInHierarchy);
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
				if (c is T t)
					return t;
			return default;
		}

		public Component GetComponent(Type type)
		{
			return components.Find(c => type.IsInstanceOfType(c));
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> found = new List<T>();
			if (includeInactive || activeInHierarchy)
			{
				foreach (Component c in components)
					if (c is T t)
						found.Add(t);
				foreach (Transform child in transform)
					found.AddRange(child.gameObject.GetComponentsInChildren<T>(includeInactive));
			}
			return found.ToArray();
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			awake();
			return c;
		}

		public void SendMessage(string methodName)
		{
			Engine.send(this, methodName, false, null, true);
		}

		public void SendMessage(string methodName, object value)
		{
			Engine.send(this, methodName, true, value, true);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			Engine.send(this, methodName, true, value, options == SendMessageOptions.RequireReceiver);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }

		public Transform transform
		{
			get { return gameObject.transform; }
		}

		public override string name
		{
			get { return gameObject.name; }
			set { gameObject.name = value; }
		}

		internal Component clone(GameObject owner)
		{
			Component c = (Component)MemberwiseClone();
			c.gameObject = owner;
			if (c is MonoBehaviour m)
				m.awoken = m.started = false;
			return c;
		}

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}

		public void SendMessage(string methodName)
		{
			gameObject.SendMessage(methodName);
		}

		public void SendMessage(string methodName, object value)
		{
			gameObject.SendMessage(methodName, value);
		}
	}

	public class Transform : Component, IEnumerable
	{
		internal List<Transform> children = new List<Transform>();
		Transform _parent;

		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Vector3 localEulerAngles;

		public Transform parent
		{
			get { return _parent; }
		}

		public void SetParent(Transform p)
		{
			_parent?.children.Remove(this);
			_parent = p;
			p?.children.Add(this);
		}

		/// <summary>
		/// Only a direct child with this exact name is found; Unity also follows a slash-separated
		/// path.
		/// </summary>
		public Transform Find(string n)
		{
			return children.Find(c => c.gameObject.name == n);
		}

		public IEnumerator GetEnumerator()
		{
			return children.ToArray().GetEnumerator();
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken;
		internal bool started;

		internal bool running
		{
			get { return !destroyed && enabled && gameObject.activeInHierarchy; }
		}

		public void Invoke(string methodName, float time)
		{
			Engine.invokes.Add(new Engine.Invocation { owner = this, method = methodName, time = Time.time + time });
		}

		public void CancelInvoke()
		{
			Engine.invokes.RemoveAll(i => ReferenceEquals(i.owner, this));
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine c = new Coroutine { owner = this, routine = routine };
			c.step();
			if (!c.done)
				Engine.coroutines.Add(c);
			return c;
		}

		public void StopCoroutine(Coroutine c)
		{
			c.done = true;
		}
	}

	public class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal bool done;
		internal float wake;
		internal int frame;

		internal void step()
		{
			done = !Engine.run(() => routine.MoveNext()) || done;
			wake = Time.time + (routine.Current is WaitForSeconds w ? w.seconds : 0);
			frame = Engine.frameCount;
		}
	}

	public class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}
}
