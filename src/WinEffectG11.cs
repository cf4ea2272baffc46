/*
 * Shows one win-effect object picked by enum value, counting its coin text up from zero to the
 * amount over four seconds. Closing hides every effect and calls closeEffect on the audio pool of
 * the MainGame object.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public enum g11TypeWinEffect
{
    BigWin, // 大獎
    Winlines, // Bounus-WinLine
    BigWinBonus, // 大獎Bonus
    Bonus,// Bouns
    SWinBonus,// Super中獎bonus
    PaySuperBonusGame, // SuperBonus獎勵
    JackPotWin, //JackPot
    MegaWin,
    HugeWin,
    MajorWin,
    GrandWin
};

public class WinEffectG11 : MonoBehaviour {
    [SerializeField] private List<GameObject> effectWinList;

    public void showWinEffectUI (g11TypeWinEffect type, long coin) {
        // The enum value is the list index, so effectWinList must follow the declaration order;
        // MegaWin, for example, is index 7.
        GameObject target = effectWinList[(int) type];
        target.SetActive (true);
        TweenTxt.valueTo (target.transform.Find ("BG/CoinTxt").gameObject, 0, coin, 4f);
    }

    public void closeEffect () {
        Game11AudioPool gameAudio = GameObject.Find ("MainGame").transform.GetComponent<Game11AudioPool>();
        gameAudio.closeEffect();
        Debug.Log("我關了喔@@別吵!!");
        foreach (GameObject effect in effectWinList) {
            effect.SetActive (false);
        }
    }
}
