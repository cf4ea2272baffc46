/*
 * Drives a Unity panel that lists missions in four categories, with a tab that swaps to an
 * achievements panel. Server data enters through updatMissionInfo, which builds or merges the
 * shared MissionData. openUI then creates one left-hand button per category and sets nowPage,
 * whose setter calls openPanel; that selects the first visible category and rebuilds the item list
 * through setMissionItem. Claim, go-to, refresh and extra-bonus clicks send service commands, and
 * public callbacks such as takenMissionGiftCallBack and refreshMissionItemCallBack redraw coins
 * and buttons afterward. updatMissionInfo must run before openUI, because initUI reads missionData
 * straight away.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class NewMission : MonoBehaviour
{

    /// <summary>
    /// The integer value of each member doubles as an index into missionData.isFinish(), as the
    /// child index in missionTypeBtnContent, as the MissionTypeStrList index and as the
    /// MissionCategory sent to the server, so the member order must stay fixed.
    /// </summary>
    public enum MissionTypeEnum //任務類型
    {
        Rookie, Daily, Challenge,ThreeDays
    }

    [SerializeField]
    private Achievements achievementsUI;

    /// <summary>
    /// Stays null until the first updatMissionInfo call. openUI, setMissionCountSymbol,
    /// chkMissionCount and hasMissionOrAchievementsCount all dereference it without a check.
    /// </summary>
    private MissionData missionData;//任務資料
    /// <summary>
    /// Assigned only in onClickLeftMissionTypeBtn, and starts as Rookie (0). The refresh request,
    /// the redraw in updatMissionInfo and the bottom-button update after a reward all read it.
    /// </summary>
    private MissionTypeEnum nowMissionType;//當前任務類型

    private int _nowPage;
    /// <summary>
    /// The setter runs openPanel before storing the value, so _nowPage still holds the previous
    /// page while openPanel runs. Every assignment rebuilds the panel, even when the value is
    /// unchanged.
    /// </summary>
    private int nowPage
    {
        set
        {
            openPanel(value);
            _nowPage = value;
        }
        get
        {
            return _nowPage;
        }

    }

    #region 拉進來的物件
    [SerializeField]
    private GameObject missionItem;//任務物件
    [SerializeField]
    private GameObject missionTypeBtn;//任務左側按鈕物件
    [SerializeField]
    private Transform missionTypeBtnContent;
    [SerializeField]
    private Transform missionItemContent;
    [SerializeField]
    private Transform bottomTrans;

    /// <summary>
    /// Indexed by the same i as isFinish in setLeftMissionBtn, so it needs at least as many entries
    /// as isFinish returns or the lookup throws.
    /// </summary>
    [SerializeField]
    private List<string> MissionTypeStrList;//任務顯示字組

    [SerializeField]
    private GameObject missionUI;
    [SerializeField]
    private GameObject completeEffectUI;
    [SerializeField]
    private Text coinText;//原有金幣數
    #endregion

    /// <summary>
    /// Awake runs once per instance, so each top and bottom button gets its listener a single time,
    /// however often the panel is reopened.
    /// </summary>
    void Awake()
    {
        addEventListener();
    }

    /// <summary>
    /// 更新任務資訊
    /// </summary>
    /// <param name="_data"></param>
    public void updatMissionInfo(Dictionary<string, object> _data)
    {
        // The first call constructs MissionData. Later calls merge into the same instance through
        // updateMissionData.
        if (missionData == null)
        {
            missionData = new MissionData(_data);
        }
        else
        {
            missionData.updateMissionData(_data);
        }

        // The list is redrawn only while the panel is visible. When hidden, the next openUI
        // rebuilds it anyway.
        if (gameObject.activeSelf)
        {
            setMissionItem(nowMissionType);
        }
    }

    private void addEventListener()
    {
        transform.Find("TopButton/Button_x").GetComponent<Button>().onClick.AddListener(closeUI);
        // Setting nowPage to 1 routes through openPanel. Moving the other tab to first sibling
        // makes it render behind this one in the UI hierarchy.
        transform.Find("TopButton/MissionBtn").GetComponent<Button>().onClick.AddListener(() =>
        {
            TopLayer_AudioPool.instance.PlatformStandard_Click();
            nowPage = 1;
            transform.Find("TopButton/AchievementsBtn").SetAsFirstSibling();
        });
        transform.Find("TopButton/AchievementsBtn").GetComponent<Button>().onClick.AddListener(() =>
        {
            TopLayer_AudioPool.instance.PlatformStandard_Click();
            nowPage = 2;
            transform.Find("TopButton/MissionBtn").SetAsFirstSibling();
        });
        //bottomBtn
        bottomTrans.Find("3daysALLBtn").GetComponent<Button>().onClick.AddListener(onClickRefreshMissionItem);
        bottomTrans.Find("ExtraBonusBtn").GetComponent<Button>().onClick.AddListener(onClickGetExtraBonus);
    }

    /// <summary>
    /// 開啟任務UI
    /// </summary>
    /// <param name="achieventUI"> 開啟頁面 1.任務 其他.成就 </param>
    public void openUI(int achieventUI = 1)
    {
        // Returning early stops a second call from instantiating a duplicate set of left buttons,
        // since only closeUI destroys them.
        if (gameObject.activeSelf)//判斷任務是否以開啟
        {
            return;
        }

        // The bottom bar and ThreeDescTxt are switched on for the moment so that
        // FindGameObjectsWithTag can see them, because it only returns active objects. Both are
        // switched off again at the end of this method.
        Layer.instance.isOpenTopInfo(false);
        initUI(achieventUI);
        bottomTrans.gameObject.SetActive(true);
        transform.Find("MissionUI/ThreeDescTxt").gameObject.SetActive(true);

        //重刷語系
        GameObject[] loadLanguages = GameObject.FindGameObjectsWithTag("LanguageSwitchTag");
        foreach (var item in loadLanguages)
        {
            item.GetComponent<LanguageSwitchObject>().ReloadLanguage();
        }
        transform.Find("MissionUI/ThreeDescTxt").gameObject.SetActive(false);
        bottomTrans.gameObject.SetActive(false);
    }

    /// <summary>
    /// UI初始值
    /// </summary>
    private void initUI(int panelType)
    {
        //刷新金幣數
        bottomTrans.Find("3daysALLBtn/coin/Text").GetComponent<Text>().text = GoldenUtility.getTransformCoinKMB(missionData.ChangeMissionCost);

        //設定三日任務金幣數
        setThreeDayCoin(Tables.instance.vipTable.getMissionThreeDayVipBonus());

        // The object is activated and the left buttons are built before nowPage is set, because
        // openPanel(1) scans missionTypeBtnContent's children to choose the first active category.
        gameObject.SetActive(true);
        setLeftMissionBtn();
        nowPage = panelType;

        setCoinTxt();


    }

    /// <summary>
    /// 設定三日金幣數
    /// </summary>
    /// <param name="coinTxt">顯示在數值前面的文字</param>
    private void setThreeDayCoin(string coinTxt, string DescNum = null)
    {
        // coinTxt is shown exactly as passed. DescNum is a string-table key, and when it is null
        // the description text keeps whatever it had.
        bottomTrans.Find("ExtraBonusBtn/coin/Text").GetComponent<Text>().text = coinTxt;

        if(DescNum != null)
        {
            bottomTrans.Find("ExtraBonusBtn/DescTxt").GetComponent<Text>().text = Tables.instance.stringTable.getString(DescNum);
        }
        
    }

    /// <summary>
    /// 設定左邊按鈕
    /// </summary>
    private void setLeftMissionBtn()
    {
        // There is one button per isFinish entry, created in order, so child index i stays equal
        // to the enum value that later code casts from it.
        List<bool> isFinish = missionData.isFinish();

        for (int i = 0; i < isFinish.Count; i++)
        {
            // Declared inside the loop, so each click lambda captures its own category. Capturing
            // i instead would leave every button with the loop's final value.
            MissionTypeEnum missionType = (MissionTypeEnum)i;

            bool isComplete = isFinish[(int)missionType];
            // SetParent keeps world position by default, so local position and scale are reset to
            // zero and one right after.
            GameObject newBtn = Instantiate(missionTypeBtn);
            newBtn.transform.SetParent(missionTypeBtnContent);
            newBtn.transform.localPosition = new Vector3(0, 0, 0);
            newBtn.transform.localScale = new Vector3(1, 1, 1);

            //第一個按鈕不能按
            if (i == 0)
            {
                // This only sets the starting state. openPanel then calls
                // onClickLeftMissionTypeBtn, which recomputes interactable for every child.
                newBtn.GetComponent<Button>().interactable = false;
            }

            //判斷是否全部完成，完成就移除左側按鈕的任務數
            if (isComplete)
            {
                newBtn.transform.Find("MissionCount").gameObject.SetActive(false);

                // A fully finished Rookie category hides its whole button rather than removing it.
                // Child indexes therefore still match the enum values, and openPanel skips the
                // inactive child.
                if ((int)missionType == 0)
                {
                    newBtn.SetActive(false);
                }
            }

            newBtn.transform.Find("Text").GetComponent<Text>().text = Tables.instance.stringTable.getString(MissionTypeStrList[i]);

            newBtn.GetComponent<Button>().onClick.AddListener(() =>
            {
                TopLayer_AudioPool.instance.PlatformStandard_Click();
                onClickLeftMissionTypeBtn(missionType);
            });

        }
    }

    /// <summary>
    /// 點擊左側任務按鈕
    /// </summary>
    /// <param name="missionType"></param>
    private void onClickLeftMissionTypeBtn(MissionTypeEnum missionType)
    {
        nowMissionType = missionType;

        // Stops the icon-loading coroutines started for the previous list, whose Image targets are
        // about to be destroyed.
        StopAllCoroutines();

        // The selected category's button is disabled to mark the current tab and all others are
        // re-enabled. This relies on child index equalling the enum value.
        for (int i = 0; i < missionTypeBtnContent.childCount; i++)
        {
            if (i == (int)missionType)
            {
                missionTypeBtnContent.GetChild(i).GetComponent<Button>().interactable = false;
            }
            else
            {
                missionTypeBtnContent.GetChild(i).GetComponent<Button>().interactable = true;
            }
        }

        //開啟下方按鈕
        openBottomButton(missionType);
        // ThreeDescTxt is hidden for every category and shown again only for ThreeDays, a few
        // lines below.
        transform.Find("MissionUI/ThreeDescTxt").gameObject.SetActive(false);

        setMissionItem(missionType);

        if (missionType == MissionTypeEnum.ThreeDays)
        {
            transform.Find("MissionUI/ThreeDescTxt").gameObject.SetActive(true);

            // For ThreeDays the refresh button's state comes from threeDayMissionItemStatus.
            // Because this runs after openBottomButton, it replaces the state that method set.
            bottomTrans.Find("3daysALLBtn").GetComponent<Button>().interactable = missionData.threeDayMissionItemStatus();
        }
    }

    /// <summary>
    /// 設定任務列表
    /// </summary>
    /// <param name="missionType"></param>
    private void setMissionItem(MissionTypeEnum missionType)
    {
        // Destroy is deferred to the end of the frame, so the old items still exist this frame.
        // The new ones are appended after them.
        removeMissionItem();//先清空任務列表

        var missionList = missionData.getMissionInfoList(missionType);
        // For Challenge and ThreeDays this works as a countdown that drops by one per item. With a
        // value of 2 and four items, items 0 and 1 see 2 and 1 and stay open, while items 2 and 3
        // see 0 and -1 and are drawn locked. For Rookie and Daily the value applies unchanged to
        // every item.
        int missionStatus = missionData.missionItemStatus(missionType); //任務狀態 0.不開放更換 1.開放更換

        for (int i = 0; i < missionList.Count; i++)
        {
            var info = missionList[i];

            GameObject missionObj = Instantiate(missionItem);
            missionObj.transform.SetParent(missionItemContent);
            missionObj.transform.localPosition = new Vector3(0, 0, 0);
            missionObj.transform.localScale = new Vector3(1, 1, 1);

            //任務進度條
            var missionProgress = info.Value.PlayerMissionValue;
            // The float cast forces real division, so 3 of 5 gives 0.6 rather than 0. Progress
            // above the need gives a ratio above 1, which Image.fillAmount clamps.
            var missionFillAmount = (float)info.Value.PlayerMissionValue / info.Value.MissionNeed;
            missionObj.transform.Find("bar/barImg").GetComponent<Image>().fillAmount = missionFillAmount;

            //當子項目到達最大值時，已玩家當前進度為主
            long missionProgressValue = info.Value.PlayerMissionValue > info.Value.MissionNeed ? info.Value.MissionNeed : info.Value.PlayerMissionValue;
            missionObj.transform.Find("bar/Text").GetComponent<Text>().text = missionProgressValue + "/" + info.Value.MissionNeed;

            //非每日任務任務刷新
            if (missionStatus > 0)
            {
                // The title comes from StringID only while missionStatus is positive. Otherwise
                // the prefab text remains, unless a locked Challenge or ThreeDays title replaces
                // it further down.
                missionObj.transform.Find("Text").GetComponent<Text>().text = Tables.instance.stringTable.getString(info.Value.StringID.ToString());
            }

            //判斷任務是否完成
            if (info.Value.PlayerMissionStatus == 1)
            {
                //任務完成是否已領取獎勵
                if (info.Value.PlayerMissionRewardTakenStatus == 0) //領取獎勵
                {
                    //移除按鈕
                    if (missionType == MissionTypeEnum.ThreeDays)
                    {
                        // ThreeDays items never get a per-item claim button. A completed one shows
                        // TakenTxt whether or not its reward was taken.
                        missionObj.transform.Find("GoToBtn").gameObject.SetActive(false);
                        missionObj.transform.Find("ClaimRewardBtn").gameObject.SetActive(false);
                        missionObj.transform.Find("TakenTxt").gameObject.SetActive(true);
                    }
                    else
                    {
                        missionObj.transform.Find("GoToBtn").gameObject.SetActive(false);
                        missionObj.transform.Find("ClaimRewardBtn").gameObject.SetActive(true);
                        missionObj.transform.Find("ClaimRewardBtn").GetComponent<Button>().onClick.AddListener(() =>
                        {
                            // info, missionType and missionObj are declared inside the loop, so
                            // each claim button acts on its own row.
                            takenMissionGift(info.Value.MissionID, missionType, missionObj.transform.Find("ClaimRewardBtn").gameObject, missionObj.transform.Find("TakenTxt").gameObject);
                        });
                    }

                }
                else
                {
                    missionObj.transform.Find("GoToBtn").gameObject.SetActive(false);
                    missionObj.transform.Find("ClaimRewardBtn").gameObject.SetActive(false);
                    missionObj.transform.Find("TakenTxt").gameObject.SetActive(true);
                }

                //已完成設為最大量
                missionObj.transform.Find("bar/barImg").GetComponent<Image>().fillAmount = 1;
                // A completed item always shows need/need, whatever the raw progress value is.
                missionObj.transform.Find("bar/Text").GetComponent<Text>().text = info.Value.MissionNeed + "/" + info.Value.MissionNeed;
            }
            else
            {
                missionObj.transform.Find("GoToBtn").gameObject.SetActive(true);
                missionObj.transform.Find("ClaimRewardBtn").gameObject.SetActive(false);
                missionObj.transform.Find("GoToBtn").GetComponent<Button>().onClick.AddListener(() =>
                {
                    // Uses the item's own MissionType field rather than the category being drawn,
                    // and onClickGoToMission then treats value 0 specially.
                    onClickGoToMission(info.Value.ToCompleteID, (MissionTypeEnum)info.Value.MissionType, info.Value.MissionID);
                });

            }

            //任務顏色
            missionObj.transform.Find("Image").GetComponent<Image>().color = GoldenUtility.ColorParse(info.Value.MissionItemColor);

            //任務獎勵金額
            missionObj.transform.Find("coin/Text").GetComponent<Text>().text = GoldenUtility.getTransformCoinKMB(info.Value.Coin);

            //任務是否已開放快放(開放時間)
            long timeStamp = (int)System.DateTime.UtcNow.Subtract(new System.DateTime(1970, 1, 1)).TotalSeconds;
            // The current time, in seconds since 1970-01-01, is compared with the start time. A
            // start time still in the future forces missionStatus to 0. Because missionStatus is
            // shared across iterations, that item and, in every category, all later items are
            // drawn locked.
            if (timeStamp < info.Value.PlayerMissionStartTime)
            {
                missionStatus = 0;
            }

            //是否開放更換
            if (missionStatus <= 0)
            {
                // The locked block runs last and overrides everything set above, including a
                // completed or claimable state: buttons and coin are hidden and progress reads
                // "?/?".
                missionObj.transform.Find("GoToBtn").gameObject.SetActive(false);
                missionObj.transform.Find("ClaimRewardBtn").gameObject.SetActive(false);
                missionObj.transform.Find("coin").gameObject.SetActive(false);
                missionObj.transform.Find("bar/barImg").GetComponent<Image>().fillAmount = 0;
                missionObj.transform.Find("bar/Text").GetComponent<Text>().text = "?/?";
                missionObj.transform.Find("NoOpenTxt").gameObject.SetActive(true);
            }

            if (missionType == MissionTypeEnum.Challenge)
            {
                if (missionStatus <= 0)
                {
                    // Locked Challenge items take their title from string key 1005024 instead of
                    // the mission's StringID.
                    missionObj.transform.Find("Text").GetComponent<Text>().text = Tables.instance.stringTable.getString("1005024");
                }

                // Counts down the open slots described where missionStatus is read.
                missionStatus--;
            }
            else if (missionType == MissionTypeEnum.ThreeDays)
            {
                // ThreeDays rows never show a coin amount.
                missionObj.transform.Find("coin").gameObject.SetActive(false);

                if (missionStatus <= 0)
                {
                    missionObj.transform.Find("Text").GetComponent<Text>().text = Tables.instance.stringTable.getString("1005024");
                }
                missionStatus--;
            }


            string iconName = "MissionIcon_" + info.Value.MissionIcon;
            // The icon loads asynchronously. If the list is redrawn first, StopAllCoroutines in
            // onClickLeftMissionTypeBtn cancels the load.
            StartCoroutine(loadMissionIcon(missionObj.transform.Find("Icon").GetComponent<Image>(), iconName));

        }
    }

    /// <summary>
    /// 載入Icon
    /// </summary>
    /// <param name="img"></param>
    /// <returns></returns>
    IEnumerator loadMissionIcon(Image img, string iconName)
    {
        // A null Image ends the coroutine at once without starting a load.
        if (img == null)
        {
            yield break;
        }
        
        // Waits until BaseLoader's load coroutine for the "share" bundle has finished.
        yield return StartCoroutine(

            BaseLoader.instance.Load("share", iconName, typeof(Sprite), (AssetBundleLoadAssetOperation result) =>
            {
                Sprite sprite = result.GetAsset<Sprite>();

                // Unity's bool conversion is false for a destroyed Image, so a row removed while
                // the load was in flight is skipped.
                if (img)
                {
                    img.sprite = sprite;
                }

            })

        );
    }

    /// <summary>
    /// 領取完成任務
    /// </summary>
    /// <param name="missionID"></param>
    private void takenMissionGift(int missionID, MissionTypeEnum missionType, GameObject takenbtn, GameObject completeObj)
    {
        TopLayer_AudioPool.instance.PlatformStandard_Click();
        // The row is switched to "taken" and the local record updated before the server command is
        // sent. The reward effect itself is shown by takenMissionGiftCallBack.
        takenbtn.SetActive(false);
        completeObj.SetActive(true);

        missionData.updateTakenStatus(missionType, missionID);

        Dictionary<string, string> requestData = new Dictionary<string, string>();
        requestData["MissionID"] = missionID.ToString();
        FantasyService.intstance.sendCommand(FantasyEnum.eC2S.CompleteMissionTakenReward, requestData, true);
    }

    /// <summary>
    /// 領取獎勵callBack
    /// </summary>
    public IEnumerator takenMissionGiftCallBack(int rewardType,long rewardValue)
    {
        //獎勵類型 1.金幣 2.金塊
        if (rewardType == 1)
        {
            // For type 1, only the Coin icon is shown.
            completeEffectUI.transform.Find("BG/Icon/Gold").gameObject.SetActive(false);
            completeEffectUI.transform.Find("BG/Icon/Coin").gameObject.SetActive(true);
        }
        else if (rewardType == 2)
        {
            // For type 2, the Gold icon is shown. The bonus label then gets the value with
            // description key 1005032, the amount is recorded through updateThreeDayTakenStatus,
            // and ExtraBonusBtn is disabled.
            completeEffectUI.transform.Find("BG/Icon/Gold").gameObject.SetActive(true);
            completeEffectUI.transform.Find("BG/Icon/Coin").gameObject.SetActive(false);
            setThreeDayCoin(rewardValue.ToString(), "1005032");
            missionData.updateThreeDayTakenStatus((int)rewardValue);
            bottomTrans.Find("ExtraBonusBtn").GetComponent<Button>().interactable = false;
        }

        Text completeCointTxt = completeEffectUI.transform.Find("BG/Text").GetComponent<Text>();
        // The text is reset to 0, and TweenTxt counts it up to rewardValue over 1.5 seconds.
        completeCointTxt.text = "0";
        TweenTxt.valueTo(completeCointTxt.gameObject, 0, rewardValue, 1.5f);

        // Background music is paused for the effect. Both the end of this coroutine and
        // onClickEffectCollect resume it.
        TopLayer_AudioPool.instance.BGMPause(true);
        TopLayer_AudioPool.instance.GiftEffectSound();

        completeEffectUI.SetActive(true);

        // Re-evaluates the bottom buttons for the current tab, which can change the ExtraBonusBtn
        // state set just above.
        openBottomButton(nowMissionType);

        // After three seconds, the same cleanup as in onClickEffectCollect runs.
        yield return new WaitForSeconds(3f);

        TopLayer_AudioPool.instance.BGMPause(false);
        setCoinTxt();

        completeEffectUI.SetActive(false);
        chkMissionCount();

    }

    /// <summary>
    /// 獎勵點擊callBack
    /// </summary>
    private void onClickEffectCollect()
    {
        // Performs the reward-effect cleanup at once. Stopping all coroutines also ends the
        // three-second wait if that coroutine runs on this component, and cancels any pending icon
        // loads.
        StopAllCoroutines();

        TopLayer_AudioPool.instance.BGMPause(false);

        completeEffectUI.SetActive(false);
        setCoinTxt();
        chkMissionCount();
    }

    /// <summary>
    /// 刷新任務callBack
    /// </summary>
    public void refreshMissionItemCallBack()
    {
        //庫存減少
        Fantasy.instance.playerData.Coin -= missionData.ChangeMissionCost;
        // Subtracts ChangeMissionCost from the locally held coin balance and redraws coinText. The
        // mission list is not rebuilt here.
        setCoinTxt();
    }

    /// <summary>
    /// GoTo按鈕callBack
    /// </summary>
    /// <param name="completeID"></param>
    private void onClickGoToMission(int completeID, MissionTypeEnum missionType, int missionID)
    {
        TopLayer_AudioPool.instance.PlatformStandard_Click();

        // For type 0, the mission is marked locally and reported with CompleteRookieMission before
        // navigating away.
        if ((int)missionType == 0)
        {
            missionData.updateRookieInfo(missionID);
            Dictionary<string, string> requestData = new Dictionary<string, string>();
            requestData["MissionID"] = missionID.ToString();
            FantasyService.intstance.sendCommand(FantasyEnum.eC2S.CompleteRookieMission, requestData, true);
        }

        // completeID is cast straight to FantasyLobby.SystemType to pick the system to open, and
        // the mission panel is then closed.
        FantasyLobby.instance.openSystemUI((FantasyLobby.SystemType)completeID);
        closeUI();
    }

    /// <summary>
    /// 刷新任務按鈕callBack
    /// </summary>
    private void onClickRefreshMissionItem()
    {

        TopLayer_AudioPool.instance.PlatformStandard_Click();

        // Without enough coins, no refresh request is sent: the gold shop opens and this panel
        // closes. The deduction for a successful refresh happens in refreshMissionItemCallBack.
        if (Fantasy.instance.playerData.Coin < missionData.ChangeMissionCost)
        {
            Layer.instance.openCoinShopUI(ShopTypeEnum.Gold);
            closeUI();
            return;
        }

        Dictionary<string, string> requestData = new Dictionary<string, string>();
        requestData["MissionCategory"] = ((int)nowMissionType).ToString();
        FantasyService.intstance.sendCommand(FantasyEnum.eC2S.RefreshMissionItem, requestData, true);
    }

    /// <summary>
    /// 點擊額外獎勵按鈕
    /// </summary>
    private void onClickGetExtraBonus()
    {
        TopLayer_AudioPool.instance.PlatformStandard_Click();

        // The bonus is claimed with the MissionID of the last ThreeDays item. An empty list makes
        // the index -1 and throws.
        var missionList = missionData.getMissionInfoList(MissionTypeEnum.ThreeDays);

        Dictionary<string, string> requestDataDAYS = new Dictionary<string, string>();

        requestDataDAYS["MissionID"] = missionList[missionList.Count - 1].Value.MissionID.ToString();

        FantasyService.intstance.sendCommand(FantasyEnum.eC2S.CompleteMissionTakenReward, requestDataDAYS, true);
    }

    /// <summary>
    /// 移除任務列表
    /// </summary>
    private void removeMissionItem()
    {
        // Iterating by childCount works because Destroy is deferred, so no child leaves the
        // hierarchy during the loop.
        for (int i = 0; i < missionItemContent.childCount; i++)
        {
            Destroy(missionItemContent.GetChild(i).gameObject);
        }
    }

    /// <summary>
    /// UI開啟頁面，任務 or 成就
    /// </summary>
    /// <param name="panelType"></param>
    private void openPanel(int panelType)
    {
        // The bottom bar is hidden first. Only openBottomButton, reached through
        // onClickLeftMissionTypeBtn, shows it again.
        bottomTrans.gameObject.SetActive(false);
        setMissionCountSymbol();

        switch (panelType)
        {
            // Page 1 shows missions. Every other value falls to default and shows achievements.
            case 1:
                transform.Find("TopButton/MissionBtn").GetComponent<Button>().interactable = false;
                transform.Find("TopButton/AchievementsBtn").GetComponent<Button>().interactable = true;

                //打開成就UI
                achievementsUI.openUI(false);

                missionUI.SetActive(true);

                // Selects the first category whose button is still active. A hidden Rookie button
                // makes Daily the default, and with no active button nothing is selected.
                for (int i = 0; i < missionTypeBtnContent.childCount; i++)
                {
                    if (!missionTypeBtnContent.GetChild(i).gameObject.activeSelf)
                    {
                        continue;
                    }
                    onClickLeftMissionTypeBtn((MissionTypeEnum)i);
                    break;
                }

                break;


            default:
                transform.Find("TopButton/MissionBtn").GetComponent<Button>().interactable = true;
                transform.Find("TopButton/AchievementsBtn").GetComponent<Button>().interactable = false;
                missionUI.SetActive(false);

                achievementsUI.openUI(true);

                break;
        }
    }

    /// <summary>
    /// 設定任務數量
    /// </summary>
    public void setMissionCountSymbol()
    {
        //判斷成就是否完成
        if (Fantasy.instance.data.missionCount > 0)
        {
            transform.Find("TopButton/AchievementsBtn/MissionCount").gameObject.SetActive(true);
        }
        else
        {
            transform.Find("TopButton/AchievementsBtn/MissionCount").gameObject.SetActive(false);
        }

        if (missionData.isFinish().Contains(false))
        {
            transform.Find("TopButton/MissionBtn/MissionCount").gameObject.SetActive(true);
        }
        else
        {
            transform.Find("TopButton/MissionBtn/MissionCount").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 開啟下方按鈕
    /// </summary>
    /// <param name="missionType"></param>
    private void openBottomButton(MissionTypeEnum missionType)
    {
        //每日任務區塊
        if (missionType == MissionTypeEnum.Challenge)
        {
            // The refresh button is shown and the bonus button hidden. Refresh is enabled only
            // when the Challenge category is neither finished nor reported complete by
            // isMissionComplete.
            bool rangerStatus = missionData.isFinish()[(int)MissionTypeEnum.Challenge];
            
            bottomTrans.gameObject.SetActive(true);
            bottomTrans.Find("3daysALLBtn").gameObject.SetActive(true);

            bottomTrans.Find("ExtraBonusBtn").gameObject.SetActive(false);

            if (rangerStatus)
            {
                bottomTrans.Find("3daysALLBtn").GetComponent<Button>().interactable = false;
            }
            else
            {
                if (missionData.isMissionComplete(MissionTypeEnum.Challenge))
                {
                    bottomTrans.Find("3daysALLBtn").GetComponent<Button>().interactable = false;
                }
                else
                {
                    bottomTrans.Find("3daysALLBtn").GetComponent<Button>().interactable = true;
                }

            }

        }
        //三日任務
        else if (missionType == MissionTypeEnum.ThreeDays)
        {
            // The last ThreeDays item decides the bonus button. It is enabled only when that item
            // has status 1 and a taken value of 0.
            bottomTrans.gameObject.SetActive(true);
            bottomTrans.Find("3daysALLBtn").gameObject.SetActive(true);

            var missionList = missionData.getMissionInfoList(MissionTypeEnum.ThreeDays);
            bool isComplete = (missionList[missionList.Count - 1].Value.PlayerMissionStatus == 1) && (missionList[missionList.Count - 1].Value.PlayerMissionRewardTakenStatus == 0);
            // A positive taken value is shown as the claimed amount. For example, 500 shows "500"
            // with key 1005032, while 0 shows the VIP bonus with key 1005027. An empty list throws
            // on this index.
            long takenGiftValue = missionList[missionList.Count - 1].Value.PlayerMissionRewardTakenStatus;

            if (isComplete)
            {
                bottomTrans.Find("ExtraBonusBtn").GetComponent<Button>().interactable = true;
            }
            else
            {
                //判斷是否為vip3以上的額外獎勵，且已領取
                if (takenGiftValue > 0)
                {
                    setThreeDayCoin(takenGiftValue.ToString(), "1005032");
                }
                else
                {
                    setThreeDayCoin(Tables.instance.vipTable.getMissionThreeDayVipBonus(), "1005027");
                }


                bottomTrans.Find("ExtraBonusBtn").GetComponent<Button>().interactable = false;
            }

            bottomTrans.Find("ExtraBonusBtn").gameObject.SetActive(true);


        }
        else
        {
            // Rookie and Daily have no bottom bar.
            bottomTrans.gameObject.SetActive(false);
        }

    }

    /// <summary>
    /// 設定金幣數
    /// </summary>
    private void setCoinTxt()
    {
        // Formats with thousands separators: 1234567 becomes "1,234,567", and 0 shows "0".
        coinText.text = Fantasy.instance.playerData.Coin.ToString("#,##0");
    }

    /// <summary>
    /// 判斷任務是否全部完成
    /// </summary>
    public void chkMissionCount()
    {
        var isFinish = missionData.isFinish();

        // Assumes missionTypeBtnContent has at least as many children as isFinish has entries. A
        // finished category loses its badge, and a finished category at index 2 or 3 (Challenge or
        // ThreeDays) also disables the refresh button.
        for (int i = 0; i < isFinish.Count; i++)
        {
            bool isTypeMissionFinish = isFinish[i];
            //全部完成
            if (isTypeMissionFinish)
            {
                missionTypeBtnContent.GetChild(i).Find("MissionCount").gameObject.SetActive(false);

                //達到三日成長，則隱藏刷新按鈕
                if (i == 3 || i == 2)
                {
                    bottomTrans.Find("3daysALLBtn").GetComponent<Button>().interactable = false;
                }
            }
        }
    }

    /// <summary>
    /// The parameter shadows the missionData field; only the achievements panel receives it.
    /// </summary>
    public void updateAchievements(Dictionary<string,object> missionData)
    {
        //刷新金幣
        setCoinTxt();
        //更新成就UI資料
        achievementsUI.updateAchievements(missionData);

    }

    /// <summary>
    /// Forwards the data to the achievements panel without touching coins or missions.
    /// </summary>
    public void setaAchievementsInfo(Dictionary<string, object> missionData)
    {
        achievementsUI.setAchievementsInfo(missionData);
    }

    /// <summary>
    /// 關閉UI
    /// </summary>
    private void closeUI()
    {
        TopLayer_AudioPool.instance.PlatformStandard_Click();
        Layer.instance.isOpenTopInfo(true);

        // The left buttons are destroyed so the next openUI builds a fresh set. Mission rows stay
        // until the next setMissionItem clears them.
        for (int i = 0; i < missionTypeBtnContent.childCount; i++)
        {
            Destroy(missionTypeBtnContent.GetChild(i).gameObject);
        }

        // Requests player info with no payload and starts the lobby's mission-count coroutine on
        // this component before it is deactivated.
        FantasyService.intstance.sendCommand(FantasyEnum.eC2S.PlayerInfo, null, false);
        StartCoroutine(FantasyLobby.instance.setMissionCount());

        gameObject.SetActive(false);
    }

    /// <summary>
    /// 判斷是否有任務或成就未完成(左側MainIcon數量提示)
    /// </summary>
    /// <returns></returns>
    public bool hasMissionOrAchievementsCount()
    {

        // Returns true when any category is unfinished or the achievement count is positive. It
        // needs missionData to be set.
        List<bool> isFinish = missionData.isFinish();

        //判斷任務是否有完成
        if (isFinish.Contains(false))
        {
            return true;
        }




        //判斷成就是否完成
        if (Fantasy.instance.data.missionCount > 0)
        {
            return true;
        }


        return false;
    }

    private void OnDestroy()
    {
        // Drops the MissionData reference when the component is destroyed.
        missionData = null;
    }
}
