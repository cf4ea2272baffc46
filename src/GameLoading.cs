/*
 * Runs the loading screen for entering games or lobbies. Scene progress is split in two halves:
 * setLoadScenePerc covers 0–50% and setSenceAsyncPerc covers 50–100%. percentToFull then counts
 * from the displayed value to 100, after which closeLoad hides the screen. While the screen is
 * shown, changeDescTxt rotates a description string through CoolDownTimer's "LOADING" timer, and
 * closeLoad removes that timer. loadSlotLobby and loadFantasyLobby download a scene and then
 * switch to it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameLoading : MonoBehaviour
{
    private Text percentTxt;
    private Text descTxt;
    private bool isLoadEnd;
    private float nowPercent;
    private Image lodingImg;
    public bool isSlotDown;
    [SerializeField] private int descStringIdx;
    /// <summary>
    /// Set in the Inspector, and the list must not be empty. With zero entries, changeDescTxt's
    /// modulo throws a DivideByZeroException.
    /// </summary>
    [SerializeField] private List<string> descStringIdList;

    void Awake()
    {
        percentTxt = transform.Find("PercentTxt").GetComponent<Text>();
        lodingImg = transform.Find("loadingbar/barImg").GetComponent<Image>();
        descTxt = transform.Find("DescText").GetComponent<Text>();
        // The index is reset only on wake, so the rotation of descriptions carries on across
        // repeated showings.
        descStringIdx = 0;
    }

    void OnEnable()
    {
        nowPercent = 0;

        percentTxt.text = "0%";
        lodingImg.fillAmount = 0;
        // Starts a new chain of description changes on every showing.
        changeDescTxt();
    }

    public IEnumerator loadSlotLobby()
    {
        openLoad();
        // After the download, the method asks the server for game-set info. It clears isSlotDown
        // and then polls every frame, so something else must set isSlotDown to true before the
        // scene can change.
        yield return StartCoroutine(BaseLoader.instance.DownLoadLevel("slotlobby.scene", "slotlobby", false));
        Dictionary<string, string> serverData = new Dictionary<string, string>();
        serverData.Add("IAPType", Fantasy.instance.data.IAPType.ToString());
        FantasyService.intstance.sendCommand(FantasyEnum.eC2S.GetGameSetInfo, serverData, true);
        isSlotDown = false;
        while (!isSlotDown) {
            yield return null;
        }
        Fantasy.instance.ChangeScene("slotlobby" , true);
    }

    public void setBundlePercent(float perc)
    {
        // perc is on a 0..100 scale here. For example, 42 shows "42%" with a fill of 0.42.
        percentTxt.text = perc.ToString() + "%";
        lodingImg.fillAmount = perc * 0.01f;
    }

    /// <summary>
    /// 遊戲段Load設定 _畫面前面的百分比(0~0.5)
    /// </summary>
    /// <param name="perc"></param>
    public void setLoadScenePerc(float perc)
    {
        Debug.Log("c " + perc);
        // Scales 0..1 down to 0..50. For example, 0.6 shows "30%" with a fill of 0.3.
        float _Get_Percent = perc * 100 * 0.5f;
        percentTxt.text = _Get_Percent.ToString("#0") + "%";
        lodingImg.fillAmount = _Get_Percent * 0.01f;
        if (isLoadEnd)
        {
            return;
        }
        if (perc == 1f)//載入結束
        {
            isLoadEnd = true;
        }
    }

    public void setSenceAsyncPerc(float perc)
    {
        Debug.Log("@@@@@@@@ : " + perc);
        
        // While the bundle loading screen is active, progress is only logged.
        if (Loading.instance.bundleLoad.gameObject.activeSelf) {
            Debug.Log("!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!! : " + perc);
        } else if (Loading.instance.gameLoad.gameObject.activeSelf) {
            // Maps 0..1 onto 50..100. For example, 0.4 gives 70.
            float _Get_Percent = perc * 100 * 0.5f + 50;
            percentTxt.text = _Get_Percent.ToString("#0") + "%";
            lodingImg.fillAmount = _Get_Percent * 0.01f;
        }
        //列為50%起算
    }

    public void openLoad()
    {
        isLoadEnd = false;
        // Fetches the references when openLoad runs before Awake, that is, on an object that has
        // never been active.
        if (!percentTxt) {
            percentTxt = transform.Find("PercentTxt").GetComponent<Text>();
            lodingImg = transform.Find("loadingbar/barImg").GetComponent<Image>();
        }
        percentTxt.text = "0%";
        lodingImg.fillAmount = 0;
        gameObject.SetActive(true);
    }

    public IEnumerator closeLoad()
    {

        yield return new WaitForSeconds(0.1f);
        CoolDownTimer.instance.removeTimer("LOADING");
        gameObject.SetActive(false);
    }

    public IEnumerator percentToFull()
    {
        if (this.gameObject.activeSelf)
        {
            // Parses the text before '%'. The displayed text must therefore start with a number,
            // which the "#0" and setBundlePercent formats provide.
            float perc = float.Parse(percentTxt.text.Split('%')[0]);
            // The condition includes 100, so the last value shown is "100%".
            while (perc <= 100)
            {
                setBundlePercent(perc);
                yield return new WaitForSeconds(0.01f);
                perc++;
            }
            StartCoroutine(closeLoad());
        }
    }

    public IEnumerator loadFantasyLobby()
    {
        yield return StartCoroutine(BaseLoader.instance.DownLoadLevel("lobby.scene", "lobby", false));
        Fantasy.instance.ChangeScene("lobby", true);
        yield return null;
    }


    private void OnTimerValueChange(int time,string name){
    }

    private void changeDescTxt(string name=null)
    {
        
        // The modulo wraps the index. With 3 ids and descStringIdx 4, the id at position 1 is
        // looked up in the string table.
        descTxt.text = Tables.instance.stringTable.getString(descStringIdList[descStringIdx%descStringIdList.Count]);
        descStringIdx++;
        // Removes any existing "LOADING" timer first, so only one timer is ever registered under
        // that name.
        CoolDownTimer.instance.removeTimer("LOADING");
        // The target time is the current Unix time in seconds plus 2.
        int timestamp = (int)(System.DateTime.UtcNow.Subtract(new System.DateTime(1970, 1, 1))).TotalSeconds + 2;
        // Registers changeDescTxt itself as a callback, and its optional string parameter lets it
        // fit that slot.
        CoolDownTimer.instance.setCoolDownTimer("LOADING", timestamp, OnTimerValueChange, changeDescTxt);
    }

}
