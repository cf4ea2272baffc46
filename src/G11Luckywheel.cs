/*
 * Runs a bonus lucky wheel with a 12-segment outer wheel and an 8-segment inner wheel, whose
 * stopping segments are read from mainGame.LuckyOutList and mainGame.LuckyInList. Enabling the
 * object starts a ten-second countdown. The spin starts when the button is pressed or the
 * countdown reaches zero, and alreadyClick stops a second start until the sequence ends. The steps
 * are chained through iTween onComplete callbacks that send "StartCoroutine" with a prepared
 * iterator, so control runs StartLuckyWheel, Step2, Step3 and, for a second round, Rebound2,
 * ending in ReboundEnd. ReboundEnd lights the won segments, fills the win box through
 * countMultipleTimes and hands control back to the main game.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class G11Luckywheel : MonoBehaviour
{
    [SerializeField]
    public List<GameObject> allGameObject;
    internal Animator BoxAnimator;
    internal Text countDownText;
    internal GameObject countDownObject;
    /// <summary>
    /// Reset to 10 by countDownOpen on each enable; the automatic spin fires when it reaches 0.
    /// </summary>
    internal int countDownInt = 10;

    internal Button LuckywheelButton;
    internal Text WheelScore;
    internal List<GameObject> SmallWheelLight = new List<GameObject>();
    internal List<GameObject> bigWheelLight = new List<GameObject>();
    /// <summary>
    /// Filled in Awake with every segment angle (0..330 in steps of 30), but the spin code only
    /// reads slots 0 and 1, which are overwritten with the first-round and second-round target
    /// angles.
    /// </summary>
    internal List<int> bigAngle = new List<int>();
    internal List<int> smallAngle = new List<int>();
    /// <summary>
    /// Set by StartLuckyWheel and cleared only at the end of ReboundEnd, so it ends the countdown
    /// loop and ignores repeat starts during a spin.
    /// </summary>
    internal bool alreadyClick;
    internal Game11AudioPool G11audio;
    internal G11MainGame mainGame;
    internal G11LuckyWinText LuckyWinText;
    /// <summary>
    /// Indexed by the outer result (0..11), so it needs one entry per outer segment.
    /// </summary>
    internal List<int> OutSideOdds;
    internal List<int> InSideOdds;
    /// <summary>
    /// Used instead of InSideOdds for the second-round inner result, which also ranges over 0..7.
    /// </summary>
    internal List<int> SeconeInSideOdds;

    [SerializeField]
    private List<Animator> choseAnimList = new List<Animator>();

    private Text winText;

    private void Awake()
    {
        OutSideOdds = new List<int>() { 8, 3, 4, 5, 4, 3, 6, 3, 4, 5, 4, 3 };
        InSideOdds = new List<int>() { 0, 3, 5, 4, 0, 3, 5, 4 };

        SeconeInSideOdds = new List<int>() { 8, 3, 4, 3, 6, 3, 4, 3 };
        mainGame = GameObject.Find("MainGame").GetComponent<G11MainGame>();

        LuckywheelButton = transform.Find("LW_BTN_Ani").gameObject.GetComponent<Button>();
        countDownObject = transform.Find("G11CountDown").gameObject;
        countDownText = countDownObject.transform.GetChild(1).gameObject.GetComponent<Text>();
        // The button and the countdown both call StartLuckyWheel, whose alreadyClick check lets
        // only the first call spin.
        LuckywheelButton.onClick.AddListener(() =>
        {
            StartCoroutine(StartLuckyWheel());
        });

        // Later code indexes allGameObject by child order ([1] outer wheel, [2] inner wheel, [3]
        // win text holder), so the list must be empty before this loop or every index shifts.
        foreach (Transform tran in transform)
        {
            allGameObject.Add(tran.gameObject);
        }
        foreach (Transform tran in transform.Find("SmallWheel-light"))
        {
            SmallWheelLight.Add(tran.gameObject);
        }
        foreach (Transform tran in transform.Find("BigWheel-light"))
        {
            bigWheelLight.Add(tran.gameObject);
        }

        // Eight steps of 45 degrees, giving 0..315 for the inner wheel.
        for (int i = 0; i < 360; i += 45)
        {
            smallAngle.Add(i);
        }

        for (int i = 0; i < 360; i += 30)
        {
            bigAngle.Add(i);
        }
        // Both fields point to the same Text component.
        winText = allGameObject[3].transform.GetChild(3).GetComponent<Text>();
        WheelScore = allGameObject[3].transform.GetChild(3).GetComponent<Text>();
        LuckyWinText = transform.Find("WinBox").GetComponent<G11LuckyWinText>();

    }

    private void Start()
    {
    }

    private void OnEnable()
    {
        LuckyWinText.ClearText();
        StartCoroutine(countDownOpen());
        LuckywheelButton.gameObject.SetActive(true);
        foreach (GameObject light in SmallWheelLight)
        {
            light.SetActive(false);
        }
        foreach (GameObject light in bigWheelLight)
        {
            light.SetActive(false);
        }
    }

    /// <summary>
    /// Resets both wheels and the inner wheel's label children before counting down.
    /// </summary>
    public IEnumerator countDownOpen()
    {
        allGameObject[2].transform.GetChild(0).gameObject.SetActive(true);
        allGameObject[2].transform.GetChild(1).gameObject.SetActive(false);
        allGameObject[1].transform.rotation = Quaternion.Euler(0, 0, 0);
        allGameObject[2].transform.rotation = Quaternion.Euler(0, 0, 0);
        countDownInt = 10;
        countDownText.text = countDownInt.ToString();
        // The loop ends once StartLuckyWheel sets alreadyClick, either from the button or from the
        // call at zero below.
        while (!alreadyClick)
        {

            countDownInt--;
            countDownText.text = countDownInt.ToString();
            // The display goes 9, 8 … 0, one per second, and the tick sound plays for 5 down to 0.
            if (countDownInt < 6)
            {
                mainGame.G11GameAudio.countDown();

            }


            yield return new WaitForSeconds(1.0f);

            // The check runs after the wait, so the countdown object appears only after 6 has been
            // shown for a second.
            if (countDownInt == 6)
            {
                countDownObject.SetActive(true);
            }
            else if (countDownInt == 0)
            {
                countDownObject.SetActive(false);
                StartCoroutine(StartLuckyWheel());
            }
        }
    }

    public IEnumerator StartLuckyWheel()  //開始轉輪圖
    {

        // alreadyClick is set before the first yield, so a countdown-triggered start takes effect
        // within the same frame.
        if (!alreadyClick)
        {
            countDownObject.SetActive(false);
            LuckywheelButton.gameObject.SetActive(false);
            mainGame.G11GameAudio.LuckyWheelOnSpin();
            mainGame.G11GameAudio.LuckyWheelClick();
            alreadyClick = true;
            // A segment index becomes an angle, for example outer index 3 gives 90 degrees and
            // inner index 3 gives 135 degrees.
            bigAngle[0] = mainGame.LuckyOutList[0] * 30;
            smallAngle[0] = mainGame.LuckyInList[0] * 45;
            yield return null;
            // Spins 5400 degrees (15 turns) plus the target plus 20 degrees of overshoot, which
            // Step2 then winds back; the Step2 iterator is created here but only runs when
            // iTween's callback starts it.
            iTween.RotateTo(allGameObject[1], iTween.Hash("onComplete", "StartCoroutine", "oncompleteparams", Step2(1), "onCompletetarget", this.gameObject,
                "time", 6.0f, "easeType", iTween.EaseType.easeOutSine, "rotation", new Vector3(0f, 0f, 5400 + bigAngle[0] + 20)));
            // The inner wheel starts 1 second later and spins 9 seconds, so it stops about 4
            // seconds after the outer wheel.
            iTween.RotateTo(allGameObject[2], iTween.Hash("onComplete", "StartCoroutine", "oncompleteparams", Step2(2), "onCompletetarget", this.gameObject,
                 "delay", 1.0f, "time", 9.0f, "easeType", iTween.EaseType.easeOutSine, "rotation", new Vector3(0f, 0f, 5400 + smallAngle[0] + 20)));
        }

    }

    /// <summary>
    /// Eases a wheel back from its 20-degree overshoot onto the exact target angle.
    /// </summary>
    IEnumerator Step2(int whell)
    {
        yield return null;
        if (whell == 1)
        {
            // The outer wheel's callback only shows its odds as the multiplier; the sequence
            // continues from the inner wheel's callback.
            iTween.RotateTo(allGameObject[1], iTween.Hash("onComplete", "countMultipleTimes", "oncompleteparams", 1, "onCompletetarget", this.gameObject,
                "easeType", iTween.EaseType.easeOutBack, "time", 3.0f, "rotation", new Vector3(0f, 0f, bigAngle[0])));

        }
        else if (whell == 2)
        {
            iTween.RotateTo(allGameObject[2], iTween.Hash("onComplete", "StartCoroutine", "oncompleteparams",  Step3(),
                 "onCompletetarget", this.gameObject, "easeType", iTween.EaseType.easeOutBack, "time", 3.0f, "rotation", new Vector3(0f, 0f, smallAngle[0])));
        }
    }

    IEnumerator Step3()
    {
        // More than one outer result means the server gave a second round.
        if (mainGame.LuckyOutList.Count > 1) //如果有兩層
        {
            // Inner segments 0 and 4 are the ones holding 0 in InSideOdds, and only these trigger
            // the flash and the second spin.
            if (mainGame.LuckyInList[0] == 0 || mainGame.LuckyInList[0] == 4) //如果內層有紅包才閃跟才跳二次
            {
                SmallWheelLight[mainGame.LuckyInList[0]].SetActive(true);
                yield return new WaitForSeconds(0.5f);
                SmallWheelLight[mainGame.LuckyInList[0]].SetActive(false);
                yield return new WaitForSeconds(0.5f);
                SmallWheelLight[mainGame.LuckyInList[0]].SetActive(true);
                yield return new WaitForSeconds(0.5f);
                SmallWheelLight[mainGame.LuckyInList[0]].SetActive(false);
                allGameObject[2].transform.GetChild(0).gameObject.SetActive(false);//轉輪圖字樣
                allGameObject[2].transform.GetChild(1).gameObject.SetActive(true);
                // The second-round targets go into slot 1 so that slot 0 still holds the
                // first-round angles.
                bigAngle[1] = mainGame.LuckyOutList[1] * 30;
                smallAngle[1] = mainGame.LuckyInList[1] * 45;
                mainGame.G11GameAudio.LuckyWheelOnSpin();
                mainGame.G11GameAudio.LuckyWheelClick();
                iTween.RotateTo(allGameObject[1], iTween.Hash("onComplete", "StartCoroutine", "oncompleteparams", Rebound2(1), "onCompletetarget", this.gameObject,
                    "time", 6.0f, "easeType", iTween.EaseType.easeOutSine, "rotation", new Vector3(0f, 0f, 5400 + bigAngle[1] + 20)));
                iTween.RotateTo(allGameObject[2], iTween.Hash("delay", 1.0f, "onComplete", "StartCoroutine", "oncompleteparams", Rebound2(2), "onCompletetarget", this.gameObject,
                     "time", 9.0f, "easeType", iTween.EaseType.easeOutSine, "rotation", new Vector3(0f, 0f, 5400 + smallAngle[1] + 20)));
            }
        }
        else
        {
            // A single round ends here, with result index 0 read by ReboundEnd(1).
            StartCoroutine(ReboundEnd(1));
        }
    }

    /// <summary>
    /// Same overshoot return as Step2, but for the second round's slot-1 angles.
    /// </summary>
    IEnumerator Rebound2(int whell)
    {
        yield return null;

        if (whell == 1)
        {
            // countMultipleTimes(2) does nothing, so only the inner wheel's callback moves the
            // sequence on.
            iTween.RotateTo(allGameObject[1], iTween.Hash("onComplete", "countMultipleTimes", "oncompleteparams", 2, "onCompletetarget", this.gameObject,
                "easeType", iTween.EaseType.easeOutBack, "time", 3.0f, "rotation", new Vector3(0f, 0f, bigAngle[1])));
        }
        else if (whell == 2)
        {
            iTween.RotateTo(allGameObject[2], iTween.Hash("onComplete", "StartCoroutine", "oncompleteparams", ReboundEnd(2),
                 "onCompletetarget", this.gameObject, "easeType", iTween.EaseType.easeOutBack, "time", 3.0f, "rotation", new Vector3(0f, 0f, smallAngle[1])));

        }
    }

    /// <summary>
    /// endTimes is the number of rounds played and decides which result indices are lit.
    /// </summary>
    IEnumerator ReboundEnd(int endTimes)
    {
        switch (endTimes)
        {
            case 1:
                countMultipleTimes(3);
                bigWheelLight[mainGame.LuckyOutList[0]].SetActive(true);
                SmallWheelLight[mainGame.LuckyInList[0]].SetActive(true);
                break;
            case 2:
                bigWheelLight[mainGame.LuckyOutList[1]].SetActive(true);
                // SmallWheelLight holds the first-round inner lights at 0..7, followed by the
                // second-round inner lights from 8 onward.
                SmallWheelLight[mainGame.LuckyInList[1] + 8].SetActive(true);                
                countMultipleTimes(3);
                break;
        }
        yield return new WaitForSeconds(1f);
        mainGame.addWinUpdateTxt(mainGame.gameData.freeGameInfo.TotalWin);
        // Waits as long as the duration returned by showWinAnim before handing back to the main
        // game.
        yield return new WaitForSeconds(mainGame.showWinAnim(mainGame.AllTotalWin(), false, false));
        mainGame.CallCoroutine(-1, "L");
        mainGame.inTheBouns = false;
        // Cleared last so that the next enable can count down and spin again.
        alreadyClick = false;
    }

    /// <summary>
    /// Writes the win box: 1 shows the first outer odds, 2 does nothing, 3 fills the multiplier,
    /// times and total win.
    /// </summary>
    private void countMultipleTimes(int times)
    {
        switch (times)
        {
            case 1:
                LuckyWinText.multipiler.text = OutSideOdds[mainGame.LuckyOutList[0]].ToString();
                break;
            case 2:
                break;
            case 3:
                // Two rounds: with LuckyOutList {0, 6} and LuckyInList {4, 4}, the multiplier
                // shows "8+6" and times shows SeconeInSideOdds[4] = 6.
                if (mainGame.LuckyOutList.Count > 1)
                {
                    int score = OutSideOdds[mainGame.LuckyOutList[0]];
                    int score2 = OutSideOdds[mainGame.LuckyOutList[1]];
                    LuckyWinText.multipiler.text = string.Format("{0}+{1}", score, score2);
                    LuckyWinText.times.text = SeconeInSideOdds[mainGame.LuckyInList[1]].ToString();
                }
                else
                {
                    // One round: with LuckyOutList {2} and LuckyInList {1}, the multiplier shows 4
                    // and times shows 3.
                    int score = OutSideOdds[mainGame.LuckyOutList[0]];
                    int score2 = InSideOdds[mainGame.LuckyInList[0]];
                    LuckyWinText.multipiler.text = score.ToString();//倍率
                    LuckyWinText.times.text = score2.ToString();//贏幾次
                }
                LuckyWinText.score.text = mainGame.gameData.freeGameInfo.TotalWin.ToString();
                break;
        }
    }
 
}
