/*
 * Shows one result slip: Awake caches five markers and a score text by child position and hides
 * them, and callers then switch on the winner, the pair markers and the score for a round. The
 * handlers only switch things on, so closeAll must run before a slip is reused.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class G15recordcs : MonoBehaviour {

    public GameObject Player, Tie, Banker, Bpair, Ppair;
    public Text Score;

    void Awake()
    {
        // Child order is fixed: 0 player, 1 tie, 2 banker, 3 banker pair, 4 player pair, 5 score
        // text.
        Player = transform.GetChild(0).gameObject;
		Tie = transform.GetChild(1).gameObject;
		Banker = transform.GetChild(2).gameObject;
        Bpair = transform.GetChild(3).gameObject;
        Ppair = transform.GetChild(4).gameObject;
        Score = transform.GetChild(5).GetComponent<Text>();
        closeAll();
    }

    /// <summary>
    /// 關閉所有子物件
    /// </summary>
    public void closeAll()
    {
        Player.SetActive(false);
        Tie.SetActive(false);
        Banker.SetActive(false);
        Bpair.SetActive(false);
        Ppair.SetActive(false);
        Score.gameObject.SetActive(false);
    }

    /// <summary>
    /// 將點數寫入紙條
    /// </summary>
    public void pointHandle(int point)
    {
        Score.text = point.ToString();
        Score.gameObject.SetActive(true);
    }

    /// <summary>
    /// 打開紙籤顯示贏的方是誰
    /// </summary>

    public void winnerHandle(int winner)
    {
        // Codes are 0 player, 1 banker and 2 tie, which differs from the child order; other values
        // show nothing.
        switch (winner)
        {
            case 0:
                Player.SetActive(true);
                break;
            case 1:
                Banker.SetActive(true);
                break;
            case 2:
                Tie.SetActive(true);
                break;
        }
    }

    /// <summary>
    /// 打開紙籤顯示誰有對牌
    /// </summary>
    public void whoPairHandle(int whoPair)
    {
        // 0 is player pair, 1 banker pair and 2 both; other values show nothing.
        switch (whoPair)
        {
            case 0:
                Ppair.SetActive(true);
                break;
            case 1:
                Bpair.SetActive(true);
                break;
            case 2:
                Ppair.SetActive(true);
                Bpair.SetActive(true);
                break;
        }
    }

 }
