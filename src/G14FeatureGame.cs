/*
 * Plays the door transitions around the feature pick screen: showChooseUI opens the door and
 * enables the pick screen a second later, hideChooseUI disables both after half a second, and
 * hideFeatureGame shows the closing overlay, clears the screen beneath it and then asks the main
 * game to hide the bonus game. Each sequence begins with the transition sound.
 */
using System.Collections;
using UnityEngine;

public class G14FeatureGame : MonoBehaviour
{
    public G14BonusGameCtrl bonusGameCtrl;

    private G14FeatureChooseUI m_chooseUi;

    private GameObject m_doorOpeningUI;

    private GameObject m_doorClosingUI;

    private void Awake()
    {
        m_doorOpeningUI = transform.Find("featureOpening").gameObject;
        m_doorClosingUI = transform.parent.Find("CloseMask/TRANSITION closeing").gameObject;
    }

    private void Start()
    {
        // Overwrites the public field with the G14BonusGameCtrl found on this object or a parent;
        // every coroutine below depends on it.
        bonusGameCtrl = transform.GetComponentInParent<G14BonusGameCtrl>();
        m_chooseUi = transform.Find("featureGame").GetComponent<G14FeatureChooseUI>();

    }

    private IEnumerator processShowChooseUI()
    {
        bonusGameCtrl.mainGame.gameAudio.Transitions();
        m_doorOpeningUI.SetActive(true);
        yield return new WaitForSeconds(1f);
        // Enabling the pick screen starts its OnEnable flow.
        m_chooseUi.gameObject.SetActive(true);
    }

    private IEnumerator processHideChooseUI()
    {
        bonusGameCtrl.mainGame.gameAudio.Transitions();
        yield return new WaitForSeconds(0.5f);
        m_doorOpeningUI.SetActive(false);
        m_chooseUi.gameObject.SetActive(false);
    }

    private IEnumerator processCloseDoor()
    {
        bonusGameCtrl.mainGame.gameAudio.Transitions();
        m_doorClosingUI.SetActive(true);
        yield return new WaitForSeconds(0.4f);
        // The door and the pick screen are hidden while the closing overlay covers them.
        m_doorOpeningUI.SetActive(false);
        m_chooseUi.gameObject.SetActive(false);
        yield return new WaitForSeconds(1f);
        m_doorClosingUI.SetActive(false);

        bonusGameCtrl.mainGame.hideBonusGame();
        StopAllCoroutines();
    }

    public void showChooseUI()
    {
        StartCoroutine(processShowChooseUI());
    }

    public void hideChooseUI()
    {
        StartCoroutine(processHideChooseUI());
    }

    public void hideFeatureGame()
    {
        StartCoroutine(processCloseDoor());
    }
}
