/*
 * Shows the player's level and progress toward the next level as a fill bar with a moving light;
 * openExpEffect restarts the level-star animation, whose end callback refreshes the bar.
 */
using UnityEngine;
using UnityEngine.UI;

public class G2ExpEffect : MonoBehaviour {

    private Text levelTxt;
    private GameObject levelStarObj;
    private GameObject lightObj;
    private GameObject barEffectObj;
    private Image berEffectImg;
    private Image lvBar;

    void Awake () {

        lightObj = transform.Find("LvStar/FX_LvBar_Light/Light").gameObject;
        barEffectObj = transform.Find("LvStar/FX_LvBar_Mask").gameObject;
        levelStarObj = transform.Find("LvStar/FX_LvStar").gameObject;
        levelTxt = transform.Find("LvStar/Lv").GetComponent<Text>();
        berEffectImg = barEffectObj.GetComponent<Image>();
        lvBar = transform.Find("LvBar").GetComponent<Image>();

        // Registers starAnimEnd so the bar refresh follows the star animation.
        levelStarObj.GetComponent<AnimationEventCB>().setAnimationEndCB(starAnimEnd);
    }

    private void Start()
    {
        updateExp();
    }

    void updateExp()
    {
        // At the top level both bars show full and the light and top info are left untouched.
        if (Fantasy.instance.playerData.LV == Tables.instance.expTable.maxLevel())
        {
            lvBar.fillAmount = 1;
            berEffectImg.fillAmount = 1;
            levelTxt.text = Fantasy.instance.playerData.LV.ToString();
            return;
        }

        long playerExp = Tables.instance.expTable.getNowLevelExp(Fantasy.instance.playerData.LV,Fantasy.instance.playerData.EXP);
        long levelUpExp = Tables.instance.expTable.getNextLevelUpExp(Fantasy.instance.playerData.LV);
        float value = (float)playerExp / (float)levelUpExp;
        lvBar.fillAmount = value;
        berEffectImg.fillAmount = value;
        // Maps progress 0..1 to x from -145 to 146; at 0.5 the light sits at x 0.5.
        lightObj.transform.localPosition = new Vector3(value * 291 - 145, 0, 0);
        levelTxt.text = Fantasy.instance.playerData.LV.ToString();

        Layer.instance.topInfo.g_TopInfo.updatePlayerExp();
    }

    public void openExpEffect()
    {
        lightObj.gameObject.SetActive(false);
        barEffectObj.gameObject.SetActive(false);
        levelStarObj.gameObject.SetActive(false);
        // Turning the star off and on again restarts its animation.
        levelStarObj.gameObject.SetActive(true);
    }

    public void starAnimEnd()
    {
        updateExp();
        barEffectObj.gameObject.SetActive(true);
        lightObj.gameObject.SetActive(true);
    }
}
