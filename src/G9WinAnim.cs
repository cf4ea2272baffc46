using System.Collections;
using UnityEngine;

/// <summary>
/// G9's big-win effect: a jackpot, or a win of at least the big-win rate times the bet, shows the win effect over
/// the game; the coroutine ends when the effect does. A smaller win shows none.
/// </summary>
public class G9WinAnim : MonoBehaviour {

	public IEnumerator showG9Anim(long coin, long totalBet, bool isJackPot, bool isFreeGame) {
		WinEffectUI winEffect = Layer.instance.winEffectUI;
		if (isJackPot || coin >= totalBet * winEffect.bigWinRate) {
			yield return new WaitForSeconds(winEffect.switchWinAnim(coin, totalBet, isJackPot, isFreeGame));
		}
	}
}
