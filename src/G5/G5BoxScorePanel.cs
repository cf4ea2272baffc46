/*
 * Plays the end-of-bonus tally: the multiplier, bet and win texts count up from zero one after
 * another, each with its own sound, and then the panel hides and tells G5BoxGame it is done.
 * Clicking the background cuts the current wait short.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace G5 {
    public class G5BoxScorePanel : MonoBehaviour {

        G5BoxGame _gameCtrl;

        Text multiplierTxt;
        Text betTxt;
        Text winTxt;

        void Awake() {
            multiplierTxt = transform.Find("Text_multiplier").GetComponent<Text>();
            betTxt = transform.Find("Text_bet").GetComponent<Text>();
            winTxt = transform.Find("Text_win").GetComponent<Text>();

            GameObject panel = transform.Find("bg").gameObject;

            //2016-04-10 增加點擊後快速跑分

            UIEventListener eventListener = panel.AddComponent<UIEventListener>();
            // Zeroing _delay makes the next --_delay >= 0 check fail, which ends the running wait
            // loop after at most one more 0.1 s step. The fixed WaitForSeconds pauses are not
            // skipped, and a click made before a loop starts is overwritten when that loop sets
            // _delay.
            eventListener.OnClick += (p) => {
                _delay = 0;
            };
        }

        void Start() {

        }

        internal void showResult(G5BoxGame gameCtrl) {
            _gameCtrl = gameCtrl;
            gameObject.SetActive(true);
            _gameCtrl.mainGame.gameAudio.playSound(G5Audio.Sound_Type.ShowSubGameScore, true);

            multiplierTxt.text = "0";
            betTxt.text = "0";
            winTxt.text = "0";
            StartCoroutine(delayShowResult());
        }

        int _delay;

        IEnumerator delayShowResult() {
            // One frame passes after activation before the tally starts.
            yield return null;
            Debug.Log("showResult multiplier:" + _gameCtrl.score.multiplierCount + " times:" + _gameCtrl.score.timesCount + " score:" + _gameCtrl.score.scoreCount);
            yield return new WaitForSeconds(0.2f);
            _gameCtrl.mainGame.gameAudio.playSound(G5Audio.Sound_Type.WinBoxMoney, true);      //2016-04-10 新增 BOX 跑分音效
            // The first figure shown is multiplier times the times value, which is the box score,
            // not the multiplier alone.
            TweenTxt.valueTo(multiplierTxt.gameObject, 0, _gameCtrl.score.multiplierCount * _gameCtrl.score.timesCount, 0.4f);
            _delay = 4;
            // Setting _delay to 4 gives up to four 0.1 s waits; without clicks, the whole tally
            // takes about 4.5 s plus a frame.
            while (--_delay >= 0) {
                yield return new WaitForSeconds(0.1f);
            }
            _gameCtrl.mainGame.gameAudio.stopSound(G5Audio.Sound_Type.WinBoxMoney);

            yield return new WaitForSeconds(0.2f);
            _gameCtrl.mainGame.gameAudio.playSound(G5Audio.Sound_Type.WinBoxMoney, true);      //2016-04-10 新增 BOX 跑分音效
            TweenTxt.valueTo(betTxt.gameObject, 0, _gameCtrl.mainGame.gameRunData.totalBet, 0.2f, true);
            _delay = 2;
            while (--_delay >= 0) {
                yield return new WaitForSeconds(0.1f);
            }
            _gameCtrl.mainGame.gameAudio.stopSound(G5Audio.Sound_Type.WinBoxMoney);

            _delay = 3;
            while (--_delay >= 0) {
                yield return new WaitForSeconds(0.1f);
            }
            _gameCtrl.mainGame.gameAudio.playSound(G5Audio.Sound_Type.WinBoxMoney, true);      //2016-04-10 新增 BOX 跑分音效
            // The win figure comes from the server's TotalWin, not from the box score times the
            // bet.
            TweenTxt.valueTo(winTxt.gameObject, 0, _gameCtrl.gameInfo.TotalWin, 1f, true);
            _delay = 10;
            while (--_delay >= 0) {
                yield return new WaitForSeconds(0.1f);
            }
            _gameCtrl.mainGame.gameAudio.stopSound(G5Audio.Sound_Type.WinBoxMoney);

            yield return new WaitForSeconds(0.2f);
            _delay = 20;
            while (--_delay >= 0) {
                yield return new WaitForSeconds(0.1f);
            }
            gameObject.SetActive(false);
            _gameCtrl.notifyShowResultCompleted();
        }
    }
}
