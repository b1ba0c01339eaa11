/*
 * Runs the puck of an air hockey table and the menus around it. Start picks a tablet or phone
 * canvas from the screen height in inches, looks up UI pieces by their fixed child index on that
 * canvas, loads the sound, vibrate and theme settings from PlayerPrefs, and applies a theme.
 * Button handlers switch canvas children on and off and save choices to PlayerPrefs. Collision
 * callbacks light up and push off the borders, trigger callbacks count goals, and the generate and
 * waitforresult coroutines reset the table after a goal or at seven. Play is gated through the
 * allowtomove and attack flags on m1 and a1, and Update caps puck speed and handles the Escape
 * key.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Events;

public class Strikerhundle: MonoBehaviour
{
	/// <summary>
	/// Its allowtomove is set true when a two-player match starts or restarts, and false when a
	/// match ends in waitforresult.
	/// </summary>
	public moveplayear m1;
	/// <summary>
	/// True while the puck stays in contact with a border tagged up, down, left or right;
	/// OnCollisionExit clears it.
	/// </summary>
	public bool bordertouch;
	int enymyscore;
	public Text playear1score, playear2score;
	/// <summary>
	/// Goals credited to each side. A goal against the playear1goal trigger raises playear1goal,
	/// and seven of either ends the match. Only restartbtnclick sets them back to zero.
	/// </summary>
	int playear1goal, playear2goal;
	public Canvas maincanvas;
	public bool continuousmovement;
	public Vector2 velocityvector;
	public float movementspeed;
	public Text result;
	Vector3 newposition;
	Vector3 touchposition;
	Vector3 differenceposition;
	Vector3 dimentionvector;
	public Vector3 startpositing;
	/// <summary>
	/// Respawn points after a goal: index 1 after a playear1goal, index 2 after a playear2goal.
	/// Index 0 is not read here.
	/// </summary>
	public Transform[] puckpositions;
	/// <summary>
	/// OnCollisionStay overwrites this by speed before pushing off a border. Below 0.9 it becomes
	/// 20, below 1.2 it becomes 30, and at higher speeds it keeps its last value.
	/// </summary>
	public float force;
	public bool boundrytouch;
	public bool enymymovement;
	/// <summary>
	/// left and right record which side border the puck is pressing, as set in OnCollisionStay and
	/// cleared on exit. touchcorner is only ever cleared here, in OnTriggerExit.
	/// </summary>
	public bool left, right, touchcorner;

	/// <summary>
	/// Both default to on when no preference is stored. Each is read at Start and flipped by the
	/// settings buttons.
	/// </summary>
	bool sound, vibrate;

	/// <summary>
	/// Paddle home positions, restored after goals and at match end.
	/// </summary>
	public Vector3 playear1position, playear2position;
	public GameObject playear1, playear2;
	GameObject circle;
	public Aiscript a1;
	public Advertise ad;
	/// <summary>
	/// Start overwrites this with (0, 0, -2), so any value set in the inspector is not used.
	/// </summary>
	public Vector3 startingposition;
	Vector3 directionvector;
	bool collide;
	public GameObject leftwall,rightwall;//purple wall
	public Animator leftwallanimation,rightwallanimation;
	public Animator leftupanimator,leftdownanimator,rightupanimator,rightdownanimator;
	public Animator homepannelanimator,difficultypannelanimator,settingpannelanimator,selectthemepannelanimator;
	public GameObject bluelightleft,bluelightright,redlightleft,redlightright;
	public GameObject hockeybackground;
	public GameObject leftup,leftdown,rightup,rightdown,iphone,ipad;
	public ParticleSystem stars;
	public ParticleSystem Electrotail;
	public ParticleSystem player1goalparticle,player2goalparticle;
	public Sprite[] lightimage;
	public Sprite[] wallglow;
	public Sprite[] backgroundimage,playearimage,puckballimage,borderimage,glowborder,roundImages;
	public AudioSource walltouchsound,touchpuck,goalsound,buzzersound;
	public Text soundtext,vibratetext;
	/// <summary>
	/// Assigned in Start, so it is unset before Start runs. If several instances exist, the last
	/// one to start wins.
	/// </summary>
	public static Strikerhundle Instance;
	/// <summary>
	/// Screen.height divided by Screen.dpi. A value over 6 selects the tablet canvas and tablet
	/// animations everywhere below. If dpi reports 0, the float division gives infinity and the
	/// tablet branch is taken.
	/// </summary>
	float screenHeightInInch;

	GameObject exitPanel;
	/// <summary>
	/// Light x positions captured in Start, in the order red left, red right, blue left, blue
	/// right. A goal shifts a light 0.05 left, so restoring from this array keeps repeated goals
	/// from adding up the offset.
	/// </summary>
	float[] xPosLights;

	#region SHARING 
	public string shareText = "Air Glow Hockey Deluxe :";
	public string shareT = "Glow Hockey is the realistic air hockey game playing with laser glow graphics. This is authentic 3D air hockey experience like you’ve never seen on mobile. Download, Play, Enjoy and give us a review \n https://play.google.com/store/apps/details?id=com.example.airhockey&hl=en"; // Share text
	string url = "https://play.google.com/store/apps/details?id=com.example.airhockey&hl=en"; // URL To Share
	#endregion

	/// <summary>
	/// Position in the list of links stored under MoreAppLink0, MoreAppLink1 and so on. It is saved
	/// back as Moreappsindex after each open.
	/// </summary>
	int currentmoreapps;
	/// <summary>
	/// When it is 1, Escape on the home panel opens the exit dialog. Any other value makes Escape
	/// call the advert close button instead and then resets it to 1.
	/// </summary>
	public int eventhundle = 1;
	public void Start()
	{
		
		// Resume the more-apps rotation where the last session left it.
		currentmoreapps = PlayerPrefs.GetInt ("Moreappsindex", 0);
		Instance = this;
		screenHeightInInch = Screen.height / Screen.dpi;
		print ("scale--"+Screen.width / Screen.dpi + "-------" +Screen.height / Screen.dpi+"------"+Screen.width);
		// Viewport x of -1 is one full screen width left of the left edge, and x of 1 is the right
		// edge. Only the x of each world point is used.
		Vector2 lft = new Vector2 (-1, 0);
		Vector2 rt= new Vector2 (1, 0);
		Vector2 lftPos = Camera.main.ViewportToWorldPoint (lft);
		Vector2 rtPos = Camera.main.ViewportToWorldPoint (rt);
		// Example with a camera centered on x 0 and 2.5 world units of half-width: lftPos.x is
		// -7.5, so LeftContent sits at -7.5 / 3 + 1.675 = -0.825. RightContent sits at 2.5 - 1.87
		// = 0.63.
		GameObject.Find ("LeftContent").transform.localPosition = new Vector3 ((lftPos.x ) / 3 + 1.675f, 0, 0);
		GameObject.Find ("RightContent").transform.localPosition = new Vector3 (rtPos.x - 1.87f, 0, 0);


		// Time.timeScale is global and survives a scene load, so a pause followed by a return to
		// the main menu would otherwise leave the game frozen.
		Time.timeScale = 1;

		// Must be found before the theme is applied at the end of Start, because both theme
		// methods swap this object's sprite.
		circle = GameObject.Find ("round");

		if (screenHeightInInch > 6)
		{
			GameObject.Find ("tabcanvas").SetActive (true);
			GameObject.Find ("phonecanvas").SetActive (false);
			maincanvas = GameObject.Find ("tabcanvas").GetComponent<Canvas> ();
		}
		else
		{
			GameObject.Find ("tabcanvas").SetActive (false);
			GameObject.Find ("phonecanvas").SetActive (true);
			maincanvas = GameObject.Find ("phonecanvas").GetComponent<Canvas> ();
			// Only the phone layout stretches the background to the screen width.
			ResizeSpriteToScreen();
		}
		// The sound and vibrate labels live inside the settings panel, canvas child 6, so they
		// must be fetched after the canvas is chosen.
		soundtext = maincanvas.transform.GetChild (6).GetChild (1).GetChild (0).GetComponent<Text> ();
		vibratetext = maincanvas.transform.GetChild (6).GetChild (2).GetChild (0).GetComponent<Text> ();

		// Taken before any goal moves the lights, so these are their untouched positions.
		xPosLights = new float[]{ redlightleft.transform.position.x, redlightright.transform.position.x, bluelightleft.transform.position.x, bluelightright.transform.position.x };

		startingposition = new Vector3 (0, 0, -2);
		transform.position = startingposition;
		// Child 2 shows player 1's score and child 1 player 2's. Both stay hidden until
		// clickonplayear2up shows them.
		playear1score = maincanvas.transform.GetChild (2).GetComponent<Text> ();
		playear2score = maincanvas.transform.GetChild (1).GetComponent<Text> ();
		maincanvas.transform.GetChild (7).gameObject.SetActive (false);
		leftwallanimation = leftwall.GetComponent<Animator> ();
		rightwallanimation = rightwall.GetComponent<Animator> ();
		leftupanimator = leftup.GetComponent<Animator> ();
		rightupanimator = rightup.GetComponent<Animator> ();
		leftdownanimator = leftdown.GetComponent<Animator> ();
		rightdownanimator = rightdown.GetComponent<Animator> ();
		// The border glow animators start off. Collisions turn one on, and stopanimationplay or a
		// goal turns it off again.
		leftdownanimator.enabled = false;
		rightdownanimator.enabled = false;
		leftupanimator.enabled = false;
		rightupanimator.enabled = false;
		leftwallanimation.enabled = false;
		rightwallanimation.enabled = false;
		playear1score.gameObject.SetActive (false);
		playear2score.gameObject.SetActive (false);
		// Panel animators follow the fixed child order on the canvas: 4 home, 5 difficulty, 6
		// settings, 7 theme selection.
		homepannelanimator = maincanvas.transform.GetChild (4).GetComponent<Animator> ();
		difficultypannelanimator = maincanvas.transform.GetChild (5).GetComponent<Animator> ();
		settingpannelanimator = maincanvas.transform.GetChild (6).GetComponent<Animator> ();
		selectthemepannelanimator = maincanvas.transform.GetChild (7).GetComponent<Animator> ();
		// Only the home panel is left visible, with the result panel (3), the in-play control (8),
		// the pause panel (9) and the exit panel (10) hidden.
		maincanvas.transform.GetChild (3).gameObject.SetActive (false);
		maincanvas.transform.GetChild (4).gameObject.SetActive (true);
		maincanvas.transform.GetChild (5).gameObject.SetActive (false);
		maincanvas.transform.GetChild (6).gameObject.SetActive (false);
		maincanvas.transform.GetChild (8).gameObject.SetActive (false);
		maincanvas.transform.GetChild (9).gameObject.SetActive (false);

		exitPanel = maincanvas.transform.GetChild (10).gameObject;
		exitPanel.SetActive (false);

		// Layer -1 with normalized time 0 restarts the state from its first frame, even if it
		// played before.
		homepannelanimator.Play ("homepanelanim", -1, 0);
		// Only stored values 1 and 0 are matched. Any other stored value leaves the field at its
		// default of false.
		if (PlayerPrefs.GetInt ("sound", 1) == 1) {
			sound = true;
		} else if (PlayerPrefs.GetInt ("sound", 1) == 0) {
			sound = false;
		}
		if (PlayerPrefs.GetInt ("vibrate", 1) == 1) {
			vibrate = true;
		} else if (PlayerPrefs.GetInt ("vibrate", 1) == 0) {
			vibrate = false;
		}
		// Only a stored 2 picks theme 2. A missing key or any other value falls back to theme 1.
		if (PlayerPrefs.GetInt ("theme", 1) == 2) {
			theme2selection ();
		} else {
			theme1selection ();
		}

		// Goal particles should run only after a goal, so they are stopped here in case they start
		// playing with the scene.
		player1goalparticle.Stop ();
		player2goalparticle.Stop ();
	}

	/// <summary>
	/// Theme 1 shows the two full walls and the four goal lights and uses index 0 of the background
	/// and puck sprite arrays. Theme 2 shows the four corner border pieces, stars and the electro
	/// tail instead. The last two lines toggle child 1 under the first and second entries of the
	/// theme panel so that only the chosen entry's child shows.
	/// </summary>
	public void theme1selection()
	{
		hockeybackground.GetComponent<SpriteRenderer> ().sprite = backgroundimage [0];
		playear1.transform.GetChild(0).gameObject.GetComponent<SpriteRenderer> ().sprite = playearimage [0];
		playear2.transform.GetChild (0).gameObject.GetComponent<SpriteRenderer> ().sprite = playearimage [1];
		gameObject.transform.GetChild (0).gameObject.GetComponent<SpriteRenderer> ().sprite = puckballimage [0];

		leftwall.SetActive (true);
		rightwall.SetActive (true);
		leftup.SetActive (false);
		leftdown.SetActive (false);
		rightup.SetActive (false);
		rightdown.SetActive (false);

		stars.gameObject.SetActive (false);
		bluelightleft.SetActive (true);
		bluelightright.SetActive (true);
		redlightleft.SetActive (true);
		redlightright.SetActive (true);
		circle.GetComponent<SpriteRenderer> ().sprite = roundImages [0];
		Electrotail.gameObject.SetActive (false);
		maincanvas.transform.GetChild (7).GetChild (0).GetChild (1).gameObject.SetActive (true);
		maincanvas.transform.GetChild (7).GetChild (1).GetChild (1).gameObject.SetActive (false);
	}
	/// <summary>
	/// Mirror of theme1selection: index 1 of the background, puck and round sprites, and paddle
	/// sprites 2 and 3 instead of 0 and 1.
	/// </summary>
	public void theme2selection()
	{
		bluelightleft.SetActive (false);
		bluelightright.SetActive (false);
		redlightleft.SetActive (false);
		redlightright.SetActive (false);
		circle.GetComponent<SpriteRenderer> ().sprite = roundImages [1];
		hockeybackground.GetComponent<SpriteRenderer> ().sprite = backgroundimage [1];
		playear1.transform.GetChild(0).gameObject.GetComponent<SpriteRenderer> ().sprite = playearimage [2];
		playear2.transform.GetChild(0).gameObject.GetComponent<SpriteRenderer> ().sprite = playearimage [3];
		gameObject.transform.GetChild (0).gameObject.GetComponent<SpriteRenderer> ().sprite = puckballimage [1];
		leftwall.SetActive (false);
		rightwall.SetActive (false);
		leftup.SetActive (true);
		leftdown.SetActive (true);
		rightup.SetActive (true);
		rightdown.SetActive (true);
		stars.gameObject.SetActive (true);
		Electrotail.gameObject.SetActive (true);
		maincanvas.transform.GetChild (7).GetChild (0).GetChild (1).gameObject.SetActive (false);
		maincanvas.transform.GetChild (7).GetChild (1).GetChild (1).gameObject.SetActive (true);
	}

	/// <summary>
	/// Mode 1 is saved for OnTriggerEnter, which snaps playear2 back home on each goal only in this
	/// mode. This handler only moves on to the difficulty panel and does not start play.
	/// </summary>
	public void clickonplayear1up()
	{
		PlayerPrefs.SetInt ("playear", 1);
		maincanvas.transform.GetChild (4).gameObject.SetActive (false);
		maincanvas.transform.GetChild (5).gameObject.SetActive (true);

		if (screenHeightInInch > 6)
		{
			difficultypannelanimator.Play ("ipaddifficultypannelanim", -1, 0);
		}
		else
		{
			difficultypannelanimator.Play ("Diificultypannelanim", -1, 0);
		}

	}

	/// <summary>
	/// Mode 2 starts play at once. It hides canvas child 0 and the home panel, shows both scores
	/// and the in-play control, lets m1 move, and swaps the banner advert for an interstitial.
	/// </summary>
	public void clickonplayear2up()
	{
		PlayerPrefs.SetInt ("playear", 2);
		maincanvas.transform.GetChild (0).gameObject.SetActive (false);
		maincanvas.transform.GetChild (4).gameObject.SetActive (false);
		maincanvas.transform.GetChild (1).gameObject.SetActive (true);
		maincanvas.transform.GetChild (2).gameObject.SetActive (true);
		maincanvas.transform.GetChild (8).gameObject.SetActive (true);
		Time.timeScale = 1;
		m1.allowtomove = true;
		ad.bannerView.Hide ();
		ad.ShowInterstitial ();
	}
	/// <summary>
	/// The labels are rewritten from the current fields each time the panel opens, so they match
	/// the saved settings.
	/// </summary>
	public void clickonsettingup()
	{
		maincanvas.transform.GetChild (4).gameObject.SetActive (false);
		maincanvas.transform.GetChild (6).gameObject.SetActive (true);
		if (sound) {
			soundtext.text = "Sound on";
		} else {
			soundtext.text = "Sound off";
		}
		if (vibrate) {
			vibratetext.text = "Vibrate on";
		} else {
			vibratetext.text = "Vibrate off";
		}
		if (screenHeightInInch > 6) {
			settingpannelanimator.Play ("Settingpannelanimation", -1, 0);
		} else {
			settingpannelanimator.Play ("abc", -1, 0);
		}
	}
	public void clickonmoreappsup()
	{
		StartCoroutine (ConnectionCheck ());
	}
	/// <summary>
	/// The link opens only if the web request finishes without an error and the Status preference
	/// is 1. Otherwise nothing happens and the index does not move.
	/// </summary>
	IEnumerator ConnectionCheck() {
		WWW www = new WWW("http://www.google.com");
		yield return www;
		if (www.error == null && PlayerPrefs.GetInt ("Status", 0) == 1) {
			// The key is built by appending the index, so an index of 2 reads MoreAppLink2.
			Application.OpenURL (PlayerPrefs.GetString ("MoreAppLink" + currentmoreapps));
			currentmoreapps++;
			// For example, with a length of 3 the opened links go 0, 1, 2, 0. An index left past a
			// list that has since shrunk wraps too.
			if (currentmoreapps >= PlayerPrefs.GetInt ("more_applinks_len",1)) {
				currentmoreapps = 0;
			}
			PlayerPrefs.SetInt ("Moreappsindex", currentmoreapps);
		} 
	}
	/// <summary>
	/// Child 10 is the same object as exitPanel.
	/// </summary>
	public void clickonokbutton()
	{
		maincanvas.transform.GetChild (10).gameObject.SetActive (false);
	}
	/// <summary>
	/// Saves 1 or 0, the only two values Start recognises.
	/// </summary>
	public void clickonsoundup()
	{
		if (sound) {
			sound = false;
			soundtext.text = "Sound off";
			PlayerPrefs.SetInt ("sound", 0);
		} else {
			sound = true;
			soundtext.text = "Sound on";
			PlayerPrefs.SetInt ("sound", 1);
		}
	}
	public void clickonvibrateup()
	{
		print ("vibrate");
		if (vibrate) {
			vibrate = false;
			vibratetext.text = "Vibrate off";
			PlayerPrefs.SetInt ("vibrate", 0);
		} else {
			vibrate = true;
			vibratetext.text = "Vibrate on";
			PlayerPrefs.SetInt ("vibrate", 1);
		}
	}

	public void clickonthemeup()
	{
		maincanvas.transform.GetChild (6).gameObject.SetActive (false);
		maincanvas.transform.GetChild (7).gameObject.SetActive (true);
		selectthemepannelanimator.Play ("selectthemepannelanimation",-1,0);
	}

	/// <summary>
	/// The choice is saved before it is applied because the collision, goal and reset code reads
	/// the theme from PlayerPrefs each time instead of caching it.
	/// </summary>
	public void clickontheme1up()
	{
		PlayerPrefs.SetInt ("theme", 1);
		theme1selection ();

	}

	public void clickontheme2up()
	{
		PlayerPrefs.SetInt ("theme", 2);
		theme2selection ();
	}

	/// <summary>
	/// Leaves the theme panel and replays the settings animation that matches the layout, as
	/// clickonsettingup does.
	/// </summary>
	public void clickonback1up()
	{
		maincanvas.transform.GetChild (6).gameObject.SetActive (true);
		maincanvas.transform.GetChild (7).gameObject.SetActive (false);
		if (screenHeightInInch > 6) {
			settingpannelanimator.Play ("Settingpannelanimation", -1, 0);
		} else {
			settingpannelanimator.Play ("abc", -1, 0);
		}
	}

	public void clickonbackup()
	{
		maincanvas.transform.GetChild (4).gameObject.SetActive (true);
		maincanvas.transform.GetChild (6).gameObject.SetActive (false);
		homepannelanimator.Play ("homepanelanim",-1,0);
	}

	/// <summary>
	/// A timeScale of 0 freezes physics and any running WaitForSeconds coroutine, such as a pending
	/// puck respawn, until resume sets it back to 1.
	/// </summary>
	public void clickonpausebutton()
	{
		maincanvas.transform.GetChild (9).gameObject.SetActive (true);
		maincanvas.transform.GetChild (8).gameObject.SetActive (false);
		Time.timeScale = 0;
	}

	public void clickonresumebuttonup()
	{
		maincanvas.transform.GetChild (9).gameObject.SetActive (false);
		Time.timeScale = 1;
		maincanvas.transform.GetChild (8).gameObject.SetActive (true);
	}

	/// <summary>
	/// Stores From as set before reloading the hockey scene. Start restores timeScale after the
	/// reload.
	/// </summary>
	public void clickonmainmenubuttonup()
	{
		PlayerPrefs.SetString ("From","set");
		SceneManager.LoadScene ("hockey");
	}

	public void clickonbackdifficulyup()
	{
		maincanvas.transform.GetChild (5).gameObject.SetActive (false);
		maincanvas.transform.GetChild (4).gameObject.SetActive (true);
		homepannelanimator.Play ("homepanelanim",-1,0);
	}

	/// <summary>
	/// Builds an Android ACTION_SEND intent of type text/plain with a fixed subject and the given
	/// text, and starts it from Unity's current activity. It relies on the Android Java bridge, so
	/// it is for Android builds.
	/// </summary>
	public void Share(string shareText, string imagePath , string url, string subject = "")
	{
		AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
		AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
		intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
		intentObject.Call<AndroidJavaObject>("setType", "text/plain");
		intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), "Air Glow Hockey Multiplayer");
		intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), shareText);

		AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
		currentActivity.Call("startActivity", intentObject);
	}

	public void clickonsharebuttonup()
	{
		Share(shareT, string.Empty, url, "Mindi Offline\n") ; 

	}

	public void clickonrateusup()
	{
		// The market scheme opens the store page for this app's own bundle identifier.
		Application.OpenURL ("market://details?id=" + Application.identifier);
	}

	/// <summary>
	/// Plays the wall sound and lights the border piece that was struck. For up and down borders,
	/// the puck's x picks the right piece if above 0 and the left otherwise, so x exactly 0 counts
	/// as left. For left and right borders in theme 2, y picks the upper or lower piece. Example:
	/// puck at x 0.4 hits up in theme 2, which enables rightup's animator and sets glowborder 6.
	/// Glow sprites are 4 to 7, and 0 to 3 are the normal sprites that stopanimationplay restores.
	/// </summary>
	void OnCollisionEnter(Collision other)
	{
		if (other.gameObject.tag == "up") 
		{
			if (sound) {
				walltouchsound.Play ();
			}
			if (transform.position.x > 0) {
				if (PlayerPrefs.GetInt ("theme", 1) == 1) {
					rightwall.GetComponent<SpriteRenderer> ().sprite = wallglow [1];
					rightwallanimation.enabled = true;
				} else {
					rightupanimator.enabled = true;
					rightup.GetComponent<SpriteRenderer> ().sprite = glowborder [6];
				}
			} else {
				if (PlayerPrefs.GetInt ("theme", 1) == 1) {
					leftwall.GetComponent<SpriteRenderer> ().sprite = wallglow [1];
					leftwallanimation.enabled = true;
				} else {
					leftupanimator.enabled = true;
					leftup.GetComponent<SpriteRenderer> ().sprite = glowborder [4];
				}
			}
		}
		if (other.gameObject.tag == "down") 
		{
			if (sound) {
				walltouchsound.Play ();
			}
			if (transform.position.x > 0) {
				if (PlayerPrefs.GetInt ("theme", 1) == 1) {
					rightwall.GetComponent<SpriteRenderer> ().sprite = wallglow [1];
					rightwallanimation.enabled = true;
				} else {
					rightdownanimator.enabled = true;
					rightdown.GetComponent<SpriteRenderer> ().sprite = glowborder [7];
				}
			} else {
				if (PlayerPrefs.GetInt ("theme", 1) == 1) {
					leftwall.GetComponent<SpriteRenderer> ().sprite = wallglow [1];
					leftwallanimation.enabled = true;
				} else {
					leftdownanimator.enabled = true;
					leftdown.GetComponent<SpriteRenderer> ().sprite = glowborder [5];
				}
			}
		}
		if (other.gameObject.tag == "left") 
		{
			if (sound) {
				walltouchsound.Play ();
			}
			if (PlayerPrefs.GetInt ("theme", 1) == 1) {
				leftwall.GetComponent<SpriteRenderer> ().sprite = wallglow [1];
				leftwallanimation.enabled = true;
			} else {
				if (transform.position.y > 0) {
					leftupanimator.enabled = true;
					leftup.GetComponent<SpriteRenderer> ().sprite = glowborder [4];
				} else {
					leftdownanimator.enabled = true;
					leftdown.GetComponent<SpriteRenderer> ().sprite = glowborder [5];
				}
			}
		}
		if (other.gameObject.tag == "right") 
		{
			if (sound) {
				walltouchsound.Play ();
			}
			if (PlayerPrefs.GetInt ("theme", 1) == 1) {
				rightwall.GetComponent<SpriteRenderer> ().sprite = wallglow [1];
				rightwallanimation.enabled = true;
			} else {
				if (transform.position.y > 0) {
					rightupanimator.enabled = true;
					rightup.GetComponent<SpriteRenderer> ().sprite = glowborder [6];
				} else {
					rightdownanimator.enabled = true;
					rightdown.GetComponent<SpriteRenderer> ().sprite = glowborder [7];
				}
			}
		}
		// Any paddle contact plays the hit sound and switches the AI into attack.
		if (other.gameObject.tag == "playear1" || other.gameObject.tag == "playear2") {
			if (sound) {
				touchpuck.Play ();
			}
			a1.attack = true;
		}
	}

	/// <summary>
	/// Runs on every physics step while the puck touches something. It keeps the border glowing and
	/// pushes the puck away from the border so it does not rest against it. Example: at speed 0.5
	/// the force is 20, so a puck touching up gets Vector3.down times 20 each step.
	/// </summary>
	void OnCollisionStay(Collision other)
	{
		if (gameObject.GetComponent<Rigidbody> ().velocity.magnitude < .9) {
			force = 20;
		} else if (gameObject.GetComponent<Rigidbody> ().velocity.magnitude < 1.2) {
			force = 30;
		}
		if (other.gameObject.tag == "up") 
		{
			// The isPlaying check keeps continuous contact from restarting the sound on every
			// step.
			if (sound && !walltouchsound.isPlaying) {
				walltouchsound.Play ();
			}
			GetComponent<Rigidbody> ().AddForce (Vector3.down * force);
			bordertouch = true;
			if (transform.position.x > 0) {
				left = false;
				right = true;
				if (PlayerPrefs.GetInt ("theme", 1) == 1) {
					rightwallanimation.enabled = true;
					rightwall.GetComponent<SpriteRenderer> ().sprite = wallglow [1];

				} else {
					rightupanimator.enabled = true;
					rightup.GetComponent<SpriteRenderer> ().sprite = glowborder [6];
				}
			} 
			else
			{
				left = true;
				right = false;
				if (PlayerPrefs.GetInt ("theme", 1) == 1) {
					leftwallanimation.enabled = true;
					leftwall.GetComponent<SpriteRenderer> ().sprite = wallglow [1];
				} else {
					leftupanimator.enabled = true;
					leftup.GetComponent<SpriteRenderer> ().sprite = glowborder [4];
				}
			}
		}
		if (other.gameObject.tag == "down") 
		{
			if (sound && !walltouchsound.isPlaying) {
				walltouchsound.Play ();
			}
			GetComponent<Rigidbody> ().AddForce (Vector3.up * force);
			bordertouch = true;
			if (transform.position.x > 0) {
				if (PlayerPrefs.GetInt ("theme", 1) == 1) {
					rightwallanimation.enabled = true;
					rightwall.GetComponent<SpriteRenderer> ().sprite = wallglow [1];

				} else {
					rightdownanimator.enabled = true;
					rightdown.GetComponent<SpriteRenderer> ().sprite = glowborder [7];
				}
			} 
			else 
			{
				if (PlayerPrefs.GetInt ("theme", 1) == 1) {
					leftwallanimation.enabled = true;
					leftwall.GetComponent<SpriteRenderer> ().sprite = wallglow [1];
				} else {
					leftdownanimator.enabled = true;
					leftdown.GetComponent<SpriteRenderer> ().sprite = glowborder [5];
				}
			}
		}
		if (other.gameObject.tag == "left") 
		{
			if (sound && !walltouchsound.isPlaying) {
				walltouchsound.Play ();
			}
			GetComponent<Rigidbody> ().AddForce (Vector3.right * force);
			bordertouch = true;
			left = true;
			right = false;
			if (PlayerPrefs.GetInt ("theme", 1) == 1) {
				leftwallanimation.enabled = true;
				leftwall.GetComponent<SpriteRenderer> ().sprite = wallglow [1];
			} else {
				if (transform.position.y > 0) {
					leftupanimator.enabled = true;
					leftup.GetComponent<SpriteRenderer> ().sprite = glowborder [4];
				} else {
					leftdownanimator.enabled = true;
					leftdown.GetComponent<SpriteRenderer> ().sprite = glowborder [5];
				}
			}
		}
		if (other.gameObject.tag == "right") 
		{
			if (sound && !walltouchsound.isPlaying) {
				walltouchsound.Play ();
			}
			GetComponent<Rigidbody> ().AddForce (Vector3.left * force);
			bordertouch = true;
			left = false;
			right = true;
			if (PlayerPrefs.GetInt ("theme", 1) == 1) {
				rightwallanimation.enabled = true;
				rightwall.GetComponent<SpriteRenderer> ().sprite = wallglow [1];
			} else {
				if (transform.position.y > 0) {
					rightupanimator.enabled = true;
					rightup.GetComponent<SpriteRenderer> ().sprite = glowborder [6];
				} else {
					rightdownanimator.enabled = true;
					rightdown.GetComponent<SpriteRenderer> ().sprite = glowborder [7];
				}
			}
		}

	}

	/// <summary>
	/// Waits half a second so the glow stays visible, then turns off the active theme's border
	/// animators and restores their normal sprites and fixed local scales. It is started on every
	/// border exit and every goal, so several can overlap. Each one only resets to the same idle
	/// state.
	/// </summary>
	IEnumerator stopanimationplay()
	{
		yield return new WaitForSeconds (0.5f);
		if (PlayerPrefs.GetInt ("theme", 1) == 1) {
			if (leftwallanimation.isActiveAndEnabled) {
				leftwallanimation.enabled = false;
			}
			if (rightwallanimation.isActiveAndEnabled) {
				rightwallanimation.enabled = false;
			}
			rightwall.GetComponent<SpriteRenderer> ().sprite = wallglow [0];
			leftwall.GetComponent<SpriteRenderer> ().sprite = wallglow [0];
			rightwall.transform.localScale = new Vector3 (0.3262222f, 0.321f, rightwall.transform.localScale.z);
			leftwall.transform.localScale = new Vector3 (0.3262222f, 0.321f, leftwall.transform.localScale.z);
		} else {
			if (leftupanimator.isActiveAndEnabled) {
				leftupanimator.enabled = false;
			}
			if (leftdownanimator.isActiveAndEnabled) {
				leftdownanimator.enabled = false;
			}
			if (rightupanimator.isActiveAndEnabled) {
				rightupanimator.enabled = false;
			}
			if (rightdownanimator.isActiveAndEnabled) {
				rightdownanimator.enabled = false;
			}
			leftup.GetComponent<SpriteRenderer> ().sprite = glowborder [0];
			leftdown.GetComponent<SpriteRenderer> ().sprite = glowborder [1];
			rightup.GetComponent<SpriteRenderer> ().sprite = glowborder [2];
			rightdown.GetComponent<SpriteRenderer> ().sprite = glowborder [3];
			leftup.transform.localScale  = new Vector3 (0.3157928f, 0.3014789f, rightwall.transform.localScale.z);
			leftdown.transform.localScale = new Vector3 (0.3157928f, 0.3055053f, rightwall.transform.localScale.z);
			rightup.transform.localScale = new Vector3 (0.3157928f, 0.3007701f, rightwall.transform.localScale.z);
			rightdown.transform.localScale = new Vector3 (0.3157928f, 0.3020142f, rightwall.transform.localScale.z);
		}
	}

	void OnCollisionExit(Collision other)
	{
		// Paddle contacts do not reach this branch, so they leave the border glow and flags alone.
		if (other.gameObject.tag == "up" || other.gameObject.tag == "down" || other.gameObject.tag == "left" || other.gameObject.tag == "right") {
			bordertouch = false;
			left = false;
			right = false;
			StartCoroutine (stopanimationplay ());
		}
	}

	/// <summary>
	/// Handles a puck entering a goal trigger, where either the phone or the ipad goal tag counts.
	/// A goal raises the count, buzzes if vibrate is on, and writes the score with a leading zero,
	/// so 3 shows as 03. Below seven, generate respawns the puck. At exactly seven, the in-play
	/// control is hidden and waitforresult ends the match. result.text is written on every goal but
	/// only seen on the result panel.
	/// </summary>
	void OnTriggerEnter(Collider other)
	{

		if (other.tag == "playear1goal" || other.tag == "ipad_player1goal") {
			StartCoroutine (stopanimationplay ());
			a1.attack = false;
			playear1goal = playear1goal + 1;

			if (PlayerPrefs.GetInt ("playear", 1) == 1) {
				playear2.transform.position = playear2position;
			}
			if (vibrate)
			{
				Handheld.Vibrate ();
			}
			playear1score.text = "0" + playear1goal;

			if (playear1goal <= 6) {
				// Player 2's side gets the puck after player 1 scores, because puckpositions 1 is
				// used here and 2 in the other branch.
				StartCoroutine (generate (puckpositions [1]));
			}
			result.text = "You Win";
			if (playear1goal == 7) {
				maincanvas.transform.GetChild (8).gameObject.SetActive (false);
				StartCoroutine ("waitforresult");
			}
			// The AI may move again after player 1 scores. The other branch stops it after player
			// 2 scores.
			a1.allowtomove = true;
			if (PlayerPrefs.GetInt ("theme", 1) == 1) {
				if (sound) {
					buzzersound.Play ();
				}
				bluelightleft.GetComponent<SpriteRenderer> ().sprite = lightimage [2];
				bluelightright.GetComponent<SpriteRenderer> ().sprite = lightimage [2];
				// The lit blue lights are moved 0.05 left and to y -1.865. generate or
				// waitforresult put them back using xPosLights.
				bluelightleft.transform.position = new Vector3 (bluelightleft.transform.position.x-0.05f, -1.865f, bluelightleft.transform.position.z);
				bluelightright.transform.position = new Vector3 (bluelightright.transform.position.x-0.05f, -1.865f, bluelightright.transform.position.z);
			} else {
				// Theme 2 has no lights, so it shows a particle burst and clears any border glow
				// at once instead.
				player1goalparticle.Play ();
				if (sound) {
					goalsound.Play ();
				}
				if (leftupanimator.isActiveAndEnabled) {
					leftupanimator.enabled = false;
				}
				if (leftdownanimator.isActiveAndEnabled) {
					leftdownanimator.enabled = false;
				}
				if (rightupanimator.isActiveAndEnabled) {
					rightupanimator.enabled = false;
				}
				if (rightdownanimator.isActiveAndEnabled) {
					rightdownanimator.enabled = false;
				}
				leftup.GetComponent<SpriteRenderer> ().sprite = glowborder [0];
				leftdown.GetComponent<SpriteRenderer> ().sprite = glowborder [1];
				rightup.GetComponent<SpriteRenderer> ().sprite = glowborder [2];
				rightdown.GetComponent<SpriteRenderer> ().sprite = glowborder [3];
			}
		}
		if (other.tag == "playear2goal" || other.tag == "ipad_player2goal") {
			StartCoroutine (stopanimationplay ());
			playear2goal = playear2goal + 1;

			// Only against the AI, saved mode 1, is the second paddle snapped back home on a goal.
			if (PlayerPrefs.GetInt ("playear", 1) == 1) {
				playear2.transform.position = playear2position;
			}
			a1.attack = false;
			if (vibrate)
			{
				Handheld.Vibrate ();
			}
			playear2score.text = "0" + playear2goal;

			if (playear2goal <= 6) {
				StartCoroutine (generate (puckpositions [2]));
			}
			result.text = "You Lose";
			if (playear2goal == 7) {
				maincanvas.transform.GetChild (8).gameObject.SetActive (false);
				StartCoroutine ("waitforresult");
			}

			a1.allowtomove = false;
			if (PlayerPrefs.GetInt ("theme", 1) == 1) {
				if (sound) {
					buzzersound.Play ();
				}
				redlightleft.GetComponent<SpriteRenderer> ().sprite = lightimage [3];
				redlightright.GetComponent<SpriteRenderer> ().sprite = lightimage [3];
				// Same shift as the blue lights, but to y 1.862 at the top of the table.
				redlightleft.transform.position = new Vector3 (redlightleft.transform.position.x-0.05f, 1.862f, redlightleft.transform.position.z);
				redlightright.transform.position = new Vector3 (redlightright.transform.position.x-0.05f, 1.862f, redlightright.transform.position.z);
			} else {
				player2goalparticle.Play ();
				if (sound) {
					goalsound.Play ();
				}
				if (leftupanimator.isActiveAndEnabled) {
					leftupanimator.enabled = false;
				}
				if (leftdownanimator.isActiveAndEnabled) {
					leftdownanimator.enabled = false;
				}
				if (rightupanimator.isActiveAndEnabled) {
					rightupanimator.enabled = false;
				}
				if (rightdownanimator.isActiveAndEnabled) {
					rightdownanimator.enabled = false;
				}
				leftup.GetComponent<SpriteRenderer> ().sprite = glowborder [0];
				leftdown.GetComponent<SpriteRenderer> ().sprite = glowborder [1];
				rightup.GetComponent<SpriteRenderer> ().sprite = glowborder [2];
				rightdown.GetComponent<SpriteRenderer> ().sprite = glowborder [3];
			}
		}
	}

	void OnTriggerExit(Collider other)
	{
		if (other.tag == "position") {
			touchcorner = false;
		}
	}

	/// <summary>
	/// Ends a match that reached seven. It freezes m1 and the AI attack at once, stops goal
	/// particles after 0.5 s, and after another 1 s restores the lights. It then shows the result
	/// panel and puts both paddles and the puck back with zero velocity. Both waits use scaled
	/// time, so pausing delays them.
	/// </summary>
	IEnumerator waitforresult()
	{
		m1.allowtomove = false;
		a1.attack = false;
		yield return new WaitForSeconds (0.5f);
		player1goalparticle.Stop ();
		player2goalparticle.Stop ();
		yield return new WaitForSeconds (1f);
		if (PlayerPrefs.GetInt ("theme", 1) == 1) {
			bluelightleft.GetComponent<SpriteRenderer> ().sprite = lightimage [0];
			bluelightright.GetComponent<SpriteRenderer> ().sprite = lightimage [0];
			redlightleft.GetComponent<SpriteRenderer> ().sprite = lightimage [1];
			redlightright.GetComponent<SpriteRenderer> ().sprite = lightimage [1];

			bluelightleft.transform.position = new Vector3 (xPosLights[2], -2.876f, bluelightleft.transform.position.z);
			bluelightright.transform.position = new Vector3 (xPosLights[3], -2.876f, bluelightright.transform.position.z);
			redlightleft.transform.position = new Vector3 (xPosLights[0], 2.876f, redlightleft.transform.position.z);
			redlightright.transform.position = new Vector3 (xPosLights[1], 2.876f, redlightright.transform.position.z);
		}
		maincanvas.transform.GetChild (3).gameObject.SetActive (true);
		playear1.transform.position = playear1position;
		playear2.transform.position = playear2position;
		transform.position = startingposition;
		GetComponent<Rigidbody> ().velocity = new Vector3(0,0,0);
	}

	/// <summary>
	/// Starts a new match from the result panel. It zeroes both counts and their labels, hides the
	/// result panel, shows the in-play control, resets the puck and the object named player1 to (0,
	/// -2.3, -2), and re-enables m1 and the AI attack. timeScale is set to 1 in case the match
	/// ended while paused.
	/// </summary>
	public void restartbtnclick()
	{
		GetComponent<Rigidbody> ().velocity = new Vector3(0,0,0);

		playear1goal = 0;
		playear2goal = 0;
		playear1score.text = "00";
		playear2score.text = "00";
		maincanvas.transform.GetChild (3).gameObject.SetActive (false);
		Time.timeScale = 1;
		ad.ShowInterstitial ();
		m1.allowtomove = true;
		this.transform.position = startingposition;
		maincanvas.transform.GetChild (8).gameObject.SetActive (true);
		GameObject.Find ("player1").transform.position = new Vector3(0,-2.3f,-2);
		a1.attack = true;
	}

	/// <summary>
	/// Respawns the puck two seconds after a goal, 0.5 s then 1.5 s, with the particles stopped at
	/// the first mark. The puck moves to the given point with zero velocity, where the Vector2
	/// becomes a Vector3 with z 0. Then the second paddle returns home, the AI attacks again, and
	/// the theme 1 lights go back to idle.
	/// </summary>
	IEnumerator generate(Transform puckposition)
	{
		yield return new WaitForSeconds (0.5f);
		player1goalparticle.Stop ();
		player2goalparticle.Stop ();
		yield return new WaitForSeconds (1.5f);
		transform.position = puckposition.position;
		GetComponent<Rigidbody> ().velocity = new Vector2 (0, 0);
		playear2.transform.position = playear2position;
		a1.attack = true;
		leftwallanimation.enabled = false;
		rightwallanimation.enabled = false;
		if (PlayerPrefs.GetInt ("theme", 1) == 1) {
			bluelightleft.GetComponent<SpriteRenderer> ().sprite = lightimage [0];
			bluelightright.GetComponent<SpriteRenderer> ().sprite = lightimage [0];
			redlightleft.GetComponent<SpriteRenderer> ().sprite = lightimage [1];
			redlightright.GetComponent<SpriteRenderer> ().sprite = lightimage [1];

			bluelightleft.transform.position = new Vector3 (xPosLights[2], -2.876f, bluelightleft.transform.position.z);
			bluelightright.transform.position = new Vector3 (xPosLights[3], -2.876f, bluelightright.transform.position.z);
			redlightleft.transform.position = new Vector3 (xPosLights[0], 2.876f, redlightleft.transform.position.z);
			redlightright.transform.position = new Vector3 (xPosLights[1], 2.876f, redlightright.transform.position.z);
		}
	}

	public void Update()
	{
		// Caps the x and y velocity at 8.5 either way each frame. For example, (10, -12) becomes
		// (8.5, -8.5).
		velocityvector = GetComponent<Rigidbody> ().velocity;
		if (GetComponent<Rigidbody> ().velocity.x > 8.5f)
		{
			velocityvector.x =  8.5f;
		}
		else if (velocityvector.x < -8.5f)
		{
			velocityvector.x = -8.5f;
		}
		if (GetComponent<Rigidbody>().velocity.y > 8.5f)
		{
			velocityvector.y = 8.5f;
		}
		else if (velocityvector.y < -8.5f)
		{
			velocityvector.y = -8.5f;
		}
		gameObject.GetComponent<Rigidbody> ().velocity = velocityvector;

		// Escape is ignored unless the home panel, canvas child 4, is showing.
		if (Input.GetKeyDown (KeyCode.Escape)) {
			if (maincanvas.transform.GetChild (4).gameObject.active) {
				if (eventhundle == 1) {
					ShowExitDialog ();
				} else {
					Advertise.Instance.ClickonCloseButton ();
					eventhundle = 1;
				}
			}
		}

	}

	/// <summary>
	/// Listeners are added on every call to this dialog, after the earlier ones are removed, so each
	/// press runs its action once.
	/// </summary>
	void ShowExitDialog()
	{

		// The Yes and No buttons are found at fixed child positions under the panel, so changing
		// that hierarchy breaks these lookups. Yes hides the panel and quits the application, and
		// No only hides it.
		exitPanel.SetActive (true);
		Button btnYes = exitPanel.transform.GetChild (0).GetChild (0).GetChild (1).GetComponent<Button>();
		Button btnNo = exitPanel.transform.GetChild (0).GetChild (0).GetChild (2).GetComponent<Button>();

		btnYes.onClick.RemoveAllListeners ();
		btnNo.onClick.RemoveAllListeners ();
		btnYes.onClick.AddListener (() => {
			exitPanel.SetActive(false);
			Application.Quit();
		});

		btnNo.onClick.AddListener (() => {
			exitPanel.SetActive(false);
		});
	}

	/// <summary>
	/// Stretches the background horizontally to fill the camera view on phones. Example: an
	/// orthographic size of 5 gives a height of 10 world units, and a 1080 by 1920 screen then
	/// gives 10 / 1920 * 1080 = 5.625 units of width. A sprite 5 units wide gets an x scale of
	/// 1.125.
	/// </summary>
	void ResizeSpriteToScreen () {
		print ("enter---------------"+GameObject.Find("hockey-background").name);
		var sr = hockeybackground.GetComponent<SpriteRenderer>();
		// Without a SpriteRenderer the scale is left as it was.
		if (sr == null) return;

		// Sets a fixed y scale that the final assignment keeps. Its z is replaced by 1 there.
		hockeybackground.transform.localScale = new Vector3 (1f, 0.2196214f, 0.9516299f);
		var width = sr.sprite.bounds.size.x;
		float worldScreenHeight = Camera.main.orthographicSize * 2.0f;
		float worldScreenWidth = worldScreenHeight / Screen.height * Screen.width;
		hockeybackground.transform.localScale = new Vector3 (worldScreenWidth/width, hockeybackground.transform.localScale.y, 1);

	}
}
