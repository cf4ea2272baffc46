/*
 * Tracks a ten-spin lucky wheel run and drives its display: ten per-spin reward rows and a
 * total-reward panel. save10TimesData stores the server result and starts a run, and
 * showThisRoundCoin reveals one row per spin. showTotalWinCoin sums every result and shows the
 * total, and resetWinTextUI clears the run and hides everything.
 */
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine;

/// <summary>
/// 十連抽資料
/// </summary>
public class LuckyTentimes : MonoBehaviour
{
    /// <summary>
    /// 十連抽資料
    /// </summary>
    public Dictionary<string, object> times_10Dictionary;

    /// <summary>
    /// 剩餘次數、當前第幾次
    /// </summary>
    [SerializeField]
    public int remainTimes = 0, currentTimes = 0;

    /// <summary>
    /// 每次獎勵金額
    /// </summary>
    [SerializeField]
    public List<Text> tenTimesText;

    /// <summary>
    /// 是否10次
    /// </summary>
    [SerializeField]
    public bool isTen10 = false;

    /// <summary>
    /// 十次結算畫面
    /// </summary>
    [SerializeField]
    private GameObject winMoneyObj;

    /// <summary>
    /// 輪盤程式碼
    /// </summary>
    [SerializeField]
    private LuckyWheel luckyWheelCS;

    /// <summary>
    /// 十次結算物件
    /// </summary>
    [SerializeField]
    private GameObject tenWinTotalObj;

    /// <summary>
    /// 十次結算物件
    /// </summary>
    [SerializeField]
    private Text coinTxt;

    private void Awake()
    {
        // Rebuilds the list from the children Run1 through Run10, replacing anything set in the
        // Inspector; each row's label is its third child.
        this.tenTimesText = new List<Text>();

        for (int i = 1; i <= 10; i++)
        {
            string trans_name = string.Format("Run{0}", i);
            Text _txt = transform.Find(trans_name).GetChild(2).GetComponent<Text>();
            this.tenTimesText.Add(_txt);
            // Rows start hidden and are revealed one at a time by showThisRoundCoin.
            _txt.transform.parent.gameObject.SetActive(false);
        }

        // The total panel is found as a sibling named TenReward, replacing the serialized
        // reference.
        winMoneyObj = transform.parent.Find("TenReward").gameObject;
        coinTxt = winMoneyObj.transform.Find("bg/Reward_MoneyText").GetComponent<Text>();
    }

    /// <summary>
    /// 存檔由Layout讀資料給予
    /// </summary>
    /// <param name="resultDict"></param>
    public void save10TimesData(Dictionary<string, object> resultDict)
    {
        // A run always has ten spins; currentTimes starts at 0 and must be advanced before
        // showThisRoundCoin reads it.
        this.remainTimes = 10;
        this.times_10Dictionary = resultDict;
        this.currentTimes = 0;

        this.isTen10 = true;
    }

    /// <summary>
    /// 刷新所有顯示的金錢字符串
    /// </summary>
    public void resetWinTextUI()
    {
        remainTimes = 0;
        times_10Dictionary = new Dictionary<string, object>();
        currentTimes = 0;

        isTen10 = false;

        this.winMoneyObj.SetActive(false);
        for (int i = 0; i < 10; i++)
        {
            tenTimesText[i].transform.parent.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 顯示單次轉盤贏得
    /// </summary>
    /// <param name="luckyWheelTotalWin"></param>
    public void showThisRoundCoin(long luckyWheelTotalWin)
    {
        // currentTimes is 1-based here: on the first spin it is 1, giving row 0, while a value of
        // 0 would give index -1 and throw.
        int idx = currentTimes - 1;
        tenTimesText[idx].transform.parent.gameObject.SetActive(true);
        tenTimesText[idx].text = 0.ToString();
        // The label counts up from 0 to this spin's win over two seconds.
        TweenTxt.valueTo(tenTimesText[idx].gameObject, 0, luckyWheelTotalWin, 2f, true, false);
    }

    /// <summary>
    /// 顯示十次轉盤贏得的物件
    /// </summary>
    public void showTotalWinCoin()
    {
        long totalCoin = 0;
        // save10TimesData must run first; after resetWinTextUI the dictionary is empty and the
        // "Result" lookup throws.
        List<object> _result = (List<object>)times_10Dictionary["Result"];
        for (int i = 0; i < _result.Count; i++)
        {
            Dictionary<string, object> dict = _result[i] as Dictionary<string, object>;
            // For example, results with TotalWin 100, 250 and 50 give a total of 400, counted up
            // over three seconds.
            totalCoin += (long)dict["TotalWin"];
        }
        coinTxt.text = "0";
        TopLayer_AudioPool.instance.BGMPause(true);
        TopLayer_AudioPool.instance.GiftEffectSound();
        TweenTxt.valueTo(coinTxt.gameObject, 0, totalCoin, 3f, true, false);
        winMoneyObj.SetActive(true);
    }

    public void closeWinMoneyObj()
    {
        winMoneyObj.SetActive(false);
    }
}
