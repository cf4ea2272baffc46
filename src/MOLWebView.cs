/*
 * Shows a MOL shop page in a native web view. openMOL records the coin count, builds the URL from
 * the player's GID and VIP and loads it. closeUI hides the panel, destroys the web view and asks
 * the server for fresh player info.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class MOLWebView : MonoBehaviour {

	private string MOL_URL;
	private WebViewObject webViewObject;

	void Awake(){

		this.transform.Find("Btn_X").GetComponent<Button>().onClick.AddListener(closeUI);
	}

	// Use this for initialization
	void Start () 
	{
		
		
	}

	public void openMOL(){
		
		gameObject.SetActive(true);
		Fantasy.instance.MolLastCoin = Fantasy.instance.playerData.Coin;
		MOL_URL = Fantasy.instance.data.MOL_URL_Link+"?gid="+Fantasy.instance.playerData.GID.ToString()+"&vip="+Fantasy.instance.playerData.VIP.ToString();

		// Built only once. After closeUI destroys the component, Unity's null check is true again,
		// so the next open builds a new one.
		if (webViewObject == null) {
			webViewObject = (new GameObject("WebViewObject")).AddComponent<WebViewObject>();
			webViewObject.Init((msg) => {
				Debug.Log(string.Format("CallFromJS[{0}]", msg));
			},false,string.Empty,(msg) => {
				Debug.Log(string.Format("CallOnError[{0}]", msg));
			},(msg) => {
				Debug.Log(string.Format("CallOnLoaded[{0}]", msg));
			}, true);
		}
		webViewObject.SetMargins(5, 145, 5, 5);
		webViewObject.SetVisibility(true);
        // Spaces are the only characters escaped in the URL.
        webViewObject.LoadURL(MOL_URL.Replace(" ", "%20"));
        return;
		
	}


    
	void closeUI(){
		
		gameObject.SetActive(false);
		if(webViewObject){
			GameObject.Destroy(webViewObject);
		}
		FantasyService.intstance.sendCommand(FantasyEnum.eC2S.PlayerInfo,null,true);
	}
}
