/*
 * Runs a tabbed cash shop window whose pages are rebuilt from lists of item data. Tab buttons send
 * a GetCashItemInfo command for the chosen activity flag. The public open*Page methods hide every
 * page, rebuild one page's rows from prefabs and show it. Rows route purchases either to the
 * platform purchase path (onClickItem) or to a gold spend (onClickChangeCoin). Each countdown
 * label is kept in coolDownDict under the same key it has in CoolDownTimer, so closeAllPage and
 * closeUI can unregister them, and openShopUI has to run before any page is built because it
 * creates that map.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FantasyCashUI : MonoBehaviour
{
    /// <summary>
    /// Activity flag for which onClickBuyPackageItem only lets the purchase go ahead in the lobby
    /// scene.
    /// </summary>
    private const int LOBBY_ACTIVITY_FLAG = 7;
    /// <summary>
    /// Length of a monthly package in days; the divisor for its progress bar and the base of its
    /// claim check (the bar label writes "/30" as a literal).
    /// </summary>
    private const int MONTH_PACKAGE_DAYS = 30;

    FantasyCashData cashData;
    [SerializeField] private GameObject shopActivityPref;
    [SerializeField] private GameObject goldItemPref;
    [SerializeField] private GameObject coinItemPref;
    [SerializeField] private GameObject giftGiftPackageItem;
    /// <summary>
    /// Indexed by tab position, and also by the ShopTypeEnum value in openShopUI, to get the
    /// ActivityFlag sent to the server; needs at least one entry per tab button.
    /// </summary>
    [SerializeField] private List<int> shopTypeConstList;
    /// <summary>
    /// Indexed by ShopTypeEnum values cast to int, so the list order has to follow that enum.
    /// </summary>
    [SerializeField] private List<GameObject> shopPageList;
    /// <summary>
    /// Sprites are picked by row index and the last one is reused for extra rows, so an empty list
    /// throws.
    /// </summary>
    [SerializeField] private List<Sprite> goldImgList, coinImgList;
    /// <summary>
    /// Maps each countdown timer key to the Text it updates; the timer callbacks read it by key, so
    /// a key missing from it throws there.
    /// </summary>
    Dictionary<string, UnityEngine.UI.Text> coolDownDict;

    private void Awake()
    {
        cashData = new FantasyCashData();
    }
    void Start()
    {
        // The name argument is not used by closeUI.
        transform.Find("Btn_Close").GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() =>
        {
            closeUI(string.Empty);
        });
        addEventListener();
    }

    private void addEventListener()
    {
        Transform content = transform.Find("GroupBtn/Viewport/Content");
        Debug.Log(content.childCount);
        for (int i = 0; i < content.childCount; i++)
        {
            // Copies the loop variable so each closure gets its own index; capturing i directly
            // would make every button pass the final value, childCount.
            int typeIdx = i;
            UnityEngine.UI.Button btn = content.GetChild(i).GetComponent<UnityEngine.UI.Button>();
            btn.onClick.AddListener(() =>
            {
                onClickShopType(typeIdx);
            });
        }
    }
    /// <summary>
    /// Sends the request for the tab's activity flag, then marks the tab as selected by making it
    /// the only button that can't be clicked; typeIdx is both the list index and the child index.
    /// </summary>
    private void onClickShopType(int typeIdx)
    {
        Dictionary<string, string> webContent = new Dictionary<string, string>();
        webContent["IAPType"] = Fantasy.instance.data.IAPType.ToString();
        webContent["ActivityFlag"] = shopTypeConstList[typeIdx].ToString();
        FantasyService.intstance.sendCommand(FantasyEnum.eC2S.GetCashItemInfo, webContent, true);

        Transform content = transform.Find("GroupBtn/Viewport/Content");
        for (int i = 0; i < content.childCount; i++)
        {
            content.GetChild(i).GetComponent<UnityEngine.UI.Button>().interactable = true;
        }
        content.GetChild(typeIdx).GetComponent<UnityEngine.UI.Button>().interactable = false;
    }
    private void OnEnable()
    {
        // Stops the lobby background from scrolling while the shop is open; closeUI turns it back
        // on.
        if (Fantasy.instance.getSceneName() == "lobby")
        {
            BgScrollController.instance.enabled = false;
        }
    }

    public void openShopUI(ShopTypeEnum type){
        // A fresh map is needed before onClickShopType and any page builder, because closeAllPage
        // and the timer setup read this field.
        coolDownDict = new Dictionary<string, UnityEngine.UI.Text>();

        // The ShopTypeEnum value is used directly as the tab index.
        onClickShopType((int)type);
        gameObject.SetActive(true);
    }
    private void onClickBuyPackageItem(string pid, string iapid, int acitvityFlage)
    {
        // Items with any other flag are bought at once; flag 7 items need the lobby scene.
        if (acitvityFlage != LOBBY_ACTIVITY_FLAG)
        {
            onClickItem(pid, iapid);
        }
        else
        {
            if (Fantasy.instance.getSceneName() != "lobby")
            {
                // Outside the lobby a message box is shown whose callback sets isShowCoinShop and
                // loads the lobby, and no purchase is started.
                Layer.instance.messageBox.setMessageBox(Tables.instance.stringTable.getString("1007012"), true, () =>
                {
                    Fantasy.instance.isShowCoinShop = true;
                    Loading.instance.loadFantasyLobby();
                }, true);
            }else{
                onClickItem(pid, iapid);
            }
        }
    }
    /// <summary>
    /// endTime is in Unix seconds, and 0 skips the deadline check; buyCount is the remaining
    /// allowance, for example a limit of 5 with 5 bought gives 0 and shows string 141 instead of
    /// buying.
    /// </summary>
    private void onClickItem(string pid, string iapid,int endTime = 0, int buyCount = 1)
    {
        TopLayer_AudioPool.instance.Buying_Click();
        if (endTime > 0)
        {
            // Seconds since the Unix epoch, cast to int to compare with endTime.
            int nowTime = (int)(DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0)).TotalSeconds;
            if (nowTime > endTime)
            {
                Layer.instance.messageBox.setMessageBox(Tables.instance.stringTable.getString("142"), false, null, true);
                return;
            }
        }
        if (buyCount <= 0)
        {
            Layer.instance.messageBox.setMessageBox(Tables.instance.stringTable.getString("141"), false, null, true);
            return;
        }
        Fantasy.instance.pIAP.onBuy(pid, iapid, false);
    }

    /// <summary>
    /// Hides all pages and drops their timers, stores the package data, then fills the free gift
    /// and the banner list from it.
    /// </summary>
    public void openGiftPacakgPage(Dictionary<string,object> giftPackageInfo)
    {
        closeAllPage();
        shopPageList[(int)ShopTypeEnum.GiftPackage].SetActive(true);
        cashData.updateGiftPackageInfo(giftPackageInfo);
        setPackagePanel();
    }

    public void openActivityPage(List<Dictionary<string, object>> activityDataList) {
        closeAllPage();
        // Runs as a coroutine so the old rows can be destroyed and one frame passed before new
        // rows are added.
        StartCoroutine(setActivityUI(activityDataList));
    }
  
    public void openGoldPage(List<Dictionary<string,object>> itemDataList)
    {
        closeAllPage();
        StartCoroutine(setGoldShopUI(itemDataList));
    }
    public void openCoinPage(List<Dictionary<string, object>> itemDataList)
    {
        closeAllPage();
        StartCoroutine(setCoinShopUI(itemDataList));
    }
    private void closeAllPage(){
        // Timers have to be removed before the map is replaced; otherwise their keys are lost and
        // they keep calling back with names the new map lacks.
        foreach (KeyValuePair<string, UnityEngine.UI.Text> item in coolDownDict)
        {
            CoolDownTimer.instance.removeTimer(item.Key);
        }
        coolDownDict = new Dictionary<string, UnityEngine.UI.Text>();
        foreach (GameObject page in shopPageList)
        {
            page.SetActive(false);
        }
    }

    /// <summary>
    /// Destroy only takes effect after the frame, so child indices stay valid in the loop and the
    /// one-frame yield lets the old rows go before new ones are added.
    /// </summary>
    private IEnumerator setCoinShopUI(List<Dictionary<string, object>> itemDataList){
        Transform scrollViewCont = shopPageList[(int)ShopTypeEnum.Coin].transform.Find("ScrollView/Viewport/Content");
        for (int i = 0; i < scrollViewCont.childCount; i++)
        {
            Destroy(scrollViewCont.GetChild(i).gameObject);
        }
        yield return null;
        for (int i = 0; i < itemDataList.Count; i++)
        {
            Dictionary<string, object> data = itemDataList[i];

            string pid = data["PID"].ToString();
            // These casts unbox, so the values must be boxed longs; an int or double there throws
            // InvalidCastException.
            long goldPrice = (long)data["Price"];
            long coinValue = (long)data["CoinValue"];
            long originCoinValue = (long)data["OriginCoinValue"];
            
            int RewardVIPLV = (int)Fantasy.instance.playerData.VIP;
            // Extra percentage for the player's VIP level, indexed by that level.
            float vipValue = Tables.instance.vipTable.ExtraCoins[RewardVIPLV];
            int initPrecent = 100;
            GameObject itemObj = Instantiate(coinItemPref);
            itemObj.transform.SetParent(scrollViewCont);
            itemObj.transform.localPosition = new Vector3(0, 0, 0);
            itemObj.transform.localScale = new Vector3(1, 1, 1);
            float valuePercent;
            // Equal values give 100 plus the VIP bonus; otherwise the bonus ratio is added, e.g.
            // coinValue 1200, origin 1000, VIP 10 gives 120 + 10 = 130.
            if (originCoinValue == coinValue)
            {
                valuePercent = initPrecent + vipValue;
            }
            else
            {
                valuePercent = (((float)coinValue / (float)originCoinValue) * 100 + vipValue);
            }
            long totalCoin = 0;
            // Prices of 30 or less show only the base amount and get no bonus in the total.
            if (goldPrice > 30)
            {
                // Multiplies in float, truncates to long, then divides as integers: 1000 × 130 =
                // 130000, then 130000 / 100 = 1300.
                totalCoin = (long)((float)(originCoinValue * valuePercent)) / 100;
            }
            else
            {
                totalCoin = originCoinValue;
                // 首購隱藏
                itemObj.transform.Find("OriginCointTxt").gameObject.SetActive(false);
                itemObj.transform.Find("VipTxt").gameObject.SetActive(false);
            }
            itemObj.transform.Find("GoldTxt").GetComponent<UnityEngine.UI.Text>().text = goldPrice.ToString("#,##0");
            itemObj.transform.Find("Bonus/Title").GetComponent<UnityEngine.UI.Text>().text = Tables.instance.stringTable.getString("1006020");
            itemObj.transform.Find("OriginCointTxt").GetComponent<UnityEngine.UI.Text>().text = originCoinValue.ToString("#,##0");
            // The percentage is truncated for display, so 129.9 shows as 129.
            itemObj.transform.Find("VipTxt").GetComponent<UnityEngine.UI.Text>().text = "Free × " + ((int)valuePercent).ToString() + "%";
            itemObj.transform.Find("TotalCoinTxt").GetComponent<UnityEngine.UI.Text>().text = totalCoin.ToString("#,##0");
            itemObj.transform.Find("coin").GetComponent<UnityEngine.UI.Image>().sprite = coinImgList.Count > i ? coinImgList[i] : coinImgList[coinImgList.Count - 1];
            // pid and goldPrice are declared inside the loop, so each button keeps its own values.
            itemObj.GetComponent<Button>().onClick.AddListener(() =>
            {
                onClickChangeCoin(pid, goldPrice);
            });
        }
        shopPageList[(int)ShopTypeEnum.Coin].SetActive(true);
    }

    /// <summary>
    /// Spends gold on one unit of the item through Fantasy.UseGold.
    /// </summary>
    private void onClickChangeCoin(string pid, long goldPrice){
        int buyCount = 1;
        Fantasy.instance.UseGold(pid, goldPrice, buyCount);
    }

    /// <summary>
    /// Builds the gold rows after clearing old ones; price and currency text come from the purchase
    /// module's info for each IAPID, not from the item data.
    /// </summary>
    private IEnumerator setGoldShopUI(List<Dictionary<string, object>> itemDataList)
    {
        Transform scrollViewCont = shopPageList[(int)ShopTypeEnum.Gold].transform.Find("ScrollView/Viewport/Content");
        for (int i = 0; i < scrollViewCont.childCount; i++)
        {
            Destroy(scrollViewCont.GetChild(i).gameObject);
        }
        yield return null;
        for (int i = 0; i < itemDataList.Count; i++) 
        {
            Dictionary<string, object> data = itemDataList[i];
            string iapID = data["IAPID"].ToString();
            string pid = data["PID"].ToString();
            List<string> iapInfo = Fantasy.instance.pIAP.getIapInfo(iapID);
            GameObject itemObj = Instantiate(goldItemPref);
            itemObj.transform.SetParent(scrollViewCont);
            itemObj.transform.localPosition = new Vector3(0, 0, 0);
            itemObj.transform.localScale = new Vector3(1, 1, 1);
            itemObj.transform.Find("GoldCountTxt").GetComponent<UnityEngine.UI.Text>().text = data["GoldValue"].ToString();
            itemObj.transform.Find("PriceTxt").GetComponent<UnityEngine.UI.Text>().text = iapInfo[(int)PIAP.InfoIdx.price].ToString();
            itemObj.transform.Find("CoinTypeTxt").GetComponent<UnityEngine.UI.Text>().text = iapInfo[(int)PIAP.InfoIdx.curency].ToString();
            // A zero VIPPoint hides the VIP badge; its text is still written below.
            if ((long)data["VIPPoint"] == 0){
                itemObj.transform.Find("vip").gameObject.SetActive(false);
            }
            itemObj.transform.Find("vip/Text").GetComponent<UnityEngine.UI.Text>().text = "+" + data["VIPPoint"].ToString() + Tables.instance.stringTable.getString("1006019");
            itemObj.transform.Find("gold").GetComponent<UnityEngine.UI.Image>().sprite = goldImgList.Count > i ? goldImgList[i] : goldImgList[goldImgList.Count - 1];
            itemObj.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() =>
            {
                onClickItem(pid, iapID);
            });
        }
        shopPageList[(int)ShopTypeEnum.Gold].SetActive(true);
    }
    /// <summary>
    /// The free gift is set up at once, while the banner list waits a frame for its old rows to be
    /// destroyed.
    /// </summary>
    void setPackagePanel()
    {
        setFreeGiftPackage();
        StartCoroutine(setMonthPackageAndIapPackageItem());
    }
    /// <summary>
    /// TodayHasReward 1 means claimable, 0 shows the claimed state (1/1), and any other value shows
    /// 0/1 with the button off.
    /// </summary>
    void setFreeGiftPackage()
    {
        
        Transform freePackageTran = shopPageList[(int)ShopTypeEnum.GiftPackage].transform.Find("FreeGiftPackage/FreeGift");
        freePackageTran.Find("DescTxt").GetComponent<UnityEngine.UI.Text>().text = Tables.instance.stringTable.getString("1007008");
        UnityEngine.UI.Button takenBtn = freePackageTran.Find("ClaimRewardBtn").GetComponent<UnityEngine.UI.Button>();
        takenBtn.transform.parent.Find("openEffect").gameObject.SetActive(false);
        if (cashData.freePackageInfo.TodayHasReward == 1){
            // The same scene button is reused each time the page is filled, so old handlers are
            // removed; otherwise one click would send the claim command several times.
            takenBtn.onClick.RemoveAllListeners();
            takenBtn.onClick.AddListener(() =>
            {
                onClickTakeFreePackage(takenBtn);
            });
            freePackageTran.Find("bar/Image").GetComponent<UnityEngine.UI.Image>().fillAmount = 0;
            freePackageTran.Find("bar/Text").GetComponent<UnityEngine.UI.Text>().text = "0/1";
            freePackageTran.Find("coolDwonTxt").gameObject.SetActive(false);
            takenBtn.interactable = true;
        }
        else if (cashData.freePackageInfo.TodayHasReward == 0)
        {
            freePackageTran.Find("bar/Text").GetComponent<UnityEngine.UI.Text>().text = "1/1";
            takenBtn.interactable = false;
            freePackageTran.Find("coolDwonTxt").gameObject.SetActive(false);
            freePackageTran.Find("bar/Image").GetComponent<UnityEngine.UI.Image>().fillAmount = 1;
        }
        else
        {
            freePackageTran.Find("bar/Text").GetComponent<UnityEngine.UI.Text>().text = "0/1";
            takenBtn.interactable = false;
            freePackageTran.Find("coolDwonTxt").gameObject.SetActive(false);
            freePackageTran.Find("bar/Image").GetComponent<UnityEngine.UI.Image>().fillAmount = 0;
        }
        // A countdown to TomorrowTime is shown whenever the gift is not claimable now; Add would
        // throw on a duplicate key, which closeAllPage avoids by clearing the map first.
        if (cashData.freePackageInfo.TomorrowTime > 0 && cashData.freePackageInfo.TodayHasReward!=1)
        {
            // The countdown goes to onTimerValueChangeByPackage, which updates the label stored
            // under the same key on the next line; closeUI is passed as the second callback.
            CoolDownTimer.instance.setCoolDownTimer("FreeGiftPackage", cashData.freePackageInfo.TomorrowTime, onTimerValueChangeByPackage, closeUI);
            coolDownDict.Add("FreeGiftPackage", freePackageTran.Find("coolDwonTxt").GetComponent<UnityEngine.UI.Text>());
            freePackageTran.Find("coolDwonTxt").gameObject.SetActive(true);
            takenBtn.interactable = false;
        }
    }

    /// <summary>
    /// Formats the remaining time with GoldenUtility.convertToNowTime; every timer registered with
    /// this callback needs its key in coolDownDict.
    /// </summary>
    private void onTimerValueChangeByPackage(int time, string name)
    {
        UnityEngine.UI.Text txtComp = coolDownDict[name];
        string coolDownStr = GoldenUtility.convertToNowTime(time);
        txtComp.text = coolDownStr;
    }

    /// <summary>
    /// Switches the gift to its claimed look at once, before any reply, then sends the claim
    /// command.
    /// </summary>
    private void onClickTakeFreePackage(UnityEngine.UI.Button takenBtn){
        TopLayer_AudioPool.instance.Buying_Click();
        takenBtn.transform.parent.Find("openEffect").gameObject.SetActive(true);
        takenBtn.interactable = false; 
        takenBtn.transform.parent.Find("bar/Image").GetComponent<UnityEngine.UI.Image>().fillAmount = 1;
        takenBtn.transform.parent.Find("bar/Text").GetComponent<UnityEngine.UI.Text>().text = "1/1";
        takenBtn.transform.parent.Find("coolDwonTxt").gameObject.SetActive(false);
        FantasyService.intstance.sendCommand(FantasyEnum.eC2S.TakenFreePackageGift, null, false);
    }

    public void takenPackageGiftSucess(long playerCoin, bool isShowEffect = false)
    {
        // The difference has to be taken before Coin is overwritten: coins 5000 with playerCoin
        // 5600 shows a 600 reward.
        long dt = playerCoin - Fantasy.instance.playerData.Coin;
        if (isShowEffect)
        {
            Layer.instance.openRewardEffectUI(dt);
        }
        Fantasy.instance.playerData.Coin = playerCoin;
    }

    /// <summary>
    /// Disables the button and shows the open effect before sending the claim command with the
    /// package PID and the purchase type.
    /// </summary>
    private void onClickTakenMonthPackage(UnityEngine.UI.Button btn,int pid)
    {
        TopLayer_AudioPool.instance.Buying_Click();
        btn.interactable = false;
        btn.transform.parent.Find("openEffect").gameObject.SetActive(true);
        Dictionary<string, string> webContent = new Dictionary<string, string>();
        webContent["PID"] = pid.ToString();
        webContent["IAPType"] = Fantasy.instance.data.IAPType.ToString();
        FantasyService.intstance.sendCommand(FantasyEnum.eC2S.TakenMonthPackageGift, webContent, false);
    }

    private IEnumerator setMonthPackageAndIapPackageItem()
    {
        // Banner rows are named after their timer keys, so removing by child name stops each row's
        // countdown before it is destroyed.
        Transform scrollView = shopPageList[(int)ShopTypeEnum.GiftPackage].transform.Find("FreeGiftPackage/BannerScrollView/Viewport/Content");
        for (int i = 0; i < scrollView.childCount; i++)
        {
            CoolDownTimer.instance.removeTimer(scrollView.GetChild(i).gameObject.name);
            Destroy(scrollView.GetChild(i).gameObject);
        }
        yield return null;
        List<FantasyCashData.MonthPackage> monthPackageData = cashData.getMonthPackageData();
        for (int i = 0; i < monthPackageData.Count; i++)
        {
            FantasyCashData.MonthPackage monthInfo = monthPackageData[i];
            GameObject itemObj = Instantiate(giftGiftPackageItem);
            itemObj.transform.SetParent(scrollView);
            itemObj.transform.localPosition = new Vector3(0, 0, 0);
            itemObj.transform.localScale = new Vector3(1, 1, 1);
            itemObj.transform.name = "MonthPackage_" + i;
            // Both times are in seconds; with sTime 172800 seconds before today, the day count is
            // 2 and becomes 3 after the inclusive +1.
            int todayTime = (int)GoldenUtility.GetTodayTime();
            int diffDay = (todayTime - monthInfo.sTime) / 86400;
            diffDay = diffDay + 1;
            // That example fills the bar to 3/30 = 0.1 and writes "3/30".
            itemObj.transform.Find("bar/Image").GetComponent<UnityEngine.UI.Image>().fillAmount = ((float)diffDay / (float)MONTH_PACKAGE_DAYS);
            itemObj.transform.Find("bar/Text").GetComponent<UnityEngine.UI.Text>().text = diffDay + "/30";
            itemObj.transform.Find("DescTxt").GetComponent<UnityEngine.UI.Text>().text = Tables.instance.stringTable.getString(monthInfo.StringTableID);
            StartCoroutine(loadActivityImg(monthInfo.URL, itemObj.transform.Find("picture/img").gameObject));
            // With diffDay 3 the left side is 27: value 28 enables the claim button, while value
            // 27 or less disables it and, when above 0, starts a countdown.
            if (MONTH_PACKAGE_DAYS - diffDay >= monthInfo.value)
            {
                itemObj.transform.Find("ClaimRewardBtn").GetComponent<UnityEngine.UI.Button>().interactable = false;
                if (monthInfo.value > 0)
                {
                    itemObj.transform.Find("coolDown").gameObject.SetActive(true);
                    // Counts down to one day after GetTodayTime, keyed by the row name set above.
                    CoolDownTimer.instance.setCoolDownTimer(itemObj.transform.name, todayTime + 86400, onTimerValueChangeByPackage, closeUI);
                    coolDownDict.Add(itemObj.transform.name, itemObj.transform.Find("coolDown").GetComponent<UnityEngine.UI.Text>());
                }
            }
            else
            {
                UnityEngine.UI.Button btn = itemObj.transform.Find("ClaimRewardBtn").GetComponent<UnityEngine.UI.Button>();
                btn.interactable = true;
                itemObj.transform.Find("coolDown").gameObject.SetActive(false);
                itemObj.transform.Find("ClaimRewardBtn").GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() =>
                {
                    // itemObj and monthInfo are declared inside the loop, so each handler claims
                    // its own package.
                    onClickTakenMonthPackage(itemObj.transform.Find("ClaimRewardBtn").GetComponent<UnityEngine.UI.Button>(), monthInfo.PID);
                });
            }
        }
        List<FantasyCashData.IapGiftPackage> iapPackageData = cashData.getIapGiftPackageData();
        for (int i = 0; i < iapPackageData.Count; i++)
        {
            FantasyCashData.IapGiftPackage iapInfo = iapPackageData[i];
            GameObject itemObj = Instantiate(giftGiftPackageItem);
            // Copied into a local so the click handler gets this row's flag.
            int activityFlag = iapInfo.ActivityFlag;
            itemObj.transform.SetParent(scrollView);
            itemObj.transform.localPosition = new Vector3(0, 0, 0);
            itemObj.transform.localScale = new Vector3(1, 1, 1);
            // Reuses the monthly package prefab: the claim button is swapped for a buy button, and
            // the progress bar and countdown are hidden.
            itemObj.transform.Find("ClaimRewardBtn").gameObject.SetActive(false);
            itemObj.transform.Find("Btn_Buy").gameObject.SetActive(true);
            itemObj.transform.Find("Btn_Buy/cashTxt").GetComponent<UnityEngine.UI.Text>().text = "$" + iapInfo.Price;
            itemObj.transform.Find("coolDown").gameObject.SetActive(false);
            itemObj.transform.Find("bar").gameObject.SetActive(false);
            itemObj.transform.Find("DescTxt").GetComponent<UnityEngine.UI.Text>().text = Tables.instance.stringTable.getString(iapInfo.StringTableID);
            itemObj.transform.Find("Btn_Buy").GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() =>
            {
                // The flag goes along so flag 7 packages are only sold in the lobby.
                onClickBuyPackageItem(iapInfo.PID.ToString(), iapInfo.IAPID, activityFlag);
            });
            StartCoroutine(loadActivityImg(iapInfo.URL, itemObj.transform.Find("picture/img").gameObject));
        }
    }
    /// <summary>
    /// Downloads an image and sets it as a sprite covering the whole texture, with its pivot at the
    /// bottom-left corner.
    /// </summary>
    IEnumerator loadURL(UnityEngine.UI.Image imgComp, string url)
    {
        WWW img = new WWW(url);
        yield return img;
        imgComp.sprite = Sprite.Create(img.texture, new Rect(0, 0, img.texture.width, img.texture.height), Vector2.zero);
    }

    /// <summary>
    /// Builds one row per activity after clearing old rows and their timers, which are keyed by row
    /// name.
    /// </summary>
    IEnumerator setActivityUI(List<Dictionary<string, object>> activityDataList)
    {
        Transform scrollViewCont = shopPageList[(int)ShopTypeEnum.Activity].transform.Find("ScrollView/Viewport/Content");
        for (int i = 0; i < scrollViewCont.childCount; i++)
        {
            CoolDownTimer.instance.removeTimer(scrollViewCont.GetChild(i).gameObject.name);
            Destroy(scrollViewCont.GetChild(i).gameObject);
        }
        yield return null;
        for (int i = 0; i < activityDataList.Count; i++)
        {
            Dictionary<string, object> dataDefine = activityDataList[i];
            var itemObj = Instantiate(shopActivityPref);
            itemObj.transform.SetParent(scrollViewCont);
            itemObj.transform.localPosition = new Vector3(0, 0, 0);
            itemObj.transform.localScale = new Vector3(1, 1, 1);
            itemObj.name = "ShopActivity" + i;
            // data
            string PID = dataDefine["PID"].ToString();
            string IAPID = dataDefine["IAPID"].ToString();
            // Unboxes as long, then narrows to int.
            int TIME_END = (int)(long)dataDefine["TIME_END"];
            int buyCountLimit = (int)(long)dataDefine["BuyCountLimit"];
            int BuyCount = (int)(long)dataDefine["BuyCount"];
            int canBuyCount = buyCountLimit - BuyCount;
            string URL = dataDefine["URL"].ToString();
            int vipLv = (int)Fantasy.instance.playerData.VIP;
            UnityEngine.UI.Image vipImg = itemObj.transform.Find("bg/now_VIP/diamond").GetComponent<UnityEngine.UI.Image>();
            // Shows the diamond for the player's current VIP level, indexed by that level.
            vipImg.sprite = Fantasy.instance.vipDiamondImgList[vipLv];
            // set CountLimit
            if (buyCountLimit == 0)
            {
                // A limit of 0 means no limit; canBuyCount is set to 1 so onClickItem's count
                // check passes.
                itemObj.transform.Find("CountLimit").gameObject.SetActive(false);
                canBuyCount = 1;
            }
            else
            {
                itemObj.transform.Find("CountLimit/QuantityStr").GetComponent<UnityEngine.UI.Text>().text = Tables.instance.stringTable.getString("1007007");
                // A negative remainder, with more bought than the limit, is shown as 0.
                if (canBuyCount <= 0)
                {
                    itemObj.transform.Find("CountLimit/Count").GetComponent<UnityEngine.UI.Text>().text = "0";
                }
                else
                {
                    itemObj.transform.Find("CountLimit/Count").GetComponent<UnityEngine.UI.Text>().text = canBuyCount.ToString();
                }
            }
            // The picture is set on the row's own Image, not on a child.
            StartCoroutine(loadActivityImg(URL, itemObj));
            // Time
            if (TIME_END > 0)
            {
                // The row name "ShopActivity" + i is the timer key, matching the removal done when
                // the page is rebuilt.
                coolDownDict.Add(itemObj.name, itemObj.transform.Find("Time/TimeTxt").GetComponent<UnityEngine.UI.Text>());
                CoolDownTimer.instance.setCoolDownTimer(itemObj.name, TIME_END, onTimerValueChange, closeUI);
            }
            else
            {
                itemObj.transform.Find("Time").gameObject.SetActive(false);
            }
            itemObj.GetComponent<Button>().onClick.AddListener(() =>
            {
                // The deadline and remaining count are taken when the row is built and stay the
                // same until the page is rebuilt.
                onClickItem(PID, IAPID, TIME_END, canBuyCount);
            });
            // close
            itemObj.transform.Find("Button_x").GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() =>
            {
                // Each row's close button closes the whole window, not just the row.
                closeUI();
            });
        }
        shopPageList[(int)ShopTypeEnum.Activity].SetActive(true);
    }
    IEnumerator loadActivityImg(string url, GameObject obj)
    {
        // Removes backslashes from the URL, such as those in escaped "\/" from JSON, before the
        // language code is filled in.
        string _url = url.Replace("\\", string.Empty);

        // 語系 and 轉址
        string lang = Fantasy.instance.data.language;
        // The "%s" placeholder becomes CN for zhCN, TW for zhTW and EN for any other language.
        if (lang == "zhCN")
        {
            _url = _url.Replace("%s", "CN");
        }
        else if (lang == "zhTW")
        {
            _url = _url.Replace("%s", "TW");
        }
        else
        {
            _url = _url.Replace("%s", "EN");
        }
        // 取圖片轉貼到btn
        WWW img = new WWW(_url);
        yield return img;
        // Uses the whole downloaded texture, with the pivot at the bottom-left corner.
        obj.GetComponent<UnityEngine.UI.Image>().sprite = Sprite.Create(img.texture, new Rect(0, 0, img.texture.width, img.texture.height), Vector2.zero);
        yield return null;
        // Hides the loading child only on objects that have one.
        if (obj.transform.Find("loading"))
        {
            obj.transform.Find("loading").gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// 200000 seconds is 2 days 7:33:20 and shows "3Days", because the day count is rounded up by
    /// adding 1; 3725 seconds shows "01:02:05".
    /// </summary>
    void onTimerValueChange(int time, string name)
    {
        var timeSpan = new TimeSpan(0, 0, time);
        int days = timeSpan.Days;
        int hours = timeSpan.Hours;
        int minutes = timeSpan.Minutes;
        int seconds = timeSpan.Seconds;
        UnityEngine.UI.Text txtComp = coolDownDict[name];
        if (days > 0)
        {
            txtComp.text = (days + 1).ToString() + "Days";
        }
        else
        {
            txtComp.text = hours.ToString("00") + ":" + minutes.ToString("00") + ":" + seconds.ToString("00");
        }
    }

    void closeUI(string name = "")
    {
        TopLayer_AudioPool.instance.Exit_Click();
        // Timers are stopped so their callbacks no longer write to labels of a hidden window.
        foreach (KeyValuePair<string, UnityEngine.UI.Text> item in coolDownDict)
        {
            CoolDownTimer.instance.removeTimer(item.Key);
        }
        // Undoes the scroll pause from OnEnable.
        if (Fantasy.instance.getSceneName() == "lobby")
        {
            BgScrollController.instance.enabled = true;
        }
        // 把player info 按鈕和資料刷新
        FantasyService.intstance.sendCommand(FantasyEnum.eC2S.PlayerInfo, null, true);
        gameObject.SetActive(false);
    }
    public void buyResult(string result)
    {
        // "1" shows string 106 and closes the window; any other result shows string 107 and leaves
        // it open.
        if (result == "1")
        {
            Layer.instance.messageBox.setMessageBox(Tables.instance.stringTable.getString("106"), false, null, true);
            closeUI();
        }
        else
        {
            Layer.instance.messageBox.setMessageBox(Tables.instance.stringTable.getString("107"), false, null, true);
        }
    }
}
