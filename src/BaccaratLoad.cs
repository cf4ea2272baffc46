/*
 * Drives a loading overlay whose direct children are gathered on wake, with the fourth child
 * holding the fill image and percent text. openLoad shows the object, and OnEnable then resets the
 * bar to zero. setLoadScenePerc maps scene-load progress onto the first half of the bar.
 * percentToFull animates from the current fill up to full and then starts closeLoad, which hides
 * the object after a short pause.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// 來自百家樂遊戲
/// </summary>
public class BaccaratLoad : MonoBehaviour 
{

    //場景一開始active=false請勿in起
    public Image progressbar;
    public Text progressText;
    private Text percentTxt;
    private bool isLoadEnd;
    private float nowPercent;
    public bool isSlotDown;

    public List<GameObject> loading = new List<GameObject>();

    void Awake()
    {
        foreach (Transform child in transform)
        {

            loading.Add(child.gameObject);
        }
        // Requires at least four direct children in transform order. The fourth child's first
        // child must carry an Image and its second child a Text, otherwise Awake throws.
        progressbar = loading[3].transform.GetChild(0).gameObject.GetComponent<Image>();
        progressText = loading[3].transform.GetChild(1).gameObject.GetComponent<Text>();
    }

    void OnEnable()
    {
        // Awake runs before the first OnEnable, so progressbar is already assigned here on the
        // first activation.
        progressbar.fillAmount = 0.0f;
        progressText.text = "0%";
    }

    public void openLoad()
    {
        isLoadEnd = false;
        gameObject.SetActive(true);
    }

    public IEnumerator closeLoad()
    {
        yield return new WaitForSeconds(0.1f);
        gameObject.SetActive(false);
    }

    public IEnumerator percentToFull()
    {
        // If the overlay is hidden, nothing is animated and closeLoad is never started.
        if (this.gameObject.activeSelf)
        {
            // Adds 0.01 every 0.01 s, so from half full it takes about 50 steps. Unity clamps
            // fillAmount to 1, which guarantees the loop ends.
            while (progressbar.fillAmount < 1)
            {

                progressbar.fillAmount+=0.01f;
                progressText.text = (int)(progressbar.fillAmount * 100) + "%";
                yield return new WaitForSeconds(0.01f);
            }
            StartCoroutine(closeLoad());
        }
    }

    public void setLoadScenePerc(float perc)
    {
			Debug.Log("載入場景%數目前為 " + perc);
			// Scales 0..1 down to 0..50. For example, perc 0.6 gives 30, shown as "30%" with a
			// fill of 0.3.
			float _Get_Percent = perc * 100 * 0.5f;
			{
				progressText.text = _Get_Percent.ToString("#0") + "%";
				progressbar.fillAmount = _Get_Percent / 100;
			}
			// The bar is updated before this check. isLoadEnd only records that perc reached
			// exactly 1.
			if (isLoadEnd)
			{
				return;
			}
			if(perc == 1f)//載入結束
			{
                isLoadEnd = true;
			}
    }    

    //進入百家遊戲LOADING字
    private IEnumerator StartLoading()
    {
        // Advances one hundredth per frame and stops at 90% without hiding the overlay.
        while (progressbar.fillAmount < 0.9f)
        {

            progressbar.fillAmount += 0.01f;  //loading按e轉動 跑0.01.fill  從左轉到右
            progressText.text = (int)(progressbar.fillAmount * 100) + "%";

            yield return new WaitForEndOfFrame();
        }
    }
}
