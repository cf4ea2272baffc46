/*
 * Runs the lobby top bar: it caches child components in initUI, wires its buttons in Start, and
 * fills coin, level, gold, VIP icon and head image from Fantasy.instance.playerData when opened.
 * Opening also lays out the buttons for the lobby and asks the server for the lobby coin button
 * status, which is requested again when the limited purchase countdown ends. Button clicks open
 * screens through Layer.instance, and the VIP icon is mirrored onto the in-game top bar.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class TopInfoNormal : MonoBehaviour
{
    Text coinTxt;
    Text levelTxt;
    Text ticketTxt;
    Text goldTxt;
    Image headImg;
    Image expImg;
    
    Button btn_setting;
    Button btn_exit;
    Button btn_mail;
    Button btn_user;
    Button btn_vip;

    GameObject mailCountObj;
    Button normal_Shop_Btn;
    GameObject shopBtnTmp;

    /// <summary>
    /// Set by initUI so setLobbyUI can look up the components itself when it runs before Awake.
    /// </summary>
    bool isAwake = false;

    void Awake()
    {
        initUI();
    }

    void Start()
    {
        addEventListener();
    }

    void initUI()
    {
        coinTxt = transform.Find("coins/Text").GetComponent<Text>();
        levelTxt = transform.Find("Level/Text").GetComponent<Text>();
        ticketTxt = transform.Find("ticket/Text").GetComponent<Text>();
        goldTxt = transform.Find("gold/Text").GetComponent<Text>();
        headImg = transform.Find("Button_user/mask/Image").GetComponent<Image>();
        expImg = transform.Find("Exp_bar/barImg").GetComponent<Image>();
        btn_vip = transform.Find("Button_VIP").GetComponent<Button>();
        btn_setting = transform.Find("Button_Setting").GetComponent<Button>();
        btn_exit = transform.Find("Button_Exit").GetComponent<Button>();
        btn_mail = transform.Find("Button_mail").GetComponent<Button>();
        btn_user = transform.Find("Button_user").GetComponent<Button>();
        normal_Shop_Btn = transform.Find("shopBtns/normal").GetComponent<Button>();
        mailCountObj = transform.Find("Button_mail/MailCount").gameObject;
        isAwake = true;
    }

    void addEventListener()
    {
        btn_vip.onClick.AddListener(onClickVip);
        btn_setting.onClick.AddListener(onClickSetting);
        btn_mail.onClick.AddListener(onClickMail);
        btn_user.onClick.AddListener(onClickUser);
        normal_Shop_Btn.onClick.AddListener(() => { onClickShop(ShopTypeEnum.Gold); });
        btn_exit.onClick.AddListener(onClickExit);

        // The coin and gold labels act as buttons too, opening the same shop tab as the button
        // beside them.
        transform.Find("coins/Text").GetComponent<Button>().onClick.AddListener(() => { onClickShop(ShopTypeEnum.Coin); });
        transform.Find("coins/Button").GetComponent<Button>().onClick.AddListener(() => { onClickShop(ShopTypeEnum.Coin); });
        transform.Find("gold/Text").GetComponent<Button>().onClick.AddListener(() => { onClickShop(ShopTypeEnum.Gold); });
        transform.Find("gold/Button").GetComponent<Button>().onClick.AddListener(() => { onClickShop(ShopTypeEnum.Gold); });

    }

    public void openUI()
    {
        // Returns early when already visible, so the player data refresh and the server request
        // are not repeated.
        if (gameObject.activeSelf)
            return;

        this.gameObject.SetActive(true);
        setLobbyUI();       
        setButtonStatus(false);
        GetLobbyCoinBtnStatus();
    }
    public void setLobbyUI()
    {
        if (!isAwake) initUI();

        long playerLv = Fantasy.instance.playerData.LV;
        if (playerLv > 0)
        {
            long levelExp = Tables.instance.expTable.getNowLevelExp(playerLv, Fantasy.instance.playerData.EXP),
                 nextLevelExp = Tables.instance.expTable.getNextLevelUpExp(playerLv);
        }
        coinTxt.text = GoldenUtility.getTransformCoinKMB(Fantasy.instance.playerData.Coin);
        levelTxt.text = Fantasy.instance.playerData.LV.ToString();
        goldTxt.text = Fantasy.instance.playerData.Gold.ToString("#,##0");
        setButton_VIP_diamond((int)Fantasy.instance.playerData.VIP);

        
        // StartCoroutine needs an active object, so the profile picture for the FB id is fetched
        // only while visible; otherwise the head image comes from headImgList by the saved head
        // type.
        if (Fantasy.instance.playerData.FB != string.Empty && gameObject.activeSelf)
        {
            StartCoroutine("setFBHeadImg");
        }
        else
        {
            headImg.sprite = Fantasy.instance.headImgList[Fantasy.instance.data.headType];
        }
    }


    IEnumerator setFBHeadImg()
    {
        // Waits for the download, then builds a sprite from the whole texture with its pivot at
        // the bottom-left corner.
        WWW img = new WWW(GoldenUtility.getFaceBookPictureURL(Fantasy.instance.playerData.FB));
        yield return img;

        headImg.sprite = Sprite.Create(img.texture, new Rect(0, 0, img.texture.width, img.texture.height), Vector2.zero);
    }


    public void updateCoin(long coin)
    {
        coinTxt.text = GoldenUtility.getTransformCoinKMB(coin);
    }

    public void setButton_VIP_diamond(int vipLevel)
    {
        // An out-of-range level leaves both icons unchanged; in range, the in-game bar's icon is
        // set to the same level so the two bars stay in step.
        if (vipLevel >= 0 && vipLevel < Fantasy.instance.vipDiamondImgList.Count)
        {
            btn_vip.transform.Find("diamond").GetComponent<Image>().sprite = Fantasy.instance.vipDiamondImgList[vipLevel];

            Layer.instance.topInfo.g_TopInfo.setVipImg(vipLevel);
        }

    }

    public void setMialCount()
    {
        // The badge counts friend invites, private chats and gifts together, so 4 + 3 + 5 = 12
        // shows as "9+", and a total of 0 hides it.
        int friendMailCount = Fantasy.instance.data.friendInvitedCount + Fantasy.instance.data.privateChatPlayerCount;
        int systemMailCount = Fantasy.instance.data.giftCount;
        int mailCount = friendMailCount + systemMailCount;
        if (mailCount > 0)
        {
            mailCountObj.SetActive(true);
            Text mail_Count_Text = mailCountObj.transform.Find("Text").GetComponent<Text>();
            if (mailCount >= 10)
            {
                mail_Count_Text.text ="9+";
            }
            else
            {
                mail_Count_Text.text = mailCount.ToString();
            }
        }
        else
        {
            mailCountObj.SetActive(false);
        }

    }

    public void setLimitedIApCoolDown(int endTime)
    {
        // The timer is keyed "LobbyIapTime"; each tick updates the countdown text, and on finish
        // the timer is removed and the button status is requested again.
        CoolDownTimer.instance.setCoolDownTimer("LobbyIapTime", endTime, onTimerValueChange,
            (string s) => {
                CoolDownTimer.instance.removeTimer("LobbyIapTime");
                GetLobbyCoinBtnStatus();
            });
    }

    void onTimerValueChange(int time, string name = "")
    {
   
        // time is in seconds: 90061 is 1 day 1:01:01 and shows "2Days", because the day count is
        // shown plus one, while 3725 is under a day and shows "01:02:05".
        System.TimeSpan ts = new System.TimeSpan(0, 0, time);
        int day = ts.Days;
        int hour = ts.Hours;
        int min = ts.Minutes;
        int sec = ts.Seconds;
        Text timerText = shopBtnTmp.transform.Find("mask/Text/TimeText").GetComponent<Text>();
        if (day > 0)
        {
            timerText.text = (day + 1) + "Days";
        }
        else
        {
            timerText.text = hour.ToString("00") + ":" + min.ToString("00") + ":" + sec.ToString("00");
        }
    }



    void GetLobbyCoinBtnStatus()
    {
        Dictionary<string, string> pData = new Dictionary<string, string>();
        // The request carries the stored IAP type as a string.
        pData.Add("IAPType", Fantasy.instance.data.IAPType.ToString());
        FantasyService.intstance.sendCommand(FantasyEnum.eC2S.GetLobbyCoinBtnStatus, pData);
    }

    void onClickExit()
    {
        string sceneName = Fantasy.instance.getSceneName();
        // Only the slot lobby and lobby scenes react: the first opens the switch option dialog,
        // the second closes the contest UI; any other scene ignores the click.
        if (sceneName == "slotlobby")
        {
            SwitchOptionUI.instance.openUI(true, true, false, false, Tables.instance.stringTable.getString("1800000"));
        }
        else if (sceneName == "lobby")
        {
            FantasyLobby.instance.closeContestUI();
        }
    }

    void onClickVip()
    {
        TopLayer_AudioPool.instance.PlatformStandard_Click();
        // VIP is turned into text and parsed as an int for openVipUI.
        Layer.instance.openVipUI(int.Parse(Fantasy.instance.playerData.VIP.ToString()));
    }

    void onClickSetting()
    {
        TopLayer_AudioPool.instance.PlatformStandard_Click();
        Layer.instance.openSettingUI(true);
    }

    void onClickMail()
    {
        TopLayer_AudioPool.instance.PlatformStandard_Click();
        Layer.instance.openMailBoxUI();
    }

    void onClickShop(ShopTypeEnum type)
    {
        TopLayer_AudioPool.instance.StoreMoney_Click();
        Layer.instance.openCoinShopUI(type);
    }

    void onClickUser()
    {
        TopLayer_AudioPool.instance.PlatformStandard_Click();
        Layer.instance.openPlayerInfoLayer(true);
    }

    public void setButtonStatus(bool isOpenContestOrSlotLobby)
    {
        // With the exit button shown, settings takes mail's lobby position at x 503 and mail moves
        // to 417; in the lobby layout exit is hidden, settings sits at 590 and mail at 503. Only x
        // changes, y and z are kept.
        if (isOpenContestOrSlotLobby)
        {
            transform.Find("Button_Exit").gameObject.SetActive(true);
            transform.Find("Button_mail").gameObject.SetActive(true);
            transform.Find("Button_Setting").gameObject.SetActive(true);
            btn_setting.transform.localPosition = new Vector3(503, btn_setting.transform.localPosition.y, btn_setting.transform.localPosition.z);
            btn_mail.transform.localPosition = new Vector3(417, btn_mail.transform.localPosition.y, btn_mail.transform.localPosition.z);
        }
        else
        {
            btn_exit.gameObject.SetActive(false);
            btn_mail.gameObject.SetActive(true);
            btn_setting.gameObject.SetActive(true);
            btn_setting.transform.localPosition = new Vector3(590, btn_setting.transform.localPosition.y, btn_setting.transform.localPosition.z);
            btn_mail.transform.localPosition = new Vector3(503, btn_mail.transform.localPosition.y, btn_mail.transform.localPosition.z);
        }
    }


    public void closeUI()
    {
        this.gameObject.SetActive(false);
    }
}
