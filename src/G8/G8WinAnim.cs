using System.Collections;
using UnityEngine;

namespace G8
{
    /// <summary>
    /// The big-win and jackpot effect of a round, over the game.
    /// </summary>
    public class G8WinAnim : MonoBehaviour
    {
        // Shows the effect and lasts as long as it does.
        public IEnumerator showG8Anim(long coin, long totalBet, bool isJackPot, bool isFreeGame)
        {
            yield return new WaitForSeconds(Layer.instance.winEffectUI.switchWinAnim(coin, totalBet, isJackPot, isFreeGame));
        }
    }
}
