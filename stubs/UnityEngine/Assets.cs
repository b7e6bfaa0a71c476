// Stands in for the Unity engine's saved settings, resources, sound, animation, colliders and the
// Android bridge. Sound only says what it would play and animation plays nothing; colliders only
// hold what the scripts set on them, since no physics runs here.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	// Kept in a key=value text file: PLAYER_PREFS names it, else playerprefs.txt in the current folder.
	public static class PlayerPrefs
	{
		static Dictionary<string, int> values;

		static string path
		{
			get { return Environment.GetEnvironmentVariable("PLAYER_PREFS") ?? "playerprefs.txt"; }
		}

		internal static Dictionary<string, int> all
		{
			get
			{
				if (values == null)
					values = File.Exists(path) ? File.ReadAllLines(path).Select(l => l.Split('=')).Where(p => p.Length == 2)
						.ToDictionary(p => p[0], p => int.Parse(p[1])) : new Dictionary<string, int>();
				return values;
			}
		}

		public static int GetInt(string key)
		{
			return all.TryGetValue(key, out int value) ? value : 0;
		}

		public static void SetInt(string key, int value)
		{
			all[key] = value;
		}

		public static void Save()
		{
			File.WriteAllLines(path, Engine.prefs());
		}
	}

	public class TextAsset : Object
	{
		public TextAsset(string text)
		{
			this.text = text;
		}

		public string text { get; }
	}

	// Reads the data files that src/Resources ships, copied beside the program.
	public static class Resources
	{
		public static T Load<T>(string path) where T : Object
		{
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
			return File.Exists(file) ? new TextAsset(File.ReadAllText(file)) as T : null;
		}
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			Console.WriteLine("sound " + clip.name);
		}
	}

	public class Animation : Behaviour
	{
		public bool Play(string animation)
		{
			return true;
		}
	}

	public class BoxCollider : Behaviour
	{
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger;
	}

	public class Collision2D
	{
		public Collision2D(Collider2D collider)
		{
			this.collider = collider;
		}

		public Collider2D collider { get; }

		public GameObject gameObject
		{
			get { return collider.gameObject; }
		}
	}

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
	}

	public class AndroidJavaClass
	{
		string className;

		public AndroidJavaClass(string className)
		{
			this.className = className;
		}

		public void CallStatic(string methodName, params object[] args)
		{
			Console.WriteLine("android " + className + "." + methodName);
		}
	}
}
