/*
 * Chooses between the lobby top bar and the in-game top bar: openUI shows the game bar when a game
 * ID is set or a contest is open, and the lobby bar otherwise. closeUI and updateCoin forward to
 * whichever bar is active, checking the lobby bar first.
 */
using UnityEngine;

public class TopInfo : MonoBehaviour
{
    public TopInfoNormal n_TopInfo;
    public TopInfoUIGame g_TopInfo;


    public void openUI(bool isUpdateCoin = true , bool isContest = false)
    {
        gameObject.SetActive(true);
        if (Fantasy.instance.gameID > 0)
            g_TopInfo.openUI(isUpdateCoin);
        else
        {
            if (isContest)
            {
                g_TopInfo.openUI(isUpdateCoin);
                return;
            }
            n_TopInfo.openUI();
        }
    }
    public void closeUI()
    {
        if (n_TopInfo.gameObject.activeSelf)
        {
            n_TopInfo.closeUI();
            return;
        }
        if (g_TopInfo.gameObject.activeSelf)
        {
            g_TopInfo.closeUI();
            return;
        }
    }

    public void updateCoin(long coin = 0)
    {
        if (n_TopInfo.gameObject.activeSelf)
        {
            n_TopInfo.updateCoin(coin);
            return;
        }
        if (g_TopInfo.gameObject.activeSelf)
        {
            // The game bar reads the coin count itself, so the coin argument reaches only the
            // lobby bar.
            g_TopInfo.updatePlayerNowCoins();
            return;
        }
    }
    

}
