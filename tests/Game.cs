using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the game as the example does: the same scene, frame loop and commands, with its own
/// persistentDataPath and web root, and the printed output captured.
/// </summary>
public sealed class Game : IDisposable
{
	public static readonly string StubWeb = FindStubWeb();
	public readonly string Data;
	readonly StringWriter output = new StringWriter();
	readonly TextWriter console = Console.Out;

	/// <summary>Starts the game; web null is a web root with nothing in it.</summary>
	public Game(string data = null, string web = null, bool noFill = false, int width = 1080, int height = 1920, float dpi = 440)
	{
		Data = data ?? Directory.CreateTempSubdirectory("hockey").FullName;
		Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Data);
		Environment.SetEnvironmentVariable("UNITY_WEB_ROOT", web ?? Directory.CreateDirectory(Path.Combine(Data, "offline")).FullName);
		Environment.SetEnvironmentVariable("ADS_NO_FILL", noFill ? "1" : null);
		Screen.width = width;
		Screen.height = height;
		Screen.dpi = dpi;
		Console.SetOut(output);
		Program.Start();
	}

	public string Output => output.ToString();

	/// <summary>Runs the commands and returns what they printed.</summary>
	public string Run(params string[] commands)
	{
		int start = output.GetStringBuilder().Length;
		foreach (string command in commands) Program.Execute(command);
		return Output.Substring(start);
	}

	/// <summary>Quits as the end of input does and starts the game again on the same data.</summary>
	public Game Restart(string web = null, bool noFill = false)
	{
		Run("quit");
		Dispose();
		return new Game(Data, web, noFill);
	}

	public static GameObject Find(string name) => GameObject.Find(name);
	public static bool Shown(string name) => GameObject.Find(name) != null;
	public static string Text(string name) => Find(name).GetComponent<Text>().text;
	public static string Sprite(string name) => Find(name).GetComponent<SpriteRenderer>().sprite.name;
	public static Vector3 Position(string name) => Find(name).transform.position;
	public static Rigidbody Body(string name) => Find(name).GetComponent<Rigidbody>();
	public static Strikerhundle Puck => Find("puck").GetComponent<Strikerhundle>();
	public static Aiscript Computer => Find("player2").GetComponent<Aiscript>();

	public static void Place(string name, float x, float y)
	{
		Find(name).transform.position = new Vector3(x, y, -2);
		Body(name).velocity = Vector3.zero;
	}

	public void Dispose() => Console.SetOut(console);

	static string FindStubWeb()
	{
		string folder = AppContext.BaseDirectory;
		while (!Directory.Exists(Path.Combine(folder, "stubs", "web"))) folder = Path.GetDirectoryName(folder);
		return Path.Combine(folder, "stubs", "web");
	}
}
