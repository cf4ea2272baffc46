/*
 * Controls the box bonus game. It opens the chooser and serves reward values; after the chooser
 * and then the score panel report completion, it hides itself and hands back to the main game for
 * totals and end-of-round handling. Reward data comes from the main game's sub-game info.
 */
using UnityEngine;

namespace G5 {
    public class G5BoxGame : SubGameCtrl {

        public G5MainGame mainGame;
        G5BoxChose boxChose;
        G5BoxScorePanel scorePanel;
        internal G5BoxGameScore score;

        /// <summary>
        /// Indexed by reward id. Id 4, with value 8, is the one the chooser multiplies by; all the
        /// others are added.
        /// </summary>
        internal readonly int[] REWARD_REF_TABLE = new int[] { 2, 3, 5, 10, 8 };

        void Awake() {
            score = new G5BoxGameScore();
            boxChose = transform.Find("BSGAMEChoose/choseUI").GetComponent<G5BoxChose>();
            scorePanel = transform.Find("BSGAMEChoose/account").GetComponent<G5BoxScorePanel>();
        }

        // Use this for initialization
        void Start() {
            mainGame = GameObject.Find("MainGame").GetComponent<G5MainGame>();

            // Stays hidden unless the main game's sub-game flag is set when this starts.
            if (!mainGame.subGameFlag) {
                gameObject.SetActive(false);
            }
        }

        public override void openStartUI() {
            gameObject.SetActive(true);
            boxChose.openChoseUI(this);
            Layer.instance.closeAllTopLayer();
        }

        public G5SubGameInfo gameInfo {
            get { return mainGame.gameRunData.subGameInfo; }    //取得額外小遊戲資訊，裡面包含Boxes、Money、TotalWin
        }

        internal int getRewardValue(int rewardId) {
            // Ids outside 0 to 4 throw IndexOutOfRangeException.
            return REWARD_REF_TABLE[rewardId];
        }

        internal void notifyOpenBoxCompleted() {
            scorePanel.showResult(this);
        }

        internal void notifyShowResultCompleted() { 
            gameObject.SetActive(false);
            mainGame.showTotalWinMoney();
            mainGame.endTheCalculation(()=> mainGame.bonusGameEnd());  //傳入bonusGameEnd用來檢查jackpot後續 client 的Action
            Layer.instance.topInfo.openUI(true, false);
        }

        public override bool checkGameRequirement() {
            // 判斷是否有進入額外遊戲的資格

            return mainGame.gameRunData.subGameInfo.Boxes != null;
        }
    }
}
