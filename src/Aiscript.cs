/*
 * Moves the computer-controlled striker in single-player mode and holds the difficulty values
 * chosen from the level menu. Start builds movement limits for the striker and the puck from
 * boundary marker objects. Each physics step, FixedUpdate either follows the puck inside its own
 * area, or holds its starting line with a random x offset while the puck is below
 * puckboundry.Down. The attack flag and Strikerhundle.enymymovement gate this. OnCollisionStay
 * clears enymymovement and sets a sideways drift when the puck is against a border, and a
 * coroutine turns normal chasing back on half a second later. The level buttons either show an
 * interstitial, and Advertise applies the settings when it closes, or apply the settings here.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Aiscript : MonoBehaviour {
    public Rigidbody rb;
    /// <summary>
    /// The default of 6 is replaced when a level is chosen: 15, 17 or 20.
    /// </summary>
    public float maxmovementspeed = 6f;
    private Vector2 startingposition;
    public Rigidbody puck;
    public Transform playearboundryholder;
    private boundry playearboundry;
    /// <summary>
    /// Drawn once each time the puck enters the other area, so the striker holds one aim until the
    /// puck returns.
    /// </summary>
    private float offsetxfromtarget;
    public Transform puckboundryholder;
    private boundry puckboundry;
    private Vector2 targetposition;
    public bool attack;
    public Vector3 oldposition;
    public Vector3 newposition;
    public Strikerhundle a1;
    public GameObject puckobject;
    bool leftmove, rightmove;
    bool canmove = false;
    public bool allowtomove = false;
    public float minimumoffsetx;
    public float maximumoffsetx;
    public int count = 0;
    public moveplayear m1;
    public Advertise ad;
    public int LevelDifficulty;
    public bool isfirsttimeinopponenthalf = true;
    // Use this for initialization

    public static Aiscript Instance;
    void Start() {
        Instance = this;
        attack = false;
        OneSignal.StartInit("YOUR_ONESIGNAL_APP_ID").HandleNotificationOpened(HandleNotificationOpened).EndInit();
        // Notifications that arrive while the app is in focus are shown as system notifications.
        OneSignal.inFocusDisplayType = OneSignal.OSInFocusDisplayOption.Notification;
        rb = GetComponent<Rigidbody>();
        // Its y is the line the striker holds while the puck is below puckboundry.Down.
        startingposition = rb.position;
        // The y limits come from the holder's first two children, and the x limits from the two
        // named scene objects.
        playearboundry = new boundry(playearboundryholder.transform.GetChild(0).position.y, playearboundryholder.transform.GetChild(1).position.y, GameObject.Find("player1_left_boundry").transform.position.x, GameObject.Find("player1_right_boundry").transform.position.x);
        puckboundry = new boundry(puckboundryholder.transform.GetChild(0).position.y, puckboundryholder.transform.GetChild(1).position.y, puckboundryholder.transform.GetChild(2).position.x, puckboundryholder.transform.GetChild(3).position.x);
        oldposition = puck.transform.position;

    }
    private static void HandleNotificationOpened(OSNotificationOpenedResult result) {
    }
    void FixedUpdate() {
        // Runs only in single-player mode; in two-player mode moveplayear moves this rigidbody
        // from touches.
        if (PlayerPrefs.GetInt("playear", 1) == 1) {
            if (attack) {
                if (a1.enymymovement) {                                                          //if my puck is not attack then move towards  attack position
                    if (puck.position.y < puckboundry.Down) {
                        if (count == 1) {
                            count = 0;
                        }
                        if (isfirsttimeinopponenthalf) {
                            isfirsttimeinopponenthalf = false;
                            offsetxfromtarget = Random.Range(minimumoffsetx, maximumoffsetx);
                        }
                        // The speed is 0.3 to 0.4 of the maximum; at level 1 (15) that is 4.5 to 6
                        // units per second.
                        float speed = maxmovementspeed * Random.Range(0.3f, 0.4f);
                        // The target is the puck's x plus the offset, clamped to the striker's
                        // area, at the starting y. For example, puck x 0.5 with offset 0.12 aims
                        // at 0.62 unless Right is smaller.
                        targetposition = new Vector2(Mathf.Clamp(puck.position.x + offsetxfromtarget, playearboundry.Left, playearboundry.Right), startingposition.y);
                        // MoveTowards limits each step to speed times fixedDeltaTime; at 6 units
                        // per second and a 0.02 s step that is 0.12.
                        rb.MovePosition(Vector3.MoveTowards(rb.position, targetposition, speed * Time.fixedDeltaTime));
                    } else {
                        if (count == 0) {
                            count = 1;
                        }
                        // Reset so that the next entry into the other area draws a new offset.
                        isfirsttimeinopponenthalf = true;
                        // The speed is 0.7 to 0.9 of the maximum; at level 1 that is 10.5 to 13.5
                        // units per second.
                        float speed = Random.Range(maxmovementspeed * 0.7f, maxmovementspeed * 0.9f);
                        targetposition = new Vector2(Mathf.Clamp(puck.position.x, playearboundry.Left, playearboundry.Right), Mathf.Clamp(puck.position.y, playearboundry.Down, playearboundry.Up));
                        rb.MovePosition(Vector3.MoveTowards(rb.position, targetposition, speed * Time.fixedDeltaTime));
                    }
                } else {
                    // The drift runs only while the puck's y is 2.1 or more.
                    if (puck.transform.position.y >= 2.1f) {                                    //if my puck is attack then move towards left or right          
                        if (leftmove) {
                            movement(0.1f);
                        }
                        if (rightmove) {
                            movement(-0.1f);
                        }
                    }
                }
                // Once the puck is below the striker, normal chasing is turned back on and both
                // drift flags are cleared.
                if (puck.transform.position.y < transform.position.y) {
                    a1.enymymovement = true;
                    leftmove = false;
                    rightmove = false;
                }
            }
        }
    }
    public void clickoneasydown() {

    }
    public void clickoneasyup() {
        LevelDifficulty = 1;
        // LevelDifficulty is set first because HandleInterstitialClosed reads it to apply the
        // settings after the ad.
        if (ad.interstitial.IsLoaded()) { 
            ad.ShowInterstitial(); 
        }else {
            maxmovementspeed = 15f;
            minimumoffsetx = -0.12f;
            maximumoffsetx = 0.12f;

            a1.maincanvas.transform.GetChild(0).gameObject.SetActive(false);
            a1.maincanvas.transform.GetChild(5).gameObject.SetActive(false);
            a1.maincanvas.transform.GetChild(1).gameObject.SetActive(true);
            a1.maincanvas.transform.GetChild(2).gameObject.SetActive(true);
            a1.maincanvas.transform.GetChild(8).gameObject.SetActive(true);
            PlayerPrefs.SetInt("playear", 1);
            Time.timeScale = 1;
            m1.allowtomove = true;

            ad.bannerView.Hide(); 
        }
    }
    public void clickonmediumdown() {

    }
    public void clickonmediumup() {
        LevelDifficulty = 2;
        if (ad.interstitial.IsLoaded()) {
            ad.ShowInterstitial();
        }else {
            maxmovementspeed = 17f;
            minimumoffsetx = -0.1f;
            maximumoffsetx = 0.1f;
            
            a1.maincanvas.transform.GetChild(0).gameObject.SetActive(false);
            a1.maincanvas.transform.GetChild(5).gameObject.SetActive(false);
            a1.maincanvas.transform.GetChild(1).gameObject.SetActive(true);
            a1.maincanvas.transform.GetChild(2).gameObject.SetActive(true);
            a1.maincanvas.transform.GetChild(8).gameObject.SetActive(true);
            PlayerPrefs.SetInt("playear", 1);
            Time.timeScale = 1;
            m1.allowtomove = true;
			ad.bannerView.Hide(); 
        }
    }
    public void clickonharddown() {

    }
    public void clickonhardup() {
        LevelDifficulty = 3;
        if (ad.interstitial.IsLoaded()) {
            ad.ShowInterstitial();
        }else {
            maxmovementspeed = 20f;
            minimumoffsetx = 0.0f;
            maximumoffsetx = 0.0f;
            
            a1.maincanvas.transform.GetChild(0).gameObject.SetActive(false);
            a1.maincanvas.transform.GetChild(5).gameObject.SetActive(false);
            a1.maincanvas.transform.GetChild(1).gameObject.SetActive(true);
            a1.maincanvas.transform.GetChild(2).gameObject.SetActive(true);
            a1.maincanvas.transform.GetChild(8).gameObject.SetActive(true);
            PlayerPrefs.SetInt("playear", 1);
            Time.timeScale = 1;
            m1.allowtomove = true;
			ad.bannerView.Hide(); 
        }
    }
    /// <summary>
    /// Moves toward a point xpos to the left at the same y, so a negative xpos moves right. The
    /// speed is 0.3 to 0.5 of the maximum.
    /// </summary>
    public void movement(float xpos) {
        float speed = Random.Range(maxmovementspeed * 0.3f, maxmovementspeed * 0.5f);
        targetposition = new Vector2(Mathf.Clamp(puck.position.x, playearboundry.Left, playearboundry.Right), Mathf.Clamp(puck.position.y, playearboundry.Down, playearboundry.Up));
        rb.MovePosition(Vector2.MoveTowards(transform.position, new Vector2(transform.position.x - xpos, transform.position.y), speed * Time.fixedDeltaTime));
    }
    void OnCollisionStay(Collision other) {
        // Acts only on an object tagged "dice" while Strikerhundle reports bordertouch. Its left
        // and right flags decide the drift direction.
        if (other.gameObject.tag == "dice" && a1.bordertouch) {
            if (a1.left) {
                a1.enymymovement = false;
                rightmove = true;
                leftmove = false;
                // A force of 50 pushes the puck in the negative y direction.
                puck.GetComponent<Rigidbody>().AddForce(Vector3.down * 50);
                StartCoroutine(WaitForEnimyMovement());
            }
            if (a1.right) {
                a1.enymymovement = false;
                rightmove = false;
                leftmove = true;
                puck.GetComponent<Rigidbody>().AddForce(Vector3.down * 50);
                StartCoroutine(WaitForEnimyMovement());
            }
        }
    }

    IEnumerator WaitForEnimyMovement() {
        // WaitForSeconds uses scaled time, so with a time scale of 0 the wait does not end.
        yield return new WaitForSeconds(0.5f);
        a1.enymymovement = true;
    }
}
