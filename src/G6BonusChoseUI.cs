/*
 * Runs a pick bonus in which the player opens 5 of 12 flowers. openBonusChoseUI resets the scores,
 * spawns flower and score objects and starts an 11-second countdown. Each pick, by click or by
 * autoChoose when the timer runs out, reveals the next result from G6BonusGame in pick order, adds
 * it to the base or doubles the multiplier, and restarts the timer. After the fifth pick,
 * endBonusGame reveals the rest greyed out and starts showBonusGameResult, and closeUI later
 * destroys the spawned objects.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class G6BonusChoseUI : MonoBehaviour {
    [SerializeField] private GameObject flowerPrefab;
    [SerializeField] private GameObject scorePrefab;
    [SerializeField] private List<GameObject> flowerPosList;
    [SerializeField] private G6BonusGame bonusGame;

    [SerializeField] private Text baseScoreTxt;
    [SerializeField] private Text multiplerTxt;
    [SerializeField] private Text totalScoreTxt;

    [SerializeField] private GameObject coolDwon;

    [SerializeField] private GameObject flowerLeft;

    private const int awardCount = 12;

    private int _canOpenAwardNum;

    private int _baseScore;
    private int _multiplerScore;
    private int _totalScore;

    private List<GameObject> flowerList;
    private List<GameObject> scoreList;

    /// <summary>
    /// A value above zero replays the text's child effect by toggling it off and on and plays the
    /// pick sound; the reset to 0 stays silent.
    /// </summary>
    private int baseScore {
        get {
            return _baseScore;
        }
        set {
            _baseScore = value;
            baseScoreTxt.text = _baseScore.ToString();
            GameObject baseEffect = baseScoreTxt.transform.GetChild(0).gameObject;
            if (value > 0) {
                baseEffect.SetActive(false);
                baseEffect.SetActive(true);
                bonusGame.mainGame.gameAudio.PickSound();
            }
        }
    }

    /// <summary>
    /// The multiplier starts at 1, so only doubled values trigger the effect and the second pick
    /// sound.
    /// </summary>
    private int multiplerScore {
        get {
            return _multiplerScore;
        }
        set {
            _multiplerScore = value;
            multiplerTxt.text = _multiplerScore.ToString();
            GameObject multiplerEffect = multiplerTxt.transform.GetChild(0).gameObject;
            if (value > 1) {
                multiplerEffect.SetActive(false);
                multiplerEffect.SetActive(true);
                bonusGame.mainGame.gameAudio.PickSound_2();
            }
        }
    }

    private int totalScore {
        get {
            return _totalScore;
        }
        set {
            _totalScore = value;
            totalScoreTxt.text = _totalScore.ToString();
            GameObject totalEffect = totalScoreTxt.transform.GetChild(0).gameObject;
            if (value > 0) {
                totalEffect.SetActive(false);
                totalEffect.SetActive(true);

            }
        }
    }

    /// <summary>
    /// Number of picks left; the badge showing it is hidden once it reaches 0.
    /// </summary>
    private int canOpenAwardNum {
        get {
            return _canOpenAwardNum;
        }
        set {
            _canOpenAwardNum = value;
            flowerLeft.transform.Find("Text").GetComponent<Text>().text = _canOpenAwardNum.ToString();
            if (_canOpenAwardNum == 0) {
                flowerLeft.SetActive(false);
            } else {
                flowerLeft.SetActive(true);
            }
        }
    }

    /// <summary>
    /// The deadline is the current Unix time in seconds plus 11. Removing the named timer first
    /// means every pick gets a fresh full countdown.
    /// </summary>
    private void registerCoolDown() {
        CoolDownTimer.instance.removeTimer("G6BonusChose");
        coolDwon.SetActive(false);
        int duration = ((int)(System.DateTime.UtcNow.Subtract(new System.DateTime(1970, 1, 1)).TotalSeconds)) + 11;

        CoolDownTimer.instance.setCoolDownTimer("G6BonusChose", duration, onTimerValueChange, autoChoose);
    }

    public void openBonusChoseUI() {
        flowerList = new List<GameObject>();
        scoreList = new List<GameObject>();
        baseScore = 0;
        multiplerScore = 1;
        totalScore = 0;
        canOpenAwardNum = 5;
        setAward();
        gameObject.SetActive(true);
        registerCoolDown();
    }

    private void setAward() {
        for (int i = 0; i < awardCount; i++) {
            int flowerIdx = i;
            GameObject tmpFlower = Instantiate(flowerPrefab);
            GameObject tmpScore = Instantiate(scorePrefab);

            tmpFlower.transform.SetParent(flowerPosList[i].transform.Find("F_Pos"));
            tmpScore.transform.SetParent(flowerPosList[i].transform);
            tmpFlower.transform.localPosition = new Vector3(0, 0, 0);
            tmpScore.transform.localPosition = new Vector3(0, 0, 0);
            tmpFlower.transform.localScale = new Vector3(1,1,1);
            tmpScore.transform.localScale = new Vector3(1,1,1);
            flowerList.Add(tmpFlower);
            scoreList.Add(tmpScore);
            tmpFlower.transform.Find("Normal").GetComponent<Button>().onClick.AddListener(() => { onClickFlower(flowerIdx); });
        }

    }
    /// <summary>
    /// A flower whose score object is already active has been opened and cannot be picked again.
    /// </summary>
    private void onClickFlower(int flowerIdx) {
        if (canOpenAwardNum > 0 && !scoreList[flowerIdx].activeSelf) {
            registerCoolDown();
            // Results go out in pick order, not by flower position: with 5 picks left the clicked
            // flower gets result 0, and the fifth pick gets result 4.
            int resultIdx = 5 - canOpenAwardNum;
            scoreList[flowerIdx].transform.Find(bonusGame.getResultName(resultIdx)).gameObject.SetActive(true);
            scoreList[flowerIdx].SetActive(true);
            flowerList[flowerIdx].GetComponent<Animator>().SetBool("Open", true);
            canOpenAwardNum--;
            setScoreText(resultIdx);
            if(canOpenAwardNum == 0) {
                StartCoroutine(endBonusGame());
            }
        }
    }

    /// <summary>
    /// The parameter is a result index. With results 3, -1, 5, the base becomes 3, then the
    /// multiplier becomes 2 for a total of 6, then the base becomes 8 for a total of 16.
    /// </summary>
    private void setScoreText(int flowerIdx) {
        int tmpResultScore = bonusGame.getResultScore(flowerIdx);
        if (tmpResultScore > 0) {
            baseScore += tmpResultScore;
        } else {
            multiplerScore *= 2;
        }
        totalScore = baseScore * multiplerScore;
    }

    /// <summary>
    /// Unopened flowers receive result indexes 5 onward in position order; with 12 flowers and 5
    /// picks that is 5 to 11, so SymbolList needs 12 entries.
    /// </summary>
    IEnumerator endBonusGame() {
        CoolDownTimer.instance.removeTimer("G6BonusChose");
        yield return new WaitForSeconds(0.5f);

        int scoreIdx = 5;
        for (int i = 0; i < flowerList.Count; i += 1) {
            if (scoreList[i].gameObject.activeSelf)
                continue;
            flowerList[i].GetComponent<Animator>().enabled = false;
            flowerList[i].transform.Find("Gray").gameObject.SetActive(true);
            scoreList[i].transform.Find(bonusGame.getResultName(scoreIdx)).gameObject.SetActive(true);
            scoreList[i].transform.Find(bonusGame.getResultName(scoreIdx)).transform.GetChild(0).gameObject.SetActive(true);
            scoreList[i].SetActive(true);
            scoreIdx++;
        }
        StartCoroutine(bonusGame.showBonusGameResult());
    }
    /// <summary>
    /// The countdown panel and its sound begin on each tick once time is below 6; the text shows
    /// time minus one.
    /// </summary>
    private void onTimerValueChange(int time, string name = "") {
        if(time < 6) {
            coolDwon.SetActive(true);
            bonusGame.mainGame.gameAudio.CountDownSound();
        }
        coolDwon.transform.Find("Text").GetComponent<Text>().text = (time - 1).ToString();
    }

    /// <summary>
    /// When time runs out, this picks the first unopened flower by position. That pick registers a
    /// new timer, so an idle player gets one automatic pick every 11 seconds until none are left.
    /// </summary>
    private void autoChoose(string name = "") {
        if (canOpenAwardNum > 0) {
            for (int i = 0; i < flowerList.Count; i += 1) {
                GameObject tmpScore = scoreList[i];
                if (!tmpScore.activeSelf) {
                    onClickFlower(i);
                    return;
                }
            }
        } else {
            CoolDownTimer.instance.removeTimer("G6BonusChose");
        }

    }

    /// <summary>
    /// Expects the lists built by setAward to hold awardCount items each.
    /// </summary>
    public void closeUI() {
        for (int i = 0; i < awardCount; i++) {
            Destroy(flowerList[i].gameObject);
            Destroy(scoreList[i].gameObject);
        }
        flowerList = null;
        scoreList = null;
        gameObject.SetActive(false);
    }

    private void OnDestroy() {
        CoolDownTimer.instance.removeTimer("G6BonusChose");
        flowerList = null;
        scoreList = null;
    }
}
