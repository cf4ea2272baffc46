/*
 * Shows the player's level and a fill bar of progress toward the next level, using Fantasy's
 * player data and the experience table. openExpEffect hides the bar effects and restarts the star
 * animation. When that animation reports its end through the AnimationEventCB callback set in
 * Awake, starAnimEnd refreshes the values and shows the effects again.
 */
using UnityEngine;
using UnityEngine.UI;

public class G13ExpEffect : MonoBehaviour {

    private Text levelTxt;
    private GameObject levelStarObj;

    private GameObject lightObj;
    private GameObject barEffectObj;
    private Image berEffectImg;

    private Image lvBar;

    void Awake()
    {
        lightObj = transform.Find("LvStar/FX_LvBar_Light/Light").gameObject;
        barEffectObj = transform.Find("LvStar/FX_LvBar_Mask").gameObject;
        levelStarObj = transform.Find("LvStar/FX_LvStar").gameObject;
        levelTxt = transform.Find("LvStar/Lv").GetComponent<Text>();

        berEffectImg = barEffectObj.GetComponent<Image>();
        lvBar = transform.Find("LvBar").GetComponent<Image>();

        levelStarObj.GetComponent<AnimationEventCB>().setAnimationEndCB(starAnimEnd);
    }

    void Start () {
        updateExp();
    }

    void updateExp()
    {
        // At the top level, the bar is drawn full and no ratio is computed.
        if (Fantasy.instance.playerData.LV == Tables.instance.expTable.maxLevel())
        {
            lvBar.fillAmount = 1;
            berEffectImg.fillAmount = 1;
            levelTxt.text = Fantasy.instance.playerData.LV.ToString();
            return;
        }

        long _nowLevelExp = Tables.instance.expTable.getNowLevelExp(Fantasy.instance.playerData.LV, Fantasy.instance.playerData.EXP);
        long _needLevelExp = Tables.instance.expTable.getNextLevelUpExp(Fantasy.instance.playerData.LV);
        float exprate = (float)_nowLevelExp / (float)_needLevelExp;
        lvBar.fillAmount = exprate;
        berEffectImg.fillAmount = exprate;
        // Maps the 0–1 ratio onto an x range of -145 to 146; for example, a ratio of 0.5 puts the
        // light at x 0.5.
        lightObj.transform.localPosition = new Vector3(exprate * 291 - 145, 0, 0);
        levelTxt.text = Fantasy.instance.playerData.LV.ToString();
        Layer.instance.topInfo.g_TopInfo.updatePlayerExp();
    }


    /// <summary>
    /// 經驗條特效
    /// </summary>
    public void openExpEffect()
    {
        lightObj.gameObject.SetActive(false);
        barEffectObj.gameObject.SetActive(false);
        // Turning the star off and then on again makes its animation play from the start.
        levelStarObj.gameObject.SetActive(false);
        levelStarObj.gameObject.SetActive(true);
    }
    /// <summary>
    /// 星星到一半經驗條會開始流動
    /// </summary>
    public void starAnimEnd()
    {
        updateExp();
        barEffectObj.gameObject.SetActive(true);
        lightObj.gameObject.SetActive(true);
    }
}
