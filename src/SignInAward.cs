/*
 * Runs the daily sign-in reward panel. setSignInAwardData stores the server rows ([amount, type])
 * and reports whether a reward remains. openUI turns off background scrolling and builds the panel
 * with initUI. initUI paints each slot against SignUpRewardIdx, and through chkCanCollect either
 * enables the gift button or starts a "SignInAward" countdown to CurrentSignUpDate + 24 hours,
 * whose end runs initUI again. Clicking the gift sends GetSingInAward; getSingInAwardCB animates
 * and redraws after 3 seconds. Closing the panel removes the timer, restores scrolling and can
 * open the lucky wheel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SignInAward : MonoBehaviour
{
	//日期文字
	[SerializeField]
	private Text cdText;
	[SerializeField]
	private GameObject btn_exit;
	[SerializeField]
	private Button btn_gift;
	[SerializeField]
	private GameObject todayDesc;
	[SerializeField]
	private GameObject tomorrowDesc;
	[SerializeField]
	private GameObject signInDesc;
	//按下禮物時特效
	[SerializeField]
	private GameObject particle;
	//禮物轉盤Ani
	[SerializeField]
	private Animator giftAnim;
	public bool isDebug;
	//7天格子
	[SerializeField]
	private List<GameObject> giftList = new List<GameObject>();
	[SerializeField]
	private List<Sprite> coinImgList = new List<Sprite>();
	[SerializeField]
	private List<Sprite> g_coinImgList = new List<Sprite>();

	//伺服器回傳玩家每日簽到獎勵內容(money/type,type 0:Coin 1:Gem)
	private List<System.Object> signAwardDataList = new List<object>();

	//是否打開轉盤
	private bool isOpenLuckyWheel;

	// Use this for initialization
	void Start()
	{
		addEventListener();
		// This overrides any value set in the inspector, so the debug time offsets apply only if
		// isDebug is set after Start runs.
		isDebug = false;

	}

	private void addEventListener()
	{
		btn_gift.onClick.AddListener(() => onClick_GetGift());
		btn_exit.GetComponent<Button>().onClick.AddListener(() => onClick_CloseUI());
	}
	public bool setSignInAwardData(List<System.Object> data)
	{
		// Keeps a reference to the caller's list rather than a copy, then returns the same verdict
		// that openUI will reach.
		signAwardDataList = data;
		return chkCanOpen();
	}

	public void openUI(bool openLuckyWheel = false)
	{
		//是否開啟幸運轉盤木拉門
		isOpenLuckyWheel = openLuckyWheel;
		BgScrollController.instance.enabled = false;
		initUI();
		//初始化文字
		foreach (var item in GameObject.FindGameObjectsWithTag("LanguageSwitchTag"))
		{
			item.GetComponent<LanguageSwitchObject>().ReloadLanguage();
		}
	}

	//開啟UI初始化
	private void initUI()
	{
		//檢查是否可領
		if (!chkCanOpen())
		{
			// When nothing can be claimed, only the last slot is greyed and the slot loop is
			// skipped. The panel's active state is not changed on this path.
			var Obj = giftList[giftList.Count - 1].transform.Find("SignInGift");
			Obj.Find("BG/Gray").gameObject.SetActive(true);
			Obj.Find("BG/Shiny").gameObject.SetActive(false);
			todayDesc.SetActive(false);
			return;
		}

		//總天數
		int listCount = signAwardDataList.Count;
		//今日
		int today = (int)Fantasy.instance.playerData.SignUpRewardIdx;
		//確認是否可領獎
		chkCanCollect();

		// Each row's amount and type are boxed longs. The type indexes coinImgList or
		// g_coinImgList, so those lists and giftList must cover every type and row.
		for (int i = 0; i < listCount; i++)
		{
			var Obj = giftList[i].transform.Find("SignInGift");
			//獎勵圖檔(TODAY 省略)
			Image coinImg = Obj.Find("coin").GetComponent<Image>();
			//DAY
			Transform dayTrans = Obj.Find("DAY");
			//背景
			Transform bgTrans = Obj.Find("BG");
			//拿到金幣/鑽石
			long multiplyNumber = (long)((List<System.Object>)signAwardDataList[i])[0];
			//金幣種類
			int coinIntType = (int)((long)((List<System.Object>)signAwardDataList[i])[1]);
			//先把DAY ＆背景顯示關閉
			for (int j = 0; j < dayTrans.childCount; j++)
			{
				dayTrans.GetChild(j).gameObject.SetActive(false);
			}
			for (int j = 0; j < bgTrans.childCount; j++)
			{
				bgTrans.GetChild(j).gameObject.SetActive(false);
			}
			//把Tomorrow跟Today關閉
			Obj.Find("today").gameObject.SetActive(false);
			Obj.Find("Tomorrow").gameObject.SetActive(false);

			//把獎勵圖片& 獎勵金額帶入
			Obj.Find("coin/CoinTxt").GetComponent<Text>().text = multiplyNumber.ToString("#,##0");
			//檢查如果小於today表是灰色的時間(無法領取)
			if (i < today)
			{
				// With today = 3, slots 0–2 are grey, slot 3 is shiny and slots 4 onward are
				// normal. Day labels are 1-based (slot 0 shows "1").
				coinImg.sprite = g_coinImgList[coinIntType];
				dayTrans.Find("dayGray").gameObject.SetActive(true);
				dayTrans.Find("dayGray/Text").GetComponent<Text>().text = (i + 1).ToString();
				bgTrans.Find("Gray").gameObject.SetActive(true);
			}
			else if (i == today)
			{
				coinImg.sprite = coinImgList[coinIntType];
				dayTrans.Find("dayNormal").gameObject.SetActive(true);
				dayTrans.Find("dayNormal/Text").GetComponent<Text>().text = (i + 1).ToString();
				bgTrans.Find("Shiny").gameObject.SetActive(true);
			}
			else
			{
				coinImg.sprite = coinImgList[coinIntType];
				dayTrans.Find("dayNormal").gameObject.SetActive(true);
				dayTrans.Find("dayNormal/Text").GetComponent<Text>().text = (i + 1).ToString();
				bgTrans.Find("Normal").gameObject.SetActive(true);
			}

		}

		//如果是同一天 先顯示明天領取的次數(等到過了00:00再去做 Today搶轉變領取 Tomorrow 轉變 Today)後續N天失敗 暫定要等到過00:00才會變LV1(下一個天數) 無法直接領取
		if (isSameDay())
		{
			// Within 24 hours of the last claim, the index has already moved past the claimed
			// slot. For example, after claiming the second day, the index is 2, so slot 2 gets the
			// "Tomorrow" marker and slot 1 gets "today".
			giftList[today].transform.Find("SignInGift/Tomorrow").gameObject.SetActive(true);
			giftList[today - 1].transform.Find("SignInGift/today").gameObject.SetActive(true);
		}
		else
		{
			// On the last slot there is no next slot, so no "Tomorrow" marker is placed.
			if (today + 1 < listCount)
			{
				giftList[today + 1].transform.Find("SignInGift/Tomorrow").gameObject.SetActive(true);
			}
			giftList[today].transform.Find("SignInGift/today").gameObject.SetActive(true);
		}
		// The panel becomes visible only on this path, after every slot has been painted.
		this.gameObject.SetActive(true);
	}


	private void onClick_GetGift()
	{
		Lobby_AudioPool.instance.GetSignInAward_Click();
		Dictionary<string, string> postB = new Dictionary<string, string>();

		if (isDebug)
		{
			// In debug mode, the current index is sent as TestSignUp.
			postB["TestSignUp"] = Fantasy.instance.playerData.SignUpRewardIdx.ToString();
		}

		// The button stays disabled and the particle stays visible until wait() runs initUI, which
		// sets interactable again through chkCanCollect.
		btn_gift.interactable = false;
		particle.SetActive(true);
		FantasyService.intstance.sendCommand(FantasyEnum.eC2S.GetSingInAward, postB, false);
	}

	private void onClick_CloseUI()
	{
		TopLayer_AudioPool.instance.PlatformStandard_Click();
		// Removing the timer stops its callbacks from updating the hidden panel.
		CoolDownTimer.instance.removeTimer("SignInAward");
		if (isOpenLuckyWheel)
		{
			FantasyLobby.instance.OnClick_LuckyWheel(false);
		}
		BgScrollController.instance.enabled = true;
		this.gameObject.SetActive(false);
	}
	//檢查今日是否有獎勵可領
	public bool chkCanOpen()
	{
		int listCount = signAwardDataList.Count;
		int today = (int)Fantasy.instance.playerData.SignUpRewardIdx;

		// Seven rows with index 7 also returns false below; only an index from 0 to count − 1 has
		// a reward.
		if (listCount == 0)
		{
			return false;
		}
		if (today >= listCount)
		{
			return false;
		}
		return true;
	}

	private void onTimerValueChange(int time, string name)
	{
		string coolDownText = GoldenUtility.convertToNowTime(time);
		cdText.text = coolDownText;
	}

	private void onTimeEnd(string name)
	{
		// Resets the display and rebuilds the panel, so the slots and button update without the
		// player reopening it.
		cdText.text = "00:00:00";
		CoolDownTimer.instance.removeTimer("SignInAward");
		initUI();
	}

	private bool isSameDay()
	{
		//如果為0表示還尚未開始過簽到 不管有無開始過遊戲(因為新註冊也沒簽到紀錄 故為0)
		if (Fantasy.instance.playerData.CurrentSignUpDate == 0)
		{
			// A value of 0 means the player has never signed in, which is treated as a different
			// day so the first claim is offered.
			return false;
		}
		//如果有玩過遊戲 判別距離上次簽到是否在24小時內
		int time = (int)System.DateTime.UtcNow.Subtract(new System.DateTime(1970, 1, 1)).TotalSeconds -
		(int)Fantasy.instance.playerData.CurrentSignUpDate;
		//測試時使用
		if (isDebug)
		{
			// CurrentSignUpDate is treated as Unix seconds. In debug mode, each index step adds
			// one day to the elapsed time.
			time += (int)Fantasy.instance.playerData.SignUpRewardIdx * 24 * 60 * 60;
		}

		//差CD時間
		if (time <= 24 * 60 * 60)
		{
			// A claim at t checked at t + 3600 gives 3600 ≤ 86400, which is true. Exactly 24 hours
			// also counts as the same day.
			return true;
		}
		return false;
	}

	//檢查是否符合領取條件
	private void chkCanCollect()
	{
		//cd時間
		long CurrentSignUpDate = Fantasy.instance.playerData.CurrentSignUpDate;
		//今天連續登入天數
		int today = (int)Fantasy.instance.playerData.SignUpRewardIdx;

		//先把Desc關閉
		todayDesc.SetActive(false);
		tomorrowDesc.SetActive(false);
		signInDesc.SetActive(false);
		//今日時間到(次日)時間
		int tomorrow = (int)CurrentSignUpDate + 24 * 60 * 60;
		//記開是否為新玩家 CurrentSignUpDate為0
		if (CurrentSignUpDate == 0)
		{
			// A new player can claim at once. The exit button is hidden, so the panel can be left
			// only after claiming, when wait() shows the exit button again.
			btn_gift.interactable = true;
			btn_exit.gameObject.SetActive(false);

			cdText.transform.parent.gameObject.SetActive(false);
			todayDesc.SetActive(true);
			todayDesc.transform.Find("Text").GetComponent<Text>().text = ((long)((List<System.Object>)signAwardDataList[today])[0]).ToString("#,##0");
			return;
		}

		//取得currentTime
		long currentTime = (int)System.DateTime.UtcNow.Subtract(new System.DateTime(1970, 1, 1)).TotalSeconds;
		//測試時間所使用
		if (isDebug)
		{
			// Applies the same debug shift as isSameDay so both checks agree.
			currentTime += (int)Fantasy.instance.playerData.SignUpRewardIdx * 24 * 60 * 60;
		}

		// Signed at 1,000,000 gives tomorrow = 1,086,400; at 1,086,401 the reward is claimable. At
		// exactly 1,086,400, the countdown branch runs instead.
		if (currentTime > tomorrow)
		{
			btn_gift.interactable = true;
			cdText.transform.parent.gameObject.SetActive(false);
			btn_exit.gameObject.SetActive(false);
			todayDesc.SetActive(true);
			todayDesc.transform.Find("Text").GetComponent<Text>().text = ((long)((List<System.Object>)signAwardDataList[today])[0]).ToString("#,##0");
		}
		//否則Cd timer
		else
		{
			cdText.transform.parent.gameObject.SetActive(true);
			// The timer ends at tomorrow and reports ticks to onTimerValueChange; onTimeEnd
			// rebuilds the panel. The exit button stays available while waiting.
			CoolDownTimer.instance.setCoolDownTimer("SignInAward", tomorrow, new CoolDownTimer.ValueChange(onTimerValueChange)
			, new CoolDownTimer.CoolDownEnd(onTimeEnd));
			btn_gift.interactable = false;
			btn_exit.gameObject.SetActive(true);
			tomorrowDesc.SetActive(true);
			tomorrowDesc.transform.Find("Text").GetComponent<Text>().text = ((long)((List<System.Object>)signAwardDataList[today])[0]).ToString("#,##0");
			signInDesc.SetActive(true);
		}
	}

	//若領獎成功且當日已經過00:00呼叫此方法 領獎完重置UI
	public void getSingInAwardCB()
	{
		StartCoroutine(wait());
	}

	private IEnumerator wait()
	{
		// The redraw after 3 seconds uses whatever playerData holds at that moment.
		todayDesc.transform.GetComponent<Animator>().Play("today_in");
		CoolDownTimer.instance.removeTimer("SignInAward");
		yield return new WaitForSeconds(3);
		initUI();
		particle.SetActive(false);
		btn_exit.gameObject.SetActive(true);
	}
}
