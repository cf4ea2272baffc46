/*
 * Shows the player's level and progress toward the next level on a fill bar with a moving light,
 * read from shared player data. openExpEffect restarts the level-star animation. Its end callback,
 * starAnimEnd, refreshes the bar and shows the effects again.
 */
using UnityEngine;
using UnityEngine.UI;

public class G3ExpEffect : MonoBehaviour
{

    Text levelTxt;
    GameObject levelStarObj, lightObj, barEffectObj;
    Image berEffectImg;
    Image lvBar;

    void Awake()
    {
        lightObj = this.transform.Find("LvStar/FX_LvBar_Light/Light").gameObject;
        barEffectObj = this.transform.Find("LvStar/FX_LvBar_Mask").gameObject;
        levelStarObj = this.transform.Find("LvStar/FX_LvStar").gameObject;
        levelTxt = this.transform.Find("LvStar/Lv").GetComponent<Text>();
        berEffectImg = barEffectObj.GetComponent<Image>();
        lvBar = this.transform.Find("LvBar").GetComponent<Image>();

        levelStarObj.GetComponent<AnimationEventCB>().setAnimationEndCB(starAnimEnd);

    }

    // Use this for initialization
    void Start()
    {
        updateExp();
    }

    void updateExp()
    {

        // At max level the bar is full and no next-level requirement is read.
        if (Fantasy.instance.playerData.LV == Tables.instance.expTable.maxLevel())
        {
            lvBar.fillAmount = 1;
            berEffectImg.fillAmount = 1;
            levelTxt.text = Fantasy.instance.playerData.LV.ToString();
            return;
        }

        long nowLvExp = Tables.instance.expTable.getNowLevelExp(Fantasy.instance.playerData.LV, Fantasy.instance.playerData.EXP);
        long needExp = Tables.instance.expTable.getNextLevelUpExp(Fantasy.instance.playerData.LV);
        // Fraction of the current level completed, from 0 to 1.
        float per = (float)nowLvExp / (float)needExp;

        lvBar.fillAmount = per;
        berEffectImg.fillAmount = per;
        // Maps the fill fraction 0 to 1 onto an x position of −145 to 146; half full puts the
        // light at 0.5.
        lightObj.transform.localPosition = new Vector3((per * 291) - 145, 0, 0);
        levelTxt.text = Fantasy.instance.playerData.LV.ToString();
        Layer.instance.topInfo.g_TopInfo.updatePlayerExp();
    }

    public void openExpEffect()
    {
        lightObj.gameObject.SetActive(false);
        barEffectObj.gameObject.SetActive(false);
        levelStarObj.gameObject.SetActive(false);
        // Switching the star off and on restarts its animation.
        levelStarObj.gameObject.SetActive(true);
    }

    public void starAnimEnd()
    {
        updateExp();
        barEffectObj.gameObject.SetActive(true);
        lightObj.gameObject.SetActive(true);
    }

}
