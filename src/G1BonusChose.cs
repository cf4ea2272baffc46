/*
 * Runs the pick screen where the player opens one of several eggs to reveal the number of free
 * games. Each time the object is enabled, every egg is reset; after one second the prompt and
 * countdown appear, clicks are allowed and the eggs shake in turn. A click, or the timer running
 * out, runs onClickChoose. It opens the picked egg with the count from G1BonusGame, shows the
 * other values on the remaining eggs and then calls G1BonusGame.openDoor. isCanClick is shared
 * between the click handler and the shake loop: it gates picks and ends the loop.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class G1BonusChose : MonoBehaviour {
	[SerializeField]
    private GameObject picakText;
    [SerializeField]
    private List<GameObject> choseList;
    [SerializeField]
    private GameObject wonText;
    [SerializeField]
    private GameObject countDownObject;

    /// <summary>
    /// Holds the Animator of each egg's Egg_Img child in the same order as choseList, so one index
    /// addresses both lists.
    /// </summary>
    private List<Animator> choseAnimList = new List<Animator>();
    private G1BonusGame bonusGame;
    private bool isCanClick;
    private Text countDownText;

    private void Start() {
        for (int i = 0; i < choseList.Count; i++) {
            // Copies i so each listener keeps its own index; a lambda that used i itself would see
            // the loop variable's final value.
            int _idx = i;
            choseList[i].GetComponent<Button>().onClick.AddListener(() => { StartCoroutine(onClickChoose(_idx)); });
            choseAnimList.Add(choseList[i].transform.Find("Egg_Img").GetComponent<Animator>());
        }

        countDownText = countDownObject.transform.Find("CD_Text").GetComponent<Text>();
        // Expects G1BonusGame on the parent object.
        bonusGame = transform.parent.GetComponent<G1BonusGame>();
    }

    /// <summary>
    /// Runs on every activation, so each time openChoseUI shows this screen it starts from a clean
    /// state.
    /// </summary>
    private void OnEnable() {
        init();
        StartCoroutine(startChoseFlow());
    }

    IEnumerator onClickChoose(int index) {
        if (isCanClick)
        {
            // The picked egg always shows the real count, so that value is taken out and the rest
            // go to the other eggs. For a count of 9 the list becomes {6, 12}; a count outside
            // these three values removes nothing.
            List<int> choseContentList = new List<int> { 6, 9, 12 };
            int freeGameCount = bonusGame.getFreeGameCount();
            choseContentList.Remove(freeGameCount);
            
            // Cleared before the first yield, so a second click or autoChoose during the
            // one-second wait does nothing; it also ends the shake loop in startChoseFlow.
            isCanClick = false;
            StopCoroutine("startChoseFlow");
            // Drops the countdown so autoChoose can't fire after a manual pick.
            CoolDownTimer.instance.removeTimer("G1BonusChose");

            choseAnimList[index].SetTrigger("Open");
            choseList[index].transform.Find("Egg_Text").gameObject.SetActive(true);
            // Needs a child named after the count under Egg_Text/Number; otherwise Find returns
            // null and this line throws.
            choseList[index].transform.Find("Egg_Text/Number/" + freeGameCount.ToString()).gameObject.SetActive(true);
            bonusGame.mainGame.gameAudio.PickSound();
            yield return new WaitForSeconds(1.0f);
            for (int i = 0; i < choseList.Count; i++)
            {
                GameObject choseObj = choseList[i];
                if (index == i)
                {
                    continue;
                }
                // Each value is removed once drawn, so no two other eggs show the same number.
                // From {6, 12}, if the first other egg draws 12, the next one can only get 6.
                int num = choseContentList[UnityEngine.Random.Range(0, choseContentList.Count)];
                choseObj.transform.Find("Egg_Img").gameObject.SetActive(false);
                choseObj.transform.Find("Egg_Text_Gray").gameObject.SetActive(true);
                choseObj.transform.Find("Egg_Text_Gray/Number/" + num.ToString()).gameObject.SetActive(true);
                choseContentList.Remove(num);
            }
            picakText.SetActive(false);
            wonText.SetActive(true);
            bonusGame.openDoor();
        }
    }

    void init() {
        isCanClick = false;
        picakText.SetActive(false);
        wonText.SetActive(false);
        countDownObject.SetActive(false);
        initEgg();
    }

    /// <summary>
    /// Hides each number child under both Number nodes by index, which assumes the gray Number node
    /// has at least as many children as the normal one.
    /// </summary>
    void initEgg() {
        foreach (GameObject eggObj in choseList)
        {
            eggObj.transform.Find("Egg_Img").gameObject.SetActive(true);
            Transform Egg_Text = eggObj.transform.Find("Egg_Text");
            Transform Egg_Text_Gary = eggObj.transform.Find("Egg_Text_Gray");
            Transform Egg_Number = Egg_Text.Find("Number");
            Transform Egg_Gray_Number = Egg_Text_Gary.Find("Number");
            Egg_Text_Gary.gameObject.SetActive(false);
            Egg_Text.gameObject.SetActive(false);
            for (int i = 0; i < Egg_Number.childCount; i++) {
                Egg_Number.GetChild(i).gameObject.SetActive(false);
                Egg_Gray_Number.GetChild(i).gameObject.SetActive(false);
            }
        }
    }

    IEnumerator startChoseFlow() {
        yield return new WaitForSeconds(1);
        countDownObject.SetActive(true);
        picakText.SetActive(true);
        isCanClick = true;
        countDownText.text = "10";
        // Whole seconds since the Unix epoch plus 11, passed to CoolDownTimer as the end time.
        int endTime = (int)(System.DateTime.UtcNow.Subtract(new System.DateTime(1970, 1, 1))).TotalSeconds + 11;
        CoolDownTimer.instance.setCoolDownTimer("G1BonusChose", endTime, onTimerValueChange, autoChoose);

        int count = 0;
        // Shakes one egg every 0.8 seconds until a pick clears isCanClick.
        while (isCanClick) {
            chageChoseAnim(count);
            count++;
            yield return new WaitForSeconds(0.8f);
        }
    }

    void chageChoseAnim(int index) {
        // Wraps the ever-growing count onto the eggs: with three eggs, count 4 shakes egg 1.
        choseAnimList[index % choseAnimList.Count].SetTrigger("Shake");
    }

    void onTimerValueChange(int time,string name = "") {
        // Shows one less than the value the timer passes in.
        countDownText.text = (time - 1).ToString();
        bonusGame.mainGame.gameAudio.CountDownSound();
    }

    void autoChoose(string name = "") {
        countDownObject.SetActive(false);
        // Random.Range with ints excludes the upper bound, so this yields a valid index from 0 to
        // Count - 1.
        StartCoroutine(onClickChoose(UnityEngine.Random.Range(0, choseList.Count)));
    }
}
