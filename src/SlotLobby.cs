/*
 * Builds the slot-game lobby. Start resets Fantasy's view flags and starts setGameItem, which
 * makes one button per entry in the game table from asset bundles and marks each as open, locked,
 * coming soon, new or hot. A click either spends gold to unlock a game the player's level has not
 * reached or sends GetOtherGameInfo for it. getGameOtherInfo loads a game by id and hides the
 * lobby, and unlockGameAndEnter sends the same info request for a given game id.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using static GameSet;
using System.Collections.Generic;

public class SlotLobby : MonoBehaviour {

    /// <summary>
    /// When true, clicks skip the gold-unlock path and always request game info.
    /// </summary>
    [SerializeField]
    public bool TestMode = false;
	// Use this for initialization

	/// <summary>
	/// slot遊戲啟動
	/// </summary>
	void Start () {
        // Resets Fantasy's game id and side-panel flags each time the lobby starts, so values left
        // from before, such as isShowContestUI, do not carry over.
        Fantasy.instance.gameID = 0;
        Fantasy.instance.isShowContestUI = false;
        Fantasy.instance.isShowLuckyWheel = false;
        Fantasy.instance.isShowMission = false;
        Fantasy.instance.isShowCoinShop = false;

        StartCoroutine(setGameItem());
		Layer.instance.topInfo.openUI(true,false);
		Lobby_AudioPool.instance.BGM_SlotMenu();
        // The advertising banner's button leads to the contest view.
        transform.Find("slotadvertising/bg/Image").GetComponent<Button>().onClick.AddListener(enterContestUI);
        Layer.instance.topInfo.n_TopInfo.setButtonStatus(true);
	}

    private void enterContestUI()
    {
        // The flag is set before the lobby load starts, so it is already in place when that load
        // runs.
        Fantasy.instance.isShowContestUI = true;

        //連結Contest網域
        Loading.instance.loadFantasyLobby();
    }

    private IEnumerator setGameItem()
    {
        // Items are built one at a time in table order; each yield waits for a bundle load to
        // finish before the next step reads gameItem.
        List<GameData> gameInfo = Tables.instance.gameSet.GameInfo;
        Transform itemContent = transform.Find("Scroll_View/Viewport/Content").transform;

        int gameCount = gameInfo.Count;
        for (int idx = 0; idx < gameCount; idx ++)
        {
            long minBet = gameInfo[idx].minBet;
            long maxBet = gameInfo[idx].maxBet;
            bool isOpen = gameInfo[idx].isOpen;
            bool isComingSoon = gameInfo[idx].isComingSoon;
            bool isNew = gameInfo[idx].isNew;
            bool isHotGame = gameInfo[idx].hotGame;
            int levelLimite = gameInfo[idx].levelLimit;
            string iconStr = gameInfo[idx].iconStr;
            string nameStr = gameInfo[idx].gameNameID.ToString();
            int pid = gameInfo[idx].pid;
            long price = gameInfo[idx].price;

            GameObject gameItem = null;
            // The callback reads gameInfo[idx] while this loop is paused on the load, so idx still
            // names the current entry here.
            yield return StartCoroutine(BaseLoader.instance.Load("lobby.unity3d", "GameItem2", typeof(GameObject), (result) => {
                // Copies into callback locals so each button's click keeps its own game's values;
                // the click runs later, after the shared loop variable idx has moved on to
                // gameCount.
                int gameID = gameInfo[idx].gameID;
                int i_pid     = gameInfo[idx].pid;
                long goldPrice = gameInfo[idx].price;
                int i_levelLimite = gameInfo[idx].levelLimit;

                gameItem = Instantiate<GameObject>(result.GetAsset<GameObject>());

                // Items are named by their index in the table, 0, 1, 2 and so on.
                gameItem.name = idx.ToString();
                gameItem.transform.SetParent(itemContent);
                gameItem.transform.localPosition = new Vector3(0f, 0f, 0f);
                gameItem.transform.localScale = new Vector3(1f, 1f, 1f);
                gameItem.transform.GetComponent<Button>().onClick.AddListener(() =>
                {
                    onClickGameItem(gameID, i_pid, goldPrice, i_levelLimite);
                });
            }));
            yield return StartCoroutine(BaseLoader.instance.Load("gameicon.unity3d", iconStr, typeof(Texture2D), (result) =>
            {
                Texture2D gameIcon = result.GetAsset<Texture2D>();
                // Open and locked images use the same icon; which one is shown is decided below.
                gameItem.transform.Find("gameOpen").GetComponent<Image>().sprite =
                    Sprite.Create(gameIcon, new Rect(0f, 0f, gameIcon.width, gameIcon.height), Vector2.zero);
                gameItem.transform.Find("gameLock").GetComponent<Image>().sprite =
                    Sprite.Create(gameIcon, new Rect(0f, 0f, gameIcon.width, gameIcon.height), Vector2.zero);
            }));

            // A closed game shows the lock and cannot be clicked, whatever its level limit.
            if(isOpen == true)
                gameItem.transform.Find("gameOpen").gameObject.SetActive(true);
            else
            {
                gameItem.transform.Find("gameLock").gameObject.SetActive(true);
                gameItem.transform.GetComponent<Button>().GetComponent<Button>().interactable = false;
            }

            if (isComingSoon == true)
                gameItem.transform.Find("comingsoon").gameObject.SetActive(true);
            else
            {
                gameItem.transform.Find("comingsoon").gameObject.SetActive(false);
                // Example: player level 5, limit 10, game open and not in slotUnlockDataList, pid
                // 3, price 5000: the item switches to the lock, shows limit 10 and price 5000, and
                // stays clickable so the gold unlock can run.
                if (Fantasy.instance.playerData.LV < levelLimite)
                {
                    if(!Tables.instance.gameSet.slotUnlockDataList.Contains(gameInfo[idx].gameID) && isOpen == true)
                    {
                        gameItem.transform.Find("gameOpen").gameObject.SetActive(false);
                        gameItem.transform.Find("gameLock").gameObject.SetActive(true);

                        // Without both a pid and a price there is nothing to buy, so the item is
                        // disabled and the gold image hidden.
                        if (pid == 0 || price == 0)
                        {
                            gameItem.transform.GetComponent<Button>().GetComponent<Button>().interactable = false;
                            gameItem.transform.Find("gameLock/LevelLimit/goldImg").gameObject.SetActive(false);
                        }
                        else
                        {
                            gameItem.transform.GetComponent<Button>().GetComponent<Button>().interactable = true;
                            gameItem.transform.Find("gameLock/LevelLimit/goldImg/unlockText").GetComponent<Text>().text = Tables.instance.stringTable.getString("1800009");
                            gameItem.transform.Find("gameLock/LevelLimit/goldImg/GoldText").GetComponent<Text>().text = price.ToString();

                        }
                        gameItem.transform.Find("gameLock/LevelLimit").gameObject.SetActive(true);
                        gameItem.transform.Find("gameLock/LevelLimit/Text").GetComponent<Text>().text = levelLimite.ToString();
                        if (isNew == true)
                            gameItem.transform.Find("new").gameObject.SetActive(true);
                        else if (isHotGame == true)
                            gameItem.transform.Find("hot").gameObject.SetActive(true);
                    }
                }
                // New wins over hot, and coming-soon items get neither badge.
                if (isNew == true)
                    gameItem.transform.Find("new").gameObject.SetActive(true);
                else if (isHotGame == true)
                    gameItem.transform.Find("hot").gameObject.SetActive(true);
            }

            //setting bet between
            gameItem.transform.Find("coinTxt").GetComponent<Text>().text = GoldenUtility.getTransformCoinKMB(minBet) + "/" + GoldenUtility.getTransformCoinKMB(maxBet);
        }
        // Started only after the last item is built.
        StartCoroutine(Loading.instance.gameLoad.percentToFull());
    }

    private void onClickGameItem( int gameID , int pid , long price , int levelLimite)
    {
        // Both sides of the single & are evaluated; the gold path needs the game not unlocked,
        // TestMode off, a pid or price, and the player below the level limit, so level 12 against
        // a limit of 10 goes straight to the info request.
        if(!Tables.instance.gameSet.slotUnlockDataList.Contains(gameID) & !TestMode) {
            if (pid != 0 || price != 0) {
                if (Fantasy.instance.playerData.LV < levelLimite)
                {
                    // The gold request replaces the info request; nothing else is sent on this
                    // click.
                    Fantasy.instance.UseGold(pid.ToString(), price, 2);
                    return;
                }
            }
        }

        //到GameSource API 確認遊戲資訊
        Dictionary<string, string> data = new Dictionary<string, string>();
        data.Add("GameNo", gameID.ToString());
        // Sent with the default isShowLoading, so the loading circle stays open until the reply.
        FantasyService.intstance.sendCommand(FantasyEnum.eC2S.GetOtherGameInfo, data);
    }


	public void getGameOtherInfo(int gameid){
		// The baccarat table (game 15) comes in with a loader of its own.
		if (gameid == 15)
			Loading.instance.loadBaccarat(gameid);
		else
			Loading.instance.loadGame(gameid);
		// The lobby hides itself after the game load starts.
		gameObject.SetActive(false);
	}

	public void unlockGameAndEnter(int gameID)
    {
        // Ids of 0 or below send nothing.
        if (gameID > 0)
        {
            //到GameSource API 確認遊戲資訊
            Dictionary<string, string> data = new Dictionary<string, string>();
            data.Add("GameNo", gameID.ToString());
            FantasyService.intstance.sendCommand(FantasyEnum.eC2S.GetOtherGameInfo, data);
        }
	}

}
