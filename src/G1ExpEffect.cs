/*
 * Shows the player's level and progress toward the next level as a fill bar with a moving light.
 * openExpEffect hides the effects and replays the star animation; when that animation ends, its
 * callback refreshes the bar and shows the effects again.
 */
using UnityEngine;
using UnityEngine.UI;


public class G1ExpEffect : MonoBehaviour
{
    private Text levelTxt;
    private GameObject levelStarObj;
    private GameObject lightObj;
    private GameObject barEffectObj;

    private Image berEffectImg;
    private Image lvBar;

    void Awake ()
    {
        lightObj = transform.Find("LvStar/FX_LvBar_Light/Light").gameObject;
        barEffectObj = transform.Find("LvStar/FX_LvBar_Mask").gameObject;
        levelStarObj = transform.Find("LvStar/FX_LvStar").gameObject;
        levelTxt = transform.Find("LvStar/Lv").GetComponent<Text>();

        berEffectImg = barEffectObj.GetComponent<Image>();
        lvBar = transform.Find("LvBar").GetComponent<Image>();

        // Registers starAnimEnd as the callback invoked when the star animation ends.
        levelStarObj.GetComponent<AnimationEventCB>().setAnimationEndCB(starAnimEnd);
    }

    void Start ()
    {
        updateExp();
    }

    private void updateExp()
    {
        if (Fantasy.instance.playerData.LV == Tables.instance.expTable.maxLevel())
        {
            //滿等顯示區 因為沒有下一等經驗值 為避免分母0 直接顯示滿條
            lvBar.fillAmount = 1;
            berEffectImg.fillAmount = 1;
            levelTxt.text = Fantasy.instance.playerData.LV.ToString();
            return;
        }

        // Progress is experience within the current level divided by the amount needed for the
        // next level. Each fill image takes that ratio.
        long nowStarExp = (long)Tables.instance.expTable.getNowLevelExp(Fantasy.instance.playerData.LV, Fantasy.instance.playerData.EXP);
        long nextLevelUpExp = (long)Tables.instance.expTable.getNextLevelUpExp(Fantasy.instance.playerData.LV);
        float expRatio = nowStarExp / (float)nextLevelUpExp;
        lvBar.fillAmount = expRatio;
        berEffectImg.fillAmount = expRatio;
        // Moves the light across the bar's width. A ratio of 0 puts it at -145, a ratio of 1 at
        // 146, and a ratio of 0.5 at 0.5.
        lightObj.transform.localPosition = new Vector3(expRatio * 291 - 145, 0, 0);
        levelTxt.text = Fantasy.instance.playerData.LV.ToString();
        Layer.instance.topInfo.g_TopInfo.updatePlayerExp();
    }

    public void openExpEffect()
    {
        lightObj.gameObject.SetActive(false);
        barEffectObj.gameObject.SetActive(false);
        // Turning the star off and on again restarts its animation, so it plays again.
        levelStarObj.gameObject.SetActive(false);
        levelStarObj.gameObject.SetActive(true);
    }


    public void starAnimEnd()
    {
        updateExp();
        barEffectObj.gameObject.SetActive(true);
        lightObj.gameObject.SetActive(true);
    }


  
   
}
