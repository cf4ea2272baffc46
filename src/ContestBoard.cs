/*
 * Builds a list of the player's past contest entries from the shared contest log, one instantiated
 * row per entry, and lets the player claim a reward or request the ranking for each entry.
 * openBoard fills the rows and hides the top info bar. Claiming a reward remembers the row in
 * itemTmp, removes the entry from the log and sends the request; getContestReward later turns that
 * remembered row into a gem display. closeBoard destroys the rows, hides the board and restores
 * the top bar.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ContestBoard : MonoBehaviour {

    [SerializeField]
    GameObject boardItem;

    /// <summary>
    /// Parallel to bannerMapList: the index where a ContestGame value sits in bannerMapList picks
    /// the sprite at the same index here.
    /// </summary>
    [SerializeField]
    List<Sprite> bannerList;
    [SerializeField]
    List<int> bannerMapList;

    [SerializeField]
    Transform itemCont;

    /// <summary>
    /// Row whose reward claim was clicked last; getContestReward reads and clears it, so only one
    /// pending row is held at a time.
    /// </summary>
    GameObject itemTmp;
    void Start()
    {
        addEventListener();
    }

    void addEventListener()
    {
        transform.Find("Button_x").GetComponent<Button>().onClick.AddListener(() =>
        {
            closeBoard();
        });
    }
    
    public void openBoard()
    {
        gameObject.SetActive(true);
        Layer.instance.topInfo.g_TopInfo.closeUI();

        foreach(ContestPlayerLogStruct logInfo in Fantasy.instance.contestData.contestPlayerLogList)
        {
            GameObject item = Instantiate(boardItem);

            item.transform.Find("EntryFee/Text").GetComponent<Text>().text = GoldenUtility.getTransformCoinKMB(logInfo.Fee);
            // EndTime is seconds since 1970-01-01; ToLocalTime treats this unspecified-kind value
            // as UTC, so 86400 shows as 01/02/1970 shifted to the local zone.
            DateTime endTime = new DateTime(1970, 1, 1).AddSeconds(Convert.ToInt32(logInfo.EndTime));
            item.transform.Find("DateText").GetComponent<Text>().text = endTime.ToLocalTime().ToString("MM/dd/yyyy");
            item.transform.Find("RankingText").GetComponent<Text>().text = logInfo.Rank.ToString() + "/" + logInfo.PlayerNum.ToString();

            int reardStatus = logInfo.Status;
            // Copied to locals so each row's listeners capture that row's own event id.
            int eventId = logInfo.ContestEventID;
            // Status 0 shows the claim button; any other status shows the won gem count instead.
            if (reardStatus == 0)
            {
                GameObject getRewardBtn = item.transform.Find("Button_lucky").gameObject;
                getRewardBtn.SetActive(true);
                getRewardBtn.GetComponent<Button>().onClick.AddListener(() =>
                {
                    onClickRewardBtn(item, eventId);
                });
            }
            else
            {
                item.transform.Find("Gem").gameObject.SetActive(true);
                item.transform.Find("Button_lucky").gameObject.SetActive(false);
                item.transform.Find("Gem/Text").GetComponent<Text>().text = logInfo.PrizeGem.ToString();
            }

            // Games missing from bannerMapList keep the prefab's default banner.
            if(bannerMapList.Contains(logInfo.ContestGame))
            {
                item.transform.Find("bannerImg").GetComponent<Image>().sprite = bannerList[bannerMapList.IndexOf(logInfo.ContestGame)];
            }

            item.transform.Find("Button_Result").GetComponent<Button>().onClick.AddListener(() =>
            {
                onClickResultBtn(eventId);
            });

            // Local position and scale are reset after parenting so the row sits at the container
            // origin at unit scale.
            item.transform.SetParent(itemCont);
            item.transform.localPosition = new Vector3(0, 0, 0);
            item.transform.localScale = new Vector3(1, 1, 1); 
        }
        // Reloads text on every tagged object so the newly created rows pick up the current
        // language.
        foreach (GameObject obj in GameObject.FindGameObjectsWithTag("LanguageSwitchTag"))
        {
            obj.GetComponent<LanguageSwitchObject>().ReloadLanguage();
        }
    }

    void onClickRewardBtn(GameObject item, int eventID)
    {
        // Kept so getContestReward, which receives no row, knows which row to update.
        itemTmp = item;
        Dictionary<string, string> d = new Dictionary<string, string>();
        d.Add("ContestEventID", eventID.ToString());
        // The entry leaves the local log before the request is sent, so isHasContestAward stops
        // counting it right away.
        Fantasy.instance.contestData.setAwardStatus(eventID);
        FantasyService.intstance.sendCommand(FantasyEnum.eC2S.GetContestReward, d, true);
    }

    void onClickResultBtn(int eventID)
    {
        Dictionary<string, string> d = new Dictionary<string, string>();
        d.Add("ContestEventID", eventID.ToString());
        FantasyService.intstance.sendCommand(FantasyEnum.eC2S.GetContestRank, d, true);
    }

    public void getContestReward(int gemNum)
    {
        Debug.Log("gemNum  " + gemNum);
        // Expects onClickRewardBtn to have set itemTmp first.
        itemTmp.transform.Find("Button_lucky").gameObject.SetActive(false);
        itemTmp.transform.Find("Gem").gameObject.SetActive(true);
        itemTmp.transform.Find("Gem/Text").GetComponent<Text>().text = gemNum.ToString();

        itemTmp = null;
    }

    void closeBoard()
    {
        // Destroy takes effect at frame end, so childCount stays constant during the loop and
        // every row is reached.
        for(int i = 0; i < itemCont.childCount; i++)
        {
            Destroy(itemCont.GetChild(i).gameObject);
        }

        gameObject.SetActive(false);
        FantasyLobby.instance.contest.setContestTip();
        Layer.instance.topInfo.g_TopInfo.openUI(true);
    }

}
