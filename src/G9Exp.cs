using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the player's level and a progress bar. The display refreshes on Start and after each star
/// animation ends.
/// </summary>
public class G9Exp : MonoBehaviour {

	private Text levelTxt;

	private GameObject levelStarObj;

	private Image lvBar;

	private void Awake ()
	{
		this.levelStarObj = this.transform.Find("LvStar/FX_LvStar").gameObject;
		this.levelTxt = this.transform.Find("LvStar/Lv").GetComponent<Text>();
		this.lvBar = this.transform.Find("LvBar").GetComponent<Image>();
		this.levelStarObj.GetComponent<AnimationEventCB>().setAnimationEndCB(starAnimEnd);
	}

	private void Start ()
	{
		this.updateExp();
	}

	private void updateExp()
	{
		// At max level the bar is full and no experience lookup is done.
		if(Fantasy.instance.playerData.LV == Tables.instance.expTable.maxLevel())
		{
			lvBar.fillAmount = 1f;
			levelTxt.text = Fantasy.instance.playerData.LV.ToString();
			return;
		}
		long nowExp = Tables.instance.expTable.getNowLevelExp(Fantasy.instance.playerData.LV, Fantasy.instance.playerData.EXP);
		long nextLvExp = Tables.instance.expTable.getNextLevelUpExp(Fantasy.instance.playerData.LV);
		lvBar.fillAmount = (float)nowExp / (float)nextLvExp;
		levelTxt.text = Fantasy.instance.playerData.LV.ToString();
		Layer.instance.topInfo.g_TopInfo.updatePlayerExp();
	}

	public void openExpEffect()
	{
		// Turning the star off and on restarts its animation. Its end callback then refreshes the bar.
		this.levelStarObj.gameObject.SetActive(false);
		this.levelStarObj.gameObject.SetActive(true);
	}

	public void starAnimEnd()
	{
		this.updateExp();
	}
}
