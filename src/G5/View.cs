/*
 * Lazily created singleton that records the player money last shown and asks
 * Layer.instance.topInfo to refresh the coin display.
 */
using UnityEngine;
using UnityEngine.UI;

namespace G5 {
    public class View {
        public G5MainGameUI mainGameUI;
        private long _currentShowPlayerMoney;

        private static View _inst;
        public static View inst
        {
            get {
                if (_inst == null) _inst = new View();
                return _inst;
            }
        }

        // 遊戲開始時設定start player money
        public void setMainGamePlayerMoney(long playerMoney)
        {
            _currentShowPlayerMoney = playerMoney;
            if (mainGameUI == null) return;
            Layer.instance.topInfo.updateCoin(0);
        }
        
        
        /**
         *	由server回傳的結果來更新player現在money
         */
        public void setBetNowMoney() {
            Layer.instance.topInfo.updateCoin(0);
            G5MainGame.instance.gameRunData.BetResultTotalPoint = Fantasy.instance.playerData.Coin;
                // BetResultTotalPoint is first set to the player's coins and then replaced by
                // LastPoint minus totalBet, so the second value is the one kept.
                long money = G5MainGame.instance.gameRunData.LastPoint - G5MainGame.instance.gameRunData.totalBet;
                _currentShowPlayerMoney = money;
                G5MainGame.instance.gameRunData.BetResultTotalPoint = money;
        }

        public void setRoundMoney()
        {
            // Returns before storing anything, whereas setMainGamePlayerMoney stores the amount
            // before its null check.
            if (mainGameUI == null) return;
            Layer.instance.topInfo.updateCoin(0);
            _currentShowPlayerMoney = Fantasy.instance.playerData.Coin;
        }
    }
}
