using UnityEngine;

namespace G8
{
    /// <summary>
    /// Lazy singleton: the top bar's coins, and the UI of the normal and the free game.
    /// </summary>
    public class View
    {
        public G8MainGameUI mainGameUI;

        private static View _inst;
        public static View inst
        {
            get
            {
                if (_inst == null) _inst = new View();
                return _inst;
            }
        }

        // Shows the objects of the free game (isBonus) or those of the normal game, and hides the others.
        public void changeGameModeUIView(bool isBonus)
        {
            foreach (GameObject obj in mainGameUI.normalModeUIList)
                obj.SetActive(!isBonus);
            foreach (GameObject obj in mainGameUI.bonusModeUIList)
                obj.SetActive(isBonus);
        }

        // The coins once the bet is taken.
        public void setBetNowMoney()
        {
            Layer.instance.topInfo.updateCoin(0);
        }

        // The coins the server gave at the round's end.
        public void setRoundMoney()
        {
            if (mainGameUI == null) return;
            Layer.instance.topInfo.updateCoin(0);
        }
    }
}
