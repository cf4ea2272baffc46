/*
 * Caches the three card Animators of the player and banker hands and each side's total badge with
 * its Text, all found by child index in Awake, and resets them together in clearAllCards. Under
 * "PokerPlayer" and "PokerBanker", children 0–2 must be the cards and child 3 the badge, whose
 * first child holds the Text.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class G15CardAnim : MonoBehaviour
{
    [SerializeField]

    public GameObject bankerCardTotal;
    [SerializeField]
    public GameObject playerCardTotal;
    [SerializeField]
    public Text playerText;
    [SerializeField]
    public Text bankerText;
    [SerializeField]

    public List<Animator> player = new List<Animator>();
    [SerializeField]

    public List<Animator> banker = new List<Animator>();

    private void Awake()
    {
        for (int i = 0; i < 3; i++)
        {
            // Appends rather than replaces, so the indexes 0–2 used by clearAllCards only reach
            // these cards when both lists start empty.
            player.Add(transform.Find("PokerPlayer").GetChild(i).GetComponent<Animator>());
            banker.Add(transform.Find("PokerBanker").GetChild(i).GetComponent<Animator>());
        }
        playerCardTotal = transform.Find("PokerPlayer").GetChild(3).gameObject;
        bankerCardTotal = transform.Find("PokerBanker").GetChild(3).gameObject;
        playerText = playerCardTotal.transform.GetChild(0).GetComponent<Text>();
        bankerText = bankerCardTotal.transform.GetChild(0).GetComponent<Text>();

    }
    void Start()
    {

    }

    /// <summary>
    /// 把所有牌收回
    /// </summary>
    public void clearAllCards()
    {
        // Needs an Animator on this same object with a "WIN" state, and card Animators that each
        // have an "originally" state.
        Animator temptAni = transform.GetComponent<Animator>();
        temptAni.Play("WIN");
        banker[0].Play("originally");
        banker[1].Play("originally");
        banker[2].Play("originally");
        player[0].Play("originally");
        player[1].Play("originally");
        player[2].Play("originally");
        bankerCardTotal.SetActive(false);
        bankerText.text = string.Empty;
        playerCardTotal.SetActive(false);
        playerText.text = string.Empty;
    }
}
