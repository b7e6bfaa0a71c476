// Stands in for the Tapjoy SDK: the runtime callbacks type, whose subclass in the game it creates
// and asks for the user id when content is requested; the scene hooks of its Unity bridge, which
// print the scene events they are given and, on a change, the scenes the bridge reports; and the
// offerwall, which has content once asked and reports currency earned only when a test's own call
// says so.
using System;

namespace TapjoyUnity
{
	public abstract class TapjoyRuntimeCallbacks
	{
		public abstract string GetFyberUserId();
	}

	public static class Offerwall
	{
		public static Action contentReady;
		public static Action<int> earned;

		public static void requestContent()
		{
			Console.WriteLine("offerwall content requested");
			Type callbacks = Array.Find(typeof(TapjoyRuntimeCallbacks).Assembly.GetTypes(), t => t.IsSubclassOf(typeof(TapjoyRuntimeCallbacks)));
			if (callbacks != null)
				Console.WriteLine("tapjoy user id \"" + ((TapjoyRuntimeCallbacks)Activator.CreateInstance(callbacks)).GetFyberUserId() + "\"");
			contentReady?.Invoke();
		}

		public static void showContent()
		{
			Console.WriteLine("offerwall shown");
		}

		public static void reportEarned(int amount)
		{
			Console.WriteLine("offerwall earned " + amount);
			earned?.Invoke(amount);
		}
	}
}

namespace TapjoyUnity.Internal.UnityCompat
{
	public static class ApiBindingAndroid
	{
		public static void Install()
		{
			Console.WriteLine("tapjoy binding installed");
		}
	}

	public class SceneCompat
	{
		public SceneCompat(object scene, bool isValid, int buildIndex, string name, string path)
		{
			this.name = name;
		}

		public string name { get; }
	}

	public static class UnityDependency
	{
		public static Func<int> sceneCount;
		public static Func<SceneCompat> GetActiveScene;
		public static Func<int, SceneCompat> GetSceneAt;
		public static Func<object, string> ToJson;

		public static void OnActiveSceneChanged(SceneCompat oldScene, SceneCompat newScene)
		{
			Console.WriteLine("tapjoy scene changed " + oldScene.name + " -> " + newScene.name);
			string names = "";
			for (int i = 0; i < sceneCount(); i++)
				names += (i > 0 ? " " : "") + GetSceneAt(i).name;
			Console.WriteLine("tapjoy scenes " + names + ", active " + GetActiveScene().name);
		}

		public static void OnSceneLoaded(SceneCompat scene, int mode)
		{
			Console.WriteLine("tapjoy scene loaded " + scene.name);
		}

		public static void OnSceneUnloaded(SceneCompat scene)
		{
			Console.WriteLine("tapjoy scene unloaded " + scene.name);
		}
	}
}
