/*
 * Routes the bonus stage of G14MainGame among three child controllers, found in Awake: a feature
 * choice, a choose game and a free game. getBonusGameType reads mainGame's flags in a fixed
 * priority, and that type decides which total is shown and which UI is hidden. showWinEffect adds
 * the bonus total to the main-game win, plays the win animation, then hides the active bonus UI.
 */
using System;
using UnityEngine;
using System.Collections;

public class G14BonusGameCtrl : MonoBehaviour
{
    public G14MainGame mainGame;
    G14FeatureGame m_featureGame;
    G14ChooseGame m_chooseGame;
    G14FreeGame m_freeGame;

    internal readonly int[] FEATURE_TABLE = new[]
    {
        0,
        1,
        2
    };

    internal readonly int[] CHOOSE_TABLE = new[]
    {
        0,
        2,
        3,
        5,
        10,
        1,
        2,
        3,
    };

    /// <summary>
    /// 取得過關Bonus Game的type，0=BonusGame1類似BIG GAME，1=FreeGame，2=Random Choose
    /// </summary>
    /// <returns></returns>
    public int getBonusGameType()
    {
        // Flags are checked in order, so if several are set the first one wins. With none set it
        // returns 3, which hideBonusGame ignores and showWinEffect treats like type 0.
        if (mainGame.isBonusGame1)
        {
            return 0;
        }

        if (mainGame.isBonusGame2)
        {
            return 1;
        }
        else if (mainGame.isBonusGame3)
        {
            return 2;
        }
        return 3;
    }

    /// <summary>
    /// 計算FreeGame的次數
    /// </summary>
    /// <returns></returns>
    public int getFreeGameCount()
    {
        // One free spin per entry in SymbolWildCountList.
        return mainGame.gameRunData.bonusGame2Info.SymbolWildCountList.Count;
    }

    /// <summary>
    /// 計算FreeGame的次數內每次出現的wild數量
    /// </summary>
    /// <param name="idx">IDX.</param>
    public int getFreeGameWildCount(int idx)
    {
        return mainGame.gameRunData.bonusGame2Info.SymbolWildCountList[idx];
    }

	void Awake ()
    {
        // All three controllers must exist among this object's children, or the fields stay null.
        m_featureGame = transform.GetComponentInChildren<G14FeatureGame>();
        m_chooseGame = transform.GetComponentInChildren<G14ChooseGame>();
        m_freeGame = transform.GetComponentInChildren<G14FreeGame>();
	}

	void Start () {
	
	}


    IEnumerator processWinEffectAnim(long effectCoin)
    {
        // A zero total skips the animation and goes straight to hiding the bonus UI.
        if (0 < effectCoin)
        {
            yield return new WaitForSeconds(mainGame.showWinAnim(effectCoin, false, false));
            yield return new WaitForSeconds(0.5f);
            // For every type except the free game (1), only the bonus part is added to the win
            // text: effectCoin minus mainGameWinCoin, for example 1,200 - 200 = 1,000.
            if (getBonusGameType() != 1)
            {
                mainGame.userInterfaceCtrl.addWinMoneyTxt(effectCoin - mainGame.gameRunData.mainGameWinCoin);
            }
        }
        hideBonusGame();
    }

    /// <summary>
    /// 開啟WinAnim
    /// </summary>
    public void showWinEffect()
    {
        // Starts from the type 0 total and swaps in the free-game or choose-game total; the
        // main-game win is included in each case.
        long effectCoin = mainGame.gameRunData.bonusGame1Info.TotalWin + mainGame.gameRunData.mainGameWinCoin;
        if(getBonusGameType() == 1)
        {
            effectCoin = mainGame.gameRunData.bonusGame2Info.TotalWin + mainGame.gameRunData.mainGameWinCoin;
        }
        else if(getBonusGameType() == 2)
        {
            effectCoin = mainGame.gameRunData.bonusGame3Info.TotalWin + mainGame.gameRunData.mainGameWinCoin;
        }
        StartCoroutine(processWinEffectAnim(effectCoin));
    }

    public void showFeatureGame()
    {
        Layer.instance.closeAllTopLayer();
        mainGame.gameUI.payTable.SetActive(false);
        m_featureGame.showChooseUI();
    }

    public void showFreeGame()
    {
        // Reel animations are removed before the free-game UI opens, and then the feature choice
        // is hidden.
        mainGame.removeAllAnim(true);
        m_freeGame.showFreeGameUI();
        m_featureGame.hideChooseUI();
    }

    public void showFreeGameWin()
    {
        m_freeGame.showFreeGameWin();
    }

    public void continueFreeGame()
    {
        m_freeGame.spinFreeGame();
    }

    public void showChooseGame()
    {
        m_chooseGame.showChooseUI();
        m_featureGame.hideChooseUI();
    }

    public void hideBonusGame()
    {
        if (getBonusGameType() == 0)
        {
            m_featureGame.hideFeatureGame();
        }
        else if (getBonusGameType() == 1)
        {
            m_freeGame.hideFreeGameUI();
        }
        else if (getBonusGameType() == 2)
        {
            m_chooseGame.hideChooseUI();
        }
    }

}
