// Stands in for the Unity engine's player loop and scene manager. The host (player/) registers a
// builder for each scene, feeds the input and calls frame(); a scene load destroys what
// DontDestroyOnLoad did not keep and builds the new scene at the end of the frame.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class Engine
	{
		internal class Invocation
		{
			internal MonoBehaviour owner;
			internal string method;
			internal float time;
		}

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Invocation> invokes = new List<Invocation>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<Object> doomed = new List<Object>();
		internal static bool loading;
		internal static int frameCount;

		static List<(int index, string name, Action build)> scenes = new List<(int, string, Action)>();
		static Scene? pending;

		// What the host holds down this frame: the back key, the finger, the finger lifted.
		public static bool escape;
		public static bool mouseHeld;
		public static bool mouseUp;
		public static bool quitting;

		public static void addScene(int index, string name, Action build)
		{
			scenes.Add((index, name, build));
		}

		public static IEnumerable<GameObject> roots()
		{
			return objects.Where(g => g.transform.parent is null).ToArray();
		}

		internal static void load(int index, string name)
		{
			var s = scenes.FirstOrDefault(e => name == null ? e.index == index : e.name == name);
			// A name or index with no registered builder still loads here, as an empty scene;
			// Unity instead logs an error and loads nothing.
			pending = new Scene(s.build == null ? index : s.index, s.build == null ? name ?? "" : s.name);
		}

		// One frame: time, Start, Update, due invokes and coroutines, then destroys and a scene load.
		// Answers whether a scene was loaded.
		public static bool frame()
		{
			frameCount++;
			// deltaTime is fixed at timeScale sixtieths of a second, so one frame at timeScale 1
			// moves Time.time on by about 0.0167; Unity measures the real frame time.
			Time.deltaTime = Time.timeScale / 60f;
			Time.time += Time.deltaTime;
			List<MonoBehaviour> live = objects.SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();
			foreach (MonoBehaviour m in live)
				if (!m.started && m.running)
				{
					m.started = true;
					call(m, "Start");
				}
			foreach (MonoBehaviour m in live)
				if (m.started && m.running)
					call(m, "Update");
			foreach (Invocation i in invokes.Where(i => i.time <= Time.time).OrderBy(i => i.time).ToList())
				if (invokes.Remove(i) && !i.owner.destroyed)
					call(i.owner, i.method);
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy)
					c.done = true;
				else if (!c.done && c.frame < frameCount && c.wake <= Time.time)
					c.step();
			}
			coroutines.RemoveAll(c => c.done);
			foreach (Object o in doomed.ToArray())
				destroy(o);
			doomed.Clear();
			escape = mouseHeld = mouseUp = false;
			if (pending == null)
				return false;
			Scene next = pending.Value;
			pending = null;
			loadNow(next);
			return true;
		}

		static void loadNow(Scene next)
		{
			foreach (GameObject g in roots())
				if (!g.kept)
					destroy(g);
			Scene old = SceneManager.active;
			if (old.IsValid())
				SceneManager.unloaded(old);
			SceneManager.active = next;
			Console.WriteLine("scene " + next.name);
			loading = true;
			scenes.FirstOrDefault(e => e.index == next.buildIndex && e.name == next.name).build?.Invoke();
			loading = false;
			foreach (GameObject g in roots())
				g.awake();
			SceneManager.loaded(old, next);
		}

		static void destroy(Object o)
		{
			if (o.destroyed)
				return;
			if (o is GameObject g)
			{
				foreach (Transform child in g.transform)
					destroy(child.gameObject);
				foreach (Component c in g.components.ToArray())
					destroy(c);
				g.destroyed = g.transform.destroyed = true;
				g.transform.SetParent(null);
				objects.Remove(g);
			}
			else if (o is Component c)
			{
				c.destroyed = true;
				c.gameObject.components.Remove(c);
				if (c is MonoBehaviour m && m.awoken)
					call(m, "OnDestroy");
			}
		}

		// Runs a script's code the way the engine does: an exception is printed and the frame goes on.
		internal static T run<T>(Func<T> f)
		{
			try
			{
				return f();
			}
			catch (Exception e)
			{
				Console.WriteLine("error: " + e);
				return default;
			}
		}

		internal static void call(MonoBehaviour m, string method)
		{
			MethodInfo mi = find(m.GetType(), method, false);
			if (mi != null)
				invoke(mi, m, null);
		}

		static void invoke(MethodInfo mi, object target, object[] args)
		{
			run(() => mi.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null));
		}

		// The frame asks every script for Start and Update each frame: each type is searched once.
		static Dictionary<(Type, string, bool), MethodInfo> methods = new Dictionary<(Type, string, bool), MethodInfo>();

		static MethodInfo find(Type t, string name, bool hasValue)
		{
			if (!methods.TryGetValue((t, name, hasValue), out MethodInfo mi))
				methods[(t, name, hasValue)] = mi = search(t, name, hasValue);
			return mi;
		}

		static MethodInfo search(Type t, string name, bool hasValue)
		{
			for (; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				MethodInfo[] ms = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(x => x.Name == name && x.GetParameters().Length <= 1).ToArray();
				if (ms.Length > 0)
					return ms.FirstOrDefault(x => x.GetParameters().Length == (hasValue ? 1 : 0)) ?? ms[0];
			}
			return null;
		}

		// SendMessage: the method of that name on every script of the object, private ones too.
		internal static void send(GameObject g, string method, bool hasValue, object value, bool require)
		{
			bool found = false;
			foreach (MonoBehaviour m in g.components.OfType<MonoBehaviour>().ToArray())
			{
				MethodInfo mi = find(m.GetType(), method, hasValue);
				if (mi == null)
					continue;
				found = true;
				ParameterInfo[] ps = mi.GetParameters();
				object arg = ps.Length == 0 ? null : value;
				if (arg is IConvertible && !ps[0].ParameterType.IsInstanceOfType(arg) && typeof(IConvertible).IsAssignableFrom(ps[0].ParameterType))
					arg = Convert.ChangeType(arg, ps[0].ParameterType, System.Globalization.CultureInfo.InvariantCulture);
				invoke(mi, m, ps.Length == 0 ? null : new[] { arg });
			}
			if (!found && require)
				Console.WriteLine("error: SendMessage " + method + " has no receiver on " + g.name);
		}

		public static IEnumerable<string> prefs()
		{
			return PlayerPrefs.all.OrderBy(p => p.Key, StringComparer.Ordinal).Select(p => p.Key + "=" + p.Value);
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }

	public struct Scene
	{
		public Scene(int buildIndex, string name)
		{
			this.buildIndex = buildIndex;
			this.name = name;
		}

		public int buildIndex { get; }
		public string name { get; }

		public string path
		{
			get { return "Assets/" + name + ".unity"; }
		}

		public bool IsValid()
		{
			return name != null;
		}
	}

	public static class SceneManager
	{
		internal static Scene active;

		public static event Action<Scene, Scene> activeSceneChanged;
		public static event Action<Scene, LoadSceneMode> sceneLoaded;
		public static event Action<Scene> sceneUnloaded;

		public static int sceneCount
		{
			get { return active.IsValid() ? 1 : 0; }
		}

		public static Scene GetActiveScene()
		{
			return active;
		}

		public static Scene GetSceneAt(int index)
		{
			// Any index gives the active scene here; Unity throws for an index outside the loaded
			// scenes.
			return active;
		}

		public static void LoadScene(int sceneBuildIndex)
		{
			Engine.load(sceneBuildIndex, null);
		}

		public static void LoadScene(string sceneName)
		{
			Engine.load(-1, sceneName);
		}

		internal static void unloaded(Scene old)
		{
			sceneUnloaded?.Invoke(old);
		}

		internal static void loaded(Scene old, Scene next)
		{
			sceneLoaded?.Invoke(next, LoadSceneMode.Single);
			activeSceneChanged?.Invoke(old, next);
		}
	}
}

namespace UnityEngine.Events
{
	// src/ names this namespace; the scene events above use plain delegates.
	public delegate void UnityAction();
}
