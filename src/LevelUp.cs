/*
 * Level-up popup: setLevelUpUIandOpen shows it with a sound and fills in the level, VIP and coin
 * texts. It closes itself after five seconds or when the close button is pressed.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelUp : MonoBehaviour {
	
	Text coinTxt;
	Text vipTxt;
	Text levelTxt;

	void Awake()
	{
		levelTxt = transform.Find("bg/levelTxt").GetComponent<Text>();
		coinTxt = transform.Find("bg/coin/Text").GetComponent<Text>();
		vipTxt = transform.Find("bg/vippont/Text").GetComponent<Text>();
		transform.Find("bg/CloseBtn").GetComponent<Button>().onClick.AddListener(closeUI);
	}



	public void setLevelUpUIandOpen(long level,long vip ,long coin)
	{
		openLevelUp(true);
		levelTxt.text = level.ToString();
		vipTxt.text = vip.ToString();
		coinTxt.text = coin.ToString();
	}

	void openLevelUp(bool isOpen)
	{
		gameObject.SetActive(isOpen);
		TopLayer_AudioPool.instance.LvUp();
		Invoke ("closeUI", 5.0f);
	}

	void closeUI()
	{
		// Clearing the pending timer keeps a manual close from being followed by the timed one.
		CancelInvoke ("closeUI");
		TopLayer_AudioPool.instance.Exit_Click();
		gameObject.SetActive(false);
	}
}
