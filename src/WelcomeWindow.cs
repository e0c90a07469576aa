/*
 * Shows a downloaded banner with a close button and sends taps on them back to a callback object
 * as messages. LoadBanner must run first: it stores the action mode and starts the download, and
 * Update reacts to taps only after a download succeeds. A tap on the close button sends
 * CloseAdWindow. Any other tap sends PressAdWindow, opening the action URL first when the action
 * is 0, and then locks out every later banner tap, since nothing in this class clears the lock.
 */
using UnityEngine;
using System.Collections;

public class WelcomeWindow : MonoBehaviour {

	private bool isLocked = false;
	
	public GameObject bg;
	public GameObject btnClose;
	public GameObject centerObject;
	
	public float assetRealHeight = 640;
	
	private bool isBannerLoaded = false;
	
	public GameObject callback;
	public string actionurl;

	private bool cantclick = false;
	
	private int banneraction = 0;
	
	/// <summary>
	/// Scales the inset the graphic already has by a screen factor and then offsets it, so each
	/// call compounds on the one before. For example, a portrait 640x1136 screen with realHeight
	/// 640 gives koe = (640/640)/(1136/640), about 0.56, while a landscape screen 640 pixels high
	/// gives 1.
	/// </summary>
	private void AdaptGraphicPixel(GUITexture graphic, float xpos, float ypos, float realHeight) {
		
		float koe = 0;
		if (Screen.width < Screen.height) {
			float pw;
			if (Screen.width == 768) pw = realHeight; //iPad !!
			else if (Screen.width == 1536) pw = realHeight*2; // iPad Retina
			else pw = Screen.width;
			koe = (pw/realHeight)/((float)Screen.height/(float)Screen.width); //kef vysoty
			
		} else {
			koe = (Screen.height)/realHeight; // kef shiriny
		}
		if (Screen.width == 1024) koe = 1.0f; // iPad
		else if (Screen.width == 2048) koe = 2.0f; // iPad

		graphic.pixelInset = new Rect(xpos+graphic.pixelInset.x*koe, ypos+graphic.pixelInset.y*koe, graphic.pixelInset.width*koe, graphic.pixelInset.height*koe);
		
	}
		
	private void Awake () { 
		AdaptGraphicPixel(btnClose.guiTexture, 0, 0, assetRealHeight);
	}
	
	public void LoadBanner (string customurl, int action) {
		banneraction = action;
		StartCoroutine(LoadBannerDyn(customurl,action));
	}
	
   IEnumerator LoadBannerDyn(string customurl, int action) {
		
		if (customurl!=string.Empty) {
		bg = new GameObject("appicon");
		bg.AddComponent("GUITexture");
		bg.transform.localScale = Vector3.zero;
		bg.transform.position = new Vector3(0.5f, 0.5f, 4f);
		bg.transform.parent = transform;
		bg.guiTexture.pixelInset = new Rect(-448, -297.5f, 896, 595);
		bg.guiTexture.enabled = false;
		
		Texture2D tex2d = new Texture2D (1, 1, TextureFormat.DXT1, false);
		tex2d.Apply();
		bg.guiTexture.texture = tex2d;
		
        WWW www = new WWW(customurl);          
        yield return www;		
		// A failed download leaves the banner hidden and not loaded, so it takes no taps.
		if (www.error != null) yield break;
		
        www.LoadImageIntoTexture((Texture2D)bg.guiTexture.texture);
		
		bg.guiTexture.enabled = true;
		btnClose.guiTexture.enabled = true;
		isBannerLoaded = true;
		}
		// Also runs when the URL is empty, scaling whatever bg already holds; a failed download
		// returns before reaching this line.
		AdaptGraphicPixel(bg.guiTexture, 0, 0, 640);
	}
	
	public void DestroyBG () {
		bg.guiTexture.enabled = false;
		btnClose.guiTexture.enabled = false;
		Destroy(bg);
	}
	
	void Update () {
		
		if (Input.GetMouseButtonDown(0) && !isLocked && isBannerLoaded) {
			if (btnClose.guiTexture.enabled && btnClose.guiTexture.HitTest(Input.mousePosition)) {
					callback.SendMessage("CloseAdWindow",false);				
			} else { 
				if (banneraction == 0) {
					isLocked = true;					
					Application.OpenURL(actionurl);
					callback.SendMessage("PressAdWindow",false);
				}
				else {
					isLocked = true;
					callback.SendMessage("PressAdWindow",false);
				}	
				
			}
		}
	}
	
}
