/*
 * Checks the finer rules the jobs rest on: exact clamp limits, level settings, the speed-dependent
 * wall push and velocity cap, the glow piece each wall contact lights in each theme, the end of a
 * match, and how the promo and more-apps caches behave when files, statuses or indexes are off.
 * Each test drives the same Game harness with text commands. Several loop over cases and build a
 * new game for each case where the starting state matters. Tests that call Restart keep a plain
 * variable and dispose the last game by hand.
 */
using System.IO;
using UnityEngine;
using Xunit;
using static Game;

/// <summary>The rules, branches and error paths that the jobs rest on.</summary>
public class RuleTests
{
	const string Store = "https://play.google.com/store/apps/details?id=com.example.";

	[Fact]
	public void ComputerOpponent_DodgesAwayFromAPinnedPuckThenChasesAgain()
	{
		// For each side, the puck pinned at the top wall at x ±1, with a lasting striker contact,
		// makes the computer dodge: within 0.2 s enymymovement is off and it is over 0.5 to the
		// other side, and 0.6 s later it chases again and returns to x ≈ ±1.
		foreach (float wallSide in new[] { -1f, 1f })
			using (Game game = new Game(noFill: true))
			{
				game.Run("click oneplayer", "click hard", "collide enter puck playear1");
				Place("puck", wallSide, 3);
				game.Run("collide stay puck up", "collide stay player2 dice", "velocity puck 0 0", "wait 0.2");
				Assert.False(Puck.enymymovement);
				Assert.True(Position("player2").x * wallSide < -0.5);
				game.Run("wait 0.6");
				Assert.True(Puck.enymymovement);
				Assert.Equal(wallSide, Position("player2").x, 1);
			}
	}

	[Fact]
	public void LevelButtons_SetTheComputerWithOrWithoutAnInterstitial()
	{
		// Every level runs with and without ad fill; only the interstitial depends on fill, while
		// speed, the symmetric x offsets, playear 1 and the start of play do not.
		foreach (bool noFill in new[] { false, true })
			foreach ((string level, float speed, float offset) in new[] { ("easy", 15f, 0.12f), ("medium", 17f, 0.1f), ("hard", 20f, 0f) })
				using (Game game = new Game(noFill: noFill))
				{
					Assert.Equal(!noFill, game.Run("click oneplayer", "click " + level).Contains("interstitial shown"));
					Assert.Equal(speed, Computer.maxmovementspeed);
					Assert.Equal(-offset, Computer.minimumoffsetx);
					Assert.Equal(offset, Computer.maximumoffsetx);
					Assert.Equal(1, PlayerPrefs.GetInt("playear"));
					Assert.True(Shown("pause") && Find("player1").GetComponent<moveplayear>().allowtomove);
					Assert.False(Shown("difficultypanel"));
				}
	}

	[Fact]
	public void TouchControl_ClampsBothStrikersToTheirHalves()
	{
		using Game game = new Game(noFill: true);
		// Two touches at once: (0,950), just below the centre, drives player1 and (1080,1920)
		// drives player2; the raw points, about (-2.81, -0.05) and (2.81, 5), are clamped to x
		// ±2.3 and y -4.2..-0.3 or 0.3..4.2.
		game.Run("click twoplayers", "touch began 0 950 1080 1920");
		Assert.Equal(new Vector2(-2.3f, -0.3f), (Vector2)Position("player1"));
		Assert.Equal(new Vector2(2.3f, 4.2f), (Vector2)Position("player2"));
		// The first touch, now at (1080,1000) with y ≈ 0.21, is above the centre and so drives
		// player2, clamped to y 0.3; touches are assigned by half, not by index.
		game.Run("touch moved 1080 1000 0 0");
		Assert.Equal(new Vector2(2.3f, 0.3f), (Vector2)Position("player2"));
		Assert.Equal(new Vector2(-2.3f, -4.2f), (Vector2)Position("player1"));
	}

	[Fact]
	public void PuckAndWalls_PushGrowsWithSpeedAndVelocityIsCapped()
	{
		using Game game = new Game();
		Place("puck", 0, 4.5f);
		game.Run("velocity puck 0 0.5", "collide stay puck up");
		// Speeds 0.5, 1 and 1.5 toward the top wall give 0.1, 0.4 and 0.9, which is 0.4 times the
		// square of the speed.
		Assert.Equal(0.1, Body("puck").velocity.y, 3);
		game.Run("velocity puck 0 1", "collide stay puck up");
		Assert.Equal(0.4, Body("puck").velocity.y, 3);
		game.Run("velocity puck 0 1.5", "collide stay puck up");
		Assert.Equal(0.9, Body("puck").velocity.y, 3);
		// One 0.02 s wait, the stub's fixedDeltaTime, is enough for each axis to be clamped on its
		// own to ±8.5.
		game.Run("velocity puck 10 9", "wait 0.02");
		Assert.Equal(new Vector3(8.5f, 8.5f, 0), Body("puck").velocity);
		game.Run("velocity puck -12 -10", "wait 0.02");
		Assert.Equal(new Vector3(-8.5f, -8.5f, 0), Body("puck").velocity);
	}

	[Fact]
	public void PuckAndWalls_EachContactLightsTheGlowOfItsSideAndThemeUntilItEnds()
	{
		// Each case reads: theme, wall, puck x, puck y, the glowing object, its lit sprite and its
		// unlit sprite. Theme1 picks a wall by the sign of x; theme2 picks a corner piece by x for
		// up and down and by y for left and right.
		string[] cases = {
			"theme1 up 1 3 rightwall wallglow1 wallglow0", "theme1 up -1 3 leftwall wallglow1 wallglow0",
			"theme1 down 1 -3 rightwall wallglow1 wallglow0", "theme1 down -1 -3 leftwall wallglow1 wallglow0",
			"theme1 left -2 1 leftwall wallglow1 wallglow0", "theme1 right 2 1 rightwall wallglow1 wallglow0",
			"theme2 up 1 3 rightup glowborder6 glowborder2", "theme2 up -1 3 leftup glowborder4 glowborder0",
			"theme2 down 1 -3 rightdown glowborder7 glowborder3", "theme2 down -1 -3 leftdown glowborder5 glowborder1",
			"theme2 left -2 1 leftup glowborder4 glowborder0", "theme2 left -2 -1 leftdown glowborder5 glowborder1",
			"theme2 right 2 1 rightup glowborder6 glowborder2", "theme2 right 2 -1 rightdown glowborder7 glowborder3" };
		using Game game = new Game();
		foreach (string line in cases)
		{
			string[] c = line.Split(' ');
			game.Run("click settings", "click theme", "click " + c[0], "click themeback", "click settingsback");
			// Both an entering and a lasting contact light the piece; 0.5 s after the exit it is
			// unlit with its animator off.
			foreach (string contact in new[] { "enter", "stay" })
			{
				Place("puck", int.Parse(c[2]), int.Parse(c[3]));
				game.Run("collide " + contact + " puck " + c[1]);
				Assert.Equal(c[5], Sprite(c[4]));
				Assert.True(Find(c[4]).GetComponent<Animator>().enabled);
				game.Run("collide exit puck " + c[1], "wait 0.5");
				Assert.Equal(c[6], Sprite(c[4]));
				Assert.False(Find(c[4]).GetComponent<Animator>().enabled);
			}
		}
	}

	[Fact]
	public void Goals_TheSeventhEndsTheMatchWithTheResults()
	{
		using Game game = new Game(noFill: true);
		game.Run("click oneplayer", "click easy");
		// A player2 goal lights redlightleft and stops the computer from moving.
		game.Run("trigger enter puck playear2goal");
		Assert.Equal("lightimage3", Sprite("redlightleft"));
		Assert.False(Computer.allowtomove);
		for (int goal = 2; goal < 7; goal++) game.Run("wait 2", "trigger enter puck playear2goal");
		game.Run("wait 2");
		// The puck is placed off centre before the seventh goal, so the later (0, 0, -2) shows
		// that it was reset.
		Place("puck", 1, 1);
		game.Run("trigger enter puck playear2goal");
		Assert.Equal("07", Text("player2score"));
		Assert.False(Shown("pause") || Shown("resultspanel"));
		// The match ends at 07, but the results panel is absent at first and appears 1.6 s later,
		// with player1 frozen.
		game.Run("wait 1.6");
		Assert.True(Shown("resultspanel"));
		Assert.Equal("You Lose", Text("result"));
		Assert.False(Find("player1").GetComponent<moveplayear>().allowtomove);
		game.Run("wait 1");
		Assert.Equal(new Vector3(0, 0, -2), Position("puck"));
		Place("player1", 1, -1);
		// Restart hides the results, clears the score and puts player1 back at (0, -2.3).
		game.Run("click restart");
		Assert.False(Shown("resultspanel"));
		Assert.Equal("00", Text("player2score"));
		Assert.Equal(new Vector3(0, -2.3f, -2), Position("player1"));
	}

	[Fact]
	public void PromoScreen_StepsOverAMissingFileAndWrapsAtTotalcount()
	{
		Game game = new Game(web: StubWeb);
		game.Run("wait 0.2");
		// Without texture0 the promo screen steps to the 6-wide image and App_ID wraps to 0; with
		// both files gone, no promo shows and the banner comes up.
		File.Delete(Path.Combine(game.Data, "texture0"));
		game = game.Restart();
		Assert.Equal(6, Find("adImage").GetComponent<UnityEngine.UI.Image>().sprite.rect.width);
		Assert.Equal(0, PlayerPrefs.GetInt("App_ID"));
		File.Delete(Path.Combine(game.Data, "texture1"));
		game = game.Restart();
		Assert.False(Shown("AdCanvas"));
		Assert.Contains("banner shown", game.Output);
		game.Dispose();
	}

	[Fact]
	public void PromoScreen_NotShownOnAResumeOrMainMenu()
	{
		Game game = new Game(web: StubWeb);
		// The host's pause marks From as set and resume restores Splash; the main menu reached
		// from the pause panel shows no promo.
		game.Run("wait 0.2", "pause");
		Assert.Equal("set", PlayerPrefs.GetString("From"));
		game.Run("resume");
		Assert.Equal("Splash", PlayerPrefs.GetString("From"));
		game.Run("click twoplayers", "click pause", "click pausemainmenu");
		Assert.True(Shown("homepanel"));
		Assert.False(Shown("AdCanvas"));
		game.Run("quit");
		Assert.Equal("Splash", PlayerPrefs.GetString("From"));
		game.Dispose();
	}

	[Fact]
	public void PromoFetch_KeepsTheEarlierCacheOnABadStatusOrAFailedFetch()
	{
		Game game = new Game(web: StubWeb);
		game.Run("wait 0.2");
		// A second web root serves the same data under the same path, but with status as a string
		// and one link renamed.
		string web = Directory.CreateTempSubdirectory("web").FullName, api = "admin.example/art_work/api/AdvertiseNewApplications/15";
		Directory.CreateDirectory(Path.Combine(web, api));
		File.WriteAllText(Path.Combine(web, api, "com.example.airhockey"),
			File.ReadAllText(Path.Combine(StubWeb, api, "com.example.airhockey")).Replace("\"status\": 1", "\"status\": \"ok\"").Replace("moreone", "changed"));
		game = game.Restart(web);
		// The string status surfaces as exception: FormatException and the stored link stays the
		// old one; a restart with the empty web root keeps Status, totalcount and the cached
		// image.
		Assert.Contains("exception: FormatException", game.Run("wait 0.2"));
		Assert.Equal(Store + "moreone", PlayerPrefs.GetString("MoreAppLink0"));
		game = game.Restart();
		game.Run("wait 0.2");
		Assert.Equal(1, PlayerPrefs.GetInt("Status"));
		Assert.Equal(2, PlayerPrefs.GetInt("totalcount"));
		Assert.True(File.Exists(Path.Combine(game.Data, "texture1")));
		game.Dispose();
	}

	[Fact]
	public void MoreApps_WrapsAnIndexLeftPastAShrunkenList()
	{
		Game game = new Game(web: StubWeb);
		game.Run("wait 0.2");
		// An index of 4 is past the three stored links; after the restart, the second click opens
		// the first link.
		PlayerPrefs.SetInt("Moreappsindex", 4);
		game = game.Restart(StubWeb);
		game.Run("click moreapps");
		Assert.Contains("open URL: " + Store + "moreone", game.Run("click moreapps"));
		game.Dispose();
	}
}
