/*
 * Serializable set of inspector-assigned scene references for the G5 main screen; G5MainGame keeps
 * one as mainGameUI and reaches buttons, masks, the pay table and the win animators through it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace G5
{
    [System.Serializable]
    public class G5MainGameUI
    {
        public Button spinBtn;
        public Button stopBtn;
        public Button autoBtn;
        public Button betPlusBtn;
        public Button betMinusBtn;
        public Button maxBetBtn;

        public Text winTxt;
        public Text autoTxt;
        public Text totalBet;

        public GameObject mainGameBG;
        public GameObject mainGameLogo;
        public GameObject showWinLineMask;
        public GameObject autoPanelObj;
        public GameObject fullTinLayer;
        public GameObject rollTinLayer;
        public GameObject WinLineMoney;
        public GameObject bigWildAnim;
        public GameObject infoucsGameObject;

        /// <summary>
        /// Indexed by symbol id; its count becomes maximumSymbol, and symbolAnimList is indexed by
        /// the same ids.
        /// </summary>
        public List<Sprite> symbolList;
        public List<GameObject> symbolAnimList;
        public List<Animator> winAnimationList;
        public GameObject payTable;
        public Sprite contestWinSprite;
    }
}
