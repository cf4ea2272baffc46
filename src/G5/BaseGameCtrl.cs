/*
 * Declares three abstract MonoBehaviour bases that a main game can drive through these signatures:
 * one for showing win lines, one for entering a bonus sub-game, and one for controlling the symbol
 * reels.
 */
using System.Collections;

namespace G5 {

    using UnityEngine;

    public abstract class LineCtrl : MonoBehaviour {

        public abstract void showWinLine(bool isAuto);

        public abstract int getLineCount();       // 取得線數

        public abstract void closeShowLine();
    }

    public abstract class SubGameCtrl : MonoBehaviour {
        public abstract void openStartUI();

        public abstract bool checkGameRequirement();        // 判斷是否有進入額外遊戲的資格
    }

    public abstract class SymbolSlotCtrl : MonoBehaviour {
        public abstract void addAnimByIdx(int idx, int symbolIdx, G5SymbolType bAR_BONUS);

        /// <summary>
        /// The spin methods return IEnumerator so callers can run them as coroutines.
        /// </summary>
        public abstract IEnumerator stopSpin(System.Collections.Generic.List<object> symbolList);

        public abstract IEnumerator startSpin();

        public abstract void showAnim(int lineIdx, int count);

        public abstract void destroyAllAnim();

        public abstract bool chkIsFinishAll();
    }
}
