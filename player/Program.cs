using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;

// The host's part: starts at scene 0, then reads one command a line from standard input and runs
// frames between them. Arguments: the screen's width and height (720 1280 by default).
public static class Program
{
	public static void Main(string[] args)
	{
		start(args);
		string line;
		while ((line = Console.ReadLine()) != null && command(line))
		{
		}
		finish();
	}

	public static void start(string[] args)
	{
		if (args.Length == 2)
		{
			Screen.width = int.Parse(args[0]);
			Screen.height = int.Parse(args[1]);
		}
		Scenes.register();
		SceneManager.LoadScene(0);
		frames(1);
	}

	public static void finish()
	{
		PlayerPrefs.Save();
	}

	// Runs n frames, and one more after a frame that loaded a scene, so that its Start has run.
	static void frames(int n)
	{
		for (int i = 0; i < n; i++)
			while (Engine.frame())
			{
			}
	}

	// Answers false once the game has quit.
	public static bool command(string line)
	{
		string[] w = Regex.Matches(line, "\"[^\"]*\"|\\S+").Select(m => m.Value.Trim('"')).ToArray();
		if (w.Length == 0)
			return true;
		switch (w[0])
		{
			case "send":
				GameObject target = GameObject.Find(w[1]);
				object arg = w.Length > 3 ? value(w[3]) : null;
				string refused = target == null ? "no object " + w[1]
					: answers.Contains(w[2]) ? "not sent: " + w[2] + " is the answer of the billing or offerwall plug-in, and only the plug-in gives it"
					: switchedOff(target) || switchedOff(arg as GameObject) ? "not sent: that button is switched off and takes no tap"
					: null;
				if (refused != null)
				{
					Console.WriteLine(refused);
					return true;
				}
				if (arg != null)
					target.SendMessage(w[2], arg);
				else
					target.SendMessage(w[2]);
				break;
			case "press":
			case "release":
				Input.mousePosition = new Vector3(number(w[1]), number(w[2]), 0);
				Engine.mouseHeld = w[0] == "press";
				Engine.mouseUp = w[0] == "release";
				break;
			case "escape":
				Engine.escape = true;
				break;
			case "wait":
				frames((int)Math.Round(number(w[1]) * 60));
				return !Engine.quitting;
			case "hit":
				BallScript ball = flying().FirstOrDefault();
				GameObject other = w.Length > 2 ? brick(w[1], w[2]) : GameObject.Find(w[1]);
				if (ball == null || other == null)
					Console.WriteLine(ball == null ? "no ball in flight" : "nothing to hit at " + string.Join(" ", w.Skip(1)));
				else
					contact(ball.gameObject, other);
				break;
			case "land":
				foreach (BallScript b in flying())
					contact(b.gameObject, GameObject.Find("floor"));
				break;
			case "show":
				foreach (GameObject root in w.Length > 1 ? new[] { GameObject.Find(w[1]) }.Where(g => g != null) : Engine.roots())
					show(root.transform, 0);
				return true;
			case "prefs":
				foreach (string pref in Engine.prefs())
					Console.WriteLine(pref);
				return true;
			default:
				Console.WriteLine("unknown command " + w[0]);
				return true;
		}
		frames(1);
		return !Engine.quitting;
	}

	// What only the billing and offerwall plug-ins send the game.
	static readonly string[] answers = { "puchaseComplete", "puchaseFailed", "puchaseCancel", "earned", "contentReady" };

	// NGUI delivers no tap to a button whose message script is off or that has no collider on.
	static bool switchedOff(GameObject g)
	{
		UIButtonMessage button = g?.GetComponent<UIButtonMessage>();
		BoxCollider box = g?.GetComponent<BoxCollider>();
		return button != null && (!button.enabled || box == null || !box.enabled);
	}

	static float number(string s)
	{
		return float.Parse(s, CultureInfo.InvariantCulture);
	}

	// The object of that name, else a number, else the text.
	static object value(string s)
	{
		if (GameObject.Find(s) is GameObject g)
			return g;
		if (int.TryParse(s, out int i))
			return i;
		if (float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out float f))
			return f;
		return s;
	}

	static GameObject brick(string x, string y)
	{
		BRICK b = Vars.bricksArr?[int.Parse(x), int.Parse(y)];
		return b != null ? b.gameObject : null;
	}

	// Balls still in flight, oldest shot first.
	static IEnumerable<BallScript> flying()
	{
		return UnityEngine.Object.FindObjectsOfType(typeof(BallScript)).Cast<BallScript>()
			.Where(b => b.GetComponent<Rigidbody2D>().velocity.x != 0 || b.GetComponent<Rigidbody2D>().velocity.y != 0)
			.OrderBy(b => int.Parse(b.name.Substring(b.name.IndexOf('_') + 1))).ToList();
	}

	// What the physics engine would report when a ball meets another object.
	static void contact(GameObject ball, GameObject other)
	{
		Collider2D ballCollider = ball.GetComponent<Collider2D>();
		Collider2D otherCollider = other.GetComponent<Collider2D>();
		if (otherCollider != null && otherCollider.isTrigger)
		{
			ball.SendMessage("OnTriggerEnter2D", otherCollider, SendMessageOptions.DontRequireReceiver);
			other.SendMessage("OnTriggerEnter2D", ballCollider, SendMessageOptions.DontRequireReceiver);
		}
		else
		{
			ball.SendMessage("OnCollisionEnter2D", new Collision2D(otherCollider), SendMessageOptions.DontRequireReceiver);
			other.SendMessage("OnCollisionEnter2D", new Collision2D(ballCollider), SendMessageOptions.DontRequireReceiver);
		}
	}

	// The active objects, each label with its text, each sprite with its name and colour.
	static void show(Transform t, int depth)
	{
		if (!t.gameObject.activeSelf)
			return;
		string line = new string(' ', depth * 2) + t.gameObject.name;
		UILabel label = t.GetComponent<UILabel>();
		if (label != null)
			line += " \"" + label.text.Replace("\n", "\\n") + "\"" + (label.enabled ? "" : " off");
		UISprite sprite = t.GetComponent<UISprite>();
		if (sprite != null)
			line += " [" + sprite.spriteName + " " + sprite.color + (sprite.fillAmount < 1 ? " fill " + sprite.fillAmount.ToString("0.##", CultureInfo.InvariantCulture) : "") + "]" + (sprite.enabled ? "" : " off");
		BoxCollider box = t.GetComponent<BoxCollider>();
		if (box != null && box.enabled)
			line += " button";
		Console.WriteLine(line);
		foreach (Transform child in t)
			show(child, depth + 1);
	}
}
