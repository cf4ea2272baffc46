/*
 * Runs the pick-a-box screen of the bonus game. Each time the object is enabled, init resets every
 * box and startChoseFlow waits a second, shows the countdown, allows clicks, registers an
 * 11-second timer and keeps shaking the boxes in turn. A click, or autoChoose when the timer ends,
 * runs onClickChoose. It reveals the free-game count from G2BonusGame on the picked box, spreads
 * the other values over the remaining boxes and calls openDoor.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class G2BonusChose : MonoBehaviour
{
    [SerializeField]
    private GameObject picakText;
    [SerializeField]
    private List<GameObject> choseList;
    [SerializeField]
    private GameObject wonText;
    [SerializeField]
    private GameObject countDownObject;

    private G2BonusGame bonusGame;
    /// <summary>
    /// Gate for picks: it is set only once the countdown starts and cleared by the first pick, so
    /// later clicks or the timer firing do nothing.
    /// </summary>
    private bool isCanClick;
    private List<Animator> choseAnimList = new List<Animator>();
    private Text countDownText;

    private void Start()
    {
        for (int i = 0; i < choseList.Count; i++)
        {
            // Copies the loop index so each listener captures its own box number.
            int _idx = i;
            choseList[i].GetComponent<Button>().onClick.AddListener(
                () => StartCoroutine(onClickChoose(_idx)));

            choseAnimList.Add(choseList[i].GetComponent<Animator>());
        }
        countDownText = countDownObject.transform.Find("CD_Text").GetComponent<Text>();
        bonusGame = transform.parent.GetComponent<G2BonusGame>();
    }

    private void OnEnable()
    {
        init();
        StartCoroutine(startChoseFlow());
    }

    private IEnumerator onClickChoose(int index)
    {
        if (isCanClick)
        {
            // The picked box always shows the real count, and the others draw without repeats from
            // what is left; a count of 9, for example, leaves 6 and 12 for the other boxes.
            List<int> choseContentList = new List<int> { 6, 9, 12 };
            int freeGameCount = bonusGame.getFreeGameCount();
            choseContentList.Remove(freeGameCount);

            isCanClick = false;
            StopCoroutine("startChoseFlow");
            // Removing the timer stops autoChoose from firing after a manual pick; the shake loop
            // ends on its own because isCanClick is now false.
            CoolDownTimer.instance.removeTimer("G2BonusChose");
            choseAnimList[index].SetTrigger("Open");
            choseList[index].transform.Find("Box_Text").gameObject.SetActive(true);
            // Needs a child under Box_Text/Number named exactly after the count, such as "9".
            choseList[index].transform.Find("Box_Text/Number/" + freeGameCount.ToString()).gameObject.SetActive(true);
            bonusGame.mainGame.gameAudio.PickSound();

            yield return new WaitForSeconds(1);

            for (int i = 0; i < choseList.Count; i++)
            {
                GameObject obj = choseList[i];
                if (index == i)
                {
                    continue;
                }

                int choseContent = choseContentList[Random.Range(0, choseContentList.Count)];

                obj.transform.Find("Box_Img").gameObject.SetActive(false);
                obj.transform.Find("Box_Text_Gray").gameObject.SetActive(true);
                obj.transform.Find("Box_Text_Gray/Number/" + choseContent.ToString()).gameObject.SetActive(true);
                choseContentList.Remove(choseContent);
            }

            picakText.SetActive(false);
            wonText.SetActive(true);
            bonusGame.openDoor();
        }
    }

    private void init()
    {
        isCanClick = false;
        picakText.SetActive(false);
        wonText.SetActive(false);
        countDownObject.SetActive(false);
        initEgg();
    }
    private void initEgg()
    {
        foreach (GameObject obj in choseList)
        {
            obj.transform.Find("Box_Img").gameObject.SetActive(true);

            Transform wonbg = obj.transform.Find("Box_Text");
            Transform t1 = obj.transform.Find("Box_Text_Gray");
            Transform g = wonbg.Find("Number");
            Transform g1 = t1.Find("Number");
            t1.gameObject.SetActive(false);
            wonbg.gameObject.SetActive(false);
            // Relies on Box_Text/Number and Box_Text_Gray/Number having the same number of
            // children, since only the first is counted.
            for (int j = 0; j < g.childCount; j++)
            {
                g.GetChild(j).gameObject.SetActive(false);
                g1.GetChild(j).gameObject.SetActive(false);
            }
        }
    }

    private IEnumerator startChoseFlow()
    {
        yield return new WaitForSeconds(1);

        countDownObject.SetActive(true);
        picakText.SetActive(true);
        isCanClick = true;
        countDownText.text = "10";

        // The end time is the current Unix time in seconds plus 11.
        int endTime = (int)System.DateTime.UtcNow.Subtract(new System.DateTime(1970, 1, 1)).TotalSeconds + 11;
        CoolDownTimer.instance.setCoolDownTimer("G2BonusChose", endTime, onTimerValueChange, autoChoose);

        int count = 0;
        while (isCanClick)
        {
            chageChoseAnim(count);
            count++;
            yield return new WaitForSeconds((float)0.8);
        }
    }

    private void chageChoseAnim(int index)
    {
        // Cycles through the boxes: with three boxes, counts 0, 1, 2 and 3 shake boxes 0, 1, 2 and
        // 0.
        choseAnimList[index % choseAnimList.Count].SetTrigger("Shake");
    }

    private void onTimerValueChange(int time, string name = "")
    {
        //發聲
        bonusGame.mainGame.gameAudio.CountDownSound();
        countDownText.text = (time - 1).ToString();
    }

    private void autoChoose(string name = "")
    {
        countDownObject.SetActive(false);
        // The integer Random.Range excludes its upper bound, so any box index from 0 to Count - 1
        // can be picked.
        StartCoroutine(onClickChoose(UnityEngine.Random.Range(0, choseList.Count)));
    }
}
