using UnityEngine;

/// <summary>
/// The big-win effects shown over a slot game. Each effect is a child named after its
/// WinEffectUiType (YouWin, BigWin, SuperWin, MegaWin, UltraWin, JackPot) with a "BG/CoinTxt"
/// text that counts up to the win.
/// </summary>
public class WinEffectUI : MonoBehaviour {

	//各特效音效長度(秒)
	public float SE_YouWinTime = 4f;
	public float SE_BigWinTime = 5f;
	public float SE_SuperWinTime = 6f;
	public float SE_MegaWinTime = 7f;
	public float SE_UltraWinTime = 8f;
	public float SE_JackPotTime = 8f;

	//贏分倍數門檻(贏分/總押注)
	public int bigWinRate = 6;
	public int superWinRate = 15;
	public int megaWinRate = 25;
	public int ultraWinRate = 50;

	private WinEffectUiType nowType = WinEffectUiType.None;

	/// <summary>
	/// Picks the effect by the win's multiple of the bet (a jackpot always shows JackPot), shows it
	/// and returns how many seconds it lasts; it closes itself after that time.
	/// </summary>
	public float switchWinAnim(long coin, long totalBet, bool isJackPot, bool isFreeGame){
		closeEffect();

		long rate = coin / totalBet;
		WinEffectUiType type;
		if(isJackPot){
			type = WinEffectUiType.JackPot;
		}else if(rate >= ultraWinRate){
			type = WinEffectUiType.UltraWin;
		}else if(rate >= megaWinRate){
			type = WinEffectUiType.MegaWin;
		}else if(rate >= superWinRate){
			type = WinEffectUiType.SuperWin;
		}else if(rate >= bigWinRate){
			type = WinEffectUiType.BigWin;
		}else{
			type = WinEffectUiType.YouWin;
		}

		float time = getEffectTime(type);
		nowType = type;

		GameObject effect = transform.Find(type.ToString()).gameObject;
		effect.SetActive(true);
		// The count-up ends a second before the effect so the final amount stays readable.
		TweenTxt.valueTo(effect.transform.Find("BG/CoinTxt").gameObject, 0, coin, time - 1f);

		// A free game keeps its own music, so only the effect sound plays there.
		if(isFreeGame){
			TopLayer_AudioPool.instance.WinEffectSound();
		}else{
			TopLayer_AudioPool.instance.effectWin((int)type);
		}

		Invoke("closeEffect", time);
		return time;
	}

	public void closeEffect(){
		CancelInvoke("closeEffect");
		if(nowType == WinEffectUiType.None){
			return;
		}
		transform.Find(nowType.ToString()).gameObject.SetActive(false);
		nowType = WinEffectUiType.None;
		TopLayer_AudioPool.instance.closeEffect();
	}

	private float getEffectTime(WinEffectUiType type){
		switch(type){
			case WinEffectUiType.BigWin:
				return SE_BigWinTime;
			case WinEffectUiType.SuperWin:
				return SE_SuperWinTime;
			case WinEffectUiType.MegaWin:
				return SE_MegaWinTime;
			case WinEffectUiType.UltraWin:
				return SE_UltraWinTime;
			case WinEffectUiType.JackPot:
				return SE_JackPotTime;
			default:
				return SE_YouWinTime;
		}
	}
}
