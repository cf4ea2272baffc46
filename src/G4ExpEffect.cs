/*
 * Shows the player's level and the fill of the experience bar, with a light that moves along it.
 * openExpEffect hides the bar effects and restarts the star animation by switching it off and on.
 * The animation's end callback, starAnimEnd, then refreshes the bar and shows the effects again.
 */
using UnityEngine;
using UnityEngine.UI;

public class G4ExpEffect : MonoBehaviour
{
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
    levelStarObj.GetComponent<AnimationEventCB>().setAnimationEndCB(new AnimationEventCB.EndEvent(starAnimEnd));
  }

  void Start()
  {
    updateExp();
  }

  private void updateExp()
  {
    // At maximum level the bar is drawn full, and the light move and top-info update are skipped.
    if (Fantasy.instance.playerData.LV == Tables.instance.expTable.maxLevel())
    {
      lvBar.fillAmount = 1.0f;
      berEffectImg.fillAmount = 1.0f;
      levelTxt.text = Fantasy.instance.playerData.LV.ToString();
    
      return;
    }
    long nowLvExp = Tables.instance.expTable.getNowLevelExp(Fantasy.instance.playerData.LV, Fantasy.instance.playerData.EXP);
    long nextLvExp = Tables.instance.expTable.getNextLevelUpExp(Fantasy.instance.playerData.LV);

    // Worked example: 50 of 200 gives 0.25, which places the light at 0.25*291-145 = -72.25,
    // between -145 for an empty bar and 146 for a full one.
    float expBarFloat = (float)nowLvExp / (float)nextLvExp;

    lvBar.fillAmount = expBarFloat;
    berEffectImg.fillAmount = expBarFloat;
    lightObj.transform.localPosition = new Vector3(expBarFloat * 291 - 145, 0, 0);
    levelTxt.text = Fantasy.instance.playerData.LV.ToString();
    Layer.instance.topInfo.g_TopInfo.updatePlayerExp();
  }

  public void openExpEffect()
  {
    lightObj.gameObject.SetActive(false);
    barEffectObj.gameObject.SetActive(false);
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
