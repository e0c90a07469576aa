// Stand-ins for the Chartboost and AppLovin ad services. No ad network answers here: each call
// writes a line naming itself and its arguments, a Chartboost cache reports its failure, and
// AppLovin never has an interstitial preloaded.
using System;

public class ChartboostAndroid
{
	public static void init(string appId, string appSignature, bool shouldRequestInterstitialsInFirstSession) => Console.WriteLine($"ChartboostAndroid.init {appId} {appSignature} {shouldRequestInterstitialsInFirstSession}");

	public static void cacheInterstitial(string location)
	{
		Console.WriteLine("ChartboostAndroid.cacheInterstitial " + location);
		ChartboostAndroidManager.didFailToCacheInterstitialEvent?.Invoke(location);
	}

	public static void showInterstitial(string location) => Console.WriteLine("ChartboostAndroid.showInterstitial " + location);
}

public class ChartboostAndroidManager
{
	public static Action<string> didFailToCacheInterstitialEvent;
}

public class AppLovin
{
	public static void ShowInterstitial() => Console.WriteLine("AppLovin.ShowInterstitial");

	public static void PreloadInterstitial() => Console.WriteLine("AppLovin.PreloadInterstitial");

	public static bool HasPreloadedInterstitial() => false;

	public static void SetAdPosition(float x, float y) => Console.WriteLine($"AppLovin.SetAdPosition {x} {y}");

	public static void ShowAd() => Console.WriteLine("AppLovin.ShowAd");
}
