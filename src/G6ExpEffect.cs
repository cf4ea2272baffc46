/*
 * Shows the player's level and experience progress on a bar; the star animation's end callback
 * refreshes the bar and shows its effects again.
 */
using UnityEngine;
using UnityEngine.UI;
public class G6ExpEffect: MonoBehaviour {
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

        // starAnimEnd runs when the star animation ends.
        levelStarObj.GetComponent<AnimationEventCB>().setAnimationEndCB(starAnimEnd);
        
    }

    void Start()
    {
       
        updateExp();
    }


	void updateExp(){

		// At the maximum level the bar is full and the light keeps its old position.
		if ( Fantasy.instance.playerData.LV == Tables.instance.expTable.maxLevel()) { // Max Level
			lvBar.fillAmount = 1;
			berEffectImg.fillAmount = 1;
			levelTxt.text = Fantasy.instance.playerData.LV.ToString();
			return;
		}

		
		long nowExp =  Tables.instance.expTable.getNowLevelExp (Fantasy.instance.playerData.LV, Fantasy.instance.playerData.EXP);
		long nextExp = Tables.instance.expTable.getNextLevelUpExp (Fantasy.instance.playerData.LV);
		
		// Share of the current level reached, e.g. 50 of 200 gives 0.25.
		float rate =  (float) nowExp / (float) nextExp;
		
		lvBar.fillAmount = rate;
		berEffectImg.fillAmount = rate;

		// The light's x follows the fill linearly: 0.25 gives -72.25.
		lightObj.transform.localPosition = new Vector3( rate * 291f - 145f , 0, 0f);
		
		levelTxt.text = Fantasy.instance.playerData.LV.ToString();
	
		
		//Exp Bar
		Layer.instance.topInfo.g_TopInfo.updatePlayerExp();
	}

    public void openExpEffect()
    {
       
        // Hides the effects and turns the star off and on again; the bar updates only when
        // starAnimEnd fires.
        lightObj.gameObject.SetActive(false);
		barEffectObj.gameObject.SetActive(false);
        levelStarObj.gameObject.SetActive(false);
        levelStarObj.gameObject.SetActive(true);
       
    }

    public void starAnimEnd()
    {
		//Exp Effect
		updateExp();
       barEffectObj.gameObject.SetActive(true);
       lightObj.gameObject.SetActive(true);
	}

}
