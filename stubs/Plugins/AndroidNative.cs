// Stands in for the Android Native plug-in: analytics, the share sheet and the Google Play sign-in,
// leaderboard, achievements and saved game. Each prints what it is asked; the sign-in and the saved
// game hold their state for the run.
using System;
using System.Collections.Generic;

namespace SA.Common.Pattern
{
	public abstract class Singleton<T> where T : class, new()
	{
		static T instance;

		public static T Instance
		{
			get { return instance ??= new T(); }
		}
	}
}

namespace SA.Common.Models
{
	// GameManager names this namespace and uses nothing from it.
	internal static class Models
	{
	}
}

public class AndroidGoogleAnalytics : SA.Common.Pattern.Singleton<AndroidGoogleAnalytics>
{
	public void StartTracking()
	{
		Console.WriteLine("analytics start tracking");
	}

	public void SetTrackerID(string trackingID)
	{
		Console.WriteLine("analytics tracker " + trackingID);
	}

	public void SendEvent(string category, string action, string label, long value)
	{
		Console.WriteLine("analytics event " + category + " / " + action + " / " + label + " / " + value);
	}

	public void SendView(string screenName)
	{
		Console.WriteLine("analytics view " + screenName);
	}
}

public static class AndroidSocialGate
{
	public static void StartShareIntent(string caption, string message, string subject)
	{
		Console.WriteLine("share " + caption + ": " + message);
	}
}

public enum GPConnectionState { STATE_DISCONNECTED, STATE_CONNECTED }

public class GooglePlayConnection : SA.Common.Pattern.Singleton<GooglePlayConnection>
{
	public static GPConnectionState State = GPConnectionState.STATE_DISCONNECTED;

	public void Connect()
	{
		Console.WriteLine("google play sign-in");
		State = GPConnectionState.STATE_CONNECTED;
	}
}

public class GooglePlayManager : SA.Common.Pattern.Singleton<GooglePlayManager>
{
	public List<string> achievements = new List<string>();
	string savedGame;

	public void showLeaderBoards()
	{
		Console.WriteLine("google play leaderboards");
	}

	public void showAchievements()
	{
		Console.WriteLine("google play achievements: " + string.Join(", ", achievements));
	}

	public void unlockAchievement(string id)
	{
		Console.WriteLine("google play achievement unlocked " + id);
		if (!achievements.Contains(id))
			achievements.Add(id);
	}

	public void saveGame(string data)
	{
		Console.WriteLine("google play saved game written");
		savedGame = data;
	}

	public string loadGame()
	{
		Console.WriteLine("google play saved game read");
		return savedGame;
	}
}
