using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game;

/// <summary>One test a job of the game, driven through the example's scene and commands.</summary>
public class JobTests
{
	/// <summary>
	/// Store-page prefix shared by the promo and more-apps links; each test appends the app name
	/// the stub web data gives.
	/// </summary>
	const string Store = "https://play.google.com/store/apps/details?id=com.example.";

	[Fact]
	public void Launch_ShowsHomeOnPhoneOrTabletWithBannerInterstitialAndPush()
	{
		// The default 1080×1920 screen at 440 dpi picks the phone canvas.
		using (Game game = new Game())
		{
			Assert.True(Shown("phonecanvas") && Shown("homepanel"));
			Assert.False(Shown("tabcanvas"));
			// 5.625 is the width the stub camera shows at orthographicSize 5 on a 1080×1920 screen
			// (2·5·1080/1920); the phone background's x scale is expected to be that over 5.4, to
			// three places.
			Assert.Equal(5.625 / 5.4, Find("hockey-background").transform.localScale.x, 3);
			Assert.Contains("banner shown", game.Output);
			Assert.Contains("interstitial loaded", game.Output);
			Assert.Contains("push notifications started", game.Output);
		}
		// A 1536×2048 screen at 264 dpi picks the tablet canvas, whose panels play their own
		// animator states and whose background stays at scale 1.
		using (Game game = new Game(width: 1536, height: 2048, dpi: 264))
		{
			Assert.True(Shown("tabcanvas") && Shown("homepanel"));
			Assert.False(Shown("phonecanvas"));
			Assert.Equal(1, Find("hockey-background").transform.localScale.x);
			game.Run("click oneplayer");
			Assert.Equal("ipaddifficultypannelanim", Find("difficultypanel").GetComponent<Animator>().state);
			game.Run("click difficultyback", "click settings");
			Assert.Equal("Settingpannelanimation", Find("settingspanel").GetComponent<Animator>().state);
		}
	}

	[Fact]
	public void PromoFetch_StoresLinksAndCachesEachImage()
	{
		using Game game = new Game(web: StubWeb);
		// Advancing simulated time lets the fetch started at launch finish before the stored prefs
		// are read.
		game.Run("wait 0.2");
		Assert.Equal(1, PlayerPrefs.GetInt("Status"));
		Assert.Equal(Store + "promotwo", PlayerPrefs.GetString("Applink1"));
		Assert.Equal(3, PlayerPrefs.GetInt("more_applinks_len"));
		Assert.Equal(Store + "morethree", PlayerPrefs.GetString("MoreAppLink2"));
		Assert.Equal(1, PlayerPrefs.GetInt("Addata"));
		Assert.Equal(2, PlayerPrefs.GetInt("totalcount"));
		Assert.Equal("1", PlayerPrefs.GetString("HaveAd"));
		Texture2D cached = new Texture2D(1, 1);
		// The downloaded image is cached as a file named texture1 in the data folder, and decoding
		// it gives the 6-pixel-wide image the promo tests expect.
		Assert.True(cached.LoadImage(File.ReadAllBytes(Path.Combine(game.Data, "texture1"))));
		Assert.Equal(6, cached.width);
		using Game again = game.Restart(StubWeb);
		// A second fetch on the same data leaves totalcount at 2, so the count is replaced rather
		// than added to.
		again.Run("wait 0.2");
		Assert.Equal(2, PlayerPrefs.GetInt("totalcount"));
	}

	[Fact]
	public void PromoScreen_ShowsTheNextCachedImageOnEachColdStart()
	{
		// A plain variable, not a using declaration, because each Restart result is assigned back,
		// which a using variable forbids; Restart disposes the old game and the last one is
		// disposed by hand.
		Game game = new Game(web: StubWeb);
		game.Run("wait 0.2");
		// This restart has no web root, so the promo images come from the cache the first run
		// wrote.
		game = game.Restart();
		Assert.True(Shown("AdCanvas"));
		// The first cold start shows the 8-wide image and moves App_ID on to 1; the next shows the
		// 6-wide one and App_ID wraps to 0, since totalcount is 2.
		Assert.Equal(8, Find("adImage").GetComponent<Image>().sprite.rect.width);
		Assert.Equal(1, PlayerPrefs.GetInt("App_ID"));
		// Download opens the store link of the shown promo, closes the promo screen and brings up
		// the banner.
		string download = game.Run("click addownload");
		Assert.Contains("open URL: " + Store + "promoone", download);
		Assert.Contains("banner shown", download);
		Assert.False(Shown("AdCanvas"));
		game = game.Restart();
		Assert.Equal(6, Find("adImage").GetComponent<Image>().sprite.rect.width);
		Assert.Equal(0, PlayerPrefs.GetInt("App_ID"));
		// The back key also dismisses the promo screen and does not open the exit dialog on the
		// way.
		Assert.Contains("banner shown", game.Run("key escape"));
		Assert.False(Shown("AdCanvas") || Shown("exitpanel"));
		game.Dispose();
	}

	[Fact]
	public void OnePlayer_LevelStartsPlayAfterTheInterstitial()
	{
		using Game game = new Game();
		// The difficulty panel replaces the home panel and plays the phone animator state; its
		// back button reverses this.
		game.Run("click oneplayer");
		Assert.True(Shown("difficultypanel"));
		Assert.False(Shown("homepanel"));
		Assert.Equal("Diificultypannelanim", Find("difficultypanel").GetComponent<Animator>().state);
		game.Run("click difficultyback");
		Assert.True(Shown("homepanel"));
		Assert.False(Shown("difficultypanel"));
		// Choosing a level shows the interstitial, hides the banner and starts play: the pause and
		// score labels appear, the title goes, medium sets the computer's top speed to 17 and
		// player1 may move.
		string printed = game.Run("click oneplayer", "click medium");
		Assert.Contains("interstitial shown", printed);
		Assert.Contains("banner hidden", printed);
		Assert.True(Shown("pause") && Shown("player1score") && Shown("player2score"));
		Assert.False(Shown("difficultypanel") || Shown("title"));
		Assert.Equal(17, Computer.maxmovementspeed);
		Assert.True(Find("player1").GetComponent<moveplayear>().allowtomove);
	}

	[Fact]
	public void ComputerOpponent_ShadowsThePuckInTheOtherHalfAndChargesItInItsOwn()
	{
		using Game game = new Game(noFill: true);
		// Hard gives the computer a zero x offset, so it lines up exactly with the puck's x.
		game.Run("click oneplayer", "click hard", "collide enter puck playear1");
		// With the puck in the bottom half at (1, -2), half a second lets the computer match its x
		// while it stays at y 2.3.
		Place("puck", 1, -2);
		game.Run("wait 0.5");
		Assert.Equal(1, Position("player2").x, 2);
		Assert.Equal(2.3, Position("player2").y, 2);
		// With the puck in the top half at (-0.5, 1.5), the computer reaches the puck's own
		// position.
		Place("puck", -0.5f, 1.5f);
		game.Run("wait 0.5");
		Assert.Equal(-0.5, Position("player2").x, 2);
		Assert.Equal(1.5, Position("player2").y, 2);
	}

	[Fact]
	public void TwoPlayers_StartAtOnceAndTouchesAboveTheCentreMoveTheTopStriker()
	{
		using Game game = new Game();
		// Two players skips the difficulty panel, and the interstitial and game view follow the
		// single click.
		Assert.Contains("interstitial shown", game.Run("click twoplayers"));
		Assert.True(Shown("pause"));
		Assert.False(Shown("homepanel"));
		// Screen point 810,1440 is viewport 0.75,0.75; the asserted x 1.41 (0.5·5·1080/1920) and y
		// 2.5 are that point for a size-5 camera centred on the origin, which lies in the top
		// half, so player2 moves there and its highlight shows.
		game.Run("touch began 810 1440");
		Assert.Equal(1.41, Position("player2").x, 2);
		Assert.Equal(2.5, Position("player2").y, 2);
		Assert.True(Shown("player2highlight"));
		// Right after a goal the top striker keeps its place; two seconds later it is back at its
		// start (0, 2.3).
		game.Run("trigger enter puck playear1goal");
		Assert.Equal(2.5, Position("player2").y, 2);
		game.Run("wait 2");
		Assert.Equal(new Vector3(0, 2.3f, -2), Position("player2"));
	}

	[Fact]
	public void TouchControl_MovesTheBottomStrikerAndKicksAPinnedPuck()
	{
		using Game game = new Game(noFill: true);
		// 540,480 is viewport 0.5,0.25, so the bottom striker goes to x 0 and y (0.5-1)·5 = -2.5.
		game.Run("click oneplayer", "click easy", "touch began 540 480");
		Assert.Equal(-2.5, Position("player1").y, 2);
		Assert.True(Shown("player1highlight"));
		// 810,240 gives x ≈ 1.41 and y (0.25-1)·5 = -3.75; ending the touch removes the highlight.
		game.Run("touch moved 810 240");
		Assert.Equal(1.41, Position("player1").x, 2);
		Assert.Equal(-3.75, Position("player1").y, 2);
		game.Run("touch ended 810 240");
		Assert.False(Shown("player1highlight"));
		// For each side wall, a puck held still low against it gets a downward velocity of 3 from
		// a lasting contact with player1.
		foreach (string wall in new[] { "left", "right" })
		{
			Place("player1", 0, -3);
			Place("puck", wall == "left" ? -2.5f : 2.5f, -4);
			game.Run("collide stay puck " + wall, "velocity puck 0 0", "collide stay player1 dice");
			Assert.Equal(-3, Body("puck").velocity.y, 2);
		}
	}

	[Fact]
	public void PuckAndWalls_ContactSoundGlowResetAndPaddleHit()
	{
		using Game game = new Game();
		// A puck entering the left wall plays the wall sound and lights leftwall's glow sprite and
		// animator.
		Place("puck", -2.5f, 1);
		Assert.Contains("sound: walltouchsound", game.Run("collide enter puck left"));
		Animator glow = Find("leftwall").GetComponent<Animator>();
		Assert.Equal("wallglow1", Sprite("leftwall"));
		Assert.True(glow.enabled);
		// A lasting contact sets the puck's left and bordertouch flags; exiting clears them.
		game.Run("collide stay puck left");
		Assert.True(Puck.left && Puck.bordertouch && !Puck.right);
		// The glow outlasts the contact: it is still lit 0.4 s after the exit and back to
		// wallglow0, with its animator off, by 0.6 s.
		game.Run("collide exit puck left", "wait 0.4");
		Assert.False(Puck.left || Puck.bordertouch);
		Assert.Equal("wallglow1", Sprite("leftwall"));
		game.Run("wait 0.2");
		Assert.Equal("wallglow0", Sprite("leftwall"));
		Assert.False(glow.enabled);
		// A contact with playear2 plays the puck sound and puts the computer into attack.
		Assert.Contains("sound: touchpuck", game.Run("collide enter puck playear2"));
		Assert.True(Computer.attack);
	}

	[Fact]
	public void Goals_ScoreLightUpRespawnThePuckAndResetTheOpponent()
	{
		using (Game game = new Game(noFill: true))
		{
			game.Run("click oneplayer", "click easy");
			// Moving player2 off its start first shows that a player1 goal returns it to (0, 2.3).
			Place("player2", 1, 3);
			// A player1 goal buzzes, vibrates, shows the score as the two-digit 01, sets the
			// result to You Win and lights bluelightleft.
			string scored = game.Run("trigger enter puck playear1goal");
			Assert.Contains("sound: buzzersound", scored);
			Assert.Contains("vibrate", scored);
			Assert.Equal("01", Text("player1score"));
			Assert.Equal("You Win", Puck.result.text);
			Assert.Equal("lightimage2", Sprite("bluelightleft"));
			Assert.True(Computer.allowtomove);
			Assert.Equal(new Vector3(0, 2.3f, -2), Position("player2"));
			// Two seconds after a player1 goal the puck is back at y 1, the light is off and
			// bluelightleft sits at x -1.2.
			game.Run("wait 2");
			Assert.Equal(1, Position("puck").y, 2);
			Assert.Equal("lightimage0", Sprite("bluelightleft"));
			Assert.Equal(-1.2, Position("bluelightleft").x, 2);
		}
		using (Game game = new Game(noFill: true))
		{
			// This run selects theme2 before playing; its player2 goal plays goalsound and runs
			// player2goalparticle until the 2 s respawn at y -1, and a later player1 goal starts
			// player1goalparticle.
			game.Run("click settings", "click theme", "click theme2", "click themeback", "click settingsback", "click oneplayer", "click easy");
			string scored = game.Run("trigger enter puck playear2goal");
			Assert.Contains("sound: goalsound", scored);
			Assert.True(Find("player2goalparticle").GetComponent<ParticleSystem>().isPlaying);
			Assert.Equal("01", Text("player2score"));
			Assert.Equal("You Lose", Puck.result.text);
			game.Run("wait 2");
			Assert.Equal(-1, Position("puck").y, 2);
			Assert.False(Find("player2goalparticle").GetComponent<ParticleSystem>().isPlaying);
			game.Run("trigger enter puck playear1goal");
			Assert.True(Find("player1goalparticle").GetComponent<ParticleSystem>().isPlaying);
		}
	}

	[Fact]
	public void RestartPauseResumeAndMainMenu()
	{
		using Game game = new Game(noFill: true);
		// Scoring and waiting out the respawn leaves the puck still at x 0 before the pause.
		game.Run("click oneplayer", "click easy", "trigger enter puck playear1goal", "wait 2", "click pause");
		Assert.True(Shown("pausepanel"));
		Assert.False(Shown("pause"));
		// Pausing sets timeScale to 0, so a puck velocity of 1 held for a second leaves it at x 0;
		// after resume the same second moves it to about x 1.
		Assert.Equal(0, Time.timeScale);
		game.Run("velocity puck 1 0", "wait 1");
		Assert.Equal(0, Position("puck").x, 2);
		game.Run("click resume", "wait 1");
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(1, Position("puck").x, 1);
		Assert.False(Shown("pausepanel"));
		// Restart from the pause panel resets the score to 00, stops the puck and returns to play;
		// main menu reloads the hockey scene through the SceneManager stub and leaves From as set.
		game.Run("click pause", "click pauserestart");
		Assert.Equal("00", Text("player1score"));
		Assert.Equal(Vector3.zero, Body("puck").velocity);
		Assert.False(Shown("pausepanel"));
		Assert.True(Shown("pause"));
		Assert.Contains("load scene: hockey", game.Run("click pause", "click pausemainmenu"));
		Assert.True(Shown("homepanel"));
		Assert.False(Shown("pause"));
		Assert.Equal("set", PlayerPrefs.GetString("From"));
	}

	[Fact]
	public void Settings_TogglesAreShownSavedAndKeptAfterARestart()
	{
		Game game = new Game();
		// Both toggles start on, and their flipped state survives a restart; with sound off, a
		// wall contact prints no sound line.
		game.Run("click settings");
		Assert.Equal("Sound on", Text("soundtext"));
		Assert.Equal("Vibrate on", Text("vibratetext"));
		game.Run("click sound", "click vibrate");
		Assert.Equal("Sound off", Text("soundtext"));
		Assert.Equal("Vibrate off", Text("vibratetext"));
		game.Run("click settingsback");
		Assert.True(Shown("homepanel"));
		Assert.False(Shown("settingspanel"));
		game = game.Restart();
		game.Run("click settings");
		Assert.Equal("Sound off", Text("soundtext"));
		Assert.Equal("Vibrate off", Text("vibratetext"));
		Assert.DoesNotContain("sound:", game.Run("collide enter puck left"));
		game.Run("click sound", "click vibrate");
		Assert.Equal("Sound on", Text("soundtext"));
		Assert.Equal("Vibrate on", Text("vibratetext"));
		Assert.Equal(1, PlayerPrefs.GetInt("sound"));
		Assert.Equal(1, PlayerPrefs.GetInt("vibrate"));
		game.Dispose();
	}

	[Fact]
	public void Themes_AreAppliedMarkedAndKeptAfterARestart()
	{
		Game game = new Game();
		// The theme panel replaces settings and marks the current theme; theme2 swaps the
		// background, striker and puck sprites and trades the walls and lights for corner glows
		// and stars.
		game.Run("click settings", "click theme");
		Assert.True(Shown("themepanel") && Shown("theme1mark"));
		Assert.False(Shown("theme2mark") || Shown("settingspanel"));
		game.Run("click theme2");
		Assert.Equal("background1", Sprite("hockey-background"));
		Assert.Equal("playearimage2", Sprite("player1sprite"));
		Assert.Equal("puckballimage1", Sprite("pucksprite"));
		Assert.True(Shown("theme2mark") && Shown("leftup") && Shown("stars"));
		Assert.False(Shown("theme1mark") || Shown("leftwall") || Shown("bluelightleft"));
		// The chosen theme survives a restart; going back to theme1 restores its sprites and
		// objects and stores theme as 1.
		game = game.Restart();
		Assert.Equal("background1", Sprite("hockey-background"));
		game.Run("click settings", "click theme", "click theme1");
		Assert.Equal("background0", Sprite("hockey-background"));
		Assert.Equal("round0", Sprite("round"));
		Assert.True(Shown("theme1mark") && Shown("leftwall") && Shown("bluelightleft"));
		Assert.False(Shown("leftup") || Shown("Electrotail"));
		Assert.Equal(1, PlayerPrefs.GetInt("theme"));
		game.Run("click themeback");
		Assert.True(Shown("settingspanel"));
		Assert.False(Shown("themepanel"));
		game.Dispose();
	}

	[Fact]
	public void MoreApps_OpensTheNextLinkOnlyWithAConnection()
	{
		Game game = new Game(web: StubWeb);
		// The fetch stores three more-app links; each click opens the next one, wrapping after the
		// third, so four clicks leave Moreappsindex at 1.
		game.Run("wait 0.2");
		Assert.Contains("open URL: " + Store + "moreone", game.Run("click moreapps"));
		Assert.Contains("open URL: " + Store + "morethree", game.Run("click moreapps", "click moreapps"));
		Assert.Contains("open URL: " + Store + "moreone", game.Run("click moreapps"));
		Assert.Equal(1, PlayerPrefs.GetInt("Moreappsindex"));
		game = game.Restart();
		// After a restart with an empty web root, the clicks open nothing even though the links
		// were stored.
		Assert.DoesNotContain("open URL", game.Run("click moreapps", "wait 0.1"));
		game.Dispose();
	}

	[Fact]
	public void ShareAndRateUs()
	{
		using Game game = new Game();
		// Share prints the Android intent call; rate us opens the market link built from
		// Application.identifier.
		Assert.Contains("android: currentActivity.startActivity(android.content.Intent"
			+ ".setAction(\"android.content.Intent.ACTION_SEND\").setType(\"text/plain\")"
			+ ".putExtra(\"android.content.Intent.EXTRA_SUBJECT\", \"Air Glow Hockey Multiplayer\")"
			+ ".putExtra(\"android.content.Intent.EXTRA_TEXT\", \"Glow Hockey is", game.Run("click share"));
		Assert.Contains("open URL: market://details?id=com.example.airhockey", game.Run("click rateus"));
	}

	[Fact]
	public void BackKey_OnHomeOpensTheExitDialog()
	{
		using Game game = new Game();
		// Back opens the exit dialog only on the home panel; both no and ok close it, and on the
		// difficulty panel back does nothing.
		game.Run("key escape");
		Assert.True(Shown("exitpanel"));
		game.Run("click no");
		Assert.False(Shown("exitpanel"));
		game.Run("key escape", "click ok");
		Assert.False(Shown("exitpanel"));
		game.Run("click oneplayer", "key escape");
		Assert.False(Shown("exitpanel"));
		// After an app pause, yes quits and From is left as Splash.
		game.Run("click difficultyback", "pause", "key escape");
		Assert.Contains("quit", game.Run("click yes"));
		Assert.Equal("Splash", PlayerPrefs.GetString("From"));
	}
}
