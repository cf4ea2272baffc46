/*
 * Runs the pick-a-box screen of the feature bonus: every time the object is enabled it resets the
 * boxes, opens a five-second click window and then starts a six-second countdown that picks a
 * random box for the player. A click or the automatic pick goes through processChoose, which opens
 * the chosen box on the type reported by the bonus controller, shows the other table entries in
 * gray on the remaining boxes, and then passes control to the matching next stage. m_isCanClick is
 * the shared gate that ends the click window, the pick sound loop and the countdown start once a
 * box is chosen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class G14FeatureChooseUI : MonoBehaviour
{
    [SerializeField]
    private GameObject m_pickText;
    [SerializeField]
    private List<GameObject> m_chooseList;
    [SerializeField]
    private List<GameObject> m_chooseTextList;
    [SerializeField]
    private GameObject m_countDownObject;

    private G14FeatureGame m_featureGame;
    private Text m_countDownText;
    private bool m_isCanClick;

    private void Start()
    {
        // This object must be a direct child of the G14FeatureGame object; OnEnable can run before
        // Start, so coroutines started there must not use m_featureGame right away.
        m_featureGame = transform.parent.GetComponent<G14FeatureGame>();
        m_countDownText = m_countDownObject.transform.GetComponentInChildren<Text>();

        for (int i = 0; i < m_chooseList.Count; i++)
        {
            // Copies the loop index so each listener keeps its own box index rather than the
            // shared loop variable's final value.
            int _idx = i;
            m_chooseList[i].GetComponentInChildren<Button>().onClick.AddListener(()=>
            { StartCoroutine(processChoose(_idx)); });
        }
    }

    private void OnEnable()
    {
        init();

        StartCoroutine(processChooseFlow());
        StartCoroutine(processPickBoxSound());
    }

    private void init()
    {
        //初始化選項
        m_isCanClick = false;
        m_pickText.SetActive(false);
        m_countDownObject.SetActive(false);
        initBox();
    }

    private void initBox()
    {
        for (int i = 0; i < m_chooseList.Count; i++)
        {
            GameObject _box = m_chooseList[i];
            // Turning the box off and on again makes its components, such as the Animator, go
            // through disable and enable before the next pick.
            _box.SetActive(false);
            _box.SetActive(true);

            Transform _boxText = m_chooseTextList[i].transform.Find("box_text");
            Transform _boxTextGray = m_chooseTextList[i].transform.Find("box_text_gray");

            m_chooseTextList[i].transform.Find("You Have Won").gameObject.SetActive(false);
            m_chooseTextList[i].transform.Find("ring1").gameObject.SetActive(false);
            // The child count of box_text is also used for box_text_gray, so box_text_gray needs
            // at least as many children.
            for (int j = 0; j < _boxText.childCount; j++)
            {
                _boxText.GetChild(j).gameObject.SetActive(false);
                _boxTextGray.GetChild(j).gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Types 0, 1 and 2 lead to the win effect, free game or choose game; any other value leaves
    /// the screen as it is.
    /// </summary>
    private void showNextGame(int type)
    {
        if (type == 0)
        {
            // win
            m_featureGame.bonusGameCtrl.showWinEffect();
        }
        else if (type == 1)
        {
            // free game
            m_featureGame.bonusGameCtrl.showFreeGame();
        }
        else if (type == 2)
        {
            //choose game
            m_featureGame.bonusGameCtrl.showChooseGame();
        }
    }

    private IEnumerator processChoose(int index)
    {
        // Ignores clicks before the window opens and any second pick, because the flag is cleared
        // below before the first yield.
        if (m_isCanClick)
        {
            //choose content
            List<int> chooseContentList = new List<int>(m_featureGame.bonusGameCtrl.FEATURE_TABLE.Length);
            // Copies FEATURE_TABLE in reverse and then removes one occurrence of the won type;
            // e.g. a table {0,1,2} with type 1 leaves {2,0} for the other boxes.
            for (int i = m_featureGame.bonusGameCtrl.FEATURE_TABLE.Length - 1; i >= 0; i--)
            {
                chooseContentList.Add(m_featureGame.bonusGameCtrl.FEATURE_TABLE[i]);
            }

            int _type = m_featureGame.bonusGameCtrl.getBonusGameType();
            chooseContentList.Remove(_type);

            m_isCanClick = false;
            StopCoroutine("startChooseFlow");
            CoolDownTimer.instance.removeTimer("FeatureChoose");

            m_chooseList[index].GetComponent<Animator>().SetTrigger("Open");
            m_chooseTextList[index].transform.Find("box_text").GetChild(_type).gameObject.SetActive(true);
            m_chooseTextList[index].transform.Find("You Have Won").gameObject.SetActive(true);
            m_chooseTextList[index].transform.Find("ring1").gameObject.SetActive(true);

            m_featureGame.bonusGameCtrl.mainGame.gameAudio.PickOpen();

            yield return new WaitForSeconds(1.0f);

            for (int i = 0; i < m_chooseList.Count; i++)
            {
                if (index == i)
                {
                    continue;
                }
                GameObject _box = m_chooseList[i];
                GameObject _boxText = m_chooseTextList[i];
                // The int overload of Random.Range excludes the upper bound; removing the drawn
                // value keeps it from appearing on a later box.
                int _randomNum = chooseContentList[Random.Range(0, chooseContentList.Count)];
                _box.GetComponent<Animator>().SetTrigger("Open");
                _boxText.transform.Find("box_text").GetChild(_randomNum).gameObject.SetActive(false);
                _boxText.transform.Find("box_text_gray").GetChild(_randomNum).gameObject.SetActive(true);
                chooseContentList.Remove(_randomNum);
            }

            m_pickText.SetActive(false);
            m_countDownObject.SetActive(false);

            yield return new WaitForSeconds(1.0f);
            showNextGame(_type);
        }
    }

    private IEnumerator processChooseFlow()
    {
        m_pickText.SetActive(true);
        m_isCanClick = true;
        int _count = 0;
        while (_count < 5)
        {
            _count++;
            yield return new WaitForSeconds(1.0f);
        }
        // A pick made during the five seconds has cleared the flag, so no countdown is started.
        if (!m_isCanClick)
        {
            yield break;
        }

        m_countDownObject.SetActive(true);

        //開始倒數
        m_countDownText.text = _count.ToString();

        // The end time is six seconds from now in Unix seconds, registered under the name
        // FeatureChoose that processChoose and autoChoose remove again.
        int _endTime = (int)System.DateTime.UtcNow.Subtract(new System.DateTime(1970, 1, 1)).TotalSeconds + 6;
        CoolDownTimer.instance.setCoolDownTimer("FeatureChoose", _endTime, onTimerValueChange, autoChoose);
    }

    private void onTimerValueChange(int time, string name)
    {
        // Shows one less than the value the timer passes in.
        m_countDownText.text = (time - 1).ToString();
        m_featureGame.bonusGameCtrl.mainGame.gameAudio.CountDown();
    }

    private void autoChoose(string name)
    {
        CoolDownTimer.instance.removeTimer("FeatureChoose");
        // Picks a random box in [0, Count) through the same path as a click, while m_isCanClick is
        // still true.
        m_countDownObject.SetActive(false);

        // auto Choose
        StartCoroutine(processChoose(Random.Range(0, m_chooseList.Count)));
    }

    private IEnumerator processPickBoxSound()
    {
        // The first wait gives Start time to set m_featureGame; PickBox then plays every half
        // second until a pick clears m_isCanClick.
        yield return new WaitForSeconds(1f);
        while (m_isCanClick)
        {
            if (m_featureGame != null)
            {
                m_featureGame.bonusGameCtrl.mainGame.gameAudio.PickBox();
            }
            yield return new WaitForSeconds(0.5f);
        }
    }
}
