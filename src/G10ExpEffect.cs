using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Player level bar: the fill follows the experience earned within the current level. The display refreshes on Start
/// and when the star's animation ends.
/// </summary>
public class G10ExpEffect : MonoBehaviour {

	private Text levelTxt;
	private GameObject levelStarObj;
	private Image lvBar;

	void Awake()
	{
		levelStarObj = transform.Find("LvStar/FX_LvStar").gameObject;
		levelTxt = transform.Find("LvStar/Lv").GetComponent<Text>();
		lvBar = transform.Find("LvBar").GetComponent<Image>();
		levelStarObj.GetComponent<AnimationEventCB>().setAnimationEndCB(starAnimEnd);
	}

	void Start()
	{
		updateExp();
	}

	void updateExp()
	{
		// At maximum level the bar is full and no experience lookup is done.
		if (Fantasy.instance.playerData.LV == Tables.instance.expTable.maxLevel())
		{
			lvBar.fillAmount = 1;
			levelTxt.text = Fantasy.instance.playerData.LV.ToString();
			return;
		}
		long nowExp = Tables.instance.expTable.getNowLevelExp(Fantasy.instance.playerData.LV, Fantasy.instance.playerData.EXP);
		long nextLvExp = Tables.instance.expTable.getNextLevelUpExp(Fantasy.instance.playerData.LV);
		lvBar.fillAmount = (float)nowExp / (float)nextLvExp;
		levelTxt.text = Fantasy.instance.playerData.LV.ToString();
		Layer.instance.topInfo.g_TopInfo.updatePlayerExp();
	}

	/// <summary>
	/// 經驗條特效: turning the star off and on restarts its animation, whose end refreshes the bar.
	/// </summary>
	public void openExpEffect()
	{
		levelStarObj.SetActive(false);
		levelStarObj.SetActive(true);
	}

	public void starAnimEnd()
	{
		updateExp();
	}
}
