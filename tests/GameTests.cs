/*
 * Drives the game through xUnit tests that load levels, advance the engine clock, tap the screen
 * and raise contacts, then check console text, PlayerPrefs and scene objects. Play owns one
 * StringWriter that each Launch replaces and installs as Console output, so a test reads only text
 * written since its latest Launch or Clear. Launch resets prefs, screen size and the quit flag
 * before loading a level. ToGame and ToPlay build on Launch in that order, so ToPlay includes
 * ToGame's boot wait and tap. GameTests follow player flows, while RuleTests call the ad and
 * window rules directly.
 */
using System;
using System.IO;
using System.Linq;
using PathologicalGames;
using UnityEngine;
using Xunit;

// The engine stand-in keeps its state in statics, as Unity does.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the game's own code through the levels that example/ builds, as a player would.
/// </summary>
static class Play
{
	/// <summary>
	/// Replaced by each Launch rather than emptied, so the writer Console holds is the same one
	/// Output reads.
	/// </summary>
	static StringWriter output = new StringWriter();

	public static string Output => output.ToString();

	/// <summary>
	/// Counts by splitting: text found twice gives three pieces, so 3 - 1 = 2. Empty output gives
	/// one piece and a count of 0.
	/// </summary>
	public static int Count(string text) => Output.Split(text).Length - 1;

	/// <summary>
	/// Empties the buffer in place, so Console keeps the same writer; used before DoesNotContain or
	/// an exact Equal so earlier lines can't match.
	/// </summary>
	public static void Clear() => output.GetStringBuilder().Clear();

	// A first launch of the game at that level.
	public static void Launch(string level, string vars = null)
	{
		Console.SetOut(output = new StringWriter());
		// A null vars removes the variable, so that launch reads no server variables; Vars makes a
		// file whose path goes here.
		Environment.SetEnvironmentVariable("VPRIZES_VARS", vars);
		// Cleared prefs make every launch a first run, which the boot test's firstrun and cache
		// checks expect.
		PlayerPrefs.DeleteAll();
		// At 640 by 960, Tap's point is the screen centre and the promo window's scale is 2/3, as
		// ThePromoWindowScalesToTheScreen expects.
		Screen.width = 640;
		Screen.height = 960;
		// The Escape test leaves this static flag set, so it is lowered before each launch.
		Engine.quit = false;
		Levels.Register();
		Engine.Load(level);
	}

	// Boot, its wait, and the tap that loads Game.
	public static void ToGame(string vars = null)
	{
		Launch("Boot", vars);
		// Boot refuses taps for its first three seconds, as the boot test shows, so ten seconds is
		// well past the wait.
		Engine.Run(10);
		Tap();
	}

	// Play, then the tap that starts the game.
	public static void ToPlay(string vars = null)
	{
		ToGame(vars);
		// Sent by name, the way a button would send it; it swaps the main menu for the
		// tap-to-start prompt.
		GameObject.Find("GameManager").SendMessage("PressPlay");
		// A tap right after PressPlay only reaches the Start state; after about 0.3 s a tap starts
		// play, so 0.35 s clears that wait.
		Engine.Run(0.35f);
		Tap();
	}

	/// <summary>
	/// The centre of the 640 by 960 screen that Launch sets.
	/// </summary>
	public static void Tap() => Engine.Tap(new Vector3(320, 480, 0));

	public static GameObject Find(string name) => GameObject.Find(name);

	public static GameObject[] Tagged(string tag) => GameObject.FindGameObjectsWithTag(tag);

	/// <summary>
	/// Raises a contact between the named object and b; enter false is the leaving side, which is
	/// what awards a point in a score zone.
	/// </summary>
	public static void Touch(string a, GameObject b, bool enter = true) => Engine.Touch(Find(a), b, enter);

	public static GameObject ScoreZone(GameObject obstacle) => obstacle.transform.Find("scoreZone").gameObject;

	/// <summary>
	/// The coin sits under the score zone, not directly under the obstacle.
	/// </summary>
	public static GameObject Coin(GameObject obstacle) => ScoreZone(obstacle).transform.Find("CollectObj").gameObject;

	/// <summary>
	/// Writes a fresh temp file of server variables and returns its path for Launch. Only the main,
	/// in-game, frequency and promo image values vary; a blank promo leaves promoimg empty.
	/// </summary>
	public static string Vars(string promo = "", string ingame = "1", string freq = "8", string main = "1")
	{
		string path = Path.GetTempFileName();
		File.WriteAllText(path, $"mainads={main}\nbannerads=2\ningameads={ingame}\ningameadsfreq={freq}\npromoimg={promo}\npromolink=http://promo.example/\n");
		return path;
	}
}

public class GameTests
{
	[Fact]
	public void BootStoresFirstRunAdsAndTakesATapAfterThreeSeconds()
	{
		Play.Launch("Boot");
		// A first run stores mainads 1, bannerads 2, firstrun 1 and allownotifications 1, and
		// caches exactly one interstitial.
		Assert.Equal(new[] { 1, 2, 1, 1 }, new[] { "mainads", "bannerads", "firstrun", "allownotifications" }.Select(PlayerPrefs.GetInt));
		Assert.Equal(1, Play.Count("ChartboostAndroid.cacheInterstitial"));
		// 2.9 s is just short of the three-second wait, so this tap must not load a level; 0.2 s
		// more passes it.
		Engine.Run(2.9f);
		Play.Tap();
		Assert.DoesNotContain("LoadLevel", Play.Output);
		Engine.Run(0.2f);
		Play.Tap();
		Assert.Contains("LoadLevel: Game", Play.Output);
		Assert.NotNull(GameManager.instance);

		// A second boot with prefs already present must keep the stored mainads value and cache no
		// ad.
		PlayerPrefs.SetInt("mainads", 2);
		Play.Clear();
		Engine.Load("Boot");
		Assert.Equal(2, PlayerPrefs.GetInt("mainads"));
		Assert.DoesNotContain("cacheInterstitial", Play.Output);
	}

	[Fact]
	public void GameStartTakesThePrizeServersVariables()
	{
		Play.ToGame();
		// With no variables file, the default main-ads key shows an interstitial and opens no
		// promo window.
		Assert.Contains("Showing main ads\nAppLovin.ShowInterstitial", Play.Output);
		Assert.Null(Play.Find("AdWindow(Clone)"));

		// An existing file as promoimg opens the promo window; main 3 is stored and also places
		// and shows a banner before the main-ads line.
		Play.ToGame(Play.Vars(Path.GetTempFileName(), main: "3"));
		Assert.Equal(3, PlayerPrefs.GetInt("mainads"));
		Assert.NotNull(Play.Find("AdWindow(Clone)"));
		Assert.Contains("ChartboostAndroid.cacheInterstitial \nAppLovin.SetAdPosition -10000 -40000\nAppLovin.ShowAd\nShowing main ads\n", Play.Output);
		Engine.Frame();
		float[] grounds = Play.Tagged("sensorGround").Select(g => g.transform.localPosition.x).ToArray();
		// Ground pieces are laid one screen width apart: 0, 640, 1280.
		Assert.Equal(new[] { 0f, 640f, 1280f }, grounds);
	}

	[Fact]
	public void PlayThenATapStartsTheGame()
	{
		Play.ToGame();
		Play.Find("GameManager").SendMessage("PressPlay");
		Assert.Null(Play.Find("mainMenu"));
		Assert.NotNull(Play.Find("tapToStart"));
		Play.Tap();
		Assert.Equal(Game.GameState.Start, Game.gameState);
		Engine.Run(0.3f);
		Play.Tap();
		Assert.Equal(Game.GameState.Playing, Game.gameState);
		Assert.Null(Play.Find("tapToStart"));
		Vector3[] obstacles = Play.Tagged("sensorObstacle").Select(o => o.transform.localPosition).ToArray();
		// Obstacles start at 400 and are spaced 180 apart, 400, 580, 760 and 940, each with a
		// height from -70 to 115.
		Assert.Equal(new[] { 400f, 580f, 760f, 940f }, obstacles.Select(p => p.x));
		Assert.All(obstacles, p => Assert.InRange(p.y, -70f, 115f));
		Assert.Contains("Sound: jump3", Play.Output);
	}

	[Fact]
	public void ATapFlapsBelow480Only()
	{
		Play.ToPlay();
		Engine.Run(0.5f);
		Play.Clear();
		Play.Tap();
		Rigidbody body = Player.instance.GetRigidBody();
		// Below 480 a tap sets vertical speed to impulseForce / 60, within 0.01, and plays the
		// jump sound.
		Assert.Equal(GameManager.impulseForce / 60, body.velocity.y, 0.01);
		Assert.Contains("Sound: jump3", Play.Output);

		// At y 480 the tap adds nothing: gravity keeps the speed under that value and no jump
		// sound plays.
		Player.instance.GetTransform().position = new Vector3(-65, 480, -1);
		Play.Clear();
		Play.Tap();
		Assert.True(body.velocity.y < GameManager.impulseForce / 60);
		Assert.DoesNotContain("jump3", Play.Output);
	}

	[Fact]
	public void PiecesScrollBeforeAndDuringPlayAndStopAtGameOver()
	{
		Play.ToGame();
		Engine.Frame();
		Transform ground = Play.Tagged("sensorGround")[0].transform;
		float x = ground.position.x;
		Engine.Run(1);
		// Over one second a piece moves left by playerSpeed, both on the menu and, below, during
		// play.
		Assert.Equal(x - GameManager.playerSpeed, ground.position.x, 0.1);

		GameManager.instance.PressPlay();
		Engine.Run(0.35f);
		Play.Tap();
		Transform obstacle = Play.Tagged("sensorObstacle")[0].transform;
		x = obstacle.position.x;
		Engine.Run(1);
		Assert.Equal(x - GameManager.playerSpeed, obstacle.position.x, 0.1);

		// Hitting pipeTop ends the game, after which pieces stop moving.
		Play.Touch("Player", obstacle.Find("pipeTop").gameObject);
		x = obstacle.position.x;
		Engine.Run(1);
		Assert.Equal(x, obstacle.position.x);
	}

	[Fact]
	public void PiecesAtTheDeleteSensorAreRecycled()
	{
		Play.ToPlay();
		GameObject[] obstacles = Play.Tagged("sensorObstacle");
		GameObject[] grounds = Play.Tagged("sensorGround");
		// Entering this zone takes the coin from obstacles[0], so the reuse later must show the
		// coin again.
		Play.Touch("Player", Play.ScoreZone(obstacles[0]));
		float last = obstacles[3].transform.localPosition.x;
		Play.Touch("DeleteSensor", obstacles[0]);
		Assert.False(obstacles[0].activeInHierarchy);
		GameObject added = Play.Tagged("sensorObstacle").Last();
		// A recycled obstacle's replacement goes 180 past the last obstacle.
		Assert.Equal(last + 180, added.transform.localPosition.x);

		float lastGround = grounds[2].transform.localPosition.x;
		Play.Touch("DeleteSensor", grounds[0]);
		Assert.False(grounds[0].activeInHierarchy);
		// A recycled ground piece's replacement goes one screen width, 640, past the last ground.
		Assert.Equal(lastGround + 640, Play.Tagged("sensorGround").Last().transform.localPosition.x);

		Play.Touch("DeleteSensor", obstacles[1]);
		// The second recycle brings back the first despawned obstacle itself, coin shown again,
		// 180 past added.
		Assert.True(obstacles[0].activeInHierarchy);
		Assert.True(Play.Coin(obstacles[0]).activeInHierarchy);
		Assert.Equal(added.transform.localPosition.x + 180, obstacles[0].transform.localPosition.x);
	}

	[Fact]
	public void AScoreZoneGivesItsCoinThenAPoint()
	{
		Play.ToPlay();
		GameObject obstacle = Play.Tagged("sensorObstacle")[0];
		// Entering the zone takes the coin: one coin and the coin sound. Leaving it hides the zone
		// and adds a point, with the score text written before the point sound.
		Play.Touch("Player", Play.ScoreZone(obstacle));
		Assert.False(Play.Coin(obstacle).activeInHierarchy);
		Assert.Equal(1, GameManager.instance.currentCoins);
		Assert.Contains("Sound: coin7", Play.Output);
		Play.Touch("Player", Play.ScoreZone(obstacle), false);
		Assert.False(Play.ScoreZone(obstacle).activeInHierarchy);
		Assert.Equal(1, GameManager.instance.currentScore);
		Assert.Contains("textScore: 1\nSound: point", Play.Output);
	}

	[Fact]
	public void APipeOrTheGroundEndsTheGame()
	{
		// With ingame 2 and freq 1, this game over preloads an interstitial; the second run, with
		// no variables file, preloads none.
		Play.ToPlay(Play.Vars(ingame: "2", freq: "1"));
		GameObject obstacle = Play.Tagged("sensorObstacle")[0];
		Play.Touch("Player", Play.ScoreZone(obstacle), false);
		Play.Clear();
		Play.Touch("Player", obstacle.transform.Find("pipeBottom").gameObject);
		Assert.Equal(Game.GameState.GameOver, Game.gameState);
		// The one point scored becomes the stored best score.
		Assert.Equal(1, PlayerPrefs.GetInt("bestscore"));
		Assert.Contains("textGameOverScore: 1\ntextGameOverBestScore: 1\nSound: block_smash_rnd_01\nAppLovin.PreloadInterstitial", Play.Output);
		Assert.NotNull(Play.Find("GameOver"));
		Assert.Equal(-90f, Player.instance.GetTransform().eulerAngles.z);
		tk2dCameraAnchor camera = Play.Find("CenterCam").GetComponent<tk2dCameraAnchor>();
		// The camera anchor is offset at game over and back to 0 within 0.3 s.
		Assert.NotEqual(0f, camera.AnchorOffsetPixels.y);
		Engine.Run(0.3f);
		Assert.Equal(0f, camera.AnchorOffsetPixels.y);

		Play.ToPlay();
		Play.Touch("Player", Play.Tagged("ground")[0]);
		Assert.Equal(Game.GameState.GameOver, Game.gameState);
		Assert.True(Player.instance.GetRigidBody().isKinematic);
		Assert.DoesNotContain("PreloadInterstitial", Play.Output);
	}

	[Fact]
	public void OkAfterGameOverStartsAgain()
	{
		Play.ToPlay();
		Play.Touch("Player", Play.ScoreZone(Play.Tagged("sensorObstacle")[0]), false);
		Play.Touch("Player", Play.Tagged("obstacle")[0]);
		// OK pressed at once is ignored. After 0.35 s it resets the state to Start, the player to
		// (-65, 0, -1) and the score to 0.
		GameManager.instance.PressGameOverOK();
		Assert.Equal(Game.GameState.GameOver, Game.gameState);
		Engine.Run(0.35f);
		GameManager.instance.PressGameOverOK();
		Assert.Equal(Game.GameState.Start, Game.gameState);
		Assert.Equal(new Vector3(-65, 0, -1), Player.instance.GetTransform().localPosition);
		Assert.Equal(0, GameManager.instance.currentScore);
		Engine.Frame();
		// No obstacles exist until the next tap places the first at 400 again.
		Assert.Empty(Play.Tagged("sensorObstacle"));
		Play.Tap();
		Assert.Equal(400, Play.Tagged("sensorObstacle")[0].transform.localPosition.x);
	}

	[Fact]
	public void SharesCarryTheScoreAndEscapeQuits()
	{
		Play.ToPlay();
		Play.Touch("Player", Play.ScoreZone(Play.Tagged("sensorObstacle")[0]), false);
		Play.Touch("Player", Play.Tagged("obstacle")[0]);
		GameObject manager = Play.Find("GameManager");
		// Each button is sent by name. The share texts carry the score of 1, and the share menu
		// replaces the game-over panel until PressShareBack.
		foreach (string button in new[] { "PressShare", "PressShareFB", "PressShareTwitter", "PressShareEmail", "PressRate", "PressMoregames" }) manager.SendMessage(button);
		Assert.NotNull(Play.Find("shareMenu"));
		Assert.Null(Play.Find("GameOver"));
		Assert.Contains("facebook.com/dialog/feed?app_id=YOUR_FACEBOOK_APP_ID&display=popup&description=Beat+my+score+of+1+on+%23FlappyGhost+%40GooglePlay&link=http%3A%2F%2Fbit.ly%2FMpmqHT", Play.Output);
		Assert.Contains("twitter.com/share?text=Beat+my+score+of+1+on+%23FlappyGhost", Play.Output);
		Assert.Contains("subject 'Flappy Ghost' html True: Beat my score of 1 on #FlappyGhost", Play.Output);
		Assert.Contains("OpenURL: https://play.google.com/store/apps/details?id=com.calvotix.flappyghost", Play.Output);
		Assert.Contains("showWebView http://calvotix.example/androidgames/", Play.Output);
		manager.SendMessage("PressShareBack");
		Assert.NotNull(Play.Find("GameOver"));

		// Switching the platform changes which store link Rate opens.
		VPrizes.SetPlatform(VPrizesPlatform.AmazonStore);
		manager.SendMessage("PressRate");
		Assert.Contains("OpenURL: amzn://apps/android?p=com.calvotix.flappyghost", Play.Output);

		// Holding Escape prints Quit and sets Engine.quit.
		Engine.Hold(KeyCode.Escape);
		Assert.Contains("Quit", Play.Output);
		Assert.True(Engine.quit);
	}

	[Fact]
	public void ThePromoWindowShowsItsImageAndCloses()
	{
		string image = Path.GetTempFileName();
		// Three known bytes let the test check that the banner shows exactly the file's contents.
		File.WriteAllBytes(image, new byte[] { 1, 2, 3 });
		Play.ToGame(Play.Vars(image));
		Engine.Frame();
		GUITexture banner = Play.Find("AdWindow(Clone)").GetComponent<WelcomeWindow>().bg.guiTexture;
		Assert.Equal(new byte[] { 1, 2, 3 }, ((Texture2D)banner.texture).bytes);
		Assert.True(banner.enabled);
		// The image width 896 times the 2/3 scale of a 640 by 960 screen, about 597.33.
		Assert.Equal(896 * 2 / 3f, banner.pixelInset.width, 0.01);
		Play.Clear();
		// A tap at (576, 768) closes the window without opening a link, and an interstitial is
		// then cached.
		Engine.Tap(new Vector3(0.9f * 640, 0.8f * 960, 0));
		Assert.Null(Play.Find("AdWindow(Clone)"));
		Assert.DoesNotContain("OpenURL", Play.Output);
		Assert.Contains("ChartboostAndroid.cacheInterstitial", Play.Output);

		// The game's action 1: a tap on the image only reports the press, which closes the window.
		Play.ToGame(Play.Vars(image));
		Engine.Frame();
		Play.Tap();
		Assert.Null(Play.Find("AdWindow(Clone)"));
		Assert.DoesNotContain("OpenURL", Play.Output);

		// An image that fails to load shows nothing and takes no tap.
		Play.ToGame(Play.Vars(image + ".missing"));
		Engine.Frame();
		Assert.False(Play.Find("AdWindow(Clone)").GetComponent<WelcomeWindow>().bg.guiTexture.enabled);
		Play.Tap();
		Assert.NotNull(Play.Find("AdWindow(Clone)"));
	}

	[Fact]
	public void PoolsSpawnDespawnAndReuse()
	{
		Play.Launch("Pools");
		// Loading Pools runs the Audio pool's delegate. The next frame spawns a sound whose pitch
		// is between 0.7 and 1.4.
		Assert.Contains("Delegate ran for pool Audio", Play.Output);
		Engine.Frame();
		Assert.Contains("OnSpawned running for 'sound(Clone)' in pool 'Audio'", Play.Output);
		GameObject sound = Play.Find("sound(Clone)");
		Assert.InRange(sound.GetComponent<AudioSource>().pitch, 0.7f, 1.4f);
		PoolManager.Pools["Audio"].Despawn(sound.transform);
		Assert.Contains("OnDespawned running for 'sound(Clone)' in pool 'Audio'", Play.Output);
		Assert.False(sound.activeInHierarchy);
		// Within 2 s the same instance is active again, and only one sound(Clone) exists, so the
		// pool reused it instead of making another.
		Engine.Run(2);
		Assert.True(sound.activeInHierarchy);
		Assert.Single(Engine.objects, o => o.name == "sound(Clone)");
	}
}

/// <summary>
/// Calls the ad and window rules directly after a normal start, using Engine.Run to move the clock
/// past each network's ten-second window.
/// </summary>
public class RuleTests
{
	[Fact]
	public void EachAdNetworkShowsOnceInTenSecondsAndFailuresTurnToAppLovin()
	{
		// Boot's failed Chartboost cache was spent by the main ads, and both windows are open.
		Play.ToGame();
		Play.Clear();
		AdsManager.ShowChartboost();
		AdsManager.ShowChartboost();
		// A second show within ten seconds adds nothing.
		Assert.Equal(1, Play.Count("ChartboostAndroid.showInterstitial"));
		AdsManager.ShowAppLovin();
		AdsManager.ShowAppLovin();
		Assert.Equal(1, Play.Count("AppLovin.PreloadInterstitial"));
		Assert.Equal(1, Play.Count("ChartboostAndroid.showInterstitial"));
		Engine.Run(10);
		AdsManager.ShowAppLovin();
		// Counts run from Clear: after ten seconds, this AppLovin call is expected to raise
		// Chartboost's show count from 1 to 2.
		Assert.Equal(2, Play.Count("ChartboostAndroid.showInterstitial"));
		AdsManager.CacheChartboostAd();
		AdsManager.ShowChartboost();
		AdsManager.ShowChartboost();
		// After a new cache, the first Chartboost call ends in AppLovin's interstitial and the
		// second adds nothing, leaving Chartboost's count at 2.
		Assert.Equal(1, Play.Count("AppLovin.ShowInterstitial"));
		Assert.Equal(2, Play.Count("ChartboostAndroid.showInterstitial"));
	}

	[Fact]
	public void EachAdKeyChoosesItsNetwork()
	{
		Play.ToGame();
		Engine.Run(10);
		AdsManager.SetAds(3, 1, 2, 3);
		Play.Clear();
		AdsManager.ShowMainAds();
		AdsManager.ShowBanner();
		AdsManager.ShowGameOverAds();
		AdsManager.ShowGamePlayAds();
		// With keys 3, 1, 2, 3, the exact string allows no other output: the four calls give only
		// these three lines.
		Assert.Equal("Showing main ads\nChartboostAndroid.showInterstitial \nAppLovin.PreloadInterstitial\n", Play.Output);
		AdsManager.SetAds(1, 2, 3, 2);
		// Ten more seconds reopen both networks before the second set of keys is tried.
		Engine.Run(10);
		Play.Clear();
		AdsManager.CacheMainAds();
		AdsManager.CacheGameOverAds();
		AdsManager.ShowGamePlayAds();
		AdsManager.ShowBanner();
		Assert.Equal("ChartboostAndroid.cacheInterstitial \nAppLovin.SetAdPosition -10000 -40000\nAppLovin.ShowAd\n", Play.Output);
	}

	[Fact]
	public void ThePromoWindowScalesToTheScreen()
	{
		Play.ToGame();
		// Each row is a screen width, a height and the expected scale; the close button's inset
		// width is 64 times that scale, so 640 by 960 gives about 42.67.
		foreach ((int width, int height, float scale) in new[] { (640, 960, 2 / 3f), (768, 1024, 0.75f), (1536, 2048, 1.5f), (1280, 720, 1.125f), (1024, 768, 1f), (2048, 1536, 2f) })
		{
			Screen.width = width;
			Screen.height = height;
			GameObject window = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("AdWindow"), Vector3.zero, Quaternion.identity);
			Assert.Equal(64 * scale, window.GetComponent<WelcomeWindow>().btnClose.guiTexture.pixelInset.width, 0.01);
		}
	}
}
