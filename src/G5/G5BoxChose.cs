/*
 * Runs the pick-a-box bonus round. The player opens boxes, but the reward for each pick comes from
 * the server's ordered Boxes list, not from the box that was touched. Each pick either adds to the
 * multiplier or multiplies the times value, and the score is their product. A one-second timer
 * auto-picks whatever is left after 15 seconds. Once every allowed pick is made, the unopened
 * boxes reveal the reward ids that were not drawn, and control passes back to G5BoxGame.
 * openChoseUI must be called first, since all score state lives on the G5BoxGame passed in.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace G5 {
    public class G5BoxChose : MonoBehaviour {

        List<G5BoxCtrl> _boxList;
        /// <summary>
        /// The number of allowed picks equals the length of the server's Boxes list, not the number
        /// of boxes on screen.
        /// </summary>
        int maxOpenCount { get { return _gameCtrl.gameInfo.Boxes.Count; } }
        GameObject countDownObject; //5秒倒數時跑出的圖層
        GameObject PickText;    //挑選提示文字

        Text multiplierTxt;
        Text timesTxt;
        Text scoreTxt;

        int _openCount;
        public G5BoxGame _gameCtrl;
        int _timerCount;

        void Awake() {
            Transform boxPosition = transform.Find("BOXPosition");
            _boxList = new List<G5BoxCtrl>();
            for (int i = 0; i < boxPosition.childCount; i++) {
                G5BoxCtrl boxCtrl = boxPosition.GetChild(i).GetComponent<G5BoxCtrl>();
                boxCtrl.setParent(this, i);
                _boxList.Add(boxCtrl);
            }
            countDownObject = transform.Find("CountDown").gameObject;
            multiplierTxt = transform.Find("score/multiplierTxt").GetComponent<Text>();
            timesTxt = transform.Find("score/valueTxt").GetComponent<Text>();
            scoreTxt = transform.Find("score/scoreTxt").GetComponent<Text>();
            PickText = transform.Find("PickText").gameObject;
        }

        internal void openChoseUI(G5BoxGame gameCtrl) {
            _gameCtrl = gameCtrl;
            gameObject.SetActive(true);
            initGame();
        }

        void Start() {
        }

        internal bool onClickBox(G5BoxCtrl box) {
            // Rejects clicks made before openChoseUI has set _gameCtrl and clicks made after all
            // picks are used; in both cases the box stays closed.
            if (_gameCtrl == null || _openCount >= maxOpenCount) {
                return false;
            }

            // 獎勵資訊
            int rewardId = _gameCtrl.gameInfo.Boxes[_openCount];
            // Reward id 4 is the only one that multiplies. Example with Boxes [0, 4, 2]: +2 gives
            // multiplier 2, times 1, score 2; then *8 gives times 8, score 16; then +5 gives
            // multiplier 7, score 56.
            bool isTimes = rewardId == 4;   // (x)倍，用乘的
            int rewardValue = _gameCtrl.getRewardValue(rewardId);  //value為+0或*0 的數值
            _openCount++;   //開過的盒子即為打開的數量
            // *
            if (isTimes) {
                _gameCtrl.score.timesCount *= rewardValue;
                box.setReward("*" + rewardValue, Color.red);
            }
                // +
            else {
                _gameCtrl.score.multiplierCount += rewardValue;
                box.setReward("+" + rewardValue, Color.green);
            }

            // update score
            _gameCtrl.score.scoreCount = _gameCtrl.score.timesCount * _gameCtrl.score.multiplierCount;

            updateScore();

            // summary score
            if (maxOpenCount == _openCount) {
                // StartCoroutine runs the coroutine up to its first yield at once, so the
                // repeating timer is cancelled and every box is locked before onClickBox returns.
                StartCoroutine(onOpenBoxCompleted());
            }
            return true;
        }

        IEnumerator onOpenBoxCompleted() {
            countDownObject.SetActive(false);
            CancelInvoke("onTimer");
            for (int i = 0; i < _boxList.Count; i++) {
                _boxList[i].lockBox();
            }
            PickText.SetActive(false); //挑選盒子提示文字消失
            yield return new WaitForSeconds(.5f);

            // Collects every reward id that is not present in Boxes, inserting each at a random
            // position, which gives a shuffled list of undrawn ids to show in the unopened boxes.
            List<int> list = new List<int>(_gameCtrl.REWARD_REF_TABLE.Length);
            for (int i = _gameCtrl.REWARD_REF_TABLE.Length - 1; i >= 0; i--) {
                if (_gameCtrl.gameInfo.Boxes.Contains(i)) {
                    continue;
                }
                list.Insert(Random.Range(0, list.Count + 1), i);
            }

            int index = 0;
            for (int i = 0; i < _boxList.Count; i++) {
                if (_boxList[i].isOpen) {
                    continue;
                }
                // Unopened boxes take the undrawn ids in list order, so this assumes there are at
                // least as many undrawn ids as unopened boxes; the darker colours and greying mark
                // these as not won.
                int rewardId = list[index];
                int val = _gameCtrl.getRewardValue(rewardId);
                _boxList[i].setReward((rewardId == 4 ? "*" : "+") + val, rewardId == 4 ? new Color(0.58f, 0f, 0f) : new Color(0f, 0.58f, 0f));
                _boxList[i].setGrey(true);
                index++;
            }
            yield return new WaitForSeconds(2f);
            gameObject.SetActive(false);
            // After a 0.5 s pause and a 2 s pause, the chooser hides itself before handing off to
            // the score panel.
            _gameCtrl.notifyOpenBoxCompleted();
        }


        void Update() {

        }

        void OnEnable() {

        }

        void initGame() {
            _openCount = 0;
            // The timer ticks once a second, starting one second after opening. With a count of
            // 15, the countdown overlay appears on the tenth tick, and the sixteenth tick, about
            // 16 s in, auto-picks.
            _timerCount = 15;   //15秒

            _gameCtrl.score.multiplierCount = 0;
            _gameCtrl.score.scoreCount = 0;
            // Times starts at 1 and multiplier at 0, so a multiplying first pick still scores zero
            // until an additive pick arrives.
            _gameCtrl.score.timesCount = 1;
            updateScore();

            for (int i = 0; i < _boxList.Count; i++) {
                _boxList[i].showBox();
            }

            PickText.SetActive(true); //挑選盒子提示文字開始
            countDownObject.SetActive(false);

            InvokeRepeating("onTimer", 1, 1f);  //一秒計時
        }

        void updateScore() {
            // The pick prompt shows how many picks remain.
            PickText.transform.Find("Text").GetComponent<Text>().text = (maxOpenCount - _openCount).ToString();
            multiplierTxt.text = _gameCtrl.score.multiplierCount.ToString();
            timesTxt.text = _gameCtrl.score.timesCount.ToString();
            scoreTxt.text = _gameCtrl.score.scoreCount.ToString();
        }

        void onTimer() {
            if (_timerCount <= 0) { //到0秒自動選完剩下的盒子
                while (maxOpenCount > _openCount) {
                    // Starts at a random box and steps forward, wrapping around, until it finds an
                    // unopened one.
                    int idx = Random.Range(0, _boxList.Count);
                    while (_boxList[idx].isOpen) {
                        idx = (idx + 1) % _boxList.Count;
                    }
                    onClickBox(_boxList[idx]);
                }
                // The pick sound plays once for the whole auto-pick batch, not once per box.
                _gameCtrl.mainGame.gameAudio.playSound(G5Audio.Sound_Type.Pick, true); //2016-04-10 按下音效
                return;
            }
            _timerCount--;
            // The overlay is switched on once, when the count first reaches 5; the countdown sound
            // then plays on every tick down to 0.
            if (_timerCount == 5) {
                countDownObject.SetActive(true);
            }
            if (_timerCount <= 5) {
                _gameCtrl.mainGame.gameAudio.playSound(G5Audio.Sound_Type.CountDown, true);
            }
            countDownObject.transform.Find("CD_Text").GetComponent<Text>().text = _timerCount.ToString();   //15秒倒數結束，則變成0秒
        }
    }
}
