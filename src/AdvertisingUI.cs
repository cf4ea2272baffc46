/*
 * Shows lobby advertisements one at a time from a list that initAdvertisingData builds in the
 * shared Fantasy data, grouped by trigger number. A caller starts a trigger's sequence with
 * setAdvertisingUIAndOpen, which resets adSeq and opens the first ad. Each ad fills the Current
 * fields, then shows either an announcement text or a downloaded picture and starts two named
 * CoolDownTimer timers. Clicking the ad, OK, the close button or a timer finishing all go through
 * closeUI, which clears the timers and calls showNextAd to advance adSeq. Once a trigger's list
 * runs out, the panel hides and lobby scrolling is turned back on.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AdvertisingUI : MonoBehaviour
{
    public Sprite DefaultBackground;

    /// <summary>
    /// The numeric values are the keys of advertisingList and are compared with each ad's Trigger
    /// field.
    /// </summary>
    public enum TriggerType
    {
        LoggingIntoLobby = 1,
        GameReturnLobby = 2,
        LuckyWheelReturnLobby = 9,
    }

    /// <summary>
    /// Key names read from the JSON inside each entry's Data string.
    /// </summary>
    public static string TRIGGER = "Trigger";
    public static string PICTUREURL = "PictureURL";
    public static string URL = "URL";
    public static string AUTOCLOSETIME = "AutoCloseTime";
    public static string SHOWCLOSEICON = "ShowCloseIcon";
    public static string SHOWCOUNTDOWNTEXT = "ShowCountDownText";

    private string CurrentPICTUREURL = string.Empty;
    private string CurrentURL = string.Empty;
    /// <summary>
    /// Used as the absolute target of the CountDownAd timer, on the same scale as the nowTime plus
    /// offset given to AutoCloseAd.
    /// </summary>
    private long CurrentEndTime;
    private long CurrentAutoCloseTime;
    /// <summary>
    /// ShowCloseIcon and ShowCountDownText act as flags: only the value 1 turns them on.
    /// </summary>
    private long CurrentShowCloseIcon;
    private long CurrentShowCountDownText;
    private string CurrentAnnounceText = string.Empty;
    private string CurrentPID = string.Empty;
    private string CurrentIAPID = string.Empty;

    private Button advertisingBtn;
    private Image advertisingImg;
    private Button xBtn;
    private Button OKBtn;
    private Text AnnounceText;
    private GameObject countDownTimePanel;
    private Text countDownTimeText;

    /// <summary>
    /// Index into the current trigger's list. setAdvertisingUIAndOpen resets it to 0 and showNextAd
    /// raises it.
    /// </summary>
    int _adSeq = 0;
    public int adSeq
    {
        get { return _adSeq; }
        set { _adSeq = value; }
    }

    /// <summary>
    /// The trigger whose list is being walked; showNextAd reads it to decide what comes next.
    /// </summary>
    private int currentTriggerType = 0;

    /// <summary>
    /// Children are found by fixed path names, so a renamed child makes these lookups fail with a
    /// null reference.
    /// </summary>
    void Awake()
    {
        advertisingBtn = transform.Find("Button_advertising").GetComponent<Button>();
        advertisingImg = transform.Find("Button_advertising").GetComponent<Image>();
        OKBtn = transform.Find("OKBtn").GetComponent<Button>();
        AnnounceText = transform.Find("AnnounceText").GetComponent<Text>();
        xBtn = transform.Find("Button_x").GetComponent<Button>();
        countDownTimePanel = transform.Find("Button_advertising/Image").gameObject;
        countDownTimeText = transform.Find("Button_advertising/Image/Text").GetComponent<Text>();
    }

    void Start()
    {
        addEventListener();
    }

    private void addEventListener()
    {
        advertisingBtn.onClick.AddListener(onClickImgBtn);
        OKBtn.onClick.AddListener(onClickOKBtn);
        // Plays the exit click sound, then calls closeUI, which moves on to the next ad.
        transform.Find("Button_x").GetComponent<Button>().onClick.AddListener(() =>
        {
            TopLayer_AudioPool.instance.Exit_Click();
            closeUI();
        });
    }

    /// <summary>
    /// Replaces advertisingList with a new dictionary and adds at most one ad: the entry at the
    /// rotating Fantasy.instance.adsindex. The index is raised before use and wraps to 0 once it
    /// reaches the count, so with three entries an index of 2 becomes 3 and then 0. An empty list
    /// still reaches _data[0] and throws. An entry whose Data is not a string is ignored, which
    /// leaves the dictionary empty.
    /// </summary>
    public void initAdvertisingData(List<object> _data)
    {
        Fantasy.instance.data.advertisingList = new Dictionary<int, List<AdvertiseInfo>>();
        Fantasy.instance.adsindex++;
        if (Fantasy.instance.adsindex >= _data.Count)
            Fantasy.instance.adsindex = 0;

        var mainData = _data[Fantasy.instance.adsindex] as Dictionary<string, object>;

        string strData = string.Empty;
        if (typeof(string) == mainData["Data"].GetType())
        {
            strData = (string)mainData["Data"];
            // The (long) casts require integer JSON values. The three timing fields accept an
            // empty string as 0. AnnounceText is read from a key made of the current language plus
            // "Text".
            var data = (Dictionary<string, object>)MiniJSON.Json.Deserialize(strData);
            AdvertiseInfo info = new AdvertiseInfo()
            {
                Trigger = (long)data[TRIGGER],
                isShowOneTime = System.Convert.ToBoolean((long)data["ShowOneTime"]),
                No = (int)(long)mainData["NO"],
                StartTime = (long)mainData["StartTime"],
                EndTime = (long)mainData["EndTime"],
                PictureURL = (string)data[PICTUREURL],
                URL = (string)data[URL],
                AutoCloseTime = data[AUTOCLOSETIME].ToString().Length == 0 ? 0 : long.Parse(data[AUTOCLOSETIME].ToString()),
                ShowCloseIcon = data[SHOWCLOSEICON].ToString().Length == 0 ? 0 : long.Parse(data[SHOWCLOSEICON].ToString()),
                ShowCountDownText = data[SHOWCOUNTDOWNTEXT].ToString().Length == 0 ? 0 : long.Parse(data[SHOWCOUNTDOWNTEXT].ToString()),
                AnnounceText = (string)data[Fantasy.instance.data.language + "Text"],
                PID = mainData["PID"].ToString(),
                IAPID = mainData["IAPID"].ToString(),
            };

            //for NoFBShow
            if (data.ContainsKey("NoFBShow"))
            {
                // NoFBShow is optional; without the key it is not set here.
                info.NoFBShow = System.Convert.ToBoolean((long)data["NoFBShow"]);
            }

            // An ad is kept when PID is "0", or when PID is anything else and IAPID is non-empty.
            // An ad with a non-zero PID and no IAPID is dropped.
            if (info.PID == "0" || ((info.PID != "0" && info.IAPID != string.Empty)))
            {
                // Trigger is a long and becomes an int key through its string form; a list is
                // created the first time each key is seen.
                if (!Fantasy.instance.data.advertisingList.ContainsKey(int.Parse(info.Trigger.ToString())))
                {
                    Fantasy.instance.data.advertisingList.Add(int.Parse(info.Trigger.ToString()), new List<AdvertiseInfo>());
                }
                Fantasy.instance.data.advertisingList[int.Parse(info.Trigger.ToString())].Add(info);
            }
                
        }
    }

    void onClickOKBtn()
    {
        TopLayer_AudioPool.instance.PlatformStandard_Click();
        isOpenUI(false);
    }

    /// <summary>
    /// A URL starting with "http" (which also covers "https") opens in the external browser.
    /// Anything else is treated as an in-game destination keyword. URLs shorter than four
    /// characters, including an empty one, reach the switch and match no case. Unknown keywords and
    /// the empty cases do nothing beyond closing.
    /// </summary>
    void onClickImgBtn()
    {
        TopLayer_AudioPool.instance.PlatformStandard_Click();

        if (CurrentURL.Length >= 4 && CurrentURL.Substring(0, 4) == "http")
        {
            Application.OpenURL(CurrentURL);
        }
        else
        {
            switch (CurrentURL)
            {
                case "SlotLobby":
                    Loading.instance.loadSlotLobby();
                    break;
                case "BlackJack":
                    break;
                case "Baccarat":
                    break;
                case "CoinStore":
                    Layer.instance.openCoinShopUI(ShopTypeEnum.Activity);
                    break;
                case "Friends":
                    Online.instance.openFriendUI();
                    break;
                case "Tournament":
                    Lobby_AudioPool.instance.IntoTournament_Click();
                    FantasyService.intstance.sendCommand(FantasyEnum.eC2S.GetContestInfo, null, true);
                    break;
                case "SpicialJP":
                    break;
                case "Fbclub":
                    break;
                case "Fbinvite":
                    break;
                case "VIP":
                    Layer.instance.openVipUI(int.Parse(Fantasy.instance.playerData.VIP.ToString()));
                    break;
                case "GooglePlay":
                    break;
                case "APPstore":
                    break;
                case "Achievement":
                    FantasyLobby.instance.openMissionUI();
                    break;
                case "OnLineGamer":
                    Online.instance.openOnlineUI();
                    break;
                case "Rate":
                    break;
                case "FBLogin":
                    // Starts Facebook initialisation only when the FB login flag is 0 or the
                    // player has no FB id.
                    if (Fantasy.instance.data.FBLogin == 0 || Fantasy.instance.playerData.FB == "")
                        FB_Manager.inst.FB_Init(false);
                    break;
                case "Fbshare":
                    break;
                case "Fastpurchase":
                    break;
                case "IAP":
                    // Buys the product stored from this ad's PID and IAPID.
                    Fantasy.instance.pIAP.onBuy(CurrentPID, CurrentIAPID, false);
                    break;
            }
        }
        // Every click path ends here, and through closeUI this moves on to the next ad rather than
        // only hiding the panel.
        isOpenUI(false);
    }

    /// <summary>
    /// Entry point for a trigger: starts at the first ad of its list.
    /// </summary>
    public void setAdvertisingUIAndOpen(int triggerType)
    {
        adSeq = 0;
        setNextAdvertisingUIAndOpen(triggerType);
    }

    /// <summary>
    /// Returns silently, with visibility unchanged, when the trigger has no list or adSeq is past
    /// its end. Skipped ads go through showNextAd, which raises adSeq and calls back into this
    /// method, so a run of skipped ads recurses once per ad.
    /// </summary>
    public void setNextAdvertisingUIAndOpen(int triggerType)
    {
        currentTriggerType = triggerType;     
      
        if (!Fantasy.instance.data.advertisingList.ContainsKey(currentTriggerType))
            return;
        if (adSeq >= Fantasy.instance.data.advertisingList[currentTriggerType].Count)
            return;

        AdvertiseInfo info = Fantasy.instance.data.advertisingList[triggerType][adSeq];

        // A show-once ad is skipped if its No is already recorded; otherwise its No is recorded
        // now, so it appears only the first time it is reached. NoFBShow ads are skipped for
        // players who have a Facebook id.
        if (Fantasy.instance.data.showOffAdvertisingList.Contains(info.No) && info.isShowOneTime)
        {
            showNextAd();
            return;
        }
        else if(info.NoFBShow && Fantasy.instance.playerData.FB != string.Empty)
        {
            showNextAd();
            return;
        }
        else if (info.isShowOneTime)
        {
            Fantasy.instance.data.showOffAdvertisingList.Add(info.No);
        }

        CurrentPICTUREURL = info.PictureURL;
        CurrentURL = info.URL;
        CurrentAutoCloseTime = info.AutoCloseTime;
        CurrentShowCloseIcon = info.ShowCloseIcon;
        CurrentShowCountDownText = info.ShowCountDownText;
        CurrentEndTime = info.EndTime;
        CurrentAnnounceText = info.AnnounceText;
        CurrentPID = info.PID;
        CurrentIAPID = info.IAPID;
        // Opening puts the panel at x 2000. LoadText or setAdvertisingImg moves it back to 0 once
        // the content is ready.
        isOpenUI(true);
        if (CurrentAnnounceText.Length > 0)
        {
            OKBtn.gameObject.SetActive(true);
        }
        else
        {
            OKBtn.gameObject.SetActive(false);
        }
        if (CurrentShowCloseIcon == 1)
        {
            xBtn.gameObject.SetActive(true);
        }
        else
        {
            xBtn.gameObject.SetActive(false);
        }
        // The countdown panel appears only for picture ads: any announcement text hides it even
        // when ShowCountDownText is 1.
        if (CurrentShowCountDownText == 1 && CurrentAnnounceText.Length <= 0)
        {
            countDownTimePanel.gameObject.SetActive(true);
        }
        else
        {
            countDownTimePanel.gameObject.SetActive(false);
        }
        //LobbyReward UI need time wait to load
        if (currentTriggerType == (int)TriggerType.LuckyWheelReturnLobby && Fantasy.instance.data.hasSpun)
        {
            // Invoke calls LoadData by name after 4 seconds, and the panel stays at x 2000 until
            // then.
            Invoke("LoadData", 4.0f);
        }
        else
        {
            LoadData();
        }
    }
    /// <summary>
    /// Text takes priority: a non-empty announcement means the picture URL is never fetched.
    /// </summary>
    void LoadData()
    {
        if (CurrentAnnounceText.Length > 0)
        {
            LoadText();
        }
        else
        {
            LoadImage();
        }
    }
    void LoadImage()
    {
        AnnounceText.text = string.Empty;
        AnnounceText.gameObject.SetActive(false);

        StartCoroutine(setAdvertisingImg());
    }

    /// <summary>
    /// Shows the announcement over DefaultBackground and starts the timers. With AutoCloseTime 10
    /// and nowTime N, AutoCloseAd ends at N+10. CountDownAd always runs to CurrentEndTime, and
    /// whichever timer finishes calls closeUI.
    /// </summary>
    void LoadText()
    {
        AnnounceText.text = CurrentAnnounceText;
        AnnounceText.gameObject.SetActive(true);
        advertisingImg.sprite = DefaultBackground;
        transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
        // Seconds since 1970 UTC, truncated to int.
        int nowTime = (int)(DateTime.UtcNow.Subtract(new DateTime(1970, 1, 1))).TotalSeconds;
        if (CurrentAutoCloseTime > 0)
        {
            CoolDownTimer.instance.setCoolDownTimer("AutoCloseAd", nowTime + (int)CurrentAutoCloseTime, onAutoCloseTimerValueChange, closeUI);
        }
        CoolDownTimer.instance.setCoolDownTimer("CountDownAd", (int)CurrentEndTime, onTimerValueChange, closeUI);
    }

    /// <summary>
    /// Removes each "zh" from the language code and puts the result in place of every %s in the
    /// picture URL, storing the new URL back in CurrentPICTUREURL. After the download, the texture
    /// becomes the sprite with its pivot at the lower-left corner. The panel then moves on screen
    /// and the same two timers start as in LoadText.
    /// </summary>
    public IEnumerator setAdvertisingImg()
    {
        var client = Fantasy.instance.data.language.Replace("zh", "");
        CurrentPICTUREURL = CurrentPICTUREURL.Replace("%s", client);
        WWW img = new WWW(CurrentPICTUREURL);
        yield return img;
        advertisingImg.sprite = Sprite.Create(img.texture, new Rect(0, 0, img.texture.width, img.texture.height), Vector2.zero);
        transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
        int nowTime = (int)(DateTime.UtcNow.Subtract(new DateTime(1970, 1, 1))).TotalSeconds;
        if (CurrentAutoCloseTime > 0)
        {
            CoolDownTimer.instance.setCoolDownTimer("AutoCloseAd", nowTime + (int)CurrentAutoCloseTime, onAutoCloseTimerValueChange, closeUI);
        }
        CoolDownTimer.instance.setCoolDownTimer("CountDownAd", (int)CurrentEndTime, onTimerValueChange, closeUI);
    }

    /// <summary>
    /// Ticks from AutoCloseAd change nothing on screen; its finish callback does the work.
    /// </summary>
    private void onAutoCloseTimerValueChange(int second, string name)
    {
    }

    /// <summary>
    /// Formats the remaining seconds only when the countdown flag is 1. Above 172800 it shows whole
    /// days, so 200000 gives "2 Days". From 86401 to 172800 it shows "1 Day". Otherwise it shows
    /// hh:mm:ss: 3725 gives "01:02:05" and 86400 gives "24:00:00".
    /// </summary>
    private void onTimerValueChange(int second, string name)
    {
        if (CurrentShowCountDownText != 1)
        {
            return;
        }
        if (second > 172800)
        {
            countDownTimeText.text = (second / 86400).ToString() + " Days";
        }
        else if (second > 86400)
        {
            countDownTimeText.text = "1 Day";
        }
        else
        {
            int hour = (second / 3600);
            int min = (second - hour * 3600) / 60;
            int sec = (second - hour * 3600 - min * 60);

            countDownTimeText.text = hour.ToString("00") + ":" + min.ToString("00") + ":" + sec.ToString("00");
        }
    }

    /// <summary>
    /// Opening also disables BgScrollController so the lobby stops scrolling. Closing goes through
    /// closeUI, which advances to the next ad instead of simply hiding.
    /// </summary>
    public void isOpenUI(bool isOpen)
    {
        gameObject.SetActive(isOpen);
        if (isOpen)
        {
            BgScrollController.instance.enabled = false;
            transform.localPosition = new Vector3(2000.0f, 0.0f, 0.0f);

        }
        else
        {
            transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
            closeUI();
        }

    }

    /// <summary>
    /// The name parameter lets this method serve as the timers' finish callback and is ignored.
    /// Both timers are removed before moving on, so the next ad starts with none of the previous
    /// ones.
    /// </summary>
    public void closeUI(string name = "")
    {
        CoolDownTimer.instance.removeTimer("AutoCloseAd");
        CoolDownTimer.instance.removeTimer("CountDownAd");
        showNextAd();
    }

    /// <summary>
    /// Removes both named timers so neither stays registered after this object is destroyed.
    /// </summary>
    public void OnDestroy()
    {
        CoolDownTimer.instance.removeTimer("AutoCloseAd");
        CoolDownTimer.instance.removeTimer("CountDownAd");
    }

    /// <summary>
    /// After adSeq is raised, a trigger with no list falls back to the LoggingIntoLobby list at
    /// that raised adSeq. When the index reaches the list's count, the panel hides and
    /// BgScrollController is re-enabled; in this code, this is the only place that turns scrolling
    /// back on.
    /// </summary>
    private void showNextAd()
    {
        adSeq++;
        if (!Fantasy.instance.data.advertisingList.ContainsKey(currentTriggerType))
        {
            setNextAdvertisingUIAndOpen((int)TriggerType.LoggingIntoLobby);
            return;
        }
        if (adSeq < Fantasy.instance.data.advertisingList[currentTriggerType].Count)
        {
            setNextAdvertisingUIAndOpen(currentTriggerType);
        }
        else
        {
            gameObject.SetActive(false);
            BgScrollController.instance.enabled = true;
        }
    }
}
