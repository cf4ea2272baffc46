/*
 * Builds and refreshes a scrollable list of achievement rows from server dictionaries held in an
 * AchievementsData instance. setAchievementsInfo parses the first data set and creates one row per
 * achievement, and setAchievementsItem draws a row's icon, progress bar, reward and animator
 * state. A claim click stores the row index in achievementsIdxTmp and sends a completion command.
 * updateAchievements, called with the reply, uses that same index to show the reward and redraw
 * only that row. openUI requests mission info when the panel opens and destroys the rows when it
 * closes.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine.UI;
using UnityEngine;

public class Achievements : MonoBehaviour {

    [SerializeField]
    private GameObject achievementsItem;

    [SerializeField]
    private Transform scrollContentTrans;

    [SerializeField]
    private List<Sprite> missionIconImgList;

    [SerializeField, ColorUsage(true)]
    private Color[] itemBGColor;


    /// <summary>
    /// Rows are kept in the same order as the achievementsData entries, so a position here is also
    /// the achievement index sent to the server.
    /// </summary>
    private List<GameObject> achievementsItemList;
    public AchievementsData achievementsData;
    private string curCompleteTxt;
    private long curCompleteCoin;
    /// <summary>
    /// Index of the last claimed row, set by onClickComplete and read by updateAchievements, so a
    /// reply is matched to the most recent click.
    /// </summary>
    private int achievementsIdxTmp;

    private void Awake()
    {

    }

    private void addEventListener()
    {
        for (int i = 0; i < achievementsItemList.Count; i++)
        {
            int missionIdx = i;
            GameObject item = achievementsItemList[i];

            item.transform.Find("complete/button").GetComponent<Button>().onClick.AddListener(() =>
            {
                this.onClickComplete(missionIdx);
            });
        }
    }

    /// <summary>
    /// 設置成就資料-僅在firstConnect階段做一次
    /// </summary>
    /// <param name="info"></param>
    public void setAchievementsInfo(Dictionary<string, object> info)
    {        
        // A fresh list drops references to rows from any earlier call before setAchievementsUI
        // appends the new ones.
        achievementsItemList = new List<GameObject>();

        achievementsData.setAchievementsInfo(info);
        setAchievementsUI();
    }

    /// <summary>
    /// 設置成就UI
    /// </summary>
    private void setAchievementsUI()
    {
        for (int i = 0; i < achievementsData.totalAchievmentsCount; i++)
        {
            int idx = i;

            AchievementsStruct data = achievementsData.getAchievementsData(i);

            GameObject item = Instantiate(achievementsItem);
            item.transform.SetParent(scrollContentTrans);
            // SetParent keeps the world position by default, so local position and scale are reset
            // to keep the new parent from offsetting or scaling the row.
            item.transform.localPosition = new Vector3(0, 0, 0);
            item.transform.localScale = new Vector3(1f, 1f, 1f);

            achievementsItemList.Add(item);

            setAchievementsItem(item, idx, data);
        }        
    }

    /// <summary>
    /// 設置單個成就對象
    /// </summary>
    private void setAchievementsItem(GameObject item, int idx, AchievementsStruct info)
    {        
        // Background colours cycle by index: with two colours, rows 0, 2 and 4 get the first and
        // rows 1 and 3 the second.
        item.GetComponent<Image>().color = itemBGColor[idx % itemBGColor.Length];
        bool isComplete = achievementsData.isComplete(idx);

        //圖片
        if (info.NextGradeSubType != -1)
        {
            // Only rows whose NextGradeSubType is not -1 get an icon, texts and a button; a -1 row
            // only switches its animator to noMission.
            string iconName = "MissionIcon_" + info.IconID.ToString();
            StartCoroutine(loadMissionIcon(
                item.transform.Find("picture/picture").GetComponent<Image>(),
                iconName)
            );

            // This method runs again for the same row after each claim, so listeners are cleared
            // first; otherwise one click would send the command once per redraw.
            item.transform.Find("complete/button").GetComponent<Button>().onClick.RemoveAllListeners();
            item.transform.Find("complete/button").GetComponent<Button>().onClick.AddListener(() =>
            {
                this.onClickComplete(idx);
            });

            item.transform.Find("coin/Text").GetComponent<Text>().text = GoldenUtility.getTransformCoinKMB(info.NextGradeReward);
            // Fills the bar by the progress ratio, e.g. 30 of 120 gives 0.25; casting to float
            // avoids integer division, which would give 0 here.
            item.transform.Find("bar/barImg").GetComponent<Image>().fillAmount = (float)info.NextGradeNow / (float)info.NextGradeNeed;
            item.transform.Find("bar/Text").GetComponent<Text>().text = GoldenUtility.getTransformCoinKMB(info.NextGradeNow) + "/" + GoldenUtility.getTransformCoinKMB(info.NextGradeNeed);
            item.transform.Find("Text").GetComponent<Text>().text = Tables.instance.stringTable.getString(info.NextGradeExplanation.ToString());

            item.transform.Find("complete/button/Text").GetComponent<Text>().text = GoldenUtility.getTransformCoinKMB(info.NextGradeReward);

            // isComplete is true once NextGradeNow reaches NextGradeNeed, and the animator then
            // shows the claimable state.
            if (isComplete) {
                item.GetComponent<Animator>().SetTrigger("complete");
            } else {
                item.GetComponent<Animator>().SetTrigger("normal");
            }
            
        }
        else {
            item.GetComponent<Animator>().SetTrigger("noMission");
        }
    }

    /// <summary>
    /// Waits for the loader to fetch the named sprite under "share" and assigns it in the callback;
    /// until then the image keeps its previous sprite.
    /// </summary>
    private IEnumerator loadMissionIcon(Image img, string iconName) {
        yield return StartCoroutine(
            BaseLoader.instance.Load("share", iconName, typeof(Sprite), (result) =>
            {
                var handGiftObject = result.GetAsset<Sprite>();
                img.sprite = handGiftObject;
            })
        );

    }
    /// <summary>
    /// 成就完成
    /// </summary>
    private void onClickComplete(int missionIdx)
    {
        TopLayer_AudioPool.instance.ReceiveGift_Click();
        GameObject item = achievementsItemList[missionIdx];
        // Saved so updateAchievements can tell which row the server reply belongs to.
        achievementsIdxTmp = missionIdx;

        Dictionary<string, string> data = new Dictionary<string, string>();
        // The server identifies the achievement by its row index as a string, e.g. "3" for the
        // fourth row.
        data["Type"] = missionIdx.ToString();
        if (FB_Manager.inst.GetToken() != null)
            data["FBToken"] = FB_Manager.inst.GetToken();
        FantasyService.intstance.sendCommand(FantasyEnum.eC2S.SendCompleteNormalMission, data, isShowLoading: true);
    }

    /// <summary>
    /// 更新成就 - 領取後的回應
    /// </summary>
    public void updateAchievements(Dictionary<string, object> info)
    {
        // The claimed grade is read before updateAchievementsInfo replaces it, so the reward popup
        // shows what was just earned, not the next grade.
        AchievementsStruct tmp = achievementsData.getAchievementsData(achievementsIdxTmp);

        curCompleteTxt = tmp.NextGradeExplanation.ToString();
        curCompleteCoin = tmp.NextGradeReward;
        Layer.instance.openMissionRewardUI(curCompleteCoin, curCompleteTxt);
        achievementsData.updateAchievementsInfo(info);
        AchievementsStruct data = achievementsData.getAchievementsData(achievementsIdxTmp);
        // Only the claimed row is redrawn; the other rows keep their current state.
        setAchievementsItem(achievementsItemList[achievementsIdxTmp], achievementsIdxTmp, data);

        //2500463 補抓小紅點
        Dictionary<string, string> data2 = new Dictionary<string, string>();
        if (FB_Manager.inst.GetToken() != null)
            data2["FBToken"] = FB_Manager.inst.GetToken();
        // After a claim, the player's completed-mission count is requested again.
        FantasyService.intstance.sendCommand(FantasyEnum.eC2S.GetPlayerMissionCompleteCount, data2, false);
    }

    public void openUI(bool isOpen)
    {
        // Destroy takes effect at the end of the frame, so childCount does not shrink inside this
        // loop and every row is reached.
        if (!isOpen)
        {
            for (int i = 0; i < scrollContentTrans.childCount; i++)
            {
                Destroy(scrollContentTrans.GetChild(i).gameObject);
            }

            gameObject.SetActive(isOpen);
            return;
        }
        gameObject.SetActive(isOpen);

        // Each tagged object reloads its text, so labels follow the current language every time
        // the panel opens.
        var items = GameObject.FindGameObjectsWithTag("LanguageSwitchTag");
        foreach (GameObject item in items)
        {
            item.GetComponent<LanguageSwitchObject>().ReloadLanguage();
        }

        Dictionary<string, string> data = new Dictionary<string, string>();
        if (FB_Manager.inst.GetToken() != null)
            data["FBToken"] = FB_Manager.inst.GetToken();

        // A loading indicator is shown while the mission info is requested.
        FantasyService.intstance.sendCommand(FantasyEnum.eC2S.GetPlayerMissionInfo, data, isShowLoading: true);
    }
}
