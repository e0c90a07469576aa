/*
 * Awake selects the store, hands the ad network IDs to AdsManager, initializes it and starts
 * caching a first ad. Start waits three seconds before showing the tap prompt. After that, a click
 * or tap loads the Game scene once.
 */
using UnityEngine;
using System.Collections;

public class Boot : MonoBehaviour
{
	
	public GameObject TapMsg;
	bool isLoading;
	bool canTap;
	
	
	void Awake ()
	{

		VPrizes.SetPlatform(VPrizesPlatform.GooglePlay);

		// These values must be set before AdsManager.Init, which reads the current store's ID.
		AdsManager.ChartboostIOS_ID = "YOUR_CHARTBOOST_IOS_APP_ID";
		AdsManager.ChartboostIOS_SECRET = "YOUR_CHARTBOOST_IOS_APP_SIGNATURE";
		
		AdsManager.ChartboostGOOGLEPLAY_ID = "YOUR_CHARTBOOST_GOOGLEPLAY_APP_ID";
		AdsManager.ChartboostGOOGLEPLAY_SECRET = "YOUR_CHARTBOOST_GOOGLEPLAY_APP_SIGNATURE";
		
		AdsManager.ChartboostAMAZONSTORE_ID = "YOUR_CHARTBOOST_AMAZON_APP_ID";
		AdsManager.ChartboostAMAZONSTORE_SECRET = "YOUR_CHARTBOOST_AMAZON_APP_SIGNATURE";

		AdsManager.AppLovinSECRET = "YOUR_APPLOVIN_SDK_KEY";

		AdsManager.Init();
		// On the first launch ("firstrun" still 0), default codes are saved (Chartboost main ads,
		// AppLovin banner) and a Chartboost ad is cached directly. Later launches cache by the
		// saved main-ad code.
		if( PlayerPrefs.GetInt("firstrun") == 0)
		{
			AdsManager.SetFirstRunAds(1,2);
            PlayerPrefs.SetInt("firstrun",1);
            PlayerPrefs.SetInt("allownotifications", 1);
			AdsManager.CacheChartboostAd();
		}
		else
		{
			AdsManager.CacheMainAds();
		}
	}
	
	void Start ()
	{

		PlayerPrefs.SetInt("fromboot",1);
		StartCoroutine(DelayedMsg());
	}			
	
			
	IEnumerator DelayedMsg()
	{
		yield return new WaitForSeconds(3f);
		TapMsg.SetActive(true);
		canTap = true;
	}
	
	/// <summary>
	/// isLoading stops repeated clicks from starting the scene load more than once.
	/// </summary>
	void TapToContinue()
	{
		if(!isLoading)
		{
			isLoading= true;
			Application.LoadLevel("Game");
		}
	}
	
	void Update()
	{
		if(  canTap )
		{
			if( Input.GetMouseButtonDown(0))
			{
				TapToContinue();
			}
		}
	}
	
}
