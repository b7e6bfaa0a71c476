// Stands in for the Unity engine's value types and static services: vectors, colours, maths,
// random numbers, time, input, screen, application, log and JSON.
using System;
using System.Globalization;
using System.Text.Json;

namespace UnityEngine
{
	public struct Vector2
	{
		public float x;
		public float y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}

		public static Vector2 zero
		{
			get { return new Vector2(0, 0); }
		}

		public static Vector2 operator *(Vector2 v, float k)
		{
			return new Vector2(v.x * k, v.y * k);
		}

		public static implicit operator Vector3(Vector2 v)
		{
			return new Vector3(v.x, v.y, 0);
		}

		public static implicit operator Vector2(Vector3 v)
		{
			return new Vector2(v.x, v.y);
		}
	}

	public struct Vector3
	{
		public float x;
		public float y;
		public float z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero
		{
			get { return new Vector3(0, 0, 0); }
		}

		public static Vector3 one
		{
			get { return new Vector3(1, 1, 1); }
		}

		public static Vector3 operator +(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator -(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		}

		public static Vector3 operator *(Vector3 v, float k)
		{
			return new Vector3(v.x * k, v.y * k, v.z * k);
		}
	}

	public struct Color
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}

		public Color(float r, float g, float b) : this(r, g, b, 1)
		{
		}

		public static Color white { get { return new Color(1, 1, 1); } }
		public static Color black { get { return new Color(0, 0, 0); } }
		public static Color gray { get { return new Color(0.5f, 0.5f, 0.5f); } }
		public static Color red { get { return new Color(1, 0, 0); } }

		public override string ToString()
		{
			// Prints up to two decimals in parentheses, as (1, 1, 1, 0.3); Unity's Color.ToString
			// writes RGBA( with three decimals.
			return string.Format(CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##}, {2:0.##}, {3:0.##})", r, g, b, a);
		}
	}

	public static class Mathf
	{
		public const float Deg2Rad = (float)(Math.PI / 180);
		public const float Rad2Deg = (float)(180 / Math.PI);

		public static float Atan2(float y, float x)
		{
			return (float)Math.Atan2(y, x);
		}

		public static float Clamp(float value, float min, float max)
		{
			return Math.Min(Math.Max(value, min), max);
		}

		public static float Cos(float f)
		{
			return (float)Math.Cos(f);
		}

		public static float Sin(float f)
		{
			return (float)Math.Sin(f);
		}

		public static float Abs(float f)
		{
			return Math.Abs(f);
		}
	}

	public static class Random
	{
		static System.Random random = new System.Random();

		public static int Range(int min, int max)
		{
			return random.Next(min, max);
		}
	}

	public static class Time
	{
		public static float time;
		public static float deltaTime;
		public static float timeScale = 1;
		public static float fixedDeltaTime = 0.02f;
	}

	public enum KeyCode { Escape }

	public static class Input
	{
		public static Vector3 mousePosition;

		public static bool GetKeyDown(KeyCode key)
		{
			return key == KeyCode.Escape && Engine.escape;
		}

		public static bool GetMouseButton(int button)
		{
			return button == 0 && Engine.mouseHeld;
		}

		public static bool GetMouseButtonUp(int button)
		{
			return button == 0 && Engine.mouseUp;
		}
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 720 by 1280 here; Unity reports the real screen size.
		/// </summary>
		public static int width = 720;
		public static int height = 1280;
	}

	public enum RuntimePlatform { LinuxPlayer, Android }

	public static class Application
	{
		public static int targetFrameRate;
		public static string identifier = "com.lormelin.brick2";
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;

		public static void OpenURL(string url)
		{
			Console.WriteLine("open " + url);
		}

		public static void Quit()
		{
			Console.WriteLine("quit");
			Engine.quitting = true;
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}
	}

	public static class JsonUtility
	{
		public static string ToJson(object obj)
		{
			// System.Text.Json with IncludeFields also writes public properties, which Unity's
			// JsonUtility leaves out.
			return JsonSerializer.Serialize(obj, obj.GetType(), new JsonSerializerOptions { IncludeFields = true });
		}
	}
}
