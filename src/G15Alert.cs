using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// G15's alerts: the coin-lack message and its button, the raise window (its countdown, the
/// question and its yes and no buttons) and the loading circle of a table change, set in the scene.
/// The disconnect notice is the child "DisconnectSever".
/// </summary>
public class G15Alert : MonoBehaviour
{
    public GameObject objCoinLack;
    public Text lackText;
    public Button lackBtn;
    public GameObject raiseTime;
    public Text timeText;
    public Text raiseText;
    public Button raiseYesBtn;
    public Button raiseNoBtn;
    public GameObject Circle;

    /// <summary>
    /// true: waiting for the second deal, the raise question and its buttons are hidden; false:
    /// they are shown.
    /// </summary>
    public void waitTimeSwitch(bool isWait)
    {
        raiseText.gameObject.SetActive(!isWait);
        raiseYesBtn.gameObject.SetActive(!isWait);
        raiseNoBtn.gameObject.SetActive(!isWait);
    }
}
