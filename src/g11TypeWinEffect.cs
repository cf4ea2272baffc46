/*
 * Numbered from JackPot at zero down to YouWin at three, with None as minus one.
 */
using UnityEngine;
using UnityEngine.UI;

public enum g11TypeWinEffect {
    JackPot,
    MegaWin,
    BigWin,
    YouWin,
    None = -1,
}
