/*
 * Shows the player's level and experience bar. updateExp fills the bar and its mask image with how
 * far the player's EXP has come through the current level, then moves the light to the bar's edge.
 * openExpEffect hides the effects and restarts the level-star animation. When that animation ends,
 * the callback registered in Awake runs starAnimEnd, which refreshes the bar and shows the effects
 * again.
 */
using UnityEngine;
using UnityEngine.UI;

public class G14ExpEffect : MonoBehaviour {
    Text levelTxt;
    GameObject levelStarObj;
    GameObject lightObj;
    GameObject barEffectObj;
    Image berEffectImg;
    Image lvBar;

    private void Awake()
    {
        lightObj = transform.Find("LvStar/FX_LvBar_Light/Light").gameObject;
        barEffectObj = transform.Find("LvStar/FX_LvBar_Mask").gameObject;
        levelStarObj = transform.Find("LvStar/FX_LvStar").gameObject;
        levelTxt = transform.Find("LvStar/Lv").GetComponent<Text>();
        berEffectImg = barEffectObj.GetComponent<Image>();
        lvBar = transform.Find("LvBar").GetComponent<Image>();
        levelStarObj.GetComponent<AnimationEventCB>().setAnimationEndCB(starAnimEnd);
    }

    private void Start()
    {
        updateExp();
    }

    /// <summary>
    /// 更新經驗值
    /// </summary>
    void updateExp()
    {
        // At the maximum level both fills are full, and the method returns before the EXP division
        // and the top-info refresh.
        if (Fantasy.instance.playerData.LV == Tables.instance.expTable.maxLevel())       //達最高等級
        {
            lvBar.fillAmount        = 1;
            berEffectImg.fillAmount = 1;
            levelTxt.text           = "" + Fantasy.instance.playerData.LV;
            return;
        }
        long nowLevelExp    = Tables.instance.expTable.getNowLevelExp(Fantasy.instance.playerData.LV, Fantasy.instance.playerData.EXP);
        long nextLevelUPExp = Tables.instance.expTable.getNextLevelUpExp(Fantasy.instance.playerData.LV);

        // For example, 300 of 1200 EXP gives 0.25, so both fills are a quarter and the light sits
        // at x = 0.25 * 291 - 145 = -72.25, within -145 to 146.
        float lengs = (float)nowLevelExp / (float)nextLevelUPExp;
        lvBar.fillAmount        = lengs;
        berEffectImg.fillAmount = lengs;
        lightObj.transform.localPosition = new Vector3(lengs * 291 - 145, 0, 0);
        levelTxt.text = "" + Fantasy.instance.playerData.LV;
        Layer.instance.topInfo.g_TopInfo.updatePlayerExp();
    }

    public void openExpEffect()
    {
        lightObj.gameObject.SetActive(false);
        barEffectObj.gameObject.SetActive(false);
        levelStarObj.gameObject.SetActive(false);
        // Switching the star off and on again in the same call replays its animation from the
        // start.
        levelStarObj.gameObject.SetActive(true);
    }

    public void starAnimEnd()
    {
        updateExp();
        barEffectObj.gameObject.SetActive(true);
        lightObj.gameObject.SetActive(true);
    }
}
