/*
 * Runs the lobby loading screen. Each time the screen is shown, it clears Loading's scene-load
 * flag and starts BaseLoader's bundle loader. CheckVersion works through a fixed sequence: it
 * moves the bar forward with moveLoadingBar, loads each table asset from the tables bundle into
 * the Tables singleton, downloads the lobby scene and sets IAP data. Its final fill to 100 hides
 * the screen and brings the login view back. openBundleLoad and closeBundleLoad swap this screen
 * with the login view.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
///  來自大廳
/// </summary>
public class BundleLoading : MonoBehaviour
{
    private Image barImg;
    private Text percentTxt;

    void Awake() {
        // Both paths are relative to this object. A missing child makes Awake throw a
        // NullReferenceException.
        barImg = transform.Find("loadingbar/barImg").GetComponent<Image>();
        percentTxt = transform.Find("loadingbar/percentTxt").GetComponent<Text>();

    }

    void OnEnable() {
        // Runs on every activation, not only the first, so each showing restarts the bundle
        // loader.
        Loading.instance.isSceneLoad = false;
        StartCoroutine(BaseLoader.instance.StartBundleLoader());
    }

    /// <summary>
    ///  開大廳看loading
    /// </summary>
    /// <param name="isLobby"></param>
    public void openBundleLoad(bool isLobby = false) {
        
        // Only the lobby call shows and resets the bar. Any other call just logs and leaves the
        // screen as it is.
        if (isLobby) {
            gameObject.SetActive(true);
            LoginMgr.instance.isOpenLoginView(false);
            barImg.fillAmount = 0;
            percentTxt.text = "loading  0%";
        } else {
            Debug.Log("遊戲");
        }
    }

    public void closeBundleLoad() {
        gameObject.SetActive(false);
       LoginMgr.instance.isOpenLoginView(true);
    }

    private IEnumerator moveLoadingBar(int _value) {
        // Counting starts from the current fill, so the bar only moves forward. A target at or
        // below it does nothing. For example, at a fill of 0.2, moveLoadingBar(30) takes 10 steps
        // through 21..30 in about 0.1 s.
        int nowPercent = (int)(barImg.fillAmount*100);
        for (int i = nowPercent; i < _value; i++) {
            nowPercent++;
            barImg.fillAmount = nowPercent *0.01f;
            percentTxt.text = "loading " + (nowPercent) + " %";
            yield return new WaitForSeconds(0.01f);
        }
        // Only a target of 100 or more closes the screen. It hides itself, closes the information
        // view and reopens the login view.
        if (_value >= 100) {
            transform.gameObject.SetActive(false);
            Loading.instance.openInformation(false);
            LoginMgr.instance.isOpenLoginView(true);
        }
    }

    public void setLoadingBar(float _value) {
        // Maps 0..1 onto 0.6..0.9. For example, _value 0.5 gives 0.75, shown as "loading 75 %".
        float amount = 0.6f + _value * 0.3f;
        barImg.fillAmount = amount;
        percentTxt.text = "loading "+ (int)(amount * 100) + " %";
    }

    public IEnumerator CheckVersion () {
        // Starts as "0". The Setting callback then replaces it with the Version entry, or with an
        // empty string when that key is absent.
        string mVersion = "0";

        yield return StartCoroutine( moveLoadingBar(20));

        // Each load is yielded, so the next bar step or table starts only after this coroutine has
        // finished.
        yield return StartCoroutine(BaseLoader.instance.Load("tables.unity3d", "Setting", typeof(TextAsset),
      (result) =>
      {
          TextAsset text = result.GetAsset<TextAsset>();
          Debug.Log(text.text);
          mVersion = JsonUtility.FromJson<FantasySetting>(text.text).GetSetting("Version");
      }));
          
        yield return StartCoroutine( moveLoadingBar(30));

        yield return StartCoroutine(BaseLoader.instance.Load("tables.unity3d","StringTable", typeof(TextAsset),
        (result) => 
        { 
            TextAsset text = result.GetAsset<TextAsset>();
            Debug.Log(text.text);
            // The string table goes through initTable, which uses MiniJSON, because JsonUtility
            // cannot fill the Dictionary that StringTable keeps.
            Tables.instance.stringTable.initTable(text.text);
        }));

        yield return StartCoroutine( moveLoadingBar(40));

        yield return StartCoroutine(BaseLoader.instance.Load("tables.unity3d","VIPOffer", typeof(TextAsset),
        (result) =>
        {
            TextAsset text = result.GetAsset<TextAsset>();
            Debug.Log(text.text);
            Tables.instance.vipTable = JsonUtility.FromJson<VIPOffer>(text.text);
        }));

        // After this 60% step, the remaining tables and the scene download move the bar no further
        // until the final step to 100.
        yield return StartCoroutine( moveLoadingBar(60));

        yield return StartCoroutine(BaseLoader.instance.Load("tables.unity3d","ExpTable", typeof(TextAsset),
        (result) =>
        {
            TextAsset text = result.GetAsset<TextAsset>();
            Debug.Log(text.text);
            Tables.instance.expTable = JsonUtility.FromJson<PlayerExpTable>(text.text);
        }));



        yield return StartCoroutine(BaseLoader.instance.Load("tables.unity3d", "MainWheel", typeof(TextAsset),
       (result) =>
       {
           TextAsset text = result.GetAsset<TextAsset>();
           Debug.Log(text.text);
           Tables.instance.luckyWheelMainWheelTable = JsonUtility.FromJson<LuckyWheelMainWheelTable>(text.text);
       }));

        yield return StartCoroutine(BaseLoader.instance.Load("tables.unity3d", "FBWheel", typeof(TextAsset),
        (result) =>
        {
            TextAsset text = result.GetAsset<TextAsset>();
            Debug.Log(text.text);
            Tables.instance.luckyWheelFBWheelTable = JsonUtility.FromJson<LuckyWheelFBWheelTable>(text.text);
        }));

        yield return StartCoroutine(BaseLoader.instance.Load("tables.unity3d","VIPWheel", typeof(TextAsset),
          (result) =>
          {
              TextAsset text = result.GetAsset<TextAsset>();
              Debug.Log(text.text);
              Tables.instance.luckyWheelVIPWheelTable = JsonUtility.FromJson<LuckyWheelVIPWheelTable>(text.text);
          }));

        yield return StartCoroutine(BaseLoader.instance.Load("tables.unity3d","LuckyWheelBuyInfo", typeof(TextAsset),
         (result) =>
         {
             TextAsset text = result.GetAsset<TextAsset>();
             Tables.instance.luckyWheelBuyInfo = JsonUtility.FromJson<LuckyWheelBuyInfoTable>(text.text);
        }));

        yield return StartCoroutine(BaseLoader.instance.Load("tables.unity3d","BillBoard", typeof(TextAsset),
         (result) =>
         {
             TextAsset text = result.GetAsset<TextAsset>();
             Tables.instance.billBoardTable = JsonUtility.FromJson<BillBoardTable>(text.text);
         }));

        yield return StartCoroutine(BaseLoader.instance.Load("tables.unity3d","IapItem", typeof(TextAsset),
        (result) =>
        {
            TextAsset text = result.GetAsset<TextAsset>();
            Debug.Log(text.text);
            Tables.instance.iapItemTable = JsonUtility.FromJson<IapItemTable>(text.text);
        }));


        // The lobby scene is fetched only after every table has been loaded into Tables.
        yield return StartCoroutine(BaseLoader.instance.DownLoadLevel("lobby.scene", "lobby", false));

        // Runs after the IapItem table has been stored.
        Fantasy.instance.setIapData();

        // Reaching 100 triggers the hide branch in moveLoadingBar, which ends the loading screen.
        yield return StartCoroutine( moveLoadingBar(100));
    }

}
