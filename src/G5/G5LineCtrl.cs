/*
 * Presents a spin's win results and decides what happens next. showWinLine starts the
 * showAllWinLine coroutine, which flashes all winning lines, plays any jackpot sequence, and then
 * shows the lines one by one for manual play or all together for auto play. On the first pass,
 * spinLineShowFinish chooses between opening the bonus game, a big-win sequence and finishing the
 * round. setGameComplete restarts the display on manual spins with wins, so it repeats until
 * closeShowLine or a new showWinLine. Flags reset in showWinLine keep one-time effects from
 * repeating on later passes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace G5 {
    public class G5LineCtrl : LineCtrl {

        private readonly G5Audio.Sound_Type[] _winSoundList = new[] { G5Audio.Sound_Type.WinLineSounds0, G5Audio.Sound_Type.WinLineSounds1, G5Audio.Sound_Type.WinLineSounds2 };

        /// <summary>
        /// Line objects are this transform's children, indexed by line id; lineArrowLight entries,
        /// taken from the sibling LIGHT, use the same ids.
        /// </summary>
        private List<GameObject> lineObjList = new List<GameObject>();      //0..19
        private List<GameObject> lineArrowLight = new List<GameObject>();       //購獎線跟珠寶盒盒蓋
        internal G5MainGame mainGame;
        private bool isShowOverWinEffect;
        private bool isShowOverJPEffect;
        private bool _isAuto;
        private bool _hasWinLine;
        int _winSoundIndex;

        void Awake() {
            for(int i=0; i < transform.childCount; i++) {   //丟20個線進來
                lineObjList.Add(transform.GetChild(i).gameObject);
            }
            Transform parent = transform.parent.Find("LIGHT");
            for (int i = 0; i < parent.childCount; i++) {
                lineArrowLight.Add(parent.GetChild(i).GetChild(0).gameObject);      //珠寶盒盒蓋
            }
        }

        void Start() {
            mainGame = GameObject.Find("MainGame").GetComponent<G5MainGame>();
        }

        public override void showWinLine(bool isAuto) {

            // Clearing both flags makes the next pass count as the first one, so the end-of-round
            // checks and the jackpot calculation run again for this spin.
            isShowOverWinEffect = false;
            isShowOverJPEffect = false;
            _hasWinLine = mainGame.gameRunData.spinLineInfo.Count > 0;
            _isAuto = isAuto;
            _showMoneyFlag = true;

            startShowLine();
            if (_hasWinLine) {
                mainGame.gameAudio.playSound(_winSoundList[_winSoundIndex], true);
                // The win clip rotates through the three sounds, one per spin with wins: 0, 1, 2,
                // 0.
                _winSoundIndex = (_winSoundIndex + 1) % _winSoundList.Length;
            }
        }


        private void startShowLine() {

            disableAllLine();
            // Stopping and starting by name lets a new show replace a running one rather than run
            // beside it.
            StopCoroutine("showAllWinLine");
            StartCoroutine("showAllWinLine");
        }

        IEnumerator showAllWinLine() {

            Debug.Log("顯示所有得獎線 isShowOverWinEffect:" + isShowOverWinEffect + " Auto:" + _isAuto);
            mainGame.mainGameUI.showWinLineMask.SetActive(false);

            if (_hasWinLine) {
                mainGame.showWinAnim(true);
                yield return new WaitForSeconds(.2f);
                mainGame.gameAudio.playSound(G5Audio.Sound_Type.LineBomb, true);
                foreach (var value in mainGame.gameRunData.spinLineInfo) {
                    var key = value.Key;

                    setLineShow(key, true);
                    setLineArrowLight(key, true);
                }
                yield return new WaitForSeconds(1f);
                disableAllLine();
            }

            // isShowOverJPEffect is reset only in showWinLine, so endTheCalculation fires at most
            // once per spin here; zeroing jackPotWinCoin keeps later passes from showing the
            // jackpot amount again.
            if (mainGame.isJackPot) {
                mainGame.showWinAnim(true);
                addJackPotAnim();
                yield return new WaitForSeconds(1.2f);

                if (mainGame.jackPotWinCoin > 0) {
                    if (mainGame.gameRunData.jackPotInfo.isShowJackPotWin && !isShowOverJPEffect) {
                        isShowOverJPEffect = true;
                        mainGame.endTheCalculation(null);   // 加在有顯示超大獎階段，才有endTheCalculation
                    } else {
                        mainGame.showWinLineMoney(mainGame.gameRunData.jackPotInfo.JackPotTotalWin);
                        yield return new WaitForSeconds(1f);
                    }
                }
                mainGame.jackPotWinCoin = 0;
                disableAllLine();
            }

            if (_hasWinLine) {

                // The keys are copied first because the loop writes back into spinLineInfo, and
                // changing spinLineInfo while enumerating it directly can invalidate the
                // enumerator.
                List<int> buffer = new List<int>(mainGame.gameRunData.spinLineInfo.Keys);
                if (!_isAuto) { // 單條線一條條顯示
                    mainGame.mainGameUI.showWinLineMask.SetActive(true);    //遮罩出現

                    foreach (var lineId in buffer) {
                        setLineArrowLight(lineId, true);    //單條線的珠寶盒顯示
                        G5LineInfo lineInfo = mainGame.gameRunData.spinLineInfo[lineId];
                        mainGame.showSymbolAnim(lineId, lineInfo.WinCount);
                        if (lineInfo.WinMoney > 0) {
                            mainGame.showWinLineMoney(lineInfo.WinMoney);
                            lineInfo.WinMoney = 0; //顯示余額後，將 LINE_INFO.WinMoney 歸零
                            // The changed entry is written back so that later repeat passes see a
                            // zero amount and skip both the popup and the sound.
                            mainGame.gameRunData.spinLineInfo[lineId] = lineInfo;
                            mainGame.gameAudio.playSound(G5Audio.Sound_Type.Line, true);
                        }
                        yield return new WaitForSeconds(1.2f);
                        mainGame.destroyAllAnim();
                        setLineArrowLight(lineId, false);
                    }

                    mainGame.mainGameUI.showWinLineMask.SetActive(false);    //遮罩消失不會套到jackPot
                    yield return new WaitForSeconds(0.4f);
                }

                else { //全部一起顯示
                    mainGame.mainGameUI.showWinLineMask.SetActive(true);
                    foreach (var value in mainGame.gameRunData.spinLineInfo) {
                        var key = value.Key;

                        setLineArrowLight(key, true);
                        mainGame.showSymbolAnim(key, mainGame.gameRunData.spinLineInfo[key].WinCount);
                    }
                    // The total is shown only once per spin, so repeat passes skip the popup.
                    if (_showMoneyFlag) {
                        mainGame.showWinLineMoney(mainGame.gameRunData.mainGameWinCoin);    //顯示大數字的總獎金
                        _showMoneyFlag = false;
                    }
                    mainGame.gameAudio.playSound(G5Audio.Sound_Type.Line, true);

                    yield return new WaitForSeconds(2);
                    mainGame.mainGameUI.showWinLineMask.SetActive(false);
                    yield return new WaitForSeconds(0.6f);
                }
            }
            spinLineShowFinish();
        }


        /// <summary>
        /// Passes after the first only restart the display, and only when there were winning lines.
        /// The first pass marks itself done and then checks, in order, the bonus game, a big win
        /// (whose round finishes only when endTheCalculation calls back), and otherwise the plain
        /// finish.
        /// </summary>
        private void spinLineShowFinish() {

            // 重複線中線
            if (isShowOverWinEffect) {
                if (_hasWinLine) {
                    startShowLine();
                }
                return;
            }
            isShowOverWinEffect = true;

            //檢查是否觸發特殊盤面
            if (mainGame.checkSubGameRequirement()) {
                StartCoroutine(showSubGameSymbolAnim());
                return;
            }
            if (mainGame.checkNeedShowBigWinAnim()) {
                mainGame.showWinAnim(false);    //顯示超大獎
                mainGame.endTheCalculation(() => setGameComplete());  //結算後動作
                return;
            }
            setGameComplete();
        }

        private IEnumerator showSubGameSymbolAnim() {
            mainGame.showWinAnim(true);
            // MainGameSymbolList holds the symbol value of each cell; cells on lines made entirely
            // of BAR_BONUS get an animation, numbered by i.
            var symbolIdxList = getLinkSymbolIdx(G5SymbolType.BAR_BONUS, (List<object>)mainGame.gameRunData.spinResult["MainGameSymbolList"]);
            mainGame.gameAudio.playSound(G5Audio.Sound_Type.EventSymbolLink, true);
            for (int i = 0; i < symbolIdxList.Count; ++i) {
                var idx = symbolIdxList[i];
                if (idx != -1) {
                    mainGame.symbolSlotCtrl.addAnimByIdx(i, idx, G5SymbolType.BAR_BONUS);
                }
            }
            yield return new WaitForSeconds(3);
            mainGame.showWinAnim(false);
            disableAllLine();
            // After 3 s the line effects are cleared and the bonus game's start UI opens;
            // setGameComplete is not called on this path.
            mainGame.openSubGameStartUI();


        }

        private void setGameComplete() {
            mainGame.showTotalWinMoney();   //顯示大數字
            mainGame.setGameComplete();
            // Manual spins with wins keep cycling the line display; otherwise the win animation
            // stops and an auto spin is tried.
            if (_hasWinLine && !mainGame.isAutoSpin()) {
                startShowLine();
            } else {
                mainGame.showWinAnim(false);
                mainGame.tryAutoSpin();
            }
        }

        private void setLineShow(int key, bool show) {
            lineObjList[key].SetActive(show);
        }

        private void setLineArrowLight(int key, bool show) {
            lineArrowLight[key].SetActive(show);
        }

        private void disableAllLine() {
            // Loops over the line objects but also indexes lineArrowLight, so LIGHT needs at least
            // as many children as there are lines.
            mainGame.destroyAllAnim();
            for (int i = 0; i < lineObjList.Count; ++i) {
                setLineShow(i, false);
                setLineArrowLight(i, false);

            }

        }

        public override int getLineCount() {
            return lineObjList.Count;
        }

        public override void closeShowLine() {
            // Stops the last clip played, one step behind the current index.
            mainGame.gameAudio.stopSound(_winSoundList[(_winSoundIndex + _winSoundList.Length - 1) % _winSoundList.Length]);
            disableAllLine();
            // Also stops the bonus symbol coroutine if it is running, in which case the bonus
            // start UI is not opened.
            StopAllCoroutines();

        }

        /// <summary>
        /// Returns each distinct cell index on any line whose cells all hold symbolType, in the
        /// order first found. Example: if lines {0,1,2} and {0,4,2} both match, the result is
        /// [0,1,2,4]. Cells are unboxed as long, so any other boxed type throws
        /// InvalidCastException.
        /// </summary>
        private List<int> getLinkSymbolIdx(G5SymbolType symbolType, System.Collections.Generic.List<object> symbolList) {

            int symbolValue = (int)symbolType;
            List<int> resultList = new List<int>();
            foreach (var lineIdxList in mainGame.gameRunData.LineIndexList) {

                bool hasLinkSymbol = true;
                for (int i = 0; i < lineIdxList.Length; ++i) {
                    if ((int)(long)symbolList[lineIdxList[i]] != symbolValue) {
                        hasLinkSymbol = false;
                        break;
                    }
                }

                if (hasLinkSymbol) {
                    for (int i = 0; i < lineIdxList.Length; ++i) {
                        if (!resultList.Contains(lineIdxList[i])) {
                            resultList.Add(lineIdxList[i]);
                        }
                    }
                }
            }

            return resultList;
        }

        private void addJackPotAnim() {
            mainGame.gameAudio.playSound(G5Audio.Sound_Type.EventSymbolLink, true);
            var symbolIdxList = getLinkSymbolIdx(G5SymbolType.BAR_JACKPOT, (List<object>)mainGame.gameRunData.spinResult["MainGameSymbolList"]);
            for (int i = 0; i < symbolIdxList.Count; ++i) {
                var idx = symbolIdxList[i];
                mainGame.symbolSlotCtrl.addAnimByIdx(i, idx, G5SymbolType.BAR_JACKPOT);
            }

        }

        /// <summary>
        /// Set per spin in showWinLine and cleared once the auto-mode total has been shown.
        /// </summary>
        bool _showMoneyFlag;
    }
}
