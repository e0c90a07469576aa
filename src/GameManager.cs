/*
 * Singleton MonoBehaviour that runs the game's round cycle, its menus and its ad and share
 * buttons. Awake publishes the instance, subscribes handlers to the static VPrizes events and
 * starts that service; OnDisable removes the same handlers. A round flows from PressPlay (hide
 * menu, show tap prompt) to StartGame (only in the Start state, frees the player's rigidbody,
 * switches to Playing), then OnCollidedWithObstacle (ends the round once and shows the game-over
 * panel), then PressGameOverOK, which calls RestartGame. The shared canStart flag is cleared at
 * each transition and set again 0.3 s later by StartDelay, so taps during that window are ignored.
 */
using System;
using System.Collections;
using UnityEngine;

public class GameManager : MonoBehaviour
{
	/// <summary>
	/// Assigned in Awake; other classes reach the manager through it, so if several managers
	/// existed the one whose Awake ran last would win.
	/// </summary>
	internal static GameManager instance;

	internal int currentScore;

	internal int currentCoins;

	public GameObject CenterCam;

	public tk2dTextMesh textScore;

	public GameObject tapToStart;

	public GameObject GameOver;

	public Transform centerObject;

	public tk2dTextMesh textGameOverScore;

	public tk2dTextMesh textGameOverBestScore;

	/// <summary>
	/// Gate read by PressGameOverOK; cleared when a round ends and set again by StartDelay after
	/// its delay.
	/// </summary>
	public bool canStart;

	private bool gameLoaded;

	private int playtimes;

	/// <summary>
	/// Rounds started since the last in-game ad; StartGame adds one and ShowGameOver shows an ad
	/// and resets it to 0 when it equals ingameadtimes. With the default 8, an ad follows the 8th,
	/// 16th and later rounds.
	/// </summary>
	private int ingameadcounter;

	/// <summary>
	/// Default frequency, replaced by the server variable "ingameadsfreq" when init succeeds and
	/// the service reports itself initialized.
	/// </summary>
	private int ingameadtimes = 8;

	private int ingameadtype = 1;

	public GameObject mainMenu;

	public GameObject shareMenu;

	public static float playerSpeed = 120f;

	public static float gapBetweenHurdles = 3.5f;

	public static float gravity = 22f;

	public static float impulseForce = 15000f;

	public WorldGenerator worldGenerator;

	/// <summary>
	/// Exclusive upper bound for Random.Range in AddGround, so with 1 only ground type 0 is ever
	/// picked.
	/// </summary>
	public int maxgroundtypes = 1;

	private GameObject welcomewindowad;

	private WelcomeWindow welcomewindowManager;

	private bool cantclick;

	private void InitNotifications()
	{
	}

	public void PressExit()
	{
		Application.Quit();
	}

	private void OnEnable()
	{
	}

	/// <summary>
	/// Mirrors the subscriptions in Awake; static events hold a reference to this instance through
	/// each delegate until it is removed.
	/// </summary>
	private void OnDisable()
	{
		VPrizes.initSucceedEvent -= initSucceed;
		VPrizes.initFailedEvent -= initFailed;
		VPrizes.playTournamentEvent -= playTournamentSucceed;
		VPrizes.noTournamentAvailableEvent -= noTournamentAvailableSucceed;
		VPrizes.dontPlayTournamentEvent -= dontPlayTournamentSucceed;
		VPrizes.creditBalanceSucceedEvent -= creditBalanceSucceed;
		VPrizes.debitBalanceSucceedEvent -= debitBalanceSucceed;
	}

	/// <summary>
	/// Handlers are attached before Init so a success or failure raised during Init still reaches
	/// this object.
	/// </summary>
	private void Awake()
	{
		GameManager.instance = this;
		Application.targetFrameRate = 60;
		this.worldGenerator = base.gameObject.GetComponent<WorldGenerator>();
		VPrizes.initSucceedEvent += initSucceed;
		VPrizes.initFailedEvent += initFailed;
		VPrizes.playTournamentEvent += playTournamentSucceed;
		VPrizes.noTournamentAvailableEvent += noTournamentAvailableSucceed;
		VPrizes.dontPlayTournamentEvent += dontPlayTournamentSucceed;
		VPrizes.creditBalanceSucceedEvent += creditBalanceSucceed;
		VPrizes.debitBalanceSucceedEvent += debitBalanceSucceed;
		VPrizes.SetBundleVersion("1.00.00");
		VPrizes.Init("YOUR_VPRIZES_GAME_KEY", "YOUR_VPRIZES_SECRET_KEY", VPrizes.currentStore);
		VPrizes.ShowTournament();
		this.InitNotifications();
		AdsManager.ShowMainAds();
	}

	/// <summary>
	/// Each of the times steps keeps the anchor's x and sets a random vertical pixel offset in
	/// [-shakeRange, shakeRange], then waits shakeSpeed/times seconds. ShakeCamera's 8, 4, 0.2
	/// gives four jolts 0.05 s apart, after which both axes are reset to zero.
	/// </summary>
	private IEnumerator CameraShaker(float shakeRange, int times, float shakeSpeed)
	{
		tk2dCameraAnchor tk = this.CenterCam.GetComponent<tk2dCameraAnchor>();
		float fxdelay = shakeSpeed / times;
		for (int i = 0; i < times; i++)
		{
			tk.AnchorOffsetPixels = new Vector2(tk.AnchorOffsetPixels.x, UnityEngine.Random.Range(-shakeRange, shakeRange));
			yield return new WaitForSeconds(fxdelay);
		}
		tk.AnchorOffsetPixels = Vector2.zero;
	}

	/// <summary>
	/// Sets canStart only after d seconds, so input in that interval cannot start or restart a
	/// round.
	/// </summary>
	private IEnumerator StartDelay(float d)
	{
		yield return new WaitForSeconds(d);
		this.canStart = true;
	}

	public void PressRate()
	{
		if (VPrizes.currentStore == VPrizesPlatform.GooglePlay)
		{
			Application.OpenURL("https://play.google.com/store/apps/details?id=com.calvotix.flappyghost");
		}
		else if (VPrizes.currentStore == VPrizesPlatform.Amazon)
		{
			Application.OpenURL("amzn://apps/android?p=com.calvotix.flappyghost");
		}
	}

	/// <summary>
	/// Text and link are URL-escaped so spaces, '#' and '@' in the message do not break the query
	/// string; '#' becomes %23, for example.
	/// </summary>
	private string GetShareTwitterString(string t, string link)
	{
		return "http://twitter.com/share?text=" + WWW.EscapeURL(t) + "&url=" + WWW.EscapeURL(link);
	}

	private string GetShareFBString(string t, string link)
	{
		return "https://www.facebook.com/dialog/feed?app_id=YOUR_FACEBOOK_APP_ID&display=popup&description=" + WWW.EscapeURL(t)
			+ "&link=" + WWW.EscapeURL(link) + "&redirect_uri=" + WWW.EscapeURL("http://calvotix.example/fbpage/");
	}

	/// <summary>
	/// The message carries the current score; the store-specific suffix and link follow
	/// VPrizes.currentStore, and any other store does nothing.
	/// </summary>
	public void PressShareFB()
	{
		string t = "Beat my score of " + this.currentScore + " on #FlappyGhost";
		if (VPrizes.currentStore == VPrizesPlatform.GooglePlay)
		{
			EtceteraAndroid.showWebView(this.GetShareFBString(t + " @GooglePlay", "http://bit.ly/MpmqHT"));
		}
		else if (VPrizes.currentStore == VPrizesPlatform.Amazon)
		{
			EtceteraAndroid.showWebView(this.GetShareFBString(t + " @AmazonAppStore", "http://amzn.to/1hj9gaK"));
		}
	}

	public void PressShareTwitter()
	{
		string t = "Beat my score of " + this.currentScore + " on #FlappyGhost";
		// The Twitter share is skipped while a VPrizes window is on screen, unlike the Facebook
		// and email variants.
		if (!VPrizes.ShowingWindow())
		{
			if (VPrizes.currentStore == VPrizesPlatform.GooglePlay)
			{
				EtceteraAndroid.showWebView(this.GetShareTwitterString(t + " @GooglePlay", "http://bit.ly/MpmqHT"));
			}
			else if (VPrizes.currentStore == VPrizesPlatform.Amazon)
			{
				EtceteraAndroid.showWebView(this.GetShareTwitterString(t + " @AmazonAppStore", "http://amzn.to/1hj9gaK"));
			}
		}
	}

	public void PressShareEmail()
	{
		if (VPrizes.currentStore == VPrizesPlatform.GooglePlay)
		{
			EtceteraAndroid.showEmailComposer(string.Empty, "Flappy Ghost", "Beat my score of " + this.currentScore + " on #FlappyGhost . You need to check this out! Click here to download it: <a href='http://bit.ly/MpmqHT' border='0'>Flappy Ghost</a>", true);
		}
		else if (VPrizes.currentStore == VPrizesPlatform.Amazon)
		{
			EtceteraAndroid.showEmailComposer(string.Empty, "Flappy Ghost", "Beat my score of " + this.currentScore + " on #FlappyGhost . You need to check this out! Click here to download it: <a href='http://amzn.to/1hj9gaK' border='0'>Flappy Ghost</a>", true);
		}
	}

	/// <summary>
	/// Moves the panel 5000 units along x before hiding it; PressShare later sets an absolute
	/// position, so the offset does not build up.
	/// </summary>
	public void PressShareBack()
	{
		this.shareMenu.transform.position += new Vector3(5000f, 0f, 0f);
		this.shareMenu.SetActive(false);
		this.GameOver.SetActive(true);
	}

	public void PressShare()
	{
		// Placing it 2 units nearer on z than centerObject puts the panel in front of the scene.
		this.shareMenu.transform.position = new Vector3(this.centerObject.position.x, this.centerObject.position.y, this.centerObject.position.z - 2f);
		this.shareMenu.SetActive(true);
		this.GameOver.SetActive(false);
	}

	public void PressGameOverOK()
	{
		if (GameManager.instance.canStart)
		{
			GameManager.instance.RestartGame();
		}
	}

	public void PressHighscore()
	{
	}

	public void PressMoregames()
	{
		if (VPrizes.currentStore == VPrizesPlatform.GooglePlay)
		{
			EtceteraAndroid.showWebView("http://calvotix.example/androidgames/?from=flappyghost");
		}
		else if (VPrizes.currentStore == VPrizesPlatform.Amazon)
		{
			EtceteraAndroid.showWebView("http://calvotix.example/amazongames/?from=flappyghost");
		}
		else if (VPrizes.currentStore == VPrizesPlatform.Samsung)
		{
			EtceteraAndroid.showWebView("http://calvotix.example/samsunggames/?from=flappyghost");
		}
	}

	public void PressPlay()
	{
		this.HideMainMenu();
	}

	private void HideMainMenu()
	{
		// Translate uses the menu's local space by default; the menu is then disabled, the tap
		// prompt shown, and canStart raised after 0.3 s.
		this.mainMenu.transform.Translate(new Vector3(5000f, 0f, -2f));
		this.mainMenu.SetActive(false);
		this.ShowTapToStart();
		base.StartCoroutine(this.StartDelay(0.3f));
	}

	private void ShowTapToStart()
	{
		this.tapToStart.transform.position = new Vector3(this.centerObject.position.x, this.centerObject.position.y, this.centerObject.position.z - 2f);
		this.tapToStart.SetActive(true);
	}

	private void ShakeCamera()
	{
		base.StartCoroutine(this.CameraShaker(8f, 4, 0.2f));
	}

	public void CollectObj()
	{
		this.currentCoins++;
		SoundManager.PlaySFX(SoundManager.Load("coin7"));
	}

	public void IncScore()
	{
		this.currentScore++;
		// A tk2dTextMesh shows new text only after Commit rebuilds its mesh, here and in the other
		// score displays.
		this.textScore.text = this.currentScore.ToString();
		this.textScore.Commit();
		SoundManager.PlaySFX(SoundManager.Load("point"));
	}

	public void ResetScore()
	{
		this.currentScore = 0;
		this.currentCoins = 0;
		this.textScore.text = this.currentScore.ToString();
		this.textScore.Commit();
	}

	private void Start()
	{
		this.worldGenerator.GenerateStart();
		Game.gameState = Game.GameState.Start;
	}

	public void AddObstacle()
	{
		this.worldGenerator.AddObstacle(0);
	}

	public void AddGround()
	{
		int rndground = UnityEngine.Random.Range(0, this.maxgroundtypes);
		this.worldGenerator.AddGround(rndground);
	}

	/// <summary>
	/// World, player and score are reset before the state returns to Start, so StartGame's state
	/// check can pass only once everything is rebuilt.
	/// </summary>
	internal void RestartGame()
	{
		this.GameOver.SetActive(false);
		this.worldGenerator.RestartWorld();
		Player.instance.Reinit();
		this.ResetScore();
		this.ShowGameUI();
		Game.gameState = Game.GameState.Start;
		this.ShowTapToStart();
	}

	/// <summary>
	/// Called only from OnCollidedWithObstacle. PlayerPrefs.GetInt returns 0 for a missing key, so
	/// any first positive score becomes the best; with a stored best of 5 and a score of 7, 7 is
	/// saved and shown on both labels.
	/// </summary>
	private void ShowGameOver()
	{
		this.canStart = false;
		this.GameOver.SetActive(true);
		PlayerPrefs.SetInt("playtimes", this.playtimes);
		if (this.currentScore > PlayerPrefs.GetInt("bestscore"))
		{
			PlayerPrefs.SetInt("bestscore", this.currentScore);
		}
		this.textGameOverScore.text = this.currentScore.ToString();
		this.textGameOverScore.Commit();
		this.textGameOverBestScore.text = PlayerPrefs.GetInt("bestscore").ToString();
		this.textGameOverBestScore.Commit();
		SoundManager.PlaySFX(SoundManager.Load("block_smash_rnd_01"));
		if (this.ingameadcounter == this.ingameadtimes)
		{
			this.ingameadcounter = 0;
			AdsManager.ShowCustomAds();
		}
		base.StartCoroutine(this.StartDelay(0.3f));
	}

	private void ShowGameUI()
	{
		this.textScore.gameObject.SetActive(true);
	}

	/// <summary>
	/// Acts only in the Start state, so further taps during a round do nothing and the play and ad
	/// counters rise once per round.
	/// </summary>
	internal void StartGame()
	{
		if (Game.gameState == Game.GameState.Start)
		{
			this.tapToStart.SetActive(false);
			this.playtimes++;
			this.ingameadcounter++;
			Player.instance.GetRigidBody().isKinematic = false;
			Player.instance.GetRigidBody().useGravity = true;
			Game.gameState = Game.GameState.Playing;
			this.ShowGameUI();
			this.worldGenerator.GenerateInitialWorld();
		}
	}

	/// <summary>
	/// The Playing check makes repeated collisions in one round end it only once; Game.highScore is
	/// a separate in-memory value from the PlayerPrefs best.
	/// </summary>
	internal void OnCollidedWithObstacle()
	{
		if (Game.gameState != Game.GameState.Playing)
		{
			return;
		}
		this.canStart = false;
		Game.gameState = Game.GameState.GameOver;
		Game.highScore = Mathf.Max(Game.highScore, this.currentScore);
		// Tilts the player to -90 degrees about z as it falls.
		Player.instance.GetTransform().eulerAngles = new Vector3(0f, 0f, -90f);
		this.ShowGameOver();
		this.ShakeCamera();
	}

	public void DoJump()
	{
		SoundManager.PlaySFX(SoundManager.Load("jump3"));
	}

	private void GameLoaded(bool withNetwork)
	{
		this.gameLoaded = true;
	}

	/// <summary>
	/// Loads the "AdWindow" prefab from Resources and hands it this GameObject, the action code and
	/// URL; cantclick stays true until CloseAdWindow clears it.
	/// </summary>
	private void LoadWelcomeWindow(string custombanner, int action, string actionurl)
	{
		this.cantclick = true;
		this.welcomewindowad = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("AdWindow"), new Vector3(0.5f, 0.5f, 1f), Quaternion.identity);
		this.welcomewindowManager = this.welcomewindowad.GetComponent<WelcomeWindow>();
		this.welcomewindowManager.callback = base.gameObject;
		this.welcomewindowManager.actionurl = actionurl;
		this.welcomewindowManager.LoadBanner(custombanner, action);
	}

	private void PressAdWindow(bool frombuy)
	{
		this.CloseAdWindow(frombuy);
	}

	/// <summary>
	/// Releases the window's background before destroying the window object, then caches main ads
	/// again.
	/// </summary>
	private void CloseAdWindow(bool frombuy)
	{
		this.welcomewindowManager.DestroyBG();
		this.cantclick = false;
		UnityEngine.Object.Destroy(this.welcomewindowad);
		AdsManager.CacheMainAds();
	}

	private void remoteRegistrationSucceeded(string deviceToken)
	{
		VPrizes.SetPushNotificationId(deviceToken);
	}

	private void initFailed()
	{
		this.GameLoaded(false);
	}

	/// <summary>
	/// Server variables arrive as strings and are converted with int.Parse, which throws on
	/// non-numeric text and would skip the remaining steps, including GameLoaded. The promo window
	/// opens only when "promoimg" is non-empty, and the banner only when "bannerads" is non-zero.
	/// </summary>
	private void initSucceed()
	{
		AdsManager.SetAds(int.Parse(VPrizes.GetVar("mainads")), 0, 0, int.Parse(VPrizes.GetVar("bannerads")));
		if (VPrizes.GetVar("promoimg") != string.Empty)
		{
			this.LoadWelcomeWindow(VPrizes.GetVar("promoimg"), 1, VPrizes.GetVar("promolink"));
		}
		if (VPrizes.IsInitialized())
		{
			AdsManager.CacheCustomAds(int.Parse(VPrizes.GetVar("ingameads")));
			this.ingameadtimes = int.Parse(VPrizes.GetVar("ingameadsfreq"));
		}
		else
		{
			// When the service reports itself uninitialized, one custom ad is cached and
			// ingameadtimes keeps its default.
			AdsManager.CacheCustomAds(1);
		}
		if (int.Parse(VPrizes.GetVar("bannerads")) != 0)
		{
			AdsManager.ShowBanner();
		}
		this.GameLoaded(true);
	}

	private void creditBalanceSucceed(string currency, double credits)
	{
	}

	private void debitBalanceSucceed(string currency, double credits)
	{
	}

	private void ShowMainAds()
	{
		AdsManager.ShowMainAds();
		AdsManager.ShowBanner();
	}

	private void noTournamentAvailableSucceed()
	{
	}

	private void dontPlayTournamentSucceed()
	{
	}

	private void playTournamentSucceed()
	{
	}
}
