/*
 * Holds the multiplier, times and score texts and blanks all three on Start; ClearText can be
 * called again to reset them.
 */
using UnityEngine.UI;
using UnityEngine;

public class G11LuckyWinText : MonoBehaviour
{
    public Text multipiler;
    public Text times;
    public Text score;

    void Start()
    {
        ClearText();
    }

    public void ClearText()
    {
        multipiler.text = string.Empty;
        times.text = string.Empty;
        score.text = string.Empty;
    }
}
