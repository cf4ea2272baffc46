/*
 * Runs the top information bar shown in the lobby and in game scenes. initUI looks up child
 * widgets by fixed paths; setMialCount and updateHeadImg can also trigger it early. Start binds
 * the buttons, and openUI or OpenUiInGame shows the bar and refreshes the coin, gold, level and
 * head image from Fantasy.instance. While in a game, it asks the server for the jackpot every 5
 * seconds and tweens the displayed value. Clicks play sounds through TopLayer_AudioPool, open
 * panels through Layer, and raise the onEvent and stopAutoEvent callbacks. closeUI stops the
 * timers and drops the callbacks.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Linq;
using System;
using UnityEngine.SceneManagement;

public class TopInfoUIGame : MonoBehaviour
{
    GameObject jackPot;
    UnityEngine.UI.Text jackPotTxt;
    UnityEngine.UI.Text detailCoinTxt;
    UnityEngine.UI.Text normalCointTxt;
    GameObject detailCoinObj;
    GameObject menuObj;
    UnityEngine.UI.Button btn_PayTable;

    UnityEngine.UI.Image headImg;

    UnityEngine.UI.Text mailCountTxt;
    GameObject mailCountObj;

    Animator anim;

    UnityEngine.UI.Text levelTxt;
    UnityEngine.UI.Text ticketTxt;
    UnityEngine.UI.Text goldTxt;

    [SerializeField]
    UnityEngine.UI.Image vipImg;

    bool isAwake = false;

    #region Event
    /// <summary>
    /// Raised after every pay-table toggle. OpenUiInGame subscribes the caller's handler and
    /// closeUI clears it.
    /// </summary>
    public delegate void PayTableCB();
    public event PayTableCB onEvent;

    /// <summary>
    /// Raised whenever the menu changes state or a shop button is clicked, so the subscriber can
    /// stop its automatic play.
    /// </summary>
    public delegate void StopAutoCB();
    public event StopAutoCB stopAutoEvent;
    #endregion

    #region PayTable關閉時的效果

    [SerializeField]
    private UnityEngine.UI.Image PayTableImage;

    /// <summary>
    /// Index 0 is the pay-table button's image while the table is closed, and index 1 while it is
    /// open. The list needs at least two sprites.
    /// </summary>
    [SerializeField]
    private List<Sprite> changTableSprite;

    private bool isPayTableOn = false;
    #endregion

    void Awake()
    {
        // setMialCount and updateHeadImg can run before Awake and call initUI themselves. This flag
        // keeps the widget lookups from running twice.
        if (!isAwake)
        {
            initUI();
        }
        isAwake = true;
    }
    void Start()
    {
        addEventListener();
    }

    void initUI()
    {
        // Every path must exist under this object. All later methods use these cached references
        // without checking them.
        btn_PayTable = transform.Find("Button_playtable").GetComponent<UnityEngine.UI.Button>();

        jackPot = transform.Find("jacpot").gameObject;
        jackPotTxt = jackPot.transform.Find("Text").GetComponent<UnityEngine.UI.Text>();

        detailCoinObj = transform.Find("coins").gameObject;
        detailCoinTxt = transform.Find("coins/Text").GetComponent<UnityEngine.UI.Text>();
        normalCointTxt = transform.Find("Top_UI/UiPanel/coins/Text").GetComponent<UnityEngine.UI.Text>();

        mailCountObj = transform.Find("Top_UI/UiPanel/MailCount").gameObject;
        mailCountTxt = mailCountObj.transform.Find("Text").GetComponent<UnityEngine.UI.Text>();

        anim = transform.Find("Top_UI").GetComponent<Animator>();
        menuObj = transform.Find("Top_UI/Button_menu").gameObject;

        headImg = transform.Find("Top_UI/UiPanel/Button_user/mask/Image").GetComponent<UnityEngine.UI.Image>();

        levelTxt = transform.Find("Top_UI/UiPanel/Level/Text").GetComponent<UnityEngine.UI.Text>();
        ticketTxt = transform.Find("Top_UI/UiPanel/ticket/Text").GetComponent<UnityEngine.UI.Text>();
        goldTxt = transform.Find("Top_UI/UiPanel/gold/Text").GetComponent<UnityEngine.UI.Text>();

    }

    public void updateData()
    {
        // Skipped while the bar is hidden. updateTicket currently has no body, so tickets are
        // never refreshed here.
        if (!this.gameObject.activeSelf)
            return;

        updatePlayerNowCoins();
        updatePlayerExp();
        updateTicket();
        updateGold();
    }
    void addEventListener()
    {
        Transform top_UI = transform.Find("Top_UI");

        // Relies on initUI having run first, which Awake guarantees before Start.
        btn_PayTable.onClick.AddListener(onClickPayTable);
        menuObj = top_UI.transform.Find("Button_menu").gameObject;
        top_UI.transform.Find("Button_menu").GetComponent<UnityEngine.UI.Button>().onClick.AddListener(onClickMenu);
        top_UI.transform.Find("UiPanel/Button_mail").GetComponent<UnityEngine.UI.Button>().onClick.AddListener(onClickMail);
        top_UI.transform.Find("UiPanel/Button_Setting").GetComponent<UnityEngine.UI.Button>().onClick.AddListener(onClickSetting);
        top_UI.transform.Find("UiPanel/Button_user").GetComponent<UnityEngine.UI.Button>().onClick.AddListener(onClickUser);
        top_UI.transform.Find("UiPanel/Button_VIP").GetComponent<UnityEngine.UI.Button>().onClick.AddListener(onClickVIP);

        // Both the detailed coin panel and the compact top-bar coin area open the coin shop. The
        // gold text and button open the gold shop.
        transform.Find("coins/Text").GetComponent<UnityEngine.UI.Button>().onClick.AddListener(onClickAddMoney);
        transform.Find("coins/Button").GetComponent<UnityEngine.UI.Button>().onClick.AddListener(onClickAddMoney);

        top_UI.transform.Find("UiPanel/coins/Text").GetComponent<UnityEngine.UI.Button>().onClick.AddListener(onClickAddMoney);
        top_UI.transform.Find("UiPanel/coins/Button").GetComponent<UnityEngine.UI.Button>().onClick.AddListener(onClickAddMoney);
        top_UI.transform.Find("UiPanel/gold/Text").GetComponent<UnityEngine.UI.Button>().onClick.AddListener(onClickAddGold);
        top_UI.transform.Find("UiPanel/gold/Button").GetComponent<UnityEngine.UI.Button>().onClick.AddListener(onClickAddGold);
        top_UI.transform.Find("UiPanel/Button_Exit").GetComponent<UnityEngine.UI.Button>().onClick.AddListener(onClickLeave);
    }

    public void openUI(bool isUpdateCoin = true)
    {
        this.gameObject.SetActive(true);
        updateHeadImg();

        if (isUpdateCoin)
            updateData();

        // Game id 0 hides the pay-table button and the jackpot and stops jackpot polling.
        // Otherwise the pay table is reset to its closed image. This method shows the jackpot but
        // does not start polling.
        if (Fantasy.instance.gameID == 0)
        {
            btn_PayTable.gameObject.SetActive(false);
            cancelShowJackPot();
            jackPot.SetActive(false);
        }
        else
        {
            menuObj.SetActive(true);
            PayTableImage.sprite = changTableSprite[0];
            btn_PayTable.gameObject.SetActive(true);
            isPayTableOn = false;

            if (!Fantasy.instance.isContest)
                jackPot.SetActive(true);
        }
    }

    IEnumerator setFBHeadImg()
    {
        WWW img = new WWW(GoldenUtility.getFaceBookPictureURL(Fantasy.instance.playerData.FB));
        yield return img;
        // The sprite covers the whole downloaded texture, with its pivot at the bottom-left
        // corner.
        headImg.sprite = Sprite.Create(img.texture, new Rect(0, 0, img.texture.width, img.texture.height), Vector2.zero);
    }

    public void OpenUiInGame(PayTableCB payTableCB, StopAutoCB stopAutoCB)
    {
        // Closes the bar held by Layer first, then shows this one. Each call adds the given
        // callbacks again with +=; closeUI removes them.
        Layer.instance.topInfo.closeUI();
        this.gameObject.SetActive(true);
        updateHeadImg();
        updateData();
        jackPotTxt.text = "0";
        // Polling starts immediately, even in contest mode, and is cancelled a few lines later
        // when the mode is contest.
        startShowJackPot();

        onEvent += payTableCB;
        stopAutoEvent += stopAutoCB;
        btn_PayTable.gameObject.SetActive(true);
        menuObj.SetActive(true);
        PayTableImage.sprite = changTableSprite[0];
        isPayTableOn = false;

        if (Fantasy.instance.isContest)
        {
            cancelShowJackPot();
            jackPot.SetActive(false);
            detailCoinObj.SetActive(false);
        }
        else
        {
            jackPot.SetActive(true);
            detailCoinObj.SetActive(true);
        }
        
    }

    public void closeJPandCoin()
    {
        // Flips each object on its own, so calling it twice restores the original visibility.
        jackPot.SetActive(!jackPot.activeSelf);
        detailCoinObj.SetActive(!detailCoinObj.activeSelf);
    }

    void updateTicket()
    {
    }
    void updateGold()
    {
        // For example, 1234567 is shown as "1,234,567".
        goldTxt.text = Fantasy.instance.playerData.Gold.ToString("#,##0");
    }

    public void updateJackPot(long jackPotCoin)
    {
        // The tween starts from the number currently on screen, which is parsed with thousands
        // separators, for example "1,200" gives 1200. The text must therefore always hold a
        // formatted integer.
        long nowJackPot = long.Parse(jackPotTxt.text, System.Globalization.NumberStyles.AllowThousands);
        TweenTxt.valueTo(jackPotTxt.gameObject, nowJackPot, jackPotCoin, 5, true, false);
    }


    private void sendJackPotRequire()
    {
        Dictionary<string, string> dataDic = new Dictionary<string, string>();
        dataDic.Add("GameNo", Fantasy.instance.gameID.ToString());
        FantasyService.intstance.sendCommand(FantasyEnum.eC2S.GetJackPot, dataDic, false);
    }
    public void startShowJackPot()
    {
        // Stops any running tween first, so it cannot overwrite the reset "0". The first request
        // is sent at once, then every 5 seconds.
        TweenTxt.stop(jackPotTxt.gameObject);
        jackPotTxt.text = "0";
        InvokeRepeating("sendJackPotRequire", 0, 5);
    }

    public void setMialCount()
    {
        if (!isAwake)
        {
            initUI();
        }

        // The badge counts friend invites, private chats and gifts together. For example, 3 + 4 +
        // 5 = 12 shows "9+". A total of 0 hides the badge.
        int mailCount = Fantasy.instance.data.friendInvitedCount + Fantasy.instance.data.privateChatPlayerCount + Fantasy.instance.data.giftCount;

        if (mailCount > 0)
        {
            mailCountObj.SetActive(true);
            Text mailCountTxt = mailCountObj.transform.Find("Text").GetComponent<Text>();
            if (mailCount >= 10)
            {
                mailCountTxt.text = "9+";
            }
            else
            {
                mailCountTxt.text = mailCount.ToString();
            }
        }
        else
        {
            mailCountObj.SetActive(false);
        }
    }

    public void cancelShowJackPot()
    {
        // Unity's bool test on the component skips the reset when initUI has not found the text
        // yet.
        if (jackPotTxt)
        {
            jackPotTxt.text = "0";
        }

        CancelInvoke("sendJackPotRequire");
    }

    public void updatePlayerNowCoins()
    {
        normalCointTxt.text = GoldenUtility.getTransformCoinKMB(Fantasy.instance.playerData.Coin);
        // In contest mode the detailed coin text is left untouched, and the contest UI shows the
        // coins instead.
        if (Fantasy.instance.isContest)
        {
            Layer.instance.contestGameUI.setContestCoin();
        }
        else
        {            
            detailCoinTxt.text = Fantasy.instance.playerData.Coin.ToString("#,##0");
        }        
    }

    public void levelUpAddCoin(long coin)
    {
        // Adds to the number already shown rather than the player's stored coin. For example,
        // "1,000" plus 500 becomes "1,500" in the detailed text and the compact form of 1500 in
        // the top bar.
        normalCointTxt.text = GoldenUtility.getTransformCoinKMB(long.Parse(detailCoinTxt.text, System.Globalization.NumberStyles.AllowThousands) + coin);
        detailCoinTxt.text = (long.Parse(detailCoinTxt.text, System.Globalization.NumberStyles.AllowThousands) + coin).ToString("#,##0");
    }

    public void updatePlayerExp()
    {
        levelTxt.text = Fantasy.instance.playerData.LV.ToString();
    }

    public void updateHeadImg()
    {
        if (!isAwake)
        {
            initUI();
        }
        // A non-empty FB value loads the picture through the coroutine. Otherwise the head image
        // is picked from headImgList by headType.
        if (Fantasy.instance.playerData.FB != string.Empty)
        {
            StartCoroutine("setFBHeadImg");
        }
        else
        {
            headImg.sprite = Fantasy.instance.headImgList[Fantasy.instance.data.headType];
        }
    }

    #region OnClick
    void onClickPayTable()
    {
        // While the pay table is open the menu button is hidden. Opening and closing play
        // different sounds, and onEvent fires in both directions.
        if (isPayTableOn)
        {
            menuObj.SetActive(true);
            PayTableImage.sprite = changTableSprite[0];
            TopLayer_AudioPool.instance.Exit_Click();
            isPayTableOn = false;
        }
        else
        {
            menuObj.SetActive(false);
            PayTableImage.sprite = changTableSprite[1];
            TopLayer_AudioPool.instance.PlatformStandard_Click();
            isPayTableOn = true;
        }

        if (onEvent != null)
            onEvent();
    }
    void onClickMenu()
    {
        TopLayer_AudioPool.instance.PlatformStandard_Click();
        changeMenuStatus();
    }
    void changeMenuStatus()
    {
        if (stopAutoEvent != null)
        {
            stopAutoEvent();
        }

        // A status of 0 or 2 opens the menu (1) and schedules this method to run again in 3 s.
        // That second run, seeing 1, closes it (2) and cancels any pending call. An opened menu
        // therefore closes itself after 3 seconds unless it is toggled first.
        int status = anim.GetInteger("Status");
        if (status == 0 || status == 2)
        {
            anim.SetInteger("Status", 1);
            Invoke("changeMenuStatus", 3);
        }
        else
        {
            anim.SetInteger("Status", 2);
            CancelInvoke("changeMenuStatus");
        }
    }
    void onClickMail()
    {
        TopLayer_AudioPool.instance.PlatformStandard_Click();
        Layer.instance.openMailBoxUI();
        changeMenuStatus();
    }
    void onClickSetting()
    {
        TopLayer_AudioPool.instance.PlatformStandard_Click();
        Layer.instance.openSettingUI(true);
        changeMenuStatus();
    }
    void onClickUser()
    {
        TopLayer_AudioPool.instance.PlatformStandard_Click();
        Layer.instance.openPlayerInfoLayer(true);
        changeMenuStatus();
    }
    void onClickVIP()
    {
        TopLayer_AudioPool.instance.PlatformStandard_Click();
        // The VIP value is turned into text and parsed back into an int for openVipUI.
        Layer.instance.openVipUI(int.Parse(Fantasy.instance.playerData.VIP.ToString()));
        changeMenuStatus();
    }
    void onClickAddMoney()
    {
        TopLayer_AudioPool.instance.StoreMoney_Click();
        if (stopAutoEvent != null)
        {
            stopAutoEvent();
        }
        Layer.instance.openCoinShopUI(ShopTypeEnum.Coin);
    }
    void onClickAddGold()
    {
        TopLayer_AudioPool.instance.StoreMoney_Click();
        if (stopAutoEvent != null)
        {
            stopAutoEvent();
        }
        Layer.instance.openCoinShopUI(ShopTypeEnum.Gold);
    }
    void onClickLeave()
    {
        // Resets the time scale to 1 before the scene is left.
        Time.timeScale = 1;
        TopLayer_AudioPool.instance.Exit_Click();

        string sceneName = SceneManager.GetActiveScene().name;
        // In the lobby scene, the exit only closes the contest UI. In contest mode it shows the
        // result with the winnings. Otherwise the target depends on the scene and, for the game
        // scene, on whether the game id is 15.
        if (sceneName == "lobby")
        {
            FantasyLobby.instance.closeContestUI();

            return;
        }

        if (Fantasy.instance.isContest)
        {
            Layer.instance.contestGameUI.openResultMsg(Fantasy.instance.contestWinCoin);
        }
        else
        {
            if (sceneName == "gamescene")
            {


                if (Fantasy.instance.gameID == 15)
                {
                    Loading.instance.loadFantasyLobby();
                    FantasyService.intstance.
                        sendCommand(FantasyEnum.eC2S.G15leave, null, true);
                    Layer.instance.topInfo.closeUI();
                    Layer.instance.setting.switchLanguage(true);
                }
                else
                {
                    Layer.instance.topInfo.closeUI();
                    Loading.instance.loadSlotLobby();
                }
            }
            else if (sceneName == "slotlobby")
            {
                SwitchOptionUI.instance.openUI(true, true, false, false, Tables.instance.stringTable.getString("1800000"));
            }
        }
    }
    #endregion

    public void setVipImg(int vipLevel)
    {
        // VIP levels outside the sprite list leave the current image unchanged.
        if (vipLevel >= 0 && vipLevel < Fantasy.instance.vipDiamondImgList.Count)
        {
            vipImg.sprite = Fantasy.instance.vipDiamondImgList[vipLevel];
        }
    }

    public void closeUI()
    {
        // Cancels the pending menu auto-close and jackpot polling before the callbacks are
        // dropped, so no timer fires on a hidden bar.
        CancelInvoke("changeMenuStatus");
        cancelShowJackPot();
        onEvent = null;
        stopAutoEvent = null;
        this.gameObject.SetActive(false);
    }
}
