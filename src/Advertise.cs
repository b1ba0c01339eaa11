/*
 * Runs two kinds of ads: a promo screen built from images that a web API lists, and AdMob banner
 * and interstitial ads. Start begins the API fetch; Processjson writes app links and counts to
 * PlayerPrefs, and StoreImage downloads each image and saves it under persistentDataPath as
 * "texture" plus its index. On a launch where "From" reads "Splash" and "Addata" is 1,
 * ShowOfflineAds shows the promo canvas from that cache; otherwise a banner is requested.
 * OnApplicationPause and OnApplicationQuit write the "From" key that Start reads. When an
 * interstitial closes, the chosen level's settings are applied to Aiscript, Strikerhundle and
 * moveplayear to start the match.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using GoogleMobileAds.Api;

public class Advertise : MonoBehaviour {
    public BannerView bannerView;
    public InterstitialAd interstitial;
    /// <summary>
    /// Set to true by HandleInterstitialLoaded, and checked by ShowInterstitial before calling
    /// Show.
    /// </summary>
    public bool loadinterstitialad = false;
    /// <summary>
    /// nextindex is the cache index to show next and is saved as "App_ID". currentindex is the
    /// index shown last, which picks the matching "Applink" key. missedcount counts missing files
    /// across the recursive calls of ShowOfflineAds.
    /// </summary>
    private int nextindex = 0, currentindex = 0, missedcount = 0;
    public Image adImage;
    public Canvas Adcanvas;
    public static Advertise Instance;
    /// <summary>
    /// Collects the URLs and sprites of each fetch; its lists keep growing if Processjson runs
    /// again.
    /// </summary>
    ParseJsonData parsedjson = new ParseJsonData();

    void Start() {
        Instance = this;
        // Resumes the rotation from the saved index, so each launch that shows the promo moves on
        // to the next image.
        nextindex = PlayerPrefs.GetInt("App_ID", 0);
        StartCoroutine(APIcalling());
        // The fetch started above yields before Processjson can run, so "Addata" can only be 1
        // here if data was fetched in an earlier run.
        if (PlayerPrefs.GetString("From", "Splash").Equals("Splash") && PlayerPrefs.GetInt("Addata", 0) == 1) {
            print("Ad show..........................");
            Adcanvas.gameObject.SetActive(true);
            // Set back to 1 by ClickonCloseButton when the promo is dismissed.
            Strikerhundle.Instance.eventhundle = 2;
            ShowOfflineAds();
        } else {
            RequestBanner();
        }
        // Requested in both branches, so an interstitial starts loading on every start.
        RequestInterstitial();
    }
    void OnApplicationPause(bool Pausestatus) {
        if (Pausestatus) {
            print("Startpause");
            PlayerPrefs.SetString("From", "set");
        } else {
            print("Stoppause");
            PlayerPrefs.SetString("From", "Splash");
        }
    }
    void OnApplicationQuit() {
        PlayerPrefs.SetString("From", "Splash");
    }
    public void ClickonCloseButton() {
        Adcanvas.gameObject.SetActive(false);
        Strikerhundle.Instance.eventhundle = 1;
        // The banner is requested only after the promo closes, so the two are not on screen
        // together.
        RequestBanner();
    }
    public void ClickonDownloadButton() {
        ClickonCloseButton();
        // Uses currentindex, because nextindex has already moved on. "Applink" plus i and
        // "texture" plus i both come from position i in the API's data array. The default "0" is
        // used when no link was stored.
        Application.OpenURL(PlayerPrefs.GetString("Applink" + currentindex, "0"));
    }

    IEnumerator APIcalling() {
        WWW www = new WWW("https://admin.example/art_work/api/AdvertiseNewApplications/15/com.example.airhockey");
        print("Api calling");
        // Waits for the request to finish. On error nothing is written, and the cache from an
        // earlier run is kept.
        yield return www;
        if (www.error == null) {
            Processjson(www.text);
        }
    }
    public void Processjson(string JsonString) {
        LitJson.JsonData jsondata = LitJson.JsonMapper.ToObject(JsonString);
        string imageurl;
        print("Process data");
        parsedjson.Status = jsondata["status"].ToString();
        // int.Parse throws if status is not an integer text, which stops the rest of this method,
        // so "Addata" is not set.
        PlayerPrefs.SetInt("Status", int.Parse(parsedjson.Status));
        for (int i = 0; i < jsondata["data"].Count; i++) {
            PlayerPrefs.SetString("Applink" + i, jsondata["data"][i]["app_link"].ToString());
            imageurl = jsondata["data"][i]["full_thumb_image"].ToString();
            // Spaces become %20 so the URL can be requested as it is.
            imageurl = imageurl.Replace(" ", "%20");
            parsedjson.full_thumb_image.Add(imageurl);
        }
        // Stores the count so a reader can loop over "MoreAppLink" plus i for i below this length.
        PlayerPrefs.SetInt("more_applinks_len", jsondata["more_apps"][0]["sub_category"].Count);
        for (int i = 0; i < jsondata["more_apps"][0]["sub_category"].Count; i++) {
            PlayerPrefs.SetString("MoreAppLink" + i, jsondata["more_apps"][0]["sub_category"][i]["app_link"].ToString());
        }
        // Set before any image has downloaded, so the next launch may find only some files.
        // ShowOfflineAds skips files that are missing.
        PlayerPrefs.SetInt("Addata", 1);
        StartCoroutine(StoreImage(parsedjson.full_thumb_image));
    }
    IEnumerator StoreImage(List<string> Urls) {      // Store image in local
        for (int i = 0; i < Urls.Count; i++) {
            // An empty URL is skipped and leaves a gap in the saved indexes, which ShowOfflineAds
            // treats as a missing file.
            if (Urls[i] != string.Empty) {
                // The 800 by 480 size is replaced by the downloaded image's size in
                // LoadImageIntoTexture.
                Texture2D texture = new Texture2D(800, 480);
                WWW www = new WWW(Urls[i]);
                yield return www;
                // A failed download saves nothing, so no blank texture is cached as a promo.
                if (www.error != null) {
                    continue;
                }
                www.LoadImageIntoTexture(texture);
                parsedjson.FullImage.Add(Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0, 0)));
                // The file has no extension but holds JPEG bytes. A later fetch overwrites the
                // file with the same index.
                string path = Application.persistentDataPath + "/texture" + i;
                System.IO.File.WriteAllBytes(path, texture.EncodeToJPG());
                // totalcount is one past the highest saved index, so a repeated fetch of the same
                // images keeps it the same.
                PlayerPrefs.SetInt("totalcount", i + 1);
            }
        }
        // Written after the loop even when every download failed.
        PlayerPrefs.SetString("HaveAd", "1");
    }
    /// <summary>
    /// Shows the cached image at nextindex, then moves nextindex on with wraparound and saves it. A
    /// missing file moves to the next index and tries again; once every index has been missed, the
    /// promo is closed as the close button does.
    /// </summary>
    public void ShowOfflineAds() {     //For  Offline
        // Taken before the file check, so after a retry it matches the index that is actually
        // shown.
        currentindex = nextindex;
        Texture2D texture = new Texture2D(1, 1);
        if (!System.IO.File.Exists(Application.persistentDataPath + "/texture" + nextindex)) {
            nextindex += 1;
            int totalcount = PlayerPrefs.GetInt("totalcount", 0);
            // Wraps to 0 when nextindex reaches totalcount or is past it. For example, with totalcount
            // 3 the order is 0, 1, 2, 0.
            if (nextindex >= totalcount) {
                nextindex = 0;
            }
            // With totalcount 0, the first miss wraps nextindex to 0 and gives missedcount 1 > 0,
            // so the promo closes at once. With totalcount 3 and no files, three misses retry and
            // the fourth closes it.
            if (++missedcount > totalcount) {
                ClickonCloseButton();
                return;
            }
            ShowOfflineAds();
        } else {
            // LoadImage resizes the 1 by 1 texture to the stored image.
            texture.LoadImage(System.IO.File.ReadAllBytes(Application.persistentDataPath + "/texture" + nextindex));
            adImage.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0, 0));
            adImage.gameObject.SetActive(true);
            nextindex += 1;
            // Wraps after the last index, and the advanced index is saved so the next launch
            // starts there.
            if (nextindex == PlayerPrefs.GetInt("totalcount", 0)) {
                nextindex = 0;
            }
            PlayerPrefs.SetInt("App_ID", nextindex);
        }
    }
    /// <summary>
    /// Every banner and interstitial request is built here; the listed devices are registered as
    /// test devices.
    /// </summary>
    private AdRequest CreateAdRequest()                 // Request Banner and Interstatio
    {
        return new AdRequest.Builder()
            .AddTestDevice(AdRequest.TestDeviceSimulator)
            .AddTestDevice("286C41264B8F1EE29E689E18EB89760E")
            .AddTestDevice("67E693388A17BF5027B367B6B9B8C2E7")
            .AddTestDevice("030DCAEF076518BED9A962B9C6FFDA98")
            .AddTestDevice("74787213CBDC03CEFED445EF306E7E85")
            .AddTestDevice("7D0FE61A94818954928E504866261BC6")
            .AddTestDevice("E6C82E6898234DC1518EEB1FC50852DC")
             .AddTestDevice("863720D59FC2DA4886A4F26824FBE919")
             .AddTestDevice("EC88B748898B3126FCA0D8D8A0AC403F")
             .AddTestDevice("790037035108AEA31323422EBA149D03")
             .AddTestDevice("3A6B57F66DDB58BA43D3ABB614F9A19B")
             .AddTestDevice("ECFDD59CB043DBE12F1F5BCA2995EA99")
             .AddTestDevice("65ACE8360C281B942F7053827A8E4BEC")
             .AddTestDevice("73893F462E2453E4A8EFF91AEB5CC7A6")
             .AddTestDevice("6946A8EDD22389CDAAF26E3F0ED2FF6E")
             .AddTestDevice("F2C5DB26D75196EF0A5159731D9F7BE4")
             .AddTestDevice("AE3734D8E4809EDA8390EC4C83C165DE")
             .AddTestDevice("8A94CA9171022196B0608087C0B988E1")
             .AddTestDevice("8A94CA9171022196B0608087C0B988E1")
             .AddTestDevice("2E50AF7A17EDB2E031D2EB06C44F887C")
             .AddTestDevice("BF581ADAB6C06FCFB03E449231C6DF5C")
             .AddTestDevice("070D1A53A93F65F15E05B877008E131E")
            .Build();
    }

    private void RequestBanner(){
        string adUnitId = "YOUR_BANNER_AD_UNIT_ID";
        // Each call builds a new BannerView, shown as a SmartBanner at the bottom of the screen.
        bannerView = new BannerView(adUnitId, AdSize.SmartBanner, AdPosition.Bottom);
        // Load the banner with the request.
        bannerView.LoadAd(CreateAdRequest());
    }
    public void RequestInterstitial()
    {
        string adUnitId = "YOUR_INTERSTITIAL_AD_UNIT_ID";
        interstitial = new InterstitialAd(adUnitId);
        // The handlers are attached to each newly created interstitial, so the loaded flag and
        // close handling follow whichever ad is current.
        interstitial.OnAdLoaded += HandleInterstitialLoaded;
        interstitial.OnAdClosed += HandleInterstitialClosed;
        // Load the interstitial with the request.
        interstitial.LoadAd(CreateAdRequest());
    }

	public void ShowInterstitial() { 
		if (loadinterstitialad) { 
			interstitial.Show(); 		
        }
        // A new interstitial is always requested right after, so the field then refers to a fresh
        // ad that is loading.
        RequestInterstitial();
    }

    public void HandleInterstitialLoaded(object sender, EventArgs args)
    {
        print("adload sucessfully---------------------------------------------------------------------------------------");
        loadinterstitialad = true;
    }
    /// <summary>
    /// After an interstitial closes, this applies the same difficulty settings and screen change
    /// that the level buttons use when no ad is ready. The level comes from
    /// Aiscript.LevelDifficulty. Two-player mode and restart show an interstitial too; in
    /// two-player mode the match is left as it is.
    /// </summary>
    public void HandleInterstitialClosed(object sender, EventArgs args) {
        if (PlayerPrefs.GetInt("playear", 1) == 2) {
            return;
        }
        // Level 1 sets speed 15 and an x offset range of ±0.12, level 2 sets 17 and ±0.1, and any
        // other value sets 20 and 0. The canvas children switched here are the same ones the
        // Aiscript level buttons switch.
        if (Aiscript.Instance.LevelDifficulty == 1) {
            Aiscript.Instance.maxmovementspeed = 15f;
            Aiscript.Instance.minimumoffsetx = -0.12f;
            Aiscript.Instance.maximumoffsetx = 0.12f;
            Strikerhundle.Instance.maincanvas.transform.GetChild(0).gameObject.SetActive(false);
            Strikerhundle.Instance.maincanvas.transform.GetChild(5).gameObject.SetActive(false);
            Strikerhundle.Instance.maincanvas.transform.GetChild(1).gameObject.SetActive(true);
            Strikerhundle.Instance.maincanvas.transform.GetChild(2).gameObject.SetActive(true);
            Strikerhundle.Instance.maincanvas.transform.GetChild(8).gameObject.SetActive(true);
            PlayerPrefs.SetInt("playear", 1);
            // Sets the time scale back to 1, so physics and scaled waits run again.
            Time.timeScale = 1;
            moveplayear.Instance.allowtomove = true;
            // The banner is hidden for the whole match.
            bannerView.Hide();
        }
        else if (Aiscript.Instance.LevelDifficulty == 2) {
            Aiscript.Instance.maxmovementspeed = 17f;
            Aiscript.Instance.minimumoffsetx = -0.1f;
            Aiscript.Instance.maximumoffsetx = 0.10f;
            Strikerhundle.Instance.maincanvas.transform.GetChild(0).gameObject.SetActive(false);
            Strikerhundle.Instance.maincanvas.transform.GetChild(5).gameObject.SetActive(false);
            Strikerhundle.Instance.maincanvas.transform.GetChild(1).gameObject.SetActive(true);
            Strikerhundle.Instance.maincanvas.transform.GetChild(2).gameObject.SetActive(true);
            Strikerhundle.Instance.maincanvas.transform.GetChild(8).gameObject.SetActive(true);
            PlayerPrefs.SetInt("playear", 1);
            Time.timeScale = 1;
            moveplayear.Instance.allowtomove = true;
            bannerView.Hide();
        }
        else {
            Aiscript.Instance.maxmovementspeed = 20f;
            Aiscript.Instance.minimumoffsetx = 0.0f;
            Aiscript.Instance.maximumoffsetx = 0.0f;
			
        	Strikerhundle.Instance.maincanvas.transform.GetChild(0).gameObject.SetActive(false);
			Strikerhundle.Instance.maincanvas.transform.GetChild(5).gameObject.SetActive(false);
          	Strikerhundle.Instance.maincanvas.transform.GetChild(1).gameObject.SetActive(true);
        	Strikerhundle.Instance.maincanvas.transform.GetChild(2).gameObject.SetActive(true);
			Strikerhundle.Instance.maincanvas.transform.GetChild(8).gameObject.SetActive(true);
            PlayerPrefs.SetInt("playear", 1);
            Time.timeScale = 1;
            moveplayear.Instance.allowtomove = true;
            bannerView.Hide();
        }
    }

    /// <summary>
    /// Holds the data of one API response: the status text, the image URLs and the sprites made
    /// from the downloaded images.
    /// </summary>
    public class ParseJsonData
    {
        #region VARIBALES
        public string Status;
        public List<string> full_thumb_image = new List<string>();
        public List<string> Applink = new List<string>();
        public List<Sprite> FullImage = new List<Sprite>();
        #endregion
    }
}
