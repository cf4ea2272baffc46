/*
 * Runs a sixteen-card pick bonus. Opening it resets the per-type tally panel, builds face-down
 * cards and starts a countdown that ends 31 seconds ahead of the current Unix time. Each click
 * reveals the next entry of the free-game SymbolList, whatever card was clicked, then tallies it
 * and restarts the countdown. Once as many cards are open as that list has entries, the remaining
 * cards turn up grayed from a shuffled pool and the bonus result follows. If the countdown
 * expires, unopened cards are clicked automatically; at eight, a hint cycles over unopened slots.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class G13BonusChoseUI : MonoBehaviour {
    [SerializeField] private G13BonusGame bonusGame;
    [SerializeField] private GameObject coolDwon;
    [SerializeField] private GameObject cardSymbol;
    [SerializeField] private GameObject cardClickTip;
    [SerializeField] private GameObject gameOver;
    /// <summary>
    /// Holds the parent slot for each card; it needs at least sixteen entries, one per card index.
    /// </summary>
    [SerializeField] private List<GameObject> cardPosList;
    [SerializeField] private GameObject amount;

    private List<GameObject> cardList;
    /// <summary>
    /// Shuffled pool of card types, trimmed as cards open, so that it can face up the cards left
    /// unopened.
    /// </summary>
    private List<int> allCardTypeList;
    private List<int> cardTypeCountList;
    private List<int> cardOpenedList;
    private bool isShowTip;
    private const int awardCount = 16;
    /// <summary>
    /// Counts opened cards and also indexes the next SymbolList entry to reveal.
    /// </summary>
    private int nowOpenCoutn;
    private GameObject cardTip;

    private void registerCoolDown () {
        // 開始倒數
        CoolDownTimer.instance.removeTimer ("G13BonusChose");
        this.coolDwon.SetActive (false);
        // Unix seconds plus 31; for example, now at 1000 gives an end value of 1031.
        int timeVal = (int) System.DateTime.UtcNow.Subtract (new System.DateTime (1970, 1, 1)).TotalSeconds + 31;
        CoolDownTimer.instance.setCoolDownTimer ("G13BonusChose", timeVal, this.onTimerValueChange, this.autoChoose);
    }

    private void init () {
        cardList = new List<GameObject> ();
        // Four of each type from 0 to 3 make sixteen entries, matching awardCount.
        allCardTypeList = GoldenUtility.listRandomize (new List<int> () {
            0,
            0,
            0,
            0,
            1,
            1,
            1,
            1,
            2,
            2,
            2,
            2,
            3,
            3,
            3,
            3
        });
        isShowTip = false;
        cardOpenedList = new List<int> ();
        // One counter per type, indexed by card type, matching the first four children of amount.
        cardTypeCountList = new List<int> () { 0, 0, 0, 0 };

        gameOver.gameObject.SetActive (false);
        nowOpenCoutn = 0;
        for (int i = 0; i < 4; i++) {
            Transform target = amount.transform.GetChild (i);
            Transform Head = target.Find ("Normal/Head");
            Transform Color = Head.Find ("Color");
            target.Find ("Win").gameObject.SetActive (false);
            Head.Find ("Num_2x").gameObject.SetActive (false);
            Head.Find ("Tin").gameObject.SetActive (false);
            Head.Find ("Num").gameObject.SetActive (false);

            for (int j = 0; j < Color.childCount; j++) {
                Color.GetChild (j).gameObject.SetActive (false);
            }
        }
    }

    public void openBonusChoseUI () {
        // init must run first because setAward adds to the cardList it creates.
        this.init ();
        this.setAward ();
        this.gameObject.SetActive (true);
        this.registerCoolDown ();
    }

    private void setAward () {
        for (int i = 0; i < awardCount; i++) {
            // The loop variable is copied so each listener keeps its own index rather than the
            // final value of i.
            int cardIdx = i;
            GameObject card = Instantiate (cardSymbol);
            card.transform.SetParent (cardPosList[i].transform);
            card.transform.localPosition = new Vector3 (0f, 0f, 0f);
            card.transform.localScale = new Vector3 (1f, 1f, 1f);
            cardList.Add (card);
            card.transform.Find ("Card_Back").GetComponent<Button> ().onClick.AddListener (() => {
                this.onClickCard (cardIdx);
            });
        }
    }

    IEnumerator addCardTip () {
        for (int i = 0; i < awardCount; i++) {
            if (!isShowTip)
                yield break;
            // The previous highlight is removed before opened slots are skipped, so it never stays
            // on a card that has been opened.
            if (cardTip)
                Destroy (cardTip);
            if (cardOpenedList.Contains (i))
                continue;
            bonusGame.mainGame.gameAudio.StopAudio ("PickCardSelect");
            cardTip = Instantiate (cardClickTip);
            cardTip.transform.SetParent (cardPosList[i].transform);
            cardTip.transform.localPosition = new Vector3 (0f, 0f, 0f);
            cardTip.transform.localScale = new Vector3 (1f, 1f, 1f);
            bonusGame.mainGame.gameAudio.PickCardSelect ();
            yield return new WaitForSeconds (0.7f);
        }
        removeCardTip ();
    }

    private void removeCardTip () {
        if (cardTip)
            Destroy (cardTip);
        bonusGame.mainGame.gameAudio.StopAudio ("PickCardSelect");
        this.isShowTip = false;
    }

    private void onClickCard (int cardIdx) {
        // Ignores clicks after every symbol has been revealed, including the calls autoChoose
        // makes.
        if (nowOpenCoutn == bonusGame.mainGame.gameData.freeGameInfo.SymbolList.Count)
            return;
        removeCardTip ();
        bonusGame.mainGame.gameAudio.PickCardOpen ();

        registerCoolDown ();
        cardOpenedList.Add (cardIdx);
        cardList[cardIdx].transform.Find ("Card_Back").gameObject.SetActive (false);
        int award = bonusGame.mainGame.gameData.freeGameInfo.SymbolList[nowOpenCoutn];
        // Removes one matching entry so the pool then matches the unopened cards; after two 1s are
        // revealed, two 1s remain.
        allCardTypeList.Remove (award);
        cardList[cardIdx].transform.Find ("Card_" + award).gameObject.SetActive (true);
        this.openSymbolImg (award);
        nowOpenCoutn++;
        if (nowOpenCoutn == bonusGame.mainGame.gameData.freeGameInfo.SymbolList.Count) {
            // 統計結束
            CoolDownTimer.instance.removeTimer ("G13BonusChose");
            StartCoroutine (endBonusGame ());
        }
    }

    /// <summary>
    /// A type's first and second reveals light colour pips 0 and 1. The third also shows Tin and
    /// Num_2x, and the fourth shows Win and swaps Num_2x for Num.
    /// </summary>
    private void openSymbolImg (int cardType) {
        cardTypeCountList[cardType]++;
        int symbolCount = cardTypeCountList[cardType];
        Transform target = amount.transform.GetChild (cardType);
        Transform head = target.Find ("Normal/Head");
        Transform color = head.Find ("Color");

        if (symbolCount == 4) {
            target.Find ("Win").gameObject.SetActive (true);
            head.Find ("Num_2x").gameObject.SetActive (false);
            head.Find ("Num").gameObject.SetActive (true);
        } else if (symbolCount == 3) {
            head.Find ("Tin").gameObject.SetActive (true);
            head.Find ("Num_2x").gameObject.SetActive (true);
            color.GetChild (symbolCount - 1).gameObject.SetActive (true);
        } else
            color.GetChild (symbolCount - 1).gameObject.SetActive (true);
    }

    IEnumerator endBonusGame () {
        this.isShowTip = false;
        CoolDownTimer.instance.removeTimer ("G13BonusChose");
        // Walks the trimmed pool in order while stepping across the unopened slots, giving each
        // one the next remaining type.
        int cardIdx = 0;
        for (int i = 0; i < awardCount; i++) {
            if (cardOpenedList.Contains (i))
                continue;
            int award = allCardTypeList[cardIdx];
            cardIdx++;
            GameObject card = cardList[i];
            card.transform.Find ("Card_" + award + "_Gray").gameObject.SetActive (true);
            card.transform.Find ("Card_Back").gameObject.SetActive (false);

        }
        // Leaves the grayed cards visible for two seconds before the result is shown.
        yield return new WaitForSeconds (2f);
        StartCoroutine (bonusGame.showBonusGameResult ());
    }

    private void onTimerValueChange (int time, string name = "") {
        // The hint starts once, when eight seconds remain.
        if (time == 8 && !this.isShowTip) {
            this.isShowTip = true;
            StartCoroutine (this.addCardTip ());
        }
        if (time <= 4) {
            this.coolDwon.SetActive (true);
            bonusGame.mainGame.gameAudio.PickCardCountdown ();
        }

        // Shows one less than the timer value; for example, 4 displays "3".
        this.coolDwon.transform.Find ("CD_Text").GetComponent<Text> ().text = (time - 1).ToString ();
    }

    private void autoChoose (string name = "") {
        this.coolDwon.SetActive (false);
        // Clicks unopened slots in index order, and onClickCard stops revealing once SymbolList is
        // used up.
        for (int i = 0; i < awardCount; i++) {
            if (cardOpenedList.Contains (i))
                continue;
            this.onClickCard (i);
        }
    }

    public void closeUI () {
        // Expects all sixteen cards to exist; cardList is rebuilt by the next openBonusChoseUI.
        for (int i = 0; i < awardCount; i++) {
            Destroy (cardList[i].gameObject);
        }
        this.gameObject.SetActive (false);
        this.cardList = null;
        if (cardTip)
            Destroy (cardTip);
        cardTip = null;
    }

    private void OnDestroy () {
        CoolDownTimer.instance.removeTimer ("G13BonusChose");
        this.cardList = null;
    }
}
