/*
 * Drives a leaderboard window whose top tabs in topBtnList each list competitions built from the
 * dictionary passed to openUI. Picking a tab rebuilds the competition buttons and selects the
 * first one. Picking a competition either redraws from the cached BillBoardData or sends
 * GetBillBoardInfo. That reply arrives in setS2CRankingData and is filed under the current
 * clickBoardType. billBoardRewardDataCS must exist before openUI, since building a tab and drawing
 * the exclamation markers both read it. Reward claims come back through takenGift, while closeUI
 * drops the ranking cache and the three countdown timers.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

public class BillBoard : MonoBehaviour
{
    #region 變數宣告
    // 詳細紀錄按鈕
    [SerializeField]
    private Button DetailBtnText;
    /// <summary>
    /// Image variant of the history button. setBillBoardTopExclamation shows it instead of
    /// DetailBtnText while any reward is waiting, and both buttons open the history panel for the
    /// current tab.
    /// </summary>
    [SerializeField]
    private Button DetailBtnImage;

    // 競賽種類Panel
    [SerializeField]
    private GameObject rankingTypesPanel;

    // 玩家Panel
    [SerializeField]
    private GameObject rankingPlayerPanel;

    // 日榜/周榜/月榜按鈕清單
    [SerializeField]
    private List<Button> topBtnList;

    // 玩家物件
    [SerializeField]
    private GameObject rankingPlayerObject;

    // 競賽種類物件
    [SerializeField]
    private GameObject boardPrefab;
    
    // 倒數計時器
    [SerializeField]
    private Text dailyCoolDownText;
    [SerializeField]
    private Text weeklyCoolDownText;
    [SerializeField]
    private Text monthlyCoolDownText;

    // Question Mark Tooltip
    [SerializeField]
    private GameObject tooltip;

    /// <summary>
    /// Indexed by row position for the first three ranking rows, so it needs at least three
    /// sprites.
    /// </summary>
    [SerializeField]
    private Sprite[] rankingPlayerChrownIcon;

    [SerializeField]
    private GameObject rewardTooltip;

    /// <summary>
    /// Row backgrounds alternate by row index modulo 2, so this needs at least two colors.
    /// </summary>
    [SerializeField, ColorUsageAttribute(true)]
    private Color[] rankingPlayerBGColor;

    // 大獎/彩金/類別紀錄面板
    [SerializeField]
    private BillBoardHistoryUI DetailUI;

    // 競賽資料
    private BillBoardData billBoardData;

    // 有無獎金的資料
    public BillBoardRewardCount billBoardRewardDataCS;

    // 歷史資料
    private BillBoardHistoryData billBoardHistoryData;

    // 競賽類型表
    private List<int> boardTypeList;

    // 目前所選的競賽類型
    private int clickBoardType = 0;

    // 目前選取的頂層類型
    private int topRankType;

    // 預加入資料
    private Dictionary<string, Sprite> PreLoadFBImage = new Dictionary<string, Sprite>();

    public int MAX_PLAYER_RANKING_COUNT;

    /// <summary>
    /// Server payload given to openUI. RankingActivateList maps each tab number, as a string, to a
    /// map from ranking ID string to board type. RankingTimeList holds the seconds left for the
    /// day, week and month boards.
    /// </summary>
    private Dictionary<string, object> rankingTypeDict = new Dictionary<string, object>();
    #endregion

    void Start()
    {
        // Listeners are wired once per object lifetime rather than in openUI, so reopening the
        // window does not stack duplicate handlers.
        addEventListener();
    }

    private void addEventListener()
    {
        // 日榜/周榜/月榜
        for (int i = 0; i < topBtnList.Count; i++)
        {
            // The closure keeps its own copy of the index, because a for-loop variable is shared
            // across iterations and capturing i would give every button the final value.
            int type = i;
            topBtnList[i].onClick.AddListener(delegate ()
            {
                this.onClick_TopRank(type);
            });
        }
        // 關閉放大面板
        this.transform.Find("Button_x").GetComponent<Button>().onClick.AddListener(closeUI);
        //設定計數提示UI
        UIEventListener myTooltip = transform.Find("QuestionBtn").gameObject.AddComponent<UIEventListener>();
        // The tooltip is visible only while the question button is held down.
        myTooltip.OnMouseDown += delegate (GameObject gb)
        { tooltip.gameObject.SetActive(true); };
        myTooltip.OnMouseUp += delegate (GameObject gb)
        { tooltip.gameObject.SetActive(false); };

        DetailBtnText.onClick.AddListener(() =>
        {
            // Passes the current tab so the history panel opens on the matching period.
            DetailUI.BillBordLogSwitch(topRankType);
        });

        DetailBtnImage.onClick.AddListener(() =>
        {
            DetailUI.BillBordLogSwitch(topRankType);
        });
    }

    public void openUI(Dictionary<string, object> data)
    {
        // Paired with the isOpenTopInfo(true) call in closeUI.
        Layer.instance.isOpenTopInfo(false);

        this.rankingTypeDict = data;
        // Both are reset to -1 so no selection survives from an earlier open. onClick_TopRank(0)
        // below then selects the first tab and, through setRankingType, that tab's first
        // competition.
        this.clickBoardType = -1;
        this.topRankType = -1;

        this.gameObject.SetActive(true);
        onClick_TopRank(0);

        foreach (GameObject go in GameObject.FindGameObjectsWithTag("LanguageSwitchTag"))
        {
            go.GetComponent<LanguageSwitchObject>().ReloadLanguage();
        }

        tooltip.transform.Find("Text").GetComponent<Text>().text = Tables.instance.stringTable.getString("1004080");
        // Starts the three countdowns from RankingTimeList. closeUI removes them by the same
        // names.
        this.setColdDown();

        FantasyService.intstance.sendCommand(FantasyEnum.eC2S.GetBillBoardExclamtion, null, false);
    }

    /// <summary>
    /// Handles the claim reply, where Result 1 means success and any other value is shown raw in a
    /// message box. On success it plays the reward effect and requests fresh player info. It then
    /// removes the claimed entry from the reward lists, marks the board's self entry as taken and
    /// redraws the tab markers.
    /// </summary>
    public void takenGift(Dictionary<string, object> _data)
    {
        FantasyService.intstance.sendCommand(FantasyEnum.eC2S.GetBillBoardExclamtion, null, false);

        // Numbers arrive boxed as long, so they are unboxed to long before narrowing to int;
        // unboxing straight to int would throw.
        int result = (int)(long)_data["Result"];
        if (result == 1)
        {
            BillBoardData.SelfRankingData selfRankingData = billBoardData.getSelfRankingData(clickBoardType);

            long playerCoin = (long)_data["PlayerCoin"];
            long rewardValue = (long)_data["RewardValue"];
            long vipExtraBonus = (long)_data["VIPExtraBonus"];
            // The rule value gets a percent sign appended, so 10 becomes "10%".
            string VIPExtraBonusRule = _data["VIPExtraBonusRule"].ToString() + "%";
            Layer.instance.openBillBoardRewardEffectUI(rewardValue, vipExtraBonus, VIPExtraBonusRule);

            FantasyService.intstance.sendCommand(FantasyEnum.eC2S.PlayerInfo, null, false);

            // The current clickBoardType is what gets removed from and flagged in both data
            // objects, so the claim is attributed to the competition selected right now.
            billBoardRewardDataCS.updateBillBoardRewardCountData(topRankType, clickBoardType);
            billBoardData.setTakenGiftFlag(clickBoardType);
            setBillBoardTopExclamation();
        }
        else
        {
            Layer.instance.messageBox.setMessageBox("BillBoardRewardError Result : " + result.ToString(), false, null, true);
        }
    }

    /// <summary>
    /// RankingTimeList must hold at least three numbers: seconds left for the day, week and month
    /// boards, in that order. Each timer is keyed by its name, and that is the name the end
    /// callbacks use to remove it.
    /// </summary>
    private void setColdDown()
    {
        List<object> timeList = (List<object>)rankingTypeDict["RankingTimeList"];
        int diffS = (int)(long)timeList[0];
        CoolDownTimer.instance.setCoolDownTimer("DayBoard", diffS
            , onDayTimerValueChange, endDayTimer);

        int weekDiffS = (int)(long)timeList[1];
        CoolDownTimer.instance.setCoolDownTimer("WeeklyBoard", weekDiffS
            , onWeeklyTimerValueChange, endWeeklyTimer);

        int monthDiffS = (int)(long)timeList[2];
        CoolDownTimer.instance.setCoolDownTimer("MonthlyBoard", monthDiffS
            , onMonthlyTimerValueChange, endMonthlyTimer);
    }

    // 競賽倒數計時
    private void onDayTimerValueChange(int time, string name = "")
    {
        //計算今日剩餘時間(H : M )
        string boardTime = GoldenUtility.convertToNowTimeNoSeconds(time);
        dailyCoolDownText.text = boardTime;
    }

    private void onWeeklyTimerValueChange(int time, string name = "")
    {
        //計算剩餘時間(H : M )
        string boardTime = GoldenUtility.convertToNowTimeNoSeconds(time);
        weeklyCoolDownText.text = boardTime;
    }

    private void onMonthlyTimerValueChange(int time, string name = "")
    {
        //計算剩餘時間(H : M )
        string boardTime = GoldenUtility.convertToNowTimeNoSeconds(time);
        monthlyCoolDownText.text = boardTime;
    }

    /// <summary>
    /// Removes the timer by the name it is called with, then replaces the countdown with a fixed
    /// table string. The weekly and monthly end handlers work the same way.
    /// </summary>
    private void endDayTimer(string name = "")
    {
        CoolDownTimer.instance.removeTimer(name);
        dailyCoolDownText.text = Tables.instance.stringTable.getString("1003104");
    }

    private void endWeeklyTimer(string name = "")
    {
        CoolDownTimer.instance.removeTimer(name);
        weeklyCoolDownText.text = Tables.instance.stringTable.getString("1003104");
    }

    private void endMonthlyTimer(string name = "")
    {
        CoolDownTimer.instance.removeTimer(name);
        monthlyCoolDownText.text = Tables.instance.stringTable.getString("1003104");
    }

    /// <summary>
    /// type is both an index into topBtnList and a key into RankingActivateList, so both need an
    /// entry for it. The chosen tab's button is made non-interactable to mark it as selected, and
    /// every other tab button is re-enabled.
    /// </summary>
    private void onClick_TopRank(int type)
    {
        topRankType = type;

        setRankingType(type);

        // This runs after setRankingType on purpose. That call ends in setBillBoardTopExclamation,
        // which turns one history button back on, so hiding them here keeps both hidden on tab 3.
        if (type == 3)
        {
            DetailBtnText.gameObject.SetActive(false);
            DetailBtnImage.gameObject.SetActive(false);
        }

        // The question button is shown only on the first tab.
        if (type == 0)
        {
            transform.Find("QuestionBtn").gameObject.SetActive(true);
        }
        else
        {
            transform.Find("QuestionBtn").gameObject.SetActive(false);
        }

        for (int i = 0; i < topBtnList.Count; i++)
        {
            topBtnList[i].interactable = true;
        }

        topBtnList[type].interactable = false;
    }

    // 設定競賽類型
    private void setRankingType(int type)
    {
        // Old competition buttons are destroyed, but Unity removes them only at the end of the
        // frame. Within this call they still count as children of the panel.
        for (int i = 0; i < rankingTypesPanel.transform.childCount; i++)
        {
            GameObject item = rankingTypesPanel.transform.GetChild(i).gameObject;
            Destroy(item);
        }

        // Gets this tab's map from ranking ID to board type, looked up by the tab number as a
        // string.
        Dictionary<string, object> rankingType = (Dictionary<string, object>)((Dictionary<string, object>)rankingTypeDict["RankingActivateList"])[type.ToString()];
        List<string> rankingIdStringList = new List<string>(rankingType.Keys);
        List<int> rankingIdList = new List<int>();

        // IDs are parsed and sorted as numbers, so keys "10", "2", "3" give buttons in the order
        // 2, 3, 10. int.Parse throws on any non-numeric key.
        rankingIdList = rankingIdStringList.ConvertAll(new Converter<string, int>(int.Parse));
        rankingIdList.Sort();

        List<Button> types = new List<Button>();

        // Rebuilt for each tab in the same order as the buttons, so a board type's index here
        // matches its button's position among the new children.
        boardTypeList = new List<int>();

        // 可領獎的列表
        List <long> hasRewardData = (this.billBoardRewardDataCS.getHasRewardData())[type];

        //逐一設定項目
        foreach (int rankingId in rankingIdList)
        {
            int boardType = (int)(long)rankingType[rankingId.ToString()];
            GameObject item = Instantiate(boardPrefab);
            item.transform.SetParent(rankingTypesPanel.transform);
            item.transform.localPosition = new Vector3(0, 0, 0);
            item.transform.localScale = new Vector3(1, 1, 1);
            // The board type indexes billBoardTable's string ID arrays to get the competition name
            // and its subtitle.
            item.transform.Find("competition").GetComponent<Text>().text = Tables.instance.stringTable.getString(Tables.instance.billBoardTable.NameStrID[boardType]);
            item.transform.Find("competition/Text").GetComponent<Text>().text = Tables.instance.stringTable.getString(Tables.instance.billBoardTable.ItemStrID[boardType]);
            
            Button itemBtn = item.GetComponent<Button>();
            // itemBtn and boardType are declared inside the loop body, so each listener keeps its
            // own pair.
            itemBtn.onClick.AddListener(delegate ()
            {
                onClickRankingType(itemBtn, boardType);
            });
            types.Add(itemBtn);
            boardTypeList.Add(boardType);
        }

        // Scrolls the list back to the top by zeroing its y position.
        rankingTypesPanel.transform.localPosition = new Vector3(rankingTypesPanel.transform.localPosition.x, 0, 0);
        // Selects the first competition; an empty map for this tab would make types[0] throw.
        onClickRankingType(types[0], boardTypeList[0]);

        setBillBoardTopExclamation();
    }

    /// <summary>
    /// Marks the given button as selected and records its board type. Cached rankings are redrawn
    /// at once. Otherwise GetBillBoardInfo is sent with RankID set to the board type, and the view
    /// refreshes once setS2CRankingData gets the reply.
    /// </summary>
    private void onClickRankingType(Button itemBtn, int boardType)
    {
        Debug.Log("billboard Type: " + boardType);
        // Loops over every child, including buttons from the previous tab still awaiting
        // destruction this frame, and each child must carry a Button.
        for (int i = 0; i < rankingTypesPanel.transform.childCount; i++)
        {
            rankingTypesPanel.transform.GetChild(i).gameObject.GetComponent<Button>().interactable = true;
        }
        itemBtn.interactable = false;
        clickBoardType = boardType;

        if (this.billBoardData != null && this.billBoardData.isContainsRanking(boardType))
        {
            updatePlayerRanking();
            updateSelfRanking();
        }
        else
        {
            Dictionary<string, string> sendData = new Dictionary<string, string>();
            sendData["RankID"] = boardType.ToString();

            FantasyService.intstance.sendCommand(FantasyEnum.eC2S.GetBillBoardInfo, sendData, true);
        }
    }

    public void setHistoryLog(Dictionary<string, object> _data)
    {
        this.billBoardHistoryData = new BillBoardHistoryData(_data);

        // Passes the current tab along with the parsed rows so the history panel shows the
        // matching period.
        DetailUI.setHistoryUI(billBoardHistoryData.getHistoryData(), topRankType);
    }

    /// <summary>
    /// Files the reply under clickBoardType as it stands when the reply arrives, creating the cache
    /// on first use. It then redraws both the list and the self panel.
    /// </summary>
    public void setS2CRankingData(Dictionary<string, object> _data)
    {
        if (this.billBoardData == null)
        {
            this.billBoardData = new BillBoardData(clickBoardType, _data);
        }
        else
        {
            this.billBoardData.updateData(clickBoardType, _data);
        }
        updatePlayerRanking();
        updateSelfRanking();
    }

    public void setBillBoardRewardCountData(List<object> _data)
    {
        // BillBoardRewardCount rebuilds its lists in either branch, so this only decides whether
        // the object must be created first.
        if (this.billBoardRewardDataCS == null)
        {
            this.billBoardRewardDataCS = new BillBoardRewardCount(_data);
        }
        else
        {
            this.billBoardRewardDataCS.setBillBoardRewardCountData(_data);
        }
    }

    /// <summary>
    /// The outer index i of the reward lists is the tab index, so topBtnList needs at least as many
    /// buttons as there are lists. A tab with any unclaimed competition shows its RankingCount
    /// badge, and only tabs 0 and 1 also have an exclamation in the history panel. For example,
    /// lists [[5], [], []] light tab 0 and the daily exclamation, and switch to the image history
    /// button.
    /// </summary>
    public void setBillBoardTopExclamation()
    {
        List<List<long>> boardTypeList = billBoardRewardDataCS.getHasRewardData();

        int hasRewardCount = 0;

        for (int i = 0; i < boardTypeList.Count; i++)
        {
            List<long> rankingBoardTypeList = boardTypeList[i];

            if (rankingBoardTypeList.Count > 0)
            {
                // 有可領獎的大賽
                hasRewardCount++;
                topBtnList[i].transform.Find("RankingCount").gameObject.SetActive(true);

                if (i == 1)
                {
                    this.DetailUI.transform.Find("WeeklyButton/Exclamation").gameObject.SetActive(true);
                }
                else if (i == 0)
                {
                    this.DetailUI.transform.Find("DailyButton/Exclamation").gameObject.SetActive(true);
                }
            }
            else
            {
                if (i == 1)
                {
                    this.DetailUI.transform.Find("WeeklyButton/Exclamation").gameObject.SetActive(false);
                }
                else if (i == 0)
                {
                    this.DetailUI.transform.Find("DailyButton/Exclamation").gameObject.SetActive(false);
                }
                topBtnList[i].transform.Find("RankingCount").gameObject.SetActive(false);
            }
        }

        if (hasRewardCount > 0)
        {
            DetailBtnImage.gameObject.SetActive(true);
            DetailBtnText.gameObject.SetActive(false);
        }
        else
        {
            DetailBtnImage.gameObject.SetActive(false);
            DetailBtnText.gameObject.SetActive(true);
        }
    }

    public void setBillBoardLeftExclamation()
    {
    }

    /// <summary>
    /// Finds the selected competition's button by its position in boardTypeList, which matches the
    /// child order, and hides its reward count. If clickBoardType is not in the current tab,
    /// IndexOf returns -1 and GetChild throws.
    /// </summary>
    public void setBillBoardTakenRewardLeftRewardCount()
    {
        rankingTypesPanel.transform.GetChild((boardTypeList.IndexOf(clickBoardType))).Find("RewardCount").gameObject.SetActive(false);
    }

    // 設定排名玩家資訊
    private void updatePlayerRanking()
    {
        // Rebuilds the rows from the cached list for clickBoardType, so that board must already be
        // stored in billBoardData.
        for (int i = 0; i < rankingPlayerPanel.transform.childCount; i++)
        {
            GameObject item = rankingPlayerPanel.transform.GetChild(i).gameObject;
            Destroy(item);
        }

        // Set when the local player appears among the listed rows; otherwise one extra row is
        // appended from the self entry.
        bool bInTopRanking = false;

        // 設定玩家入榜資料
        List<BillBoardData.PlayerRankingBoardData> boardDataList = billBoardData.getRankingData(clickBoardType);

        for (int i = 0; i < boardDataList.Count; i++)
        {
            BillBoardData.PlayerRankingBoardData data = boardDataList[i];
            GameObject item = Instantiate(rankingPlayerObject);
            item.transform.SetParent(rankingPlayerPanel.transform);
            item.transform.localPosition = new Vector3(0, 0, 0);
            item.transform.localScale = new Vector3(1, 1, 1);
            // Rows alternate between the first two colors: row 0 gets color 0, row 1 gets color 1
            // and row 2 gets color 0 again.
            item.GetComponent<Image>().color = rankingPlayerBGColor[(i % 2)];
            item.GetComponent<Button>().onClick.AddListener(delegate ()
            {
                onClickRankingPlayer(data.GID);
            });

            // The first three rows get crown sprites 0 to 2, and later rows hide the crown.
            if (i < 3)
            {
                //設定冠軍圖示
                item.transform.Find("champion").GetComponent<Image>().sprite = rankingPlayerChrownIcon[i];
            }
            else
            {
                item.transform.Find("champion").gameObject.SetActive(false);
            }
            // The VIP level is used directly as an index into vipDiamondImgList.
            item.transform.Find("diamond").GetComponent<Image>().sprite = Fantasy.instance.vipDiamondImgList[int.Parse(data.VIP.ToString())];
            //設定頭貼
            StartCoroutine(setHeadImg(item.transform.Find("mask (1)/photo").gameObject, data.FB, data.ProfilePic));
            //設定配置
            item.transform.Find("Text").GetComponent<Text>().text = ( i + 1 ).ToString();

            item.transform.Find("name").GetComponent<Text>().text = GoldenUtility.getPlayerNameLength(data.PlayerName, false);
            // The format "#,##0" adds group separators, so 1234567 becomes "1,234,567".
            item.transform.Find("score").GetComponent<Text>().text = data.Score.ToString("#,##0");
            item.transform.Find("flag").GetComponent<Image>().sprite = CountryFlag.instance.getCountryFlagByName(data.Country);

            if (data.RewardValue > 0)
            {
                if (data.RewardCurrency == 1)
                {
                    // RewardValue is a float, so the division keeps fractions: 250 becomes 2.5 and
                    // the label reads "WIN×2.5%". Currency 2 shows the value as a grouped amount,
                    // and any other currency leaves the label as the prefab has it.
                    float rewardValue = data.RewardValue / 100;
                    item.transform.Find("Reward").GetComponent<Text>().text = "WIN×" + rewardValue.ToString() + "%";
                }
                else if (data.RewardCurrency == 2)
                {
                    item.transform.Find("Reward").GetComponent<Text>().text = data.RewardValue.ToString("#,##0");
                }
            }

            // The local player's row gets the highlight and fills the rank and score panel.
            // updateSelfRanking, which runs after this method, rewrites the same texts.
            if (data.GID == Fantasy.instance.playerData.GID)
            {
                bInTopRanking = true;
                item.transform.Find("light").gameObject.SetActive(true);
                transform.Find("YourRank/rankTxt").GetComponent<Text>().text = (i + 1).ToString(); //玩家本身的排名
                transform.Find("YourScore/ScoreTxt").GetComponent<Text>().text = data.Score.ToString("#,##0");
            }
            else
            {
                item.transform.Find("light").gameObject.SetActive(false);
            }
        }

        if (bInTopRanking == false)
        {
            BillBoardData.SelfRankingData selfRankingData = billBoardData.getSelfRankingData(clickBoardType);
            // No is 0 when the reply had no self entry, and then no extra row is added. The extra
            // row takes its photo, VIP, name and flag from the local player data, and its rank,
            // score and reward from the self entry.
            if (selfRankingData.No > 0)
            {
                GameObject item = Instantiate(rankingPlayerObject);
                item.transform.SetParent(rankingPlayerPanel.transform);
                item.transform.localPosition = new Vector3(0, 0, 0);
                item.transform.localScale = new Vector3(1, 1, 1);
                item.transform.Find("light").gameObject.SetActive(true);
                item.transform.Find("champion").gameObject.SetActive(false);
                item.transform.Find("diamond").GetComponent<Image>().sprite = Fantasy.instance.vipDiamondImgList[(int)Fantasy.instance.playerData.VIP];
                //設定頭貼
                StartCoroutine(setHeadImg(item.transform.Find("mask (1)/photo").gameObject, Fantasy.instance.playerData.FB, (int)Fantasy.instance.playerData.ProfilePic));
                //設定配置
                item.transform.Find("Text").GetComponent<Text>().text = ( selfRankingData.No ).ToString();

                item.transform.Find("name").GetComponent<Text>().text = GoldenUtility.getPlayerNameLength(Fantasy.instance.playerData.PlayerName, false);
                item.transform.Find("score").GetComponent<Text>().text = selfRankingData.Score.ToString("#,##0");
                item.transform.Find("flag").GetComponent<Image>().sprite = CountryFlag.instance.getCountryFlagByName(Fantasy.instance.playerData.Country);

                if (selfRankingData.RewardValue > 0)
                {
                    if (selfRankingData.RewardCurrency == 1)
                    {
                        float rewardValue = selfRankingData.RewardValue / 100;
                        item.transform.Find("Reward").GetComponent<Text>().text = "WIN×" + rewardValue.ToString() + "%";
                    }
                    else if (selfRankingData.RewardCurrency == 2)
                    {
                        item.transform.Find("Reward").GetComponent<Text>().text = selfRankingData.RewardValue.ToString("#,##0");
                    }
                }
            }
        }

        // Scrolls the player list back to the top.
        rankingPlayerPanel.transform.localPosition = new Vector3(rankingPlayerPanel.transform.localPosition.x, 0, 0);
    }

    public void updateSelfRanking()
    {
        // Fills the self panel for clickBoardType. It shows a blank rank when No is 0, then the
        // score and the board description. The unit string for the board type goes on the
        // YourScore object itself.
        BillBoardData.SelfRankingData selfRankingData = billBoardData.getSelfRankingData(clickBoardType);

        transform.Find("YourRank/rankTxt").GetComponent<Text>().text = (selfRankingData.No > 0) 
            ? selfRankingData.No.ToString() : string.Empty;
        transform.Find("YourScore/ScoreTxt").GetComponent<Text>().text = selfRankingData.Score.ToString("#,##0");
        transform.Find("Description").GetComponent<Text>().text
            = Tables.instance.stringTable.getString(Tables.instance.billBoardTable.DescStrID[clickBoardType]);
        transform.Find("YourScore").GetComponent<Text>().text = Tables.instance.stringTable.getString(Tables.instance.billBoardTable.UnitStrID[clickBoardType]);
    }

    //設定玩家詳細資訊
    private void onClickRankingPlayer(int GID)
    {
        TopLayer_AudioPool.instance.PlatformStandard_Click();
        Layer.instance.openPlayerInfoLayer(true, true, GID);
    }

    //設定頭貼
    IEnumerator setHeadImg(GameObject headObj, string fbID, int headID)
    {

        // Facebook pictures are downloaded once per ID and cached in PreLoadFBImage. An empty ID
        // uses the built-in avatar at index headID instead.
        Image headImg = headObj.GetComponent<Image>();

        if (fbID != string.Empty)
        {
            if (PreLoadFBImage.ContainsKey(fbID))
            {
                headImg.sprite = PreLoadFBImage[fbID];
            }
            else
            {
                WWW img = new WWW(GoldenUtility.getFaceBookPictureURL(fbID));

                // Waits for the download before building the sprite. A refresh can destroy the row
                // in the meantime, hence the null check on headImg below.
                yield return img;

                // The cache gets its own sprite built from the same texture as the one shown.
                PreLoadFBImage[fbID] = Sprite.Create(img.texture, new Rect(0, 0, img.texture.width, img.texture.height), new Vector2(0, 0));
                if (headImg != null)
                    headImg.sprite = Sprite.Create(img.texture, new Rect(0, 0, img.texture.width, img.texture.height), new Vector2(0, 0));
            }
        }
        else
        {
            headImg.sprite = Fantasy.instance.headImgList[headID];
        }
    }

    private void closeUI()
    {
        // Hides the window and drops the ranking cache, so the next open refetches every board. It
        // also removes the three named countdowns that setColdDown started.
        Layer.instance.isOpenTopInfo(true);

        this.gameObject.SetActive(false);
        billBoardData = null;
        FantasyLobby.instance.setRannkingCount();
        // 清除冷卻時間
        CoolDownTimer.instance.removeTimer("DayBoard");
        CoolDownTimer.instance.removeTimer("WeeklyBoard");
        CoolDownTimer.instance.removeTimer("MonthlyBoard");
    }

    //物件被移除時
    void OnDestroy()
    {
        billBoardData = null;
    }
}
