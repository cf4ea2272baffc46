/*
 * Runs the contest lobby screen. Opening it clones one list item per contest entry, loading each
 * game icon from an asset bundle, draws the player's gemstone progress as a five-band bar, and
 * asks the server for the special jackpot every 60 seconds. Button clicks send server commands
 * (contest log, enter contest, gemstone exchange), and the public callbacks refresh the bar, the
 * jackpot counter and the claim button when replies arrive. A list item's child index equals its
 * index in contestInfoList, and onClickGame relies on this. Closing stops the coroutines and
 * polling, destroys the list items and swaps the top bars back.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using UnityEngine.UI;

public class ContestUI : MonoBehaviour {
	/// <summary>
	/// Prefab cloned once per contest entry into itemView; each clone needs a Button and the child
	/// paths filled in setContestItem.
	/// </summary>
	[SerializeField]
	private GameObject										contestItem;
	/// <summary>
	/// One label per collection threshold, indexed the same as collectionNeedSettingList; it needs
	/// at least as many entries as that list.
	/// </summary>
	[SerializeField]
	private List<Text>										collectionNeedTxtList;
	private GameObject                                      questionInfoPanel;		//顯示說明
	private Text                                            gemstoneTxt;			//寶石數字
	private ContestData                                     data;
	private ContestBoard                                    boardPanel;
	private ContestResult                                   contestResultPanel;
	private GameObject                                      detailResultPanel;
	private Image                                           barImg;					//寶石Bar圖示
	private GameObject                                      changeGemPanel;			//兌換確認畫面
	private Text                                            specialJackPotTxt;		//JACKPOT數字
	private Transform										itemView;

	/// <summary>
	/// Caches the child panels by hierarchy path, so renaming any of these children makes Find
	/// return null and breaks the screen at startup.
	/// </summary>
	private void Awake(){
		
		questionInfoPanel = transform.Find("QuestionMsg").gameObject;
		gemstoneTxt = transform.Find("bottomUI/JP/Text").GetComponent<Text>();
		boardPanel = transform.Find("Board").GetComponent<ContestBoard>();
		contestResultPanel = transform.Find("Results").GetComponent<ContestResult>();
		detailResultPanel = transform.Find("Results").gameObject;
		barImg = transform.Find("bottomUI/bar/img").GetComponent<Image>();
		specialJackPotTxt = transform.Find("top/Text").GetComponent<Text>();
		changeGemPanel = transform.Find("ChangeGemPanel").gameObject;
		transform.Find("ContestDescTxt").GetComponent<Text>().text = Tables.instance.stringTable.getString("3000001");
		itemView = transform.Find("ItemView/Viewport/Content");
		data = Fantasy.instance.contestData;

		addEventListener();
	}

	/// <summary>
	/// Wires the fixed buttons once; listeners are never removed, so calling this again would
	/// double every click.
	/// </summary>
	void addEventListener(){
		transform.Find("Button_Board").GetComponent<Button>().onClick.AddListener(onClickBoard);
		transform.Find("bottomUI/QuestionBtn").GetComponent<Button>().onClick.AddListener(onClickQuestion);
		questionInfoPanel.transform.Find("closeQmsg").GetComponent<Button>().onClick.AddListener(delegate {
			TopLayer_AudioPool.instance.Exit_Click();
			questionInfoPanel.SetActive(false);
		});
		transform.Find("bottomUI/ClaimRewardBtn").GetComponent<Button>().onClick.AddListener(onClickClaimReward);
		changeGemPanel.transform.Find("Button_x").GetComponent<Button>().onClick.AddListener(delegate {
			changeGemPanel.SetActive(false);
		});
		changeGemPanel.transform.Find("Button_Exchange").GetComponent<Button>().onClick.AddListener(delegate {
			onClickExchangeGem();
		});
	}

	/// <summary>
	/// 設定比賽項目內容
	/// </summary>
	public IEnumerator setContestItem() {
		//移除舊的Button
		if (itemView.childCount > 0)
		{
			// Destroy is deferred to the end of the frame, so childCount stays fixed while this
			// loop runs, and deactivating first hides each item at once.
			for (int i = 0; i < itemView.childCount; i++) {
				GameObject obj = itemView.GetChild(i).gameObject;
				obj.SetActive(false);
				Destroy(obj);
			}
		}

		// Items are created in list order, so child i corresponds to contestInfoList[i].
		for (int i = 0; i < data.contestInfoList.Count; i++) {
			ContestInfoStruct contestInfo = data.contestInfoList[i];
			GameSet.GameData gameInfo = Tables.instance.gameSet.getGameData(contestInfo.ContestGame);
			string iconStr = "game_" + gameInfo.iconStr;
			var gameItem = Instantiate(contestItem);
			gameItem.transform.SetParent(itemView);
			gameItem.transform.localPosition = new Vector3(0, 0, 0);
			string gameName = Tables.instance.stringTable.getString(gameInfo.gameNameID.ToString());

			// Each icon load is awaited before the next item is created, so items fill in one at a
			// time; text fields are set inside the callback, so an item stays blank until its icon
			// arrives.
			yield return StartCoroutine(BaseLoader.instance.Load("lobby.unity3d", iconStr, typeof(Texture2D), delegate (AssetBundleLoadAssetOperation result) {
				Texture2D tex2D = result.GetAsset<Texture2D>();
				gameItem.transform.Find("GameImg").GetComponent<Image>().sprite = Sprite.Create(tex2D, new Rect(0, 0, tex2D.width, tex2D.height), Vector2.zero);
				gameItem.transform.Find("GameName").GetComponent<Text>().text = gameName;	
				gameItem.transform.Find("Entry").GetComponent<Text>().text = Tables.instance.stringTable.getString("3000005");
				gameItem.transform.Find("LuckyCollextion").GetComponent<Text>().text = Tables.instance.stringTable.getString("3000006");
				gameItem.transform.Find("ReaordBonus").GetComponent<Text>().text = Tables.instance.stringTable.getString("3000007");
				gameItem.transform.Find("Entry/text").GetComponent<Text>().text = GoldenUtility.getTransformCoinKMB(contestInfo.Fee);
				gameItem.transform.Find("jp/text").GetComponent<Text>().text = contestInfo.GemNumMin.ToString("#,##0") + "~" + contestInfo.GemNum.ToString("#,##0");
				gameItem.transform.Find("vip/text").GetComponent<Text>().text = contestInfo.VIPBouns.ToString() + "%";
				// VIPNeed is used directly as an index into the VIP image list, so it must lie
				// within that list's range.
				gameItem.transform.Find("vip").GetComponent<Image>().sprite = Fantasy.instance.vipDiamondImgList[contestInfo.VIPNeed];
			}));
		}
		// Runs only after every icon load has finished; if closeUI stops the coroutine first, the
		// buttons are never wired.
		addContestBtnEvent();
	}

	/// <summary>
	/// Attaches a click handler to each list item, passing its child index as the contest index.
	/// </summary>
	void addContestBtnEvent(){
		//加入btn監聽事件
		for (int i = 0; i < itemView.childCount; i++) {
			GameObject obj = itemView.GetChild(i).gameObject;
			var btn = obj.GetComponent<Button>();
			// Copies the loop counter so each closure keeps its own index instead of sharing the
			// final value of i.
			int gameIdx = i;
			btn.onClick.AddListener(delegate {
				onClickGame(gameIdx);
			});
		}
		// Ends the noUIUse period that openUI began, once the list is fully built.
		Loading.instance.noUIUse = false;
	}

	/// <summary>
	/// 開啟畫面
	/// </summary>
	public void openUI(List<object> resultDict) {
		// Opening an already open screen does nothing, so the polling and list build are not
		// started twice.
		if( gameObject.activeSelf ) return;
		if( !gameObject.activeSelf ) {
			// noUIUse stays true until addContestBtnEvent runs after the last icon has loaded.
			Loading.instance.noUIUse = true;
			Loading.instance.isOpenCircleLoading(true);
			Fantasy.instance.isContest = false;
			Fantasy.instance.isShowContestUI = false;
			Fantasy.instance.contestIndex = 0;
			gameObject.SetActive(true);
			Lobby_AudioPool.instance.BGM_Tournament();
			// Polls immediately and then every 60 seconds; closeUI and OnDestroy cancel it by the
			// same method name, so renaming the method breaks both the call and the cancel.
			InvokeRepeating("sendGetSpecalJackPot", 0f, 60f);
			// Data must be updated before setContestItem, setContestTip and setGemstoneUI read it.
			data.updateData(resultDict);
			Layer.instance.topInfo.n_TopInfo.closeUI();
			Layer.instance.topInfo.g_TopInfo.openUI(true);
			StartCoroutine( setContestItem() );
			setContestTip();
			setGemstoneUI();
			var allGOs = GameObject.FindGameObjectsWithTag("LanguageSwitchTag");
			foreach (var go in allGOs)
			{
				go.GetComponent<LanguageSwitchObject>().ReloadLanguage();
			}
		}
	}

	/// <summary>
	/// Sends the request only; the reply is expected to arrive through updateSpecialJackPot.
	/// </summary>
	void sendGetSpecalJackPot(){
		FantasyService.intstance.sendCommand( FantasyEnum.eC2S.GetSpecialJackPot , null , false );
	}

	public void setContestTip()
	{
		transform.Find("ContestTip").gameObject.SetActive( data.isHasContestAward() );
	}

	/// <summary>
	/// Maps the gemstone count onto five equal bands of the bar, one per threshold, and
	/// interpolates linearly inside the band. Example with thresholds 100, 200, 400, 800, 1600 and
	/// 300 gems: the second branch fails (300 &gt; 200), the third gives 0.4 +
	/// (300−200)/(400−200)·0.2 = 0.5. It needs five ascending thresholds; equal neighbours divide
	/// by zero.
	/// </summary>
	void setGemstoneUI(){
		double nowStoneNum = System.Convert.ToDouble(Fantasy.instance.playerData.Gemstone);
		List<long> collectionNeedList = Fantasy.instance.contestData.collectionNeedSettingList;
		for (int i = 0; i < collectionNeedList.Count; i++) {
			collectionNeedTxtList[i].text = collectionNeedList[i].ToString("#,##0");
		}

		gemstoneTxt.text = Fantasy.instance.playerData.Gemstone.ToString();
		double fillAmount = 0;
		// A count of zero gives a fill of zero, so the bar stays empty.
		if( nowStoneNum <= collectionNeedList[0] ) {
			fillAmount = nowStoneNum / collectionNeedList[0] * 0.20000000298023224;
		} else if( nowStoneNum <= collectionNeedList[1]) {
			fillAmount = 0.20000000298023224 + (nowStoneNum - collectionNeedList[0]) / (collectionNeedList[1] - collectionNeedList[0]) * 0.20000000298023224;
		} else if ( nowStoneNum <= collectionNeedList[2] ) {
			fillAmount = 0.4000000059604645 + (nowStoneNum - collectionNeedList[1]) / (collectionNeedList[2] - collectionNeedList[1]) * 0.20000000298023224;
		} else if ( nowStoneNum <= collectionNeedList[3] ) {
			fillAmount = 0.6000000238418579 + (nowStoneNum - collectionNeedList[2]) / (collectionNeedList[3] - collectionNeedList[2]) * 0.20000000298023224;
		} else {
			// Counts above the last threshold keep growing past 1, and Image.fillAmount clamps
			// them to a full bar.
			fillAmount = 0.800000011920929 + (nowStoneNum - collectionNeedList[3]) / (collectionNeedList[4] - collectionNeedList[3]) * 0.20000000298023224;
		}
		// Raises a small non-zero fill to about 0.02 so any progress at all shows a visible
		// sliver.
		if( fillAmount > 0.0 && fillAmount <= 0.02 ) {
			fillAmount = 0.019999999552965164;
		}
		barImg.fillAmount = (float)fillAmount;
	}

	/// <summary>
	/// 領獎btn
	/// </summary>
	void onClickClaimReward(){
		List<string> contestAward = Fantasy.instance.contestData.getBonusTypeStr();
		// An empty list means there is no reward to claim; otherwise entries 0 to 2 are read
		// below, so the list must hold at least three strings.
		if( contestAward.Count == 0 ) return;
		TopLayer_AudioPool.instance.PlatformStandard_Click();
		//打開兌換畫面
		changeGemPanel.SetActive(true);
		changeGemPanel.transform.Find("Gem/Text").GetComponent<Text>().text = contestAward[0];
		changeGemPanel.transform.Find("coin/Text").GetComponent<Text>().text = contestAward[1];
		changeGemPanel.transform.Find("BonusTypeTxt").GetComponent<Text>().text = contestAward[2];
	}

	/// <summary>
	/// Sends the collection type from contest data; the reply is expected in
	/// exchangeGemstoneCallBack, which closes the panel.
	/// </summary>
	void onClickExchangeGem(){
		TopLayer_AudioPool.instance.PlatformStandard_Click();
		int collectionType = Fantasy.instance.contestData.getCollectionType();
		Dictionary<string,string> param = new Dictionary<string, string>();
		param["CollectionType"]	=	collectionType.ToString();
		FantasyService.intstance.sendCommand( FantasyEnum.eC2S.ExchangeGemstone , param , true );
	}

	/// <summary>
	/// 記錄牌面按鈕
	/// </summary>
	void onClickBoard() {
		TopLayer_AudioPool.instance.PlatformStandard_Click();
		FantasyService.intstance.sendCommand( FantasyEnum.eC2S.GetPlayerContestLog , null , true );
	}

	void onClickQuestion(){
		TopLayer_AudioPool.instance.PlatformStandard_Click();
		// The five bonus labels read collectionBonus entries 0 to 4 in order, so that array must
		// hold at least five values.
		questionInfoPanel.transform.Find("Mini/Text").GetComponent<Text>().text = Fantasy.instance.contestData.collectionBonus[0].ToString("#,##0");
		questionInfoPanel.transform.Find("Big/Text").GetComponent<Text>().text = Fantasy.instance.contestData.collectionBonus[1].ToString("#,##0");
		questionInfoPanel.transform.Find("Super/Text").GetComponent<Text>().text = Fantasy.instance.contestData.collectionBonus[2].ToString("#,##0");
		questionInfoPanel.transform.Find("Mega/Text").GetComponent<Text>().text = Fantasy.instance.contestData.collectionBonus[3].ToString("#,##0");
		questionInfoPanel.transform.Find("Maxi/Text").GetComponent<Text>().text = Fantasy.instance.contestData.collectionBonus[4].ToString("#,##0");
		questionInfoPanel.SetActive(true);
	}

	/// <summary>
	/// 點擊比賽遊戲
	/// </summary>
	/// <param name="idx">Contest Data 的索引</param>
	void onClickGame(int idx) {
		TopLayer_AudioPool.instance.PlatformStandard_Click();
		ContestInfoStruct data = this.data.contestInfoList[idx];
        //判斷場次是否要收費，並判斷金幣是否足夠
        if (data.Fee > Fantasy.instance.playerData.Coin) {
			SwitchOptionUI.instance.openUI(false, false, true, true, Tables.instance.stringTable.getString("1800001"));
            return;
        }
        // Sets isContest and contestIndex before sending the command, so handlers of the reply can
        // read which entry was chosen.
        Fantasy.instance.isContest = true;
        Dictionary<string, string> dict = new Dictionary<string, string>();
        dict.Add("ContestType", data.ContestType.ToString());
		Fantasy.instance.contestIndex = idx;
        FantasyService.intstance.sendCommand(FantasyEnum.eC2S.EnterContest, dict, true);
    }

	public void openBoard(){
		boardPanel.openBoard();
	}

	public void openResultUI(){
		contestResultPanel.openResultUI();
	}

	/// <summary>
	/// Refreshes the board, then the bar and the claim button from the current player data.
	/// </summary>
	public void getContestReward(int prizeGem,int gemstone){
		boardPanel.getContestReward(prizeGem);
		setGemstoneUI();
		chkShowExchangeBtn();
	}

	public void updateSpecialJackPot(long sjp){
		if( !gameObject.activeSelf ) return;
		// Reads the old value back from the label, so the label must always hold a number written
		// with thousands separators, as the "#,##0" format in exchangeGemstoneCallBack produces.
		long oldVal = long.Parse(specialJackPotTxt.text, System.Globalization.NumberStyles.AllowThousands);
		setGemstoneUI();
		// Counts the label from the old value to the new one over 5 seconds.
		TweenTxt.valueTo(specialJackPotTxt.gameObject,oldVal,sjp,5f,true,false);
		chkShowExchangeBtn();
	}

	/// <summary>
	/// The claim button can be pressed only while contest data reports at least one reward.
	/// </summary>
	void chkShowExchangeBtn(){
		List<string> contestAward = Fantasy.instance.contestData.getBonusTypeStr();
		Button btn = transform.Find("bottomUI/ClaimRewardBtn").GetComponent<Button>();
		if( contestAward.Count == 0 ) {
			btn.interactable = false;
		}else{
			btn.interactable = true;
		}
	}

	/// <summary>
	/// Stores the new gemstone total before redrawing, since setGemstoneUI reads it from player
	/// data.
	/// </summary>
	public void exchangeGemstoneCallBack(long sjp,long PlayerGemstone){
		changeGemPanel.SetActive(false);
		specialJackPotTxt.text = sjp.ToString("#,##0");
		Fantasy.instance.playerData.Gemstone = PlayerGemstone;
		setGemstoneUI();
	}

	/// <summary>
	/// 關閉畫面
	/// </summary>
	public void closeUI() {
		TopLayer_AudioPool.instance.Exit_Click();
		Lobby_AudioPool.instance.BGM_Lobby();
		// Stops setContestItem if it is still loading icons, so no callback fills items that are
		// about to be destroyed.
		StopAllCoroutines();
		CancelInvoke("sendGetSpecalJackPot");
		gameObject.SetActive( false );
		//移除舊的Button
		for (int i = 0; i < itemView.childCount; i++) {
			GameObject obj = itemView.GetChild(i).gameObject;
			obj.SetActive(false);
			Destroy(obj);
		}
		Layer.instance.topInfo.g_TopInfo.closeUI();
		Layer.instance.topInfo.n_TopInfo.openUI();
	}

	/// <summary>
	/// Stops the polling too when the object is destroyed without closeUI running first.
	/// </summary>
	void OnDestroy(){
		StopAllCoroutines();
		CancelInvoke("sendGetSpecalJackPot");
	}
}
