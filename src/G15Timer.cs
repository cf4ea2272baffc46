/*
 * Caches a countdown bar, its label and three bet-timer graphics; switchStartTxtImg shows just one
 * of the three.
 */
using UnityEngine;
using UnityEngine.UI;


public class G15Timer : MonoBehaviour {

    public Text timerTxt;
    public Image timerbar;
    public GameObject[] BetTimer = new GameObject[3];

    void Awake()
    {
        timerbar = transform.Find("bar").GetComponent<Image>();
        timerTxt = transform.Find("Text").GetComponent<Text>();
        BetTimer[0] = transform.Find("lower").gameObject;
        BetTimer[1] = transform.Find("mid").gameObject;
        BetTimer[2] = transform.Find("high").gameObject;

    }

    public void switchStartTxtImg(int num)
    {
        for(int i = 0; i < 3; i++)
        {
            BetTimer[i].gameObject.SetActive(false);
        }
        // num 0, 1 and 2 pick lower, mid and high; any other value throws after all three are
        // already hidden.
        BetTimer[num].gameObject.SetActive(true);
    }

    void Update()
    {

    }



}
