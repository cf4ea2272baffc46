/*
 * Shows timed reward popups: the mission, gift and plain variants share the NormalReward panel,
 * while ranking rewards use the RankingReward panel. Every open method pauses the background
 * music, plays the gift sound, tweens the coin text from 0 to the amount over one second, shows
 * its panel and schedules closeUI 2.2 seconds later, which hides both panels and resumes the
 * music. Awake caches the text and image components by child path, so the prefab hierarchy must
 * match these paths.
 */
using UnityEngine;
using UnityEngine.UI;
public class RewardUI : MonoBehaviour {


    [SerializeField]
    GameObject NormalReward;
    [SerializeField]
    GameObject RankingReward;

    Text normalCoinTxt;
    Text normalDescTxt;

    Image rankingVIPImage;
    Text rankingVIPTxt;
    Text rankingCoinTxt;
    Text rankinBonusCoin;

    void Awake()
    {
        normalCoinTxt = NormalReward.transform.Find("bg/Coin/Reward_MoneyText").GetComponent<Text>();
        normalDescTxt = NormalReward.transform.Find("bg/Reward_MissonText").GetComponent<Text>();

        rankingVIPImage = RankingReward.transform.Find("bg/Vip/diamond").GetComponent<Image>();
        rankingVIPTxt = RankingReward.transform.Find("bg/Vip/VIP_Text").GetComponent<Text>();
        rankingCoinTxt = RankingReward.transform.Find("bg/Coin/Reward_MoneyText").GetComponent<Text>();
        rankinBonusCoin = RankingReward.transform.Find("bg/Bonus/Bonus_MoneyText").GetComponent<Text>();
    }

    public void openMissionRewardUI(long coin , string strID)
    {
        // Reset to 0 so the text does not show the previous reward before the tween starts
        // updating it.
        normalCoinTxt.text = "0";
        normalDescTxt.text = string.Empty;
        TopLayer_AudioPool.instance.BGMPause(true);
        TopLayer_AudioPool.instance.GiftEffectSound();
        TweenTxt.valueTo(normalCoinTxt.gameObject, 0, coin, 1f);
        normalDescTxt.text = Tables.instance.stringTable.getString(strID);   
        NormalReward.SetActive(true);
        // Invoke finds closeUI by name, so renaming that method would stop the popup from closing.
        Invoke("closeUI", 2.2f);
    }

    public void openGiftRewardUI(long coin,int giftCount)
    {
        normalCoinTxt.text = "0";
        normalDescTxt.text = string.Empty;
        TweenTxt.valueTo(normalCoinTxt.gameObject, 0, coin, 1f);
        TopLayer_AudioPool.instance.BGMPause(true);
        TopLayer_AudioPool.instance.GiftEffectSound();
        string str1 = Tables.instance.stringTable.getString("1002209");
        string str2 = Tables.instance.stringTable.getString("1002210");
        // The count is grouped by thousands between the two translated phrases, so 1500 becomes
        // "1,500".
        normalDescTxt.text = str1 + " " + giftCount.ToString("#,##0") + " " + str2;
        NormalReward.SetActive(true);
        Invoke("closeUI", 2.2f);
    }

    public void openNormalRewardUI(long coin)
    {
        normalCoinTxt.text = "0";
        normalDescTxt.text = string.Empty;
        TweenTxt.valueTo(normalCoinTxt.gameObject, 0, coin, 1f);
        TopLayer_AudioPool.instance.BGMPause(true);
        TopLayer_AudioPool.instance.GiftEffectSound();
        NormalReward.SetActive(true);
        Invoke("closeUI", 2.2f);
    }

    public void openRankingRewardUI(long rewardValue, long vipExtraBonus, string vipExtraBonusRule)
    {
        //bonus rank reward

        rankingCoinTxt.text = "0";
        TweenTxt.valueTo(rankingCoinTxt.gameObject, 0, rewardValue, 1f);

        TopLayer_AudioPool.instance.BGMPause(true);
        TopLayer_AudioPool.instance.GiftEffectSound();
        RankingReward.SetActive(true);
        Invoke("closeUI", 2.2f);
    }

    /// <summary>
    /// Hides both panels, whichever was opened, and undoes the music pause set by the open methods.
    /// </summary>
    void closeUI()
    {       
        NormalReward.SetActive(false);
        RankingReward.SetActive(false);
        TopLayer_AudioPool.instance.BGMPause(false);
    }

}
