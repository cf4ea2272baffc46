/*
 * Shows the player's level and the progress through it as a filled bar with a moving light marker.
 * updateExp reads level and experience from the Fantasy player data and the experience table.
 * openExpEffect hides the bar effects and restarts the star animation. When that animation ends,
 * the callback registered in Awake runs starAnimEnd, which refreshes the bar and shows the effects
 * again.
 */
using UnityEngine;
using UnityEngine.UI;

public class G5ExpEffect : MonoBehaviour {
    private Text levelTxt;
    private GameObject levelStarObj;
    private GameObject lightObj;
    private GameObject barEffectObj;
    private Image berEffectImg;
    private Image lvBar;

    private void Awake() {
        lightObj = transform.Find("LvStar/FX_LvBar_Light/Light").gameObject;
        barEffectObj = transform.Find("LvStar/FX_LvBar_Mask").gameObject;
        levelStarObj = transform.Find("LvStar/FX_LvStar").gameObject;
        levelTxt = transform.Find("LvStar/Lv").GetComponent<Text>();
        berEffectImg = barEffectObj.GetComponent<Image>();
        lvBar = transform.Find("LvBar").GetComponent<Image>();
        levelStarObj.GetComponent<AnimationEventCB>().setAnimationEndCB(new AnimationEventCB.EndEvent(starAnimEnd));
    }

    private void Start() {
        updateExp();
    }

    /// <summary>
    /// At the table's maximum level the bar is simply full. Otherwise the fill is experience into
    /// this level divided by experience needed; for 300 of 1200 that is 0.25. The light then sits
    /// at 0.25 * 291 - 145 = -72.25, moving from -145 when empty to 146 when full. The top info's
    /// experience is refreshed only in this second branch.
    /// </summary>
    private void updateExp() {
        if (Fantasy.instance.playerData.LV == Tables.instance.expTable.maxLevel()) {
            lvBar.fillAmount = 1;
            berEffectImg.fillAmount = 1;
            levelTxt.text = Fantasy.instance.playerData.LV.ToString();
        } else {
            long nowLevelExp = Tables.instance.expTable.getNowLevelExp(Fantasy.instance.playerData.LV, Fantasy.instance.playerData.EXP);
            long nextLevelUpExp = Tables.instance.expTable.getNextLevelUpExp(Fantasy.instance.playerData.LV);
            float percentage = (float)nowLevelExp / nextLevelUpExp;
            lvBar.fillAmount = percentage;
            berEffectImg.fillAmount = percentage;
            lightObj.transform.localPosition = new Vector3(percentage * 291 - 145, 0, 0);
            levelTxt.text = Fantasy.instance.playerData.LV.ToString();
            Layer.instance.topInfo.g_TopInfo.updatePlayerExp();
        }
    }

    /// <summary>
    /// Switching the star off and then on restarts its animation, which later triggers starAnimEnd.
    /// </summary>
    public void openExpEffect() {
        lightObj.gameObject.SetActive(false);
        barEffectObj.gameObject.SetActive(false);
        levelStarObj.gameObject.SetActive(false);
        levelStarObj.gameObject.SetActive(true);
    }

    public void starAnimEnd() {
        updateExp();
        barEffectObj.gameObject.SetActive(true);
        lightObj.gameObject.SetActive(true);
    }
}
