/*
 * Routes interstitial ad requests to Chartboost or AppLovin, chosen per placement by integer codes
 * saved in PlayerPrefs (1 for Chartboost, 2 for AppLovin, 3 for neither). Init subscribes the
 * Chartboost cache-failure handler and starts Chartboost for Google Play or Amazon. The Cache
 * methods preload an ad and the Show methods display one. Static fields carry state between calls:
 * a failed Chartboost cache makes the next Chartboost show use AppLovin instead, and each
 * network's show runs at most once per retryTime seconds.
 */
using UnityEngine;
using PathologicalGames;

public class AdsManager : MonoBehaviour 
{
	public static string ChartboostIOS_ID;
	public static string ChartboostIOS_SECRET;
	
	public static string ChartboostGOOGLEPLAY_ID;
	public static string ChartboostGOOGLEPLAY_SECRET;
	
	public static string ChartboostAMAZONSTORE_ID;
	public static string ChartboostAMAZONSTORE_SECRET;
	
	public static string AppLovinSECRET;
	
	/// <summary>
	/// Minimum seconds between two show attempts on one network: with 10, a ShowChartboost at
	/// Time.time 12 blocks the next one until 22.
	/// </summary>
	static float retryTime = 10.0f;
	
	static bool isLoadingCache,isLoadingCacheChartBoost,isLoadingCacheAppLovin;
	/// <summary>
	/// Starting far in the past lets the first show pass the retryTime check even at Time.time 0.
	/// </summary>
	static float lastTimeTryChartboost = -1000.0f;
	static float lastTimeTryAppLovin = -1000.0f;
	static float lastTimeTryRevMob = -1000.0f;
	/// <summary>
	/// Set by the Chartboost cache-failure event and cleared by the next ShowChartboost, which then
	/// shows AppLovin.
	/// </summary>
	static bool chartboostCacheFailed;
	
	/// <summary>
	/// Network code kept by CacheCustomAds so that ShowCustomAds later uses the same network.
	/// </summary>
	static int customAds;
	
	
	
	/// <summary>
	/// Boot calls this before any caching, so the failure handler is already subscribed when a
	/// cache fails. On other stores nothing is initialized.
	/// </summary>
	public static void Init()
	{
		ChartboostAndroidManager.didFailToCacheInterstitialEvent += didFailToLoadInterstitialEvent;
		
		if ( VPrizes.currentStore == VPrizesPlatform.GooglePlay && ChartboostGOOGLEPLAY_ID != string.Empty )
		{
			ChartboostAndroid.init(ChartboostGOOGLEPLAY_ID,ChartboostGOOGLEPLAY_SECRET,true);
		}
		else if ( VPrizes.currentStore == VPrizesPlatform.AmazonStore && ChartboostAMAZONSTORE_ID != string.Empty )
		{
			ChartboostAndroid.init(ChartboostAMAZONSTORE_ID,ChartboostAMAZONSTORE_SECRET,true);
		}
	}
	
	public static void ShowChartboost()
	{
		isLoadingCacheChartBoost = false;
		// A failed cache means no Chartboost ad is ready, so AppLovin is shown once instead. This
		// path ignores retryTime.
		if ( chartboostCacheFailed )
		{
			chartboostCacheFailed = false;
			AppLovin.ShowInterstitial();
			
		}
		else
		{
			// The timestamp is updated before the store check, so an attempt on another store
			// still uses up the retry window.
			if ( Time.time >= lastTimeTryChartboost + retryTime )
			{
				lastTimeTryChartboost = Time.time;
				
				if ( VPrizes.currentStore == VPrizesPlatform.GooglePlay 
					 || VPrizes.currentStore == VPrizesPlatform.AmazonStore )
				{
					ChartboostAndroid.showInterstitial(null);
				}
			}
		}
	}  
	
	public static void CacheChartboostAd()
	{
		isLoadingCacheChartBoost = true;
		if ( VPrizes.currentStore == VPrizesPlatform.GooglePlay 
			 || VPrizes.currentStore == VPrizesPlatform.AmazonStore )
		{
			ChartboostAndroid.cacheInterstitial(null);
		}
	}
	
    /// <summary>
    /// Chartboost failure callback subscribed in Init. It also clears the loading flag so no cache
    /// is reported as still in progress.
    /// </summary>
    private static void 	didFailToLoadInterstitialEvent (string location)
	{
		chartboostCacheFailed = true;
		isLoadingCacheChartBoost = false;
	}
	public static void CacheAppLovinAd()
	{
	}
	
	
	public static void ShowAppLovin()
	{
		// After preloading, AppLovin is shown only if an interstitial is ready. Otherwise the call
		// falls through to ShowChartboost, which has its own retry window.
		if ( Time.time >= lastTimeTryAppLovin + retryTime )
		{
			lastTimeTryAppLovin = Time.time;
			isLoadingCache = false;
			AppLovin.PreloadInterstitial();
			if ( AppLovin.HasPreloadedInterstitial())
			{
				AppLovin.ShowInterstitial();
			}
			else
			{
				ShowChartboost();
			}
		}
	}
	

	/// <summary>
	/// Only banner code 2 shows an AppLovin banner, at the position passed to SetAdPosition. Code 3
	/// does nothing.
	/// </summary>
	public static void ShowBanner()
	{
		if( PlayerPrefs.GetInt("bannerads") == 2 )
		{
			AppLovin.SetAdPosition(-10000,-40000);
			AppLovin.ShowAd();
		}
		else if( PlayerPrefs.GetInt("bannerads") == 3 )
		{
		}
	}

	/// <summary>
	/// Writes only the main and banner codes. Until SetAds runs, the "gads" and "goads" reads
	/// return 0 and match no branch.
	/// </summary>
	public static void SetFirstRunAds(int mainAds,int bannerads)
	{
		PlayerPrefs.SetInt("mainads",mainAds);
		PlayerPrefs.SetInt("bannerads",bannerads);
	}

	/// <summary>
	/// Each argument is a network code saved under the key that the matching Cache and Show methods
	/// read.
	/// </summary>
	public static void SetAds(int mainAds,int gameoverAds, int gameplayAds ,int bannerads)
	{
		PlayerPrefs.SetInt("mainads",mainAds);
		PlayerPrefs.SetInt("goads",gameoverAds);
		PlayerPrefs.SetInt("gads",gameplayAds);
		PlayerPrefs.SetInt("bannerads",bannerads);
	}

	/// <summary>
	/// Takes the code from the caller instead of PlayerPrefs and remembers it in customAds for
	/// ShowCustomAds.
	/// </summary>
	public static void CacheCustomAds(int adtype)
	{
		customAds = adtype;

		if( adtype == 1 )
		{
			isLoadingCache = true;
			CacheChartboostAd();		
		}
		else if( adtype == 2 )
		{
			isLoadingCache = true;
			CacheAppLovinAd();
		}
		else if( adtype == 3 )
		{
			isLoadingCache = true;
		}
	}

	/// <summary>
	/// Code 2 leaves the loading flag unset. Codes 1 and 3 set it, and code 1 also caches through
	/// CacheChartboostAd.
	/// </summary>
	public static void CacheMainAds()
	{
		if( PlayerPrefs.GetInt("mainads") == 2 )
		{
			CacheAppLovinAd();
		}
		else if( PlayerPrefs.GetInt("mainads") == 1 )
		{
			isLoadingCache = true;
			CacheChartboostAd();		
		}
		else if( PlayerPrefs.GetInt("mainads") == 3 )
		{
			isLoadingCache = true;
		}
	}

	public static void CacheGamePlayAds()
	{
		if( PlayerPrefs.GetInt("gads") == 2 )
		{
			CacheAppLovinAd();
		}
		else if( PlayerPrefs.GetInt("gads") == 1 )
		{
			isLoadingCache = true;
			CacheChartboostAd();		
		}
		else if( PlayerPrefs.GetInt("gads") == 3 )
		{
			isLoadingCache = true;
		}
	}

	public static void CacheGameOverAds()
	{
		if( PlayerPrefs.GetInt("goads") == 2 )
		{
			CacheAppLovinAd();
		}
		else if( PlayerPrefs.GetInt("goads") == 1 )
		{
			isLoadingCache = true;
			CacheChartboostAd();		
		}
		else if( PlayerPrefs.GetInt("goads") == 3 )
		{
			isLoadingCache = true;
		}
	}  
	
	/// <summary>
	/// Uses the code from the last CacheCustomAds call. Without such a call customAds is 0 and
	/// nothing shows.
	/// </summary>
	public static void ShowCustomAds()
	{
		isLoadingCache = false;
		if( customAds == 2 )
		{
			ShowAppLovin();
		}
		else if( customAds == 1 )
		{
			ShowChartboost();
		} 
		else if( customAds == 3 )
		{
		} 
	}

	public static void ShowGamePlayAds()
	{
		isLoadingCache = false;
		if( PlayerPrefs.GetInt("gads") == 2 )
		{
			ShowAppLovin();
		}
		else if( PlayerPrefs.GetInt("gads") == 1 )
		{
			ShowChartboost();
		} 
		else if( PlayerPrefs.GetInt("gads") == 3 )
		{
		} 
	}

	public static void ShowMainAds()
	{
		isLoadingCache = false;
		Debug.Log("Showing main ads");
		
		if( PlayerPrefs.GetInt("mainads") == 2 )
		{
			ShowAppLovin();
		}
		else if( PlayerPrefs.GetInt("mainads") == 1 )
		{
			ShowChartboost();
		}
		else if( PlayerPrefs.GetInt("mainads") == 3 )
		{
		}
	}
	
	/// <summary>
	/// Same routing as ShowMainAds, but it reads the "goads" key written by SetAds.
	/// </summary>
	public static void ShowGameOverAds()
	{
		isLoadingCache = false;
		if( PlayerPrefs.GetInt("goads") == 1 )
		{
			ShowChartboost();
		}
		else if( PlayerPrefs.GetInt("goads") == 2 )
		{
			ShowAppLovin();
		}
		else if( PlayerPrefs.GetInt("goads") == 3 )
		{
		}
	}
	
	/// <summary>
	/// Reads "gads" and maps each code to the same network as ShowGamePlayAds.
	/// </summary>
	public static void ShowGameplayAds()
	{
		isLoadingCache = false;
		if( PlayerPrefs.GetInt("gads") == 1 )
		{
			ShowChartboost();
		}
		else if( PlayerPrefs.GetInt("gads") == 2 )
		{
			ShowAppLovin();
		}
		else if( PlayerPrefs.GetInt("gads") == 3 )
		{
		}
	}
}
