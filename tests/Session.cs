using System;
using System.IO;
using System.Reflection;
using System.Runtime.Loader;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// One start of the player, in a load context of its own so that the game's statics start anew,
// with its saved settings in a file of its own. Its output is what the player prints.
public class Session : AssemblyLoadContext
{
	public static readonly string today = DateTime.Now.ToString("yyMMdd");

	// A player who has played before today: no daily panel, no review panel.
	public static readonly string returning = "day=" + today + "\nreview=1\n";

	public const string toTitle = "send MoreManager next";
	public const string shoot = "press 360 800\nrelease 360 800\nwait 1";

	public static string toStage(int stage)
	{
		return toTitle + "\nsend TitleManager goStage\nsend SelectStagePanel setStage " + stage;
	}

	public readonly string prefs;
	readonly Assembly player;
	readonly Assembly game;
	public string output = "";

	public Session(string savedPrefs = "", string prefsFile = null, params string[] args) : base(true)
	{
		prefs = prefsFile ?? Path.GetTempFileName();
		if (prefsFile == null)
			File.WriteAllText(prefs, savedPrefs);
		Environment.SetEnvironmentVariable("PLAYER_PREFS", prefs);
		player = LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, "Player.dll"));
		game = Load(new AssemblyName("Game"));
		capture(() => call("Program", "start", new object[] { args }));
	}

	protected override Assembly Load(AssemblyName name)
	{
		return name.Name == "Game" ? game ?? LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, "Game.dll")) : null;
	}

	// Runs the commands, one a line, and answers what they printed; a script's error fails the test.
	public string run(string commands)
	{
		return capture(() =>
		{
			foreach (string line in commands.Split('\n'))
				call("Program", "command", line);
		});
	}

	public void end()
	{
		capture(() => call("Program", "finish"));
	}

	string capture(Action action)
	{
		TextWriter console = Console.Out;
		StringWriter writer = new StringWriter();
		Console.SetOut(writer);
		try
		{
			action();
		}
		finally
		{
			Console.SetOut(console);
		}
		string text = writer.ToString().Replace("\r", "");
		output += text;
		Assert.DoesNotContain("error:", text);
		return text;
	}

	public Type type(string name)
	{
		return player.GetType(name) ?? game.GetType(name, true);
	}

	public object call(string typeName, string method, params object[] args)
	{
		return type(typeName).GetMethod(method, Array.ConvertAll(args, a => a.GetType())).Invoke(null, args);
	}

	public dynamic get(string typeName, string field)
	{
		return type(typeName).GetField(field).GetValue(null);
	}

	public object value(string enumType, string name)
	{
		return Enum.Parse(type(enumType), name);
	}
}
