// The host's part: sets the screen, loads the scene "hockey", runs the engine's frames and turns
// typed commands into taps, touches, contacts and the back key (see README.md).
using System;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Runs the game from text commands. Main can set the screen from three arguments, Start loads the
/// scene and runs one frame, and each input line then goes through Execute, which strips comments
/// and hands the words to Run. Most commands act on the scene and then advance one frame or more.
/// velocity, pause, resume, quit and show run no frame. The ended flag blocks every later command
/// once quit has run.
/// </summary>
public static class Program
{
	static bool ended;

	public static void Main(string[] args)
	{
		if (args.Length == 3)
		{
			Screen.width = int.Parse(args[0]);
			Screen.height = int.Parse(args[1]);
			Screen.dpi = float.Parse(args[2], CultureInfo.InvariantCulture);
		}
		Start();
		string line;
		while (!ended && (line = Console.ReadLine()) != null) Execute(line);
		// Runs quit when input ends. If a quit already ran, Execute returns at once, so
		// OnApplicationQuit is broadcast only once.
		Execute("quit");
	}

	/// <summary>Loads the scene and runs its first frame.</summary>
	public static void Start()
	{
		// Clearing both flags lets Execute accept commands again after an earlier quit.
		ended = false;
		Application.isQuitting = false;
		HockeyScene.Register();
		SceneManager.LoadScene("hockey");
		Engine.Frame();
	}

	public static void Execute(string line)
	{
		if (ended) return;
		// '#' starts a comment, so "click restart # retry" runs click restart. A blank or
		// comment-only line does nothing.
		int comment = line.IndexOf('#');
		string[] w = (comment < 0 ? line : line.Substring(0, comment)).Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return;
		try { Run(w); }
		catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException) { Console.WriteLine("bad command: " + line); }
		// If a script set Application.isQuitting during the command, a quit is run for it.
		if (Application.isQuitting && !ended) Run(new[] { "quit" });
	}

	static void Run(string[] w)
	{
		switch (w[0])
		{
			case "click":
				Button button = GameObject.Find(w[1])?.GetComponent<Button>();
				if (button == null) { Console.WriteLine("no active button " + w[1]); return; }
				button.onClick.Invoke();
				Engine.Frame();
				break;
			case "touch":
				if (!Enum.TryParse(w[1], true, out TouchPhase phase)) { Console.WriteLine("unknown touch phase " + w[1]); return; }
				// Words after the phase pair up as x and y, and an odd last word is dropped:
				// "touch began 10 20 30" makes one touch, and "touch began" makes none. The phase
				// name is matched ignoring case.
				Touch[] touches = new Touch[(w.Length - 2) / 2];
				for (int i = 0; i < touches.Length; i++)
					touches[i] = new Touch { phase = phase, position = new Vector2(Number(w[2 + 2 * i]), Number(w[3 + 2 * i])) };
				Input.SetTouches(touches);
				Engine.Frame();
				break;
			case "key":
				if (w[1] != "escape") { Console.WriteLine("unknown key " + w[1]); return; }
				Input.SetKeyDown(KeyCode.Escape);
				Engine.Frame();
				break;
			case "collide":
			case "trigger":
				// "collide enter puck up" sends OnCollisionEnter to the active object named puck,
				// with a Collision built from the first object tagged up. trigger sends
				// OnTriggerEnter or OnTriggerExit with that object's Collider instead.
				string[] phases = w[0] == "collide" ? new[] { "enter", "stay", "exit" } : new[] { "enter", "exit" };
				if (Array.IndexOf(phases, w[1]) < 0) { Console.WriteLine("unknown contact " + w[1]); return; }
				GameObject target = GameObject.Find(w[2]), other = Tagged(w[3]);
				object contact = other == null ? null : w[0] == "collide" ? new Collision(other) : other.GetComponent<Collider>();
				if (target == null) { Console.WriteLine("no active object " + w[2]); return; }
				if (contact == null) { Console.WriteLine("no object tagged " + w[3] + (other == null ? "" : " with a Collider")); return; }
				Engine.Send(target, (w[0] == "collide" ? "OnCollision" : "OnTrigger") + char.ToUpper(w[1][0]) + w[1].Substring(1), contact);
				Engine.Frame();
				break;
			case "velocity":
				Rigidbody body = GameObject.Find(w[1])?.GetComponent<Rigidbody>();
				if (body == null) { Console.WriteLine("no object " + w[1] + " with a Rigidbody"); return; }
				body.velocity = new Vector3(Number(w[2]), Number(w[3]), 0);
				break;
			case "wait":
				// Seconds become 0.02 s frames, rounded to the nearest whole number: "wait 1" runs
				// 50 frames, and zero or a negative value runs none.
				for (int frames = (int)Math.Round(Number(w[1]) / 0.02f); frames > 0; frames--) Engine.Frame();
				break;
			case "pause":
			case "resume":
				Engine.Broadcast("OnApplicationPause", w[0] == "pause");
				break;
			case "quit":
				Engine.Broadcast("OnApplicationQuit");
				ended = true;
				break;
			case "show":
				Console.WriteLine("time scale " + Time.timeScale.ToString(CultureInfo.InvariantCulture));
				foreach (GameObject o in Engine.Objects)
					if (o.transform.parent == null) Show(o, 0);
				break;
			default:
				Console.WriteLine("unknown command " + w[0]);
				break;
		}
	}

	static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

	/// <summary>
	/// Returns the first object in creation order with the tag, active or not, unlike
	/// GameObject.Find, which skips inactive objects.
	/// </summary>
	static GameObject Tagged(string tag)
	{
		foreach (GameObject o in Engine.Objects)
			if (o.tag == tag) return o;
		return null;
	}

	static string Pair(Vector3 v) => "(" + Two(v.x) + ", " + Two(v.y) + ")";
	/// <summary>
	/// Adding 0f turns a rounded -0 into 0, so -0.001 prints 0.00, not -0.00.
	/// </summary>
	static string Two(float f) => ((float)Math.Round(f, 2) + 0f).ToString("0.00", CultureInfo.InvariantCulture);

	static void Show(GameObject o, int depth)
	{
		// An object that is inactive in itself hides its whole subtree. Children print indented
		// two spaces per level.
		if (!o.activeSelf) return;
		StringBuilder line = new StringBuilder(new string(' ', depth * 2) + o.name);
		Text text = o.GetComponent<Text>();
		if (text != null) line.Append(" text=\"" + text.text + "\"");
		Sprite sprite = o.GetComponent<SpriteRenderer>()?.sprite ?? o.GetComponent<Image>()?.sprite;
		// A sprite with no name prints its size instead, such as 100x100.
		if (sprite != null) line.Append(" sprite=" + (sprite.name != "" ? sprite.name : sprite.rect.width + "x" + sprite.rect.height));
		Rigidbody body = o.GetComponent<Rigidbody>();
		if (body != null) line.Append(" pos=" + Pair(body.position) + " vel=" + Pair(body.velocity));
		if (o.GetComponent<ParticleSystem>()?.isPlaying == true) line.Append(" playing");
		Console.WriteLine(line);
		for (int i = 0; i < o.transform.childCount; i++) Show(o.transform.GetChild(i).gameObject, depth + 1);
	}
}
