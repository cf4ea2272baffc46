/*
 * Shows the player's level and an experience bar filled from the experience table, with a light
 * marker that follows the fill. openExpEffect hides the bar effects and replays the star
 * animation. The star's end callback, registered in Awake, calls starAnimEnd, which refreshes the
 * bar and shows the effects again.
 */
using UnityEngine;
using UnityEngine.UI;
public class G7ExpEffect : MonoBehaviour
{
    Text levelTxt;
    GameObject levelStarObj;
    GameObject lightObj;
    GameObject barEffectObj;
    Image berEffectImg;
    Image lvBar;
    void Awake()
    {
        lightObj = transform.Find("LvStar/FX_LvBar_Light/Light").gameObject;
        barEffectObj = transform.Find("LvStar/FX_LvBar_Mask").gameObject;
        levelStarObj = transform.Find("LvStar/FX_LvStar").gameObject;
        levelTxt = transform.Find("LvStar/Lv").GetComponent<Text>();
        berEffectImg = barEffectObj.GetComponent<Image>();
        lvBar = transform.Find("LvBar").GetComponent<Image>();

        levelStarObj.GetComponent<AnimationEventCB>().setAnimationEndCB(new AnimationEventCB.EndEvent(starAnimEnd));
    }

    void Start()
    {
        updateExp();
    }

    void updateExp()
    {
        // At the top level the bar is drawn full, and the light and top info are not updated.
        if (Fantasy.instance.playerData.LV == Tables.instance.expTable.maxLevel())
        {
            lvBar.fillAmount = 1;
            berEffectImg.fillAmount = 1;
            levelTxt.text = Fantasy.instance.playerData.LV.ToString();
            return;
        }

        long nowExp = Tables.instance.expTable.getNowLevelExp(Fantasy.instance.playerData.LV, Fantasy.instance.playerData.EXP);
        long nextLevelUpExp = Tables.instance.expTable.getNextLevelUpExp(Fantasy.instance.playerData.LV);
        // Fraction of the current level completed: 300 of 1200 gives 0.25.
        float expPercent = (float)nowExp / (float)nextLevelUpExp;

        lvBar.fillAmount = expPercent;
        berEffectImg.fillAmount = expPercent;

        // Maps the fill onto x from -145 to 146: 0.25 gives 0.25 * 291 - 145 = -72.25.
        lightObj.transform.localPosition = new Vector3(expPercent * 291 - 145, 0, 0);

        levelTxt.text = Fantasy.instance.playerData.LV.ToString();

        Layer.instance.topInfo.g_TopInfo.updatePlayerExp();
    }

    public void openExpEffect() //關閉光暈效果
    {
        lightObj.gameObject.SetActive(false);
        barEffectObj.gameObject.SetActive(false);
        levelStarObj.gameObject.SetActive(false);
        // The star is switched off and then on so that it plays again.
        levelStarObj.gameObject.SetActive(true);
    }

    public void starAnimEnd()
    {
        updateExp();
        barEffectObj.gameObject.SetActive(true);
        lightObj.gameObject.SetActive(true);
    }
}
