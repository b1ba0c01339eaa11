// The host's part of the scene "hockey": builds the objects, names, tags, child order, components
// and inspector fields that the game's scripts look up, and wires the buttons to their methods, as
// the Unity editor's scene would. Sprites are blank named placeholders.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Builds the hockey scene when SceneManager loads it. Register hands Build to SceneManager. Build
/// makes the camera, the placeholder sprites, the boundary, wall and light objects, the puck and
/// both strikers, then adds the three game behaviours and fills their fields with those objects.
/// BuildCanvas runs twice, once for each screen class, and wires every canvas button to a method of
/// the puck's or the computer's script. Make places each object by local position, so a child is
/// placed relative to its parent. Behaviours are only added here, not started, so their fields are
/// all set before the first frame runs their Start.
/// </summary>
public static class HockeyScene
{
	public static void Register() => SceneManager.Register("hockey", Build);

	/// <summary>
	/// Creates a named object under parent (a root when parent is null) at local (x, y). Roots sit
	/// at z -2 and children at local z 0, so a child shares its parent's depth. The tag is set only
	/// when one is given; otherwise the object keeps the default "Untagged".
	/// </summary>
	static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0, string tag = null)
	{
		GameObject o = new GameObject(name);
		o.transform.parent = parent;
		o.transform.localPosition = new Vector3(x, y, parent == null ? -2 : 0);
		if (tag != null) o.tag = tag;
		return o;
	}

	/// <summary>
	/// Makes a blank texture of width by height pixels and uses all of it as the sprite. The name
	/// is all that tells these sprites apart, and it is what Program's show command prints.
	/// </summary>
	static Sprite Placeholder(string name, int width = 100, int height = 100)
	{
		Sprite sprite = Sprite.Create(new Texture2D(width, height), new Rect(0, 0, width, height), new Vector2(0.5f, 0.5f));
		sprite.name = name;
		return sprite;
	}

	static Sprite[] Placeholders(string name, int count)
	{
		Sprite[] sprites = new Sprite[count];
		// Names are numbered from 0: Placeholders("wallglow", 2) gives wallglow0 and wallglow1.
		for (int i = 0; i < count; i++) sprites[i] = Placeholder(name + i);
		return sprites;
	}

	/// <summary>
	/// Like Make plus a SpriteRenderer, but position comes before parent in the argument list.
	/// </summary>
	static GameObject Drawn(string name, Sprite sprite, float x = 0, float y = 0, Transform parent = null)
	{
		GameObject o = Make(name, parent, x, y);
		o.AddComponent<SpriteRenderer>().sprite = sprite;
		return o;
	}

	/// <summary>
	/// Makes a root with edge markers as children, in this order: top at y top, bottom at y bottom,
	/// then one marker for each leftRight value, named _left when negative and _right otherwise (0
	/// counts as right). Holder("puck_boundry_holder", 4.4f, 0f, -2.5f, 2.5f) has four children;
	/// the player holders, given no x, have only top and bottom.
	/// </summary>
	static Transform Holder(string name, float top, float bottom, params float[] leftRight)
	{
		Transform holder = Make(name).transform;
		Make(name + "_top", holder, 0, top);
		Make(name + "_bottom", holder, 0, bottom);
		foreach (float x in leftRight) Make(name + (x < 0 ? "_left" : "_right"), holder, x, 0);
		return holder;
	}

	/// <summary>
	/// Makes a root striker at (0, y) with the given tag, a Rigidbody, and a MeshRenderer whose
	/// bounds are 0.8 by 0.8 by 0.2 around the origin. Its children come in order: the sprite
	/// first, then an empty highlight object.
	/// </summary>
	static GameObject Striker(string name, string tag, float y, Sprite sprite)
	{
		GameObject striker = Make(name, null, 0, y, tag);
		striker.AddComponent<Rigidbody>();
		striker.AddComponent<MeshRenderer>().bounds = new Bounds(Vector3.zero, new Vector3(0.8f, 0.8f, 0.2f));
		Drawn(name + "sprite", sprite, 0, 0, striker.transform);
		Make(name + "highlight", striker.transform);
		return striker;
	}

	static Text Label(string name, Transform parent, string text)
	{
		Text label = Make(name, parent).AddComponent<Text>();
		label.text = text;
		return label;
	}

	/// <summary>
	/// Adds a listener only when onClick is given, so the exit dialog's yes and no do nothing when
	/// clicked. The transform is returned so callers can hang children on the button.
	/// </summary>
	static Transform Button(string name, Transform parent, UnityAction onClick = null)
	{
		GameObject o = Make(name, parent);
		Button button = o.AddComponent<Button>();
		if (onClick != null) button.onClick.AddListener(onClick);
		return o.transform;
	}

	/// <summary>
	/// The panels made here carry an Animator, unlike resultspanel, pausepanel and exitpanel, which
	/// are plain objects.
	/// </summary>
	static Transform Panel(string name, Transform parent)
	{
		GameObject panel = Make(name, parent);
		panel.AddComponent<Animator>();
		return panel.transform;
	}

	/// <summary>Children in the order Strikerhundle.Start reads them; returns the result text.</summary>
	static Text BuildCanvas(string name, Strikerhundle puck, Aiscript computer)
	{
		GameObject canvas = Make(name);
		canvas.AddComponent<Canvas>();
		Transform c = canvas.transform;
		Make("title", c);
		Label("player2score", c, "00");
		Label("player1score", c, "00");
		Transform results = Make("resultspanel", c).transform;
		Text result = Label("result", results, "");
		Button("restart", results, puck.restartbtnclick);
		Button("mainmenu", results, puck.clickonmainmenubuttonup);
		Transform home = Panel("homepanel", c);
		Button("oneplayer", home, puck.clickonplayear1up);
		Button("twoplayers", home, puck.clickonplayear2up);
		Button("settings", home, puck.clickonsettingup);
		Button("moreapps", home, puck.clickonmoreappsup);
		Button("share", home, puck.clickonsharebuttonup);
		Button("rateus", home, puck.clickonrateusup);
		Transform difficulty = Panel("difficultypanel", c);
		Button("easy", difficulty, computer.clickoneasyup);
		Button("medium", difficulty, computer.clickonmediumup);
		Button("hard", difficulty, computer.clickonhardup);
		Button("difficultyback", difficulty, puck.clickonbackdifficulyup);
		Transform settings = Panel("settingspanel", c);
		Make("settingstitle", settings);
		// Button returns the button's transform, so soundtext and vibratetext become children of
		// their buttons.
		Label("soundtext", Button("sound", settings, puck.clickonsoundup), "");
		Label("vibratetext", Button("vibrate", settings, puck.clickonvibrateup), "");
		Button("theme", settings, puck.clickonthemeup);
		Button("settingsback", settings, puck.clickonbackup);
		Transform themes = Panel("themepanel", c);
		// Each theme button gets its own handler, then two children in order: image, then mark.
		foreach (string theme in new[] { "theme1", "theme2" })
		{
			Transform button = Button(theme, themes, theme == "theme1" ? puck.clickontheme1up : puck.clickontheme2up);
			Make(theme + "image", button);
			Make(theme + "mark", button);
		}
		Button("themeback", themes, puck.clickonback1up);
		Button("pause", c, puck.clickonpausebutton);
		Transform pause = Make("pausepanel", c).transform;
		Button("resume", pause, puck.clickonresumebuttonup);
		Button("pausemainmenu", pause, puck.clickonmainmenubuttonup);
		// pauserestart has two listeners, which run in the order they were added:
		// clickonresumebuttonup, then restartbtnclick.
		Transform restart = Button("pauserestart", pause, puck.clickonresumebuttonup);
		restart.GetComponent<Button>().onClick.AddListener(puck.restartbtnclick);
		Transform exit = Make("exitpanel", c).transform;
		// exitbox sits two levels down, under exitdialog, and holds the message and the yes and no
		// buttons; ok hangs directly on exitpanel.
		Transform box = Make("exitbox", Make("exitdialog", exit).transform).transform;
		Label("exitmessage", box, "Do you want to exit?");
		Button("yes", box);
		Button("no", box);
		Button("ok", exit, puck.clickonokbutton);
		// Only the result label is returned, so the caller decides which canvas's label the puck
		// writes to.
		return result;
	}

	public static void Build()
	{
		// Make gives a root z -2. Setting position afterwards moves the camera to z -10, since a
		// root's position is its local position.
		GameObject camera = Make("Main Camera", null, 0, 0, "MainCamera");
		camera.transform.position = new Vector3(0, 0, -10);
		camera.AddComponent<Camera>().orthographicSize = 5;

		// There are two 540 by 960 backgrounds. The first is shown, and both go to the puck script
		// as backgroundimage.
		Sprite[] backgrounds = { Placeholder("background0", 540, 960), Placeholder("background1", 540, 960) };
		Sprite[] strikers = Placeholders("playearimage", 4), pucks = Placeholders("puckballimage", 2);
		Sprite[] wallglow = Placeholders("wallglow", 2), glowborder = Placeholders("glowborder", 8), lights = Placeholders("lightimage", 4);
		Sprite[] rounds = Placeholders("round", 2);
		GameObject background = Drawn("hockey-background", backgrounds[0]);
		Drawn("round", rounds[0]);
		Make("LeftContent");
		Make("RightContent");

		// Player 1's area spans y -0.3 down to -4.2, and player 2's spans 4.2 down to 0.3. Only
		// the puck's holder has left and right markers, at x -2.5 and 2.5.
		Transform player1Holder = Holder("player1_boundry_holder", -0.3f, -4.2f);
		Transform player2Holder = Holder("player2_boundry_holder", 4.2f, 0.3f);
		Transform puckHolder = Holder("puck_boundry_holder", 4.4f, 0f, -2.5f, 2.5f);
		Make("player1_left_boundry", null, -2.3f, 0);
		Make("player1_right_boundry", null, 2.3f, 0);
		Make("player2_left_boundry", null, -2.3f, 0);
		Make("player2_right_boundry", null, 2.3f, 0);

		// The puck is tagged "dice" and has a Rigidbody but no Collider. Program's collide command
		// can name it as the other object, but trigger cannot.
		GameObject puckObject = Make("puck", null, 0, 0, "dice");
		puckObject.AddComponent<Rigidbody>();
		Drawn("pucksprite", pucks[0], 0, 0, puckObject.transform);
		// Player 1 starts below centre at y -2.3, player 2 above it at 2.3.
		GameObject player1 = Striker("player1", "playear1", -2.3f, strikers[0]);
		GameObject player2 = Striker("player2", "playear2", 2.3f, strikers[1]);
		// Puck spawn points are at y 0, 1 and -1, in that order.
		Transform[] spawns = { Make("puckposition0").transform, Make("puckposition1", null, 0, 1).transform, Make("puckposition2", null, 0, -1).transform };

		// The borders carry only tags. Of all the tagged objects, only the two goals get a
		// Collider, which Program's trigger command needs on the other object.
		Make("border_up", null, 0, 4.9f, "up");
		Make("border_down", null, 0, -4.9f, "down");
		Make("border_left", null, -2.8f, 0, "left");
		Make("border_right", null, 2.8f, 0, "right");
		Make("goal_top", null, 0, 5, "playear1goal").AddComponent<Collider>();
		Make("goal_bottom", null, 0, -5, "playear2goal").AddComponent<Collider>();
		// The walls start with the first wallglow sprite and the corners with the first four
		// glowborder sprites. The full arrays go to the puck script further down.
		GameObject[] walls = { Drawn("leftwall", wallglow[0], -2.7f), Drawn("rightwall", wallglow[0], 2.7f) };
		GameObject[] corners = { Drawn("leftup", glowborder[0], -2.7f, 2.5f), Drawn("leftdown", glowborder[1], -2.7f, -2.5f),
			Drawn("rightup", glowborder[2], 2.7f, 2.5f), Drawn("rightdown", glowborder[3], 2.7f, -2.5f) };
		foreach (GameObject o in walls) o.AddComponent<Animator>();
		foreach (GameObject o in corners) o.AddComponent<Animator>();
		// The blue lights sit on player 1's half (y -2.876) and the red lights on player 2's (y
		// 2.876).
		GameObject[] glow = { Drawn("bluelightleft", lights[0], -1.2f, -2.876f), Drawn("bluelightright", lights[0], 1.2f, -2.876f),
			Drawn("redlightleft", lights[1], -1.2f, 2.876f), Drawn("redlightright", lights[1], 1.2f, 2.876f) };

		// Behaviours are added only after every object exists. Their Start waits for the first
		// Engine.Frame, so all the fields below are set in time.
		Strikerhundle puck = puckObject.AddComponent<Strikerhundle>();
		moveplayear mover = player1.AddComponent<moveplayear>();
		Aiscript computer = player2.AddComponent<Aiscript>();

		puck.playear1 = player1;
		puck.playear2 = player2;
		// Start positions are taken now as world positions: (0, -2.3, -2) and (0, 2.3, -2).
		puck.playear1position = player1.transform.position;
		puck.playear2position = player2.transform.position;
		puck.puckpositions = spawns;
		puck.hockeybackground = background;
		puck.leftwall = walls[0];
		puck.rightwall = walls[1];
		puck.leftup = corners[0];
		puck.leftdown = corners[1];
		puck.rightup = corners[2];
		puck.rightdown = corners[3];
		puck.bluelightleft = glow[0];
		puck.bluelightright = glow[1];
		puck.redlightleft = glow[2];
		puck.redlightright = glow[3];
		// Each effect and sound gets its own root object, named after its field.
		puck.stars = Make("stars").AddComponent<ParticleSystem>();
		puck.Electrotail = Make("Electrotail").AddComponent<ParticleSystem>();
		puck.player1goalparticle = Make("player1goalparticle").AddComponent<ParticleSystem>();
		puck.player2goalparticle = Make("player2goalparticle").AddComponent<ParticleSystem>();
		puck.walltouchsound = Make("walltouchsound").AddComponent<AudioSource>();
		puck.touchpuck = Make("touchpuck").AddComponent<AudioSource>();
		puck.goalsound = Make("goalsound").AddComponent<AudioSource>();
		puck.buzzersound = Make("buzzersound").AddComponent<AudioSource>();
		puck.lightimage = lights;
		puck.wallglow = wallglow;
		puck.backgroundimage = backgrounds;
		puck.playearimage = strikers;
		puck.puckballimage = pucks;
		puck.glowborder = glowborder;
		puck.roundImages = rounds;
		puck.m1 = mover;
		puck.a1 = computer;

		mover.boundryholder = player1Holder;
		mover.playear2boundryholder = player2Holder;
		mover.s1 = puck;
		mover.a1 = computer;
		mover.puck = puckObject;
		mover.playear2 = player2;

		// The computer gets the puck's Rigidbody rather than its object, and it uses player 2's
		// holder and the puck's holder as its areas.
		computer.puck = puckObject.GetComponent<Rigidbody>();
		computer.playearboundryholder = player2Holder;
		computer.puckboundryholder = puckHolder;
		computer.a1 = puck;
		computer.m1 = mover;

		// Both canvases are roots with the same child names. GameObject.Find returns the first
		// active match in creation order, so while both are active a click by name reaches the
		// tabcanvas copy.
		Text tabletResult = BuildCanvas("tabcanvas", puck, computer);
		Text phoneResult = BuildCanvas("phonecanvas", puck, computer);
		// Screen height in inches picks the label. 2048 px at 264 dpi gives about 7.8, so the
		// tablet label is used; 1920 px at 440 dpi gives about 4.4, so the phone label is used. A
		// dpi of 0 with a positive height divides to infinity and picks the tablet label.
		puck.result = Screen.height / Screen.dpi > 6 ? tabletResult : phoneResult;

		// The ad canvas starts inactive, so GameObject.Find cannot reach adclose or addownload
		// until something activates it. The puck and computer scripts share this one Advertise.
		GameObject adObject = Make("Advertise");
		Advertise ad = adObject.AddComponent<Advertise>();
		GameObject adCanvas = Make("AdCanvas", adObject.transform);
		ad.Adcanvas = adCanvas.AddComponent<Canvas>();
		ad.adImage = Make("adImage", adCanvas.transform).AddComponent<Image>();
		ad.adImage.gameObject.SetActive(false);
		Button("adclose", adCanvas.transform, ad.ClickonCloseButton);
		Button("addownload", adCanvas.transform, ad.ClickonDownloadButton);
		adCanvas.SetActive(false);
		puck.ad = ad;
		computer.ad = ad;
	}
}
