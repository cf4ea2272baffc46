/*
 * Drives the in-game contest overlay: player slots showing live standings, a start panel with
 * prize and countdown, and an end panel with the score. openContestGameUI shows the start panel,
 * registers the "CONTEST" countdown with CoolDownTimer and requests the contest state.
 * setContestGameUI redraws the slots from contestStateInfoList, and Update requests the state
 * again every 90 seconds. When the countdown finishes, finishContest opens the result panel, and
 * either exit button clears the contest flag and loads the lobby.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ContestGameUI : MonoBehaviour {

    [SerializeField]
    List<GameObject> playerItemList;

    [SerializeField]
    GameObject endMsgPanel;
    [SerializeField]
    GameObject startMsgPanel;

    /// <summary>
    /// Cached in Awake; setContestCoin returns early while this is still null.
    /// </summary>
    Text contestCoinTxt;

    /// <summary>
    /// Seconds since the last state request; getContestState resets it to zero.
    /// </summary>
    float nowDeltaTime = 0;
    const int timeOut = 90;

    /// <summary>
    /// Set by an invite click so redraws stop offering the empty invite slot; openContestGameUI
    /// clears it.
    /// </summary>
    bool isInviteFlag = false;

    /// <summary>
    /// Equals the number of slots set in Awake; the empty invite slot appears only while fewer
    /// players than this are listed.
    /// </summary>
    int maxPlayerCount;


    private void Awake()
    {
        contestCoinTxt = transform.Find("coins/Text").GetComponent<Text>();
        maxPlayerCount = playerItemList.Count;
        addEventListener();
    }

    private void Start()
    {
        foreach (GameObject obj in GameObject.FindGameObjectsWithTag("LanguageSwitchTag"))
        {
            obj.GetComponent<LanguageSwitchObject>().ReloadLanguage();
        }
    }

    private void Update()
    {
        nowDeltaTime += Time.deltaTime;
        // Because getContestState zeroes the counter, each 90-second crossing sends one request
        // and restarts the count.
        if(nowDeltaTime >= timeOut)
        {
            getContestState();
        }
    }

    void addEventListener()
    {
        startMsgPanel.transform.Find("starBtn").GetComponent<Button>().onClick.AddListener(() =>
        {
            startMsgPanel.SetActive(false);
        });
        startMsgPanel.transform.Find("Button_x").GetComponent<Button>().onClick.AddListener(() =>
        {
            startMsgPanel.SetActive(false);
        });
        endMsgPanel.transform.Find("TournamentBtn").GetComponent<Button>().onClick.AddListener(() =>
        {
            onClickExitContest(true);
        });
        endMsgPanel.transform.Find("lobbytBtn").GetComponent<Button>().onClick.AddListener(() =>
        {
            onClickExitContest(false);
        });

        // Slot 0 gets no invite listener, and i is copied because a for loop shares one variable
        // across iterations, which every closure would otherwise capture.
        for (int i = 0; i < playerItemList.Count; i++)
        {
            if(i == 0)
            {
                continue;
            }
            int playerItemIdx = i;
            GameObject objTmp = playerItemList[i];
            objTmp.transform.Find("invite").GetComponent<Button>().onClick.AddListener(() =>
            {
                onClcikInvite(playerItemIdx);
            });
        }
    }

    public void openContestGameUI()
    {
        gameObject.SetActive(true);
        isInviteFlag = false;
        openStartMsg();
        getContestState();
    }

    public void switchCoinUIBool(bool state)
    {
        contestCoinTxt.transform.parent.gameObject.SetActive(state);
    }

    public void setContestGameUI()
    {
        List<ContestStateInfoStruct> playerList = Fantasy.instance.contestData.contestStateInfoList;
        // Every slot is hidden first, so slots left over from a longer previous list disappear.
        foreach(GameObject obj in playerItemList)
        {
            obj.SetActive(false);
        }
        // Indexes playerItemList by player position, so the player list must not be longer than
        // the slot list.
        for(int i = 0; i < playerList.Count; i++)
        {
            ContestStateInfoStruct player = playerList[i];
            playerItemList[i].SetActive(true);
            playerItemList[i].transform.Find("head").gameObject.SetActive(true);
            playerItemList[i].transform.Find("Coin").gameObject.SetActive(true);
            playerItemList[i].transform.Find("frame").gameObject.SetActive(true);
            playerItemList[i].transform.Find("RankingCount").gameObject.SetActive(true);
            if(player.GID == Fantasy.instance.playerData.GID)
            {
                playerItemList[i].transform.Find("usermark").gameObject.SetActive(true);
            }
            else
            {
                playerItemList[i].transform.Find("usermark").gameObject.SetActive(false);
            }
            // Occupied slots from index 1 on hide their invite button; slot 0 is left as it is.
            if(i > 0)
            {
                playerItemList[i].transform.Find("invite").gameObject.SetActive(false);
            }
            playerItemList[i].transform.Find("Coin/Text").GetComponent<Text>().text = GoldenUtility.getTransformCoinKMB(player.WinCoin);
            // The shown rank is list position plus one, so the server's list order is the ranking.
            playerItemList[i].transform.Find("RankingCount/Text").GetComponent<Text>().text = (i + 1).ToString();

            StartCoroutine(setHeadImg(playerItemList[i].transform.Find("head/picture").gameObject, player.FB, player.ProfilePic));
        }
        // The first slot after the last player becomes an invite slot with its other parts hidden,
        // e.g. 3 players and 5 slots use slot index 3.
        if(!isInviteFlag && playerList.Count < maxPlayerCount)
        {
            playerItemList[playerList.Count].gameObject.SetActive(true);
            playerItemList[playerList.Count].transform.Find("head").gameObject.SetActive(false);
            playerItemList[playerList.Count].transform.Find("Coin").gameObject.SetActive(false);
            playerItemList[playerList.Count].transform.Find("frame").gameObject.SetActive(false);
            playerItemList[playerList.Count].transform.Find("RankingCount").gameObject.SetActive(false);
            playerItemList[playerList.Count].transform.Find("invite").gameObject.SetActive(true);
        }  
    }

    /// <summary>
    /// With a Facebook id, waits for the picture download and builds a sprite with a bottom-left
    /// pivot; otherwise ProfilePic indexes the built-in headImgList.
    /// </summary>
    IEnumerator setHeadImg(GameObject headObj, string fbID, int headID)
    {
        Image headImg = headObj.GetComponent<Image>();
        if (fbID != string.Empty)
        {
            WWW img = new WWW(GoldenUtility.getFaceBookPictureURL(fbID));
            yield return img;
            headImg.sprite = Sprite.Create(img.texture, new Rect(0, 0, img.texture.width, img.texture.height), Vector2.zero);

        }
        else
        {
            headImg.sprite = Fantasy.instance.headImgList[headID];
        }
    }

    /// <summary>
    /// Zeroing here means an explicit request also restarts the 90-second polling window. Reads
    /// signUpInfo, so setSignUpInfo must have run.
    /// </summary>
    public void getContestState()
    {
        nowDeltaTime = 0;
        Dictionary<string , string> dic = new Dictionary<string, string>();
        dic.Add("ContestEventID", Fantasy.instance.contestData.signUpInfo.ContestEventID.ToString());
        FantasyService.intstance.sendCommand(FantasyEnum.eC2S.GetContestState , dic, false);
    }

    public void closeContestGameUI()
    {
        gameObject.SetActive(false);
    }
    
    void openStartMsg()
    {
        startMsgPanel.SetActive(true);
        ContestSignUpStruct contestPlaying = Fantasy.instance.contestData.signUpInfo;
        int endTime = contestPlaying.EndTime;
        Dictionary<int, GameSet.GameData> slotTable = Tables.instance.gameSet.DictionaryGameData;
        // Unlike "#,##0" used elsewhere, "#,###" turns zero into an empty string.
        startMsgPanel.transform.Find("Message/TopPrize").GetComponent<Text>().text = contestPlaying.GemNum.ToString("#,###");
        // The game's table entry is found by ContestGame, and its name id is then looked up in the
        // string table.
        startMsgPanel.transform.Find("Message/GameName").GetComponent<Text>().text = Tables.instance.stringTable.getString(slotTable[contestPlaying.ContestGame].gameNameID.ToString());
        startMsgPanel.transform.Find("Message/Coin").GetComponent<Text>().text = contestPlaying.Credits.ToString("#,###");
        // The timer is known by the name "CONTEST"; openResultMsg and finishContest remove it by
        // that same name.
        CoolDownTimer.instance.setCoolDownTimer("CONTEST", endTime, onTimerValueChange, finishContest);
        setContestCoin();
    }

    /// <summary>
    /// The start panel clock only updates while that panel is visible; the overlay clock updates on
    /// every tick.
    /// </summary>
    void onTimerValueChange(int time , string name)
    {
        string nowTime = GoldenUtility.convertToNowTime(time);
        if (startMsgPanel.activeSelf)
        {
            startMsgPanel.transform.Find("Message/Time").GetComponent<Text>().text = nowTime;
        }
        transform.Find("Time/Text").GetComponent<Text>().text = nowTime;
    }

    public void setContestCoin()
    {
        if(contestCoinTxt == null)
        {
            return;
        }
        contestCoinTxt.text = Fantasy.instance.playerData.ContestCoin.ToString("#,##0");
    }

    public void openResultMsg(int winCoin)
    {
        endMsgPanel.SetActive(true);
        CoolDownTimer.instance.removeTimer("CONTEST");
        endMsgPanel.transform.Find("Message/ScoreTxt").GetComponent<Text>().text = winCoin.ToString("#,##0");
        // Copies the overlay clock text as it stands when the panel opens.
        endMsgPanel.transform.Find("Message/TimeTxt").GetComponent<Text>().text = transform.Find("Time/Text").GetComponent<Text>().text;
    }

    void onClickExitContest(bool isTournament)
    {
        TopLayer_AudioPool.instance.Exit_Click();
        // Records whether the tournament button or the lobby button was used before the lobby
        // loads.
        Fantasy.instance.isShowContestUI = isTournament;
        Fantasy.instance.isContest = false;
        startMsgPanel.SetActive(false);
        endMsgPanel.SetActive(false);
        Loading.instance.loadFantasyLobby();
    }

    void finishContest(string name)
    {
        // Goes through Layer.instance.contestGameUI to open the result panel with
        // Fantasy.instance.contestWinCoin, then removes the timer a second time after
        // openResultMsg has already removed it.
        transform.Find("Time/Text").GetComponent<Text>().text = "00:00";
        Layer.instance.contestGameUI.openResultMsg(Fantasy.instance.contestWinCoin);
        CoolDownTimer.instance.removeTimer("CONTEST");
    }

    void onClcikInvite(int playerItemIdx)
    {
        // The clicked slot is hidden at once, and the flag keeps later redraws from showing it
        // again.
        isInviteFlag = true;
        playerItemList[playerItemIdx].gameObject.SetActive(false);
        Dictionary<string, string> dic = new Dictionary<string, string>();
        dic.Add("ContestType", Fantasy.instance.contestData.signUpInfo.ContestType.ToString());
        FantasyService.intstance.sendCommand(FantasyEnum.eC2S.SendContestInviteMsg, dic, true);
    }
}
