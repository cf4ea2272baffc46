/*
 * Drives a Unity profile panel that shows either the local player's own profile or another
 * player's, depending on the friendFalg and friendGID values that isOpenUI stores just before it
 * activates the object. Awake looks up every widget by child path and wires the listeners once.
 * OnEnable then sends the matching server command, and in own mode it fills the widgets at once
 * through setPlayerInfo, which reads Fantasy.instance.playerData or playerDataByGID together with
 * the exp and VIP tables. Server replies come back through the public methods renameComplete,
 * addFriendCallBack, removeFriendCallBack and setAccountCB.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;

public class ProfilePage : MonoBehaviour {

    private InputField playerNameTxt;               //player name
    private Text PlayerLevelTxt;                    //player level
    private Text playerExpPercentTxt;               //player exp percent
    private Text playerExpTxt;                      //player exp
    private Text playerVipExpTxt;                   //player vipexp
    private Text playerCoinTxt;                     //player coin
    private Text goldsTxt;                          //player gold
    private Text playerGIDTxt;                      //player gid
    private Button getChipsBtn;                     //chips Buy Button
    private Button renameBtn;                       //rename Button
    private Button facebookLikeBtn;                 //facebookLike Button
    private Button facebookBtn;                     //facebook Button
    private Button cameraBtn;                       //camera Button
    private Button friendBtn;                       //friend Button
    private Button questionBtn;                     //question Button 
    private Toggle mailTogBtn;                      //mail Toggle
    private Image expBarImg;                        //player exp pic
    private Image headImg;                          //player head pic
    private Image nowVipImg;                        //player now Vip
    private Image NextImg;                          //player Next Vip
    private Image flagImg;                          //flag Imgage
    /// <summary>
    /// Written only by isOpenUI. While true, setPlayerInfo reads playerDataByGID and shows the
    /// read-only layout with the friend and mail controls, and OnEnable asks for that player's data
    /// instead of the own profile.
    /// </summary>
    private bool friendFalg = false;                //playerinfo check the page from friendList
    /// <summary>
    /// Sent as GID by OnEnable and as TARGETGID by sendMessageToPlayer, so a message goes to
    /// whichever player the page was last opened for.
    /// </summary>
    private long friendGID = 0;                     //playerinfo check the player that friend GID
    /// <summary>
    /// Holds the name sent with PlayerRename until renameComplete copies it into the field and into
    /// playerData; OnEnable clears it on every activation.
    /// </summary>
    private string editNameStr;                     //change Name word save
    private GameObject avatarUI;

    /// <summary>
    /// A button's position in this list is both the value stored as headType and the index used
    /// into headImgList, so the two lists must be in the same order.
    /// </summary>
    [SerializeField]
    private List<Button> avatarToggleList = new List<Button>();

    #region system message UI
    GameObject MessageUI;
    InputField messageInput;
    #endregion

    void Awake()
    {
        // Find returns null for a missing child path, so a renamed child makes GetComponent throw
        // here, and Awake stops before addEventListener runs.
        playerNameTxt = transform.Find("NameInputField").GetComponent<InputField>();
        PlayerLevelTxt = transform.Find("level/LvTxt").GetComponent<Text>();
        playerExpPercentTxt = transform.Find("level/percent").GetComponent<Text>();
        playerExpTxt = transform.Find("level/exp").GetComponent<Text>();
        playerVipExpTxt = transform.Find("VIP/VIP_list/VIP_bar/Text").GetComponent<Text>();
        playerCoinTxt = transform.Find("coins/Text").GetComponent<Text>();
        playerGIDTxt = transform.Find("GID").GetComponent<Text>();

        getChipsBtn = transform.Find("Button/Button_shop").GetComponent<Button>();
        goldsTxt = transform.Find("golds/Text").GetComponent<Text>();
        renameBtn = transform.Find("Button/name_Button").GetComponent<Button>();
        friendBtn = transform.Find("Button/Button_friend").GetComponent<Button>();
        facebookLikeBtn = transform.Find("Button/Button_like").GetComponent<Button>();
        facebookBtn = transform.Find("Button/Button_fb").GetComponent<Button>();
        cameraBtn = transform.Find("Button/Button_camera").GetComponent<Button>();
        // lockBtn is declared in the CreateWebSiteAccount region further down, but it must be
        // found here, before addEventListener adds its listener.
        lockBtn = transform.Find("Button/Button_lock").GetComponent<Button>();
        mailTogBtn = transform.Find("Button/Button_mail").GetComponent<Toggle>();
        questionBtn = transform.Find("VIP/Button_question").GetComponent<Button>();

        expBarImg = transform.Find("level/bar/percent").GetComponent<Image>();
        avatarUI = transform.Find("avatarChangePage").gameObject;
        headImg = transform.Find("Head/headSprite").GetComponent<Image>();

        //system message UI
        MessageUI = transform.Find("MessageUI").gameObject;
        messageInput = transform.Find("MessageUI/InputField").GetComponent<InputField>();
        flagImg = transform.Find("Button/flag").GetComponent<Image>();

        // Awake runs once per component, so every listener below is added a single time no matter
        // how often the page is shown.
        addEventListener();
    }
    void addEventListener()
    {
        // Both shop buttons close this panel through openPlayerInfoLayer(false) right after
        // opening the coin or gold shop.
        getChipsBtn.onClick.AddListener(() =>
        {
            TopLayer_AudioPool.instance.StoreMoney_Click();

            Layer.instance.openCoinShopUI(ShopTypeEnum.Coin);
            Layer.instance.openPlayerInfoLayer(false);
        });
        renameBtn.onClick.AddListener(onClickRename);
        facebookLikeBtn.onClick.AddListener(onClickFaceBookLike);
        friendBtn.onClick.AddListener(onClickFriend);
        facebookBtn.onClick.AddListener(onConnetFaceBook);
        cameraBtn.onClick.AddListener(openAvatarSelectUI);
        lockBtn.onClick.AddListener(onClickCreateWebSitePw);

        mailTogBtn.onValueChanged.AddListener(openMailUI);
        questionBtn.onClick.AddListener(openVIPUI);

        // The string argument is ignored; both handlers read playerNameTxt directly.
        playerNameTxt.onEndEdit.AddListener((string a) => { onEndEditName(playerNameTxt); });
        playerNameTxt.onValueChanged.AddListener((string a) => { onValidateInput(playerNameTxt); });


        transform.Find("Button/Button_shop_gold").GetComponent<Button>().onClick.AddListener(()=>
        {
            TopLayer_AudioPool.instance.StoreMoney_Click();

            Layer.instance.openCoinShopUI(ShopTypeEnum.Gold);
            Layer.instance.openPlayerInfoLayer(false);
        });

        // head is declared inside the loop, so each lambda captures its own button; capturing i
        // instead would give every closure the final value of i, which equals the list count.
        for (int i = 0; i < avatarToggleList.Count; i++)
        {
            Button head = avatarToggleList[i];
            head.onClick.AddListener(() => { onSelectAvatarHead(head); });
        }
        //select head
        avatarUI.transform.Find("Selectyouravatar/ToggleButton/Button_fb").GetComponent<Button>().onClick.AddListener(onConnetFaceBook);
        // Cancel only hides the picker; headType and the head sprite stay unchanged.
        avatarUI.transform.Find("Selectyouravatar/ToggleButton/Button_cancel").GetComponent<Button>().onClick.AddListener(()=>
        {
            TopLayer_AudioPool.instance.Exit_Click();
            avatarUI.SetActive(false);
        });

       

        //system message btnEvent
        messageInput.onEndEdit.AddListener((string a) => { onEndEditMsg(messageInput); });
        messageInput.onValueChanged.AddListener((string a) => { onValidateInputMsg(messageInput); });
        // Sending happens only through this button, because onEndEditMsg does nothing.
        MessageUI.transform.Find("Btn_Send").GetComponent<Button>().onClick.AddListener(sendMessageToPlayer);

    }
    private void onValidateInput(InputField input)
    {
        // On every change this trims the text and deletes each match of the TEXT_FILTER pattern,
        // ignoring case. Because Trim runs each time, a trailing space vanishes as soon as it is
        // typed, so "ab " becomes "ab".
        string temp = System.Text.RegularExpressions.Regex.Replace(input.text.Trim(), Fantasy.instance.data.TEXT_FILTER, string.Empty, System.Text.RegularExpressions.RegexOptions.IgnoreCase);
        input.text = temp;
    }
    public void setPlayerInfo()
    {
        // The message panel always starts hidden, whichever mode is shown.
        MessageUI.SetActive(false);
        // In friend mode the shop, rename, Facebook, lock and camera controls are hidden and only
        // the friend and mail controls remain visible.
        if (friendFalg)
        {
            getChipsBtn.gameObject.SetActive(false);
            transform.Find("Button/Button_shop_gold").gameObject.SetActive(false);
            renameBtn.gameObject.SetActive(false);
            friendBtn.gameObject.SetActive(true);
            facebookLikeBtn.gameObject.SetActive(false);
            facebookBtn.gameObject.SetActive(false);
            lockBtn.gameObject.SetActive(false);
            cameraBtn.gameObject.SetActive(false);
            mailTogBtn.gameObject.SetActive(true);

            flagImg.sprite = CountryFlag.instance.getCountryFlagByName(Fantasy.instance.playerDataByGID.Country);

            long LV = Fantasy.instance.playerDataByGID.LV;


            playerNameTxt.text = GoldenUtility.getPlayerNameLength(Fantasy.instance.playerDataByGID.PlayerName);
            PlayerLevelTxt.text = LV.ToString();
            playerGIDTxt.text = "GID:" + Fantasy.instance.playerDataByGID.GID.ToString();
            // player exp bar
            if (LV > 0)
            {
                // nowExp is the exp gathered inside the current level and nextExp is the exp that
                // level needs, both taken from the exp table.
                long nowExp = Tables.instance.expTable.getNowLevelExp(LV, Fantasy.instance.playerDataByGID.EXP);//now player level req exp
                long nextExp = Tables.instance.expTable.getNextLevelUpExp(LV);//next player level req exp
                // Worked example: nowExp 450 and nextExp 1,000 give 0.45, which is shown as
                // "45.0%" with the bar 45% full.
                float percent = (float)nowExp / (float)nextExp;
                string percentString = (percent * 100).ToString("#0.0");
                // Values of 99.95 and above round to "100.0" under "#0.0" (for example
                // 99,999/100,000) and are shown as 99.9 instead; the bar still uses the unrounded
                // fraction.
                if (percentString == "100.0")
                {
                    percentString = "99.9";
                }
                playerExpPercentTxt.text = percentString + "%";

                // Both branches build the same "now/next" string with thousands separators, for
                // example "1,250/5,000".
                if (nowExp > 0)
                {
                    playerExpTxt.text = nowExp.ToString("#,##0") + "/" + nextExp.ToString("#,##0");
                }
                else
                {
                    playerExpTxt.text = nowExp.ToString("#,##0") + "/" + nextExp.ToString("#,##0");
                }
                #region set player exp bar numeber and texture
                expBarImg.fillAmount = percent;//bar length
                playerExpTxt.gameObject.SetActive(true);
                // A nextExp of zero marks a level with no next step. The numeric text is hidden,
                // "MAX" replaces the percentage and the bar is forced full, overriding the values
                // set above.
                if (nextExp == 0)
                {
                    playerExpTxt.gameObject.SetActive(false);
                    playerExpPercentTxt.text = "MAX";
                    expBarImg.fillAmount = 1;

                }
                #endregion
            }

            //vipbar
            updateVIPBar(friendFalg, (int)Fantasy.instance.playerDataByGID.VIP, Fantasy.instance.playerDataByGID.VIP_EXP, Tables.instance.vipTable.getNextLevleUpExp((int)Fantasy.instance.playerDataByGID.VIP));

            playerCoinTxt.text = Fantasy.instance.playerDataByGID.Coin.ToString("#,##0");
            goldsTxt.text = Fantasy.instance.playerDataByGID.Gold.ToString("#,##0");
            // A non-empty Facebook id loads the picture in a coroutine; otherwise ProfilePic
            // becomes an index into headImgList.
            if (Fantasy.instance.playerDataByGID.FB != string.Empty)
            {
                StartCoroutine(setFBHeadImg(Fantasy.instance.playerDataByGID.FB));
            }
            else
            {
                // ProfilePic goes through its string form and int.Parse, so text that is not an
                // integer throws FormatException here.
                headImg.sprite = Fantasy.instance.headImgList[int.Parse(Fantasy.instance.playerDataByGID.ProfilePic.ToString())];
            }
            // If isMyFriend is above zero, style 3 is shown: the rotated add image, still
            // clickable, so onClickFriend sends RemoveFriend. Zero or less shows style 1, which
            // leads to AddFriend.
            if (Fantasy.instance.playerDataByGID.isMyFriend > 0)
            {
                changeFriendButtonImage(3);
            }
            else
            {
                changeFriendButtonImage(1);
            }
        }
        else
        {
            // In own mode the flag comes from the local country and the mail toggle is hidden.
            flagImg.sprite = CountryFlag.instance.getMyCountry();
            mailTogBtn.gameObject.SetActive(false);

            getChipsBtn.gameObject.SetActive(true);
            transform.Find("Button/Button_shop_gold").gameObject.SetActive(true);
            renameBtn.gameObject.SetActive(true);
            friendBtn.gameObject.SetActive(false);
            // FBLogin 2 shows only the Like button. Any other value shows the Facebook and camera
            // buttons, and the lock button only while isCreatedWebSiteAccount is 0.
            if (Fantasy.instance.data.FBLogin == 2)//if FB login, can't not lock account and not can't lock account
            {
                facebookBtn.gameObject.SetActive(false);
                cameraBtn.gameObject.SetActive(false);
                lockBtn.gameObject.SetActive(false);
                facebookLikeBtn.gameObject.SetActive(true);
            }
            else
            {
                facebookBtn.gameObject.SetActive(true);
                cameraBtn.gameObject.SetActive(true);
                facebookLikeBtn.gameObject.SetActive(false);
                if (Fantasy.instance.playerData.isCreatedWebSiteAccount == 0)
                {
                    lockBtn.gameObject.SetActive(true);
                }
                else
                {
                    lockBtn.gameObject.SetActive(false);
                }
            }

            long LV = Fantasy.instance.playerData.LV;

            playerNameTxt.text = GoldenUtility.getPlayerNameLength(Fantasy.instance.playerData.PlayerName);
            PlayerLevelTxt.text = LV.ToString();
            playerGIDTxt.text = "GID:" + Fantasy.instance.playerData.GID.ToString();

            // player exp bar
            if (LV > 0)
            {
                // Same exp computation as in the friend branch, but using the local playerData.
                long nowExp = Tables.instance.expTable.getNowLevelExp(LV, Fantasy.instance.playerData.EXP);//now player level req exp
                long nextExp = Tables.instance.expTable.getNextLevelUpExp(LV);//next player level req exp
                float percent = (float)nowExp / (float)nextExp;
                string percentString = (percent * 100).ToString("#0.0");
                if (percentString == "100.0")
                {
                    percentString = "99.9";
                }
                playerExpPercentTxt.text = percentString + "%";

                if (nowExp > 0)
                {
                    playerExpTxt.text = nowExp.ToString("#,##0") + "/" + nextExp.ToString("#,##0");
                }
                else
                {
                    playerExpTxt.text = nowExp.ToString() + "/" + nextExp.ToString("#,##0");
                }
                #region set player exp bar numeber and texture
                expBarImg.fillAmount = percent;//bar length
                playerExpTxt.gameObject.SetActive(true);
                if (nextExp == 0)
                {
                    playerExpTxt.gameObject.SetActive(false);
                    playerExpPercentTxt.text = "MAX";
                    expBarImg.fillAmount = 1;

                }
                #endregion


            }

            //vipbar
            updateVIPBar(friendFalg, (int)Fantasy.instance.playerData.VIP, Fantasy.instance.playerData.VIP_EXP, Tables.instance.vipTable.getNextLevleUpExp((int)Fantasy.instance.playerData.VIP));

            playerCoinTxt.text = Fantasy.instance.playerData.Coin.ToString("#,##0");
            goldsTxt.text = Fantasy.instance.playerData.Gold.ToString("#,##0");
            if (Fantasy.instance.playerData.FB != string.Empty)
            {
                StartCoroutine(setFBHeadImg(Fantasy.instance.playerData.FB));
            }
            else
            {
                // headType is the index chosen in onSelectAvatarHead, so it must stay within
                // headImgList.
                headImg.sprite = Fantasy.instance.headImgList[Fantasy.instance.data.headType];
            }
        }

    }
    /// <summary>
    /// Fills the VIP widgets from a level and its progress; the friendFalg parameter shadows the
    /// field of the same name. A level outside 0 to vipDiamondImgList.Count - 1 leaves every VIP
    /// widget as it was.
    /// </summary>
    void updateVIPBar(bool friendFalg, int vipLevel, long nowExp, long nextExp)
    {
        if (vipLevel >= 0 && vipLevel < Fantasy.instance.vipDiamondImgList.Count)
        {
            // The last diamond is the top level. Both now and next show it, and the text shows the
            // final TotalExp entry over itself, for example "50,000/50,000" if that entry is
            // 50,000. The VIP_list_MAX widgets are filled as well.
            if (vipLevel == Fantasy.instance.vipDiamondImgList.Count - 1)
            {
                transform.Find("VIP/VIP_list/now_VIP/diamond").GetComponent<Image>().sprite = Fantasy.instance.vipDiamondImgList[vipLevel];
                transform.Find("VIP/VIP_list/now_VIP/Text").GetComponent<Text>().text = GoldenUtility.getVIPName(vipLevel);

                transform.Find("VIP/VIP_list/next_VIP/diamond").GetComponent<Image>().sprite = Fantasy.instance.vipDiamondImgList[vipLevel];
                transform.Find("VIP/VIP_list/next_VIP/Text").GetComponent<Text>().text = GoldenUtility.getVIPName(vipLevel);

                // The division is done in float: nowExp 250 with nextExp 1,000 gives a fill of
                // 0.25.
                transform.Find("VIP/VIP_list/VIP_bar/bar").GetComponent<Image>().fillAmount = (nowExp * 1.0f) / nextExp;

                // check if isPlayerInfoPage & own user or not & 0 exp
                string expStr = Tables.instance.vipTable.TotalExp[Tables.instance.vipTable.TotalExp.Count - 1].ToString("#,##0");
                // The text is empty only when a friend's profile is shown and their VIP exp is
                // zero or less; the own profile always shows the numbers.
                transform.Find("VIP/VIP_list/VIP_bar/Text").GetComponent<Text>().text = friendFalg && nowExp <= 0 ? string.Empty : expStr + "/" + expStr;

                transform.Find("VIP/VIP_list_MAX/diamond").GetComponent<Image>().sprite = Fantasy.instance.vipDiamondImgList[vipLevel];
                transform.Find("VIP/VIP_list_MAX/Text").GetComponent<Text>().text = GoldenUtility.getVIPName(vipLevel);
            }
            else
            {


                // Below the top level the regular list is shown and the MAX list hidden. vipLevel
                // + 1 is in range because vipLevel is at most Count - 2 here; with 10 diamonds,
                // level 3 shows 3 and 4.
                transform.Find("VIP/VIP_list").gameObject.SetActive(true);
                transform.Find("VIP/VIP_list_MAX").gameObject.SetActive(false);

                transform.Find("VIP/VIP_list/now_VIP/diamond").GetComponent<Image>().sprite = Fantasy.instance.vipDiamondImgList[vipLevel];
                transform.Find("VIP/VIP_list/now_VIP/Text").GetComponent<Text>().text = GoldenUtility.getVIPName(vipLevel);

                transform.Find("VIP/VIP_list/next_VIP/diamond").GetComponent<Image>().sprite = Fantasy.instance.vipDiamondImgList[vipLevel + 1];
                transform.Find("VIP/VIP_list/next_VIP/Text").GetComponent<Text>().text = GoldenUtility.getVIPName(vipLevel + 1);

                transform.Find("VIP/VIP_list/VIP_bar/bar").GetComponent<Image>().fillAmount = (nowExp * 1.0f) / nextExp;

                // check if isPlayerInfoPage & own user or not & 0 exp
                transform.Find("VIP/VIP_list/VIP_bar/Text").GetComponent<Text>().text = friendFalg && nowExp <= 0 ? string.Empty : nowExp.ToString("#,##0") + "/" + nextExp.ToString("#,##0");
            }

        }

    }
    private void onConnetFaceBook()
    {
        TopLayer_AudioPool.instance.PlatformStandard_Click();
        // Facebook initialisation starts only when FBLogin is 0 or the own Facebook id is empty;
        // otherwise the click only plays its sound. Both the profile button and the avatar picker
        // button call this.
        if ((Fantasy.instance.data.FBLogin == 0 || Fantasy.instance.playerData.FB == string.Empty))
        {
            FB_Manager.inst.FB_Init(false);
        }
    }
    IEnumerator setFBHeadImg(string UserId)
    {
        // Yielding the WWW suspends the coroutine until the download ends. The sprite then covers
        // the whole texture, with its pivot at the bottom-left corner (Vector2.zero).
        WWW img = new WWW(GoldenUtility.getFaceBookPictureURL(UserId));
        yield return img;
        headImg.sprite = Sprite.Create(img.texture, new Rect(0, 0, img.texture.width, img.texture.height), Vector2.zero);
    }
    private void onSelectAvatarHead(Button btn)
    {
        TopLayer_AudioPool.instance.PlatformStandard_Click();
        // IndexOf returns -1 for a button not in the list, which would store headType -1 and index
        // headImgList with -1.
        int index = avatarToggleList.IndexOf(btn);
        // The list position is stored as headType, the value that openAvatarSelectUI and
        // setPlayerInfo later use as an index.
        Fantasy.instance.data.headType = index;

        // All checkmarks are cleared before the chosen one is set, so only the chosen button stays
        // marked.
        foreach (Button item in avatarToggleList)
        {
            item.transform.Find("Background/Checkmark").gameObject.SetActive(false);
        }
        btn.transform.Find("Background/Checkmark").gameObject.SetActive(true);

        headImg.sprite = Fantasy.instance.headImgList[index];
        // After the local sprite changes, the top bar and lobby UI are refreshed and then the
        // picker closes.
        Layer.instance.topInfo.g_TopInfo.updateHeadImg();
        Fantasy.instance.setLobbyUI();


        avatarUI.SetActive(false);
    }
    private void openAvatarSelectUI()
    {
        TopLayer_AudioPool.instance.PlatformStandard_Click();

        // Every checkmark is reset, then the current headType is marked, so the picker opens
        // showing the saved choice.
        foreach (Button item in avatarToggleList)
        {
            item.transform.Find("Background/Checkmark").gameObject.SetActive(false);
        }
        // headType 0 marks the first avatar; any other value must be below the list count.
        if (Fantasy.instance.data.headType == 0)
        {
            avatarToggleList[0].transform.Find("Background/Checkmark").gameObject.SetActive(true);
        }
        else
        {
            avatarToggleList[Fantasy.instance.data.headType].transform.Find("Background/Checkmark").gameObject.SetActive(true);
        }
        avatarUI.SetActive(true);
    }
    /// <summary>
    /// Runs each time the object becomes active. isOpenUI sets the mode fields before activating,
    /// so they are current here.
    /// </summary>
    void OnEnable()
    {
        if (friendFalg)
        {
            Dictionary<string, string> atts = new Dictionary<string, string>();
            atts[FantasyEnum.eA.GID.ToString()] = friendGID.ToString();
            // If no service exists, the GID request is skipped. setPlayerInfo is not called in
            // this branch, so the friend widgets are filled only when a later call to
            // setPlayerInfo is made.
            if (FantasyService.intstance != null)
                FantasyService.intstance.sendCommand(FantasyEnum.eC2S.GetPlayerInfoByGID, atts);
            editNameStr = string.Empty;
        }
        else
        {
            // Own mode fills the widgets right after sending PlayerInfo, using the cached
            // playerData as it stands at that moment.
            FantasyService.intstance.sendCommand(FantasyEnum.eC2S.PlayerInfo);
            editNameStr = string.Empty;
            setPlayerInfo();
        }
    }
    /// <summary>
    ///check the player choice the friend UI playerinfo can't not change the playingingo;
    /// <para>is friend (true or false/ not friend) choice playerinfo;</para> 
    /// </summary>
    public void isOpenUI(bool isOpen, bool isFriend = false, long _friendGID = 0)
    {
        // The mode fields are stored before SetActive because SetActive(true) on an inactive
        // object runs OnEnable at once, and OnEnable reads them. If the object is already active,
        // OnEnable does not run again and no request is sent.
        friendFalg = isFriend;
        friendGID = _friendGID;
        if (isFriend)
        {
            gameObject.SetActive(isOpen);
        }
        else
        {
            gameObject.SetActive(isOpen);
        }
    }
    #region ChangeNilckName
    private void onEndEditName(InputField input)
    {
        // An empty entry sends nothing, and a name equal to the current one returns early. Any
        // other name is kept in editNameStr and sent with PlayerRename.
        if (input.text.Length > 0)
        {
            if (input.text == Fantasy.instance.playerData.PlayerName)
            {
                return;
            }
            Dictionary<string, string> atts = new Dictionary<string, string>();
            editNameStr = input.text;
            atts[FantasyEnum.eA.Name.ToString()] = input.text;

            FantasyService.intstance.sendCommand(FantasyEnum.eC2S.PlayerRename, atts);
        }

        // The field goes back to the confirmed name right after sending, so the new name appears
        // only once renameComplete runs.
        input.text = Fantasy.instance.playerData.PlayerName; //if no check name

    }
    private void onClickRename()
    {
        TopLayer_AudioPool.instance.PlatformStandard_Click();
        // This only focuses the name field; the rename is sent when editing ends, in
        // onEndEditName.
        playerNameTxt.ActivateInputField();
    }
    /// <summary>
    ///Rename complete. change the all UI(playerinfo,PlayerName).
    /// </summary>
    public void renameComplete()
    {
        // Shows the pending name and writes it into playerData, which keeps the field in step with
        // the equality check in onEndEditName.
        playerNameTxt.text = editNameStr;
        Fantasy.instance.playerData.PlayerName = editNameStr;
    }
    #endregion changeNilckName END

    #region systemMessage
    /// <summary>
    ///system Message toggle event,if toggle off,the message page is hide and clear the message input<para>
    /// if toggle on , the system Message page is Open<para>
    /// </summary>
    private void openMailUI(bool isOn)
    {

        if (isOn)
        {
            TopLayer_AudioPool.instance.PlatformStandard_Click();

            MessageUI.SetActive(true);
        }
        else
        {
            TopLayer_AudioPool.instance.Exit_Click();
            MessageUI.SetActive(false);
        }
    }
    #endregion systemMessage END

    #region VIp
    private void openVIPUI()
    {
        TopLayer_AudioPool.instance.PlatformStandard_Click();

        // The VIP level comes from the local playerData in both modes and is converted through its
        // string form.
        Layer.instance.openVipUI(int.Parse(Fantasy.instance.playerData.VIP.ToString()));
    }
    #endregion Vip END

    #region FriendList
    private void onClickFriend()
    {
        TopLayer_AudioPool.instance.PlatformStandard_Click();

        // isMyFriend of zero or less sends AddFriend and above zero sends RemoveFriend, both with
        // the viewed player's GID. The button image changes only when the matching callback runs.
        if (Fantasy.instance.playerDataByGID.isMyFriend <= 0)
        {
            Dictionary<string, string> atts = new Dictionary<string, string>();
            atts[FantasyEnum.eA.FriendGID.ToString()] = Fantasy.instance.playerDataByGID.GID.ToString();
            FantasyService.intstance.sendCommand(FantasyEnum.eC2S.AddFriend, atts);
        }
        else
        {
            Dictionary<string, string> atts = new Dictionary<string, string>();
            atts[FantasyEnum.eA.FriendGID.ToString()] = Fantasy.instance.playerDataByGID.GID.ToString();
            FantasyService.intstance.sendCommand(FantasyEnum.eC2S.RemoveFriend, atts);
        }
    }

    private void onClickFaceBookLike()
    {
        TopLayer_AudioPool.instance.PlatformStandard_Click();

        // Opens the configured faceBookLinkURL outside the app.
        Application.OpenURL(Fantasy.instance.data.faceBookLinkURL);
    }
    void changeFriendButtonImage(int type)
    {//1 = add other player 2 = is your friend 3 = remove your friend 
        // Style 1 shows the upright add image and style 3 the same image turned 45 degrees about
        // Z, both clickable. Style 2 shows the friended image and disables the button. Other
        // values change nothing. rotation sets the world rotation, not the local one.
        switch (type)
        {
            case 1:
                friendBtn.transform.Find("addImg").gameObject.SetActive(true);
                friendBtn.transform.Find("friendedImg").gameObject.SetActive(false);
                Quaternion mnewQaternion3;
                mnewQaternion3 = new Quaternion();
                mnewQaternion3.eulerAngles = new Vector3(0, 0, 0);
                friendBtn.transform.Find("addImg").transform.rotation = mnewQaternion3;
                friendBtn.interactable = true;
                break;
            case 2:
                friendBtn.transform.Find("addImg").gameObject.SetActive(false);
                friendBtn.transform.Find("friendedImg").gameObject.SetActive(true);
                friendBtn.interactable = false;
                break;
            case 3:
                friendBtn.transform.Find("addImg").gameObject.SetActive(true);
                friendBtn.transform.Find("friendedImg").gameObject.SetActive(false);
                Quaternion mnewQaternion2;
                mnewQaternion2 = new Quaternion();
                mnewQaternion2.eulerAngles = new Vector3(0, 0, 45);
                friendBtn.transform.Find("addImg").transform.rotation = mnewQaternion2;
                friendBtn.interactable = true;
                break;
        }
    }
    public void addFriendCallBack()
    {
        // A confirmed add switches to the friended, non-clickable style.
        changeFriendButtonImage(2);
    }
    public void removeFriendCallBack()
    {
        // A confirmed removal returns to the upright add style.
        changeFriendButtonImage(1);
    }
    #endregion friendList
    #region MessageBoard

    private void onEndEditMsg(InputField input)
    {
    }
    private void onValidateInputMsg(InputField input)
    {
        string checkStr = input.text;
        // Counts bytes rather than characters under Encoding.Default, so with a multibyte encoding
        // one character can count as several bytes. At 108 bytes or more only the last character
        // is dropped, so each change shortens the text by at most one character.
        int charCount = System.Text.Encoding.Default.GetBytes(checkStr).Length;
        if (charCount >= 108)
        {
            checkStr = checkStr.Substring(0, checkStr.Length - 1);
        }
        input.text = checkStr;
    }
    private void sendMessageToPlayer()
    {
        Dictionary<string, string> atts = new Dictionary<string, string>();
        string txt = messageInput.text;
        // An empty message only plays a click; nothing is sent and the panel stays open.
        if (txt == string.Empty)
        {
            TopLayer_AudioPool.instance.PlatformStandard_Click();
            return;
        }
        atts[FantasyEnum.eA.CONTENT.ToString()] = txt;
        // The target is friendGID, the player the page was opened for.
        atts[FantasyEnum.eA.TARGETGID.ToString()] = friendGID.ToString();
        FantasyService.intstance.sendCommand(FantasyEnum.eC2S.SendMessageToPlayer, atts, false);

        TopLayer_AudioPool.instance.SendMessage_Click();

        // After sending, the input is cleared and the panel hidden.
        messageInput.text = string.Empty;
        MessageUI.SetActive(false);


    }
    #endregion MessageBoard

    #region CreateWebSiteAccount
    /// <summary>
    /// Found in Awake. setPlayerInfo shows it only in own mode, when FBLogin is not 2 and no web
    /// site account exists.
    /// </summary>
    Button lockBtn;
    private void onClickCreateWebSitePw()
    {
        TopLayer_AudioPool.instance.PlatformStandard_Click();

        Layer.instance.opentCreateAccountUI();
    }
    /// <summary>
    /// Hides the lock button as soon as this is called, without waiting for the next setPlayerInfo.
    /// </summary>
    public void setAccountCB()
    {
        lockBtn.gameObject.SetActive(false);
    }
    #endregion CreateWebSiteAccount
}
