/*
 * Plays G7 sound effects and background music. Each effect gets its own child GameObject with an
 * AudioSource under this transform, named by a key so hasAudio and StopAudio can find it;
 * non-looping effects destroy themselves after their clip length, and looping ones are left for
 * StopAudio. Music uses the shared AudioSource on Fantasy.instance and fades up to BGM.BGMax.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;

public class G7AudioPool : MonoBehaviour
{
	private AudioMixerGroup SoundEffectOutput;
	public G7SlotGameBackgroundMusic BGM;

	private AudioSource Background;
	private Transform SoundEffectPool;

	public delegate void AddSound(ClipSet _cloneSound, string _soundName = null);
	public AddSound _AddSound;
	public delegate void ClearInvoke(GameObject _clone, float WaitTime = 0);
	public ClearInvoke _Clear;


	public G7SlotGameClips _clips;


	void Awake()
	{
		AudioSet();
	}

	void AudioSet()
	{
		SoundEffectPool = transform;
		Background = Fantasy.instance.GetComponent<AudioSource>();
		// Takes the first mixer group matching "Sound"; if none matches, indexing the empty array
		// throws.
		SoundEffectOutput = AudioController.instance.audioMixer.FindMatchingGroups("Sound")[0];
	}

	public void StopAudio(string objName)
	{
		foreach (Transform tans in SoundEffectPool)
		{
			if (tans.name == objName)
				Destroy(tans.gameObject);
		}
	}

	public bool hasAudio(string objName)
	{
		foreach (Transform tans in SoundEffectPool)
		{
			if (tans.name == objName)
				return true;
		}
		return false;
	}

	public void DoSound(ClipSet _clone, string _cloneName)
	{
		if (_clone._clip == null)
			return;
		GameObject _cloneGameObj = new GameObject();
		AudioSource _cloneAudio = _cloneGameObj.AddComponent<AudioSource>() as AudioSource;
		_cloneGameObj.transform.SetParent(SoundEffectPool, false);
		// Without an explicit name the clip's own name becomes the key for hasAudio and StopAudio.
		_cloneGameObj.transform.name = _cloneName == null ? _clone._clip.name : _cloneName;
		_cloneGameObj.SetActive(_cloneGameObj);
		_cloneAudio.outputAudioMixerGroup = SoundEffectOutput;
		_cloneAudio.clip = _clone._clip;
		_cloneAudio.mute = _clone.Mute;
		_cloneAudio.playOnAwake = _clone.PlayOnAwake;
		_cloneAudio.loop = _clone.Loop;
		_cloneAudio.priority = _clone.Priority;
		_cloneAudio.volume = _clone.Volume;
		_cloneAudio.pitch = _clone.Pitch;
		_cloneAudio.Play();
		if (!_clone.Loop && _cloneGameObj != null)
		{
			_Clear = DoClear;
			_Clear(_cloneGameObj, _cloneAudio.clip.length);
		}
	}

	public void DoClear(GameObject _clone, float WaitTime)
	{
		StartCoroutine(CloneClear(_clone, WaitTime));
	}

	IEnumerator CloneClear(GameObject _clone, float WaitTime)
	{
		// Unity's null check is also true for a destroyed object, so a clone removed by StopAudio
		// during the wait is skipped.
		if (_clone != null)
			yield return new WaitForSeconds(WaitTime);
		if (_clone != null)
			_clone.SetActive(false);
		if (_clone != null)
			Destroy(_clone);
	}

	public void Btn_Spin()
	{
		_AddSound = DoSound;
		_AddSound(_clips.Spin, "Spin");
	}

	//JACK POT 彩金
	public void JackPotSound()
	{
		_AddSound = DoSound;
		_AddSound(_clips.JP, "JP");
	}

	//Bonus
	public void BonusSound()
	{
		_AddSound = DoSound;
		_AddSound(_clips.Bonus, "Bonus");
	}

	//灑錢
	public void TinSound()
	{
		_AddSound = DoSound;
		_AddSound(_clips.Tin, "Tin");
	}

	public void StopSpin()
	{
		_AddSound = DoSound;
		_AddSound(_clips.StopSpin, "StopSpin");
	}

	//BET -
	public void BetSound()
	{
		_AddSound = DoSound;
		_AddSound(_clips.Adjust_Bet, "Adjust_Bet");
	}

	public void FreeGameLockSound()
	{
		// Skips the sound while an earlier AllSymbol clone still exists, so repeated lock events
		// do not stack it.
		if(hasAudio("AllSymbol"))
			return;
		_AddSound = DoSound;
		_AddSound(_clips.AllSymbol, "AllSymbol");
	}

	public void ShowLineSound()
	{
		_AddSound = DoSound;
		_AddSound(_clips.Line, "Line");
	}
	
	public void ShowLineCatSound()
	{
		_AddSound = DoSound;
		_AddSound(_clips.LineCatSymbol, "LineCatSymbol");
	}

	public void EnterBonusSound()
	{
		_AddSound = DoSound;
		_AddSound(_clips.BonusWin, "BonusWin");
	}

	public void AllLineSound()
	{
		_AddSound = DoSound;
		_AddSound(_clips.AllLine, "AllLine");
	}

	public void BigWinSound()
	{
		_AddSound = DoSound;
		_AddSound(_clips.BigWin, "BigWin");
	}

	public void MegaWinSound()
	{
		_AddSound = DoSound;
		_AddSound(_clips.MegaWin, "MegaWin");
	}

	public void WildSound()
	{
		_AddSound = DoSound;
		_AddSound(_clips.Wild, "Wild");
	}

	public void WildArrowSound()
	{
		_AddSound = DoSound;
		_AddSound(_clips.WildArrow, "WildArrow");
	}

	public void WildCPSound()
	{
		_AddSound = DoSound;
		_AddSound(_clips.WildCP, "WildCP");
	}

	public void CustomizeSound(ClipSet cilp,string name)
	{
		_AddSound = DoSound;
		_AddSound(cilp, name);
	}

	public void BGMPause(bool isPause = false)
	{
		if (isPause)
		{
			Background.Pause();
		}
		else
		{
			Background.UnPause();
		}
	}

	public void DoBGM(AudioClip _AudioClip)
	{
		// With the same clip already set the music keeps playing, with no restart or fade.
		if (Background.clip == _AudioClip)
			return;

		Background.clip = _AudioClip;
		Background.Pause();
		Background.volume = 0;
		Background.Play();
		Background.volume = 0.2f;

		// A coroutine started by name can only be stopped by name, so this cancels a fade in
		// progress before the new one begins.
		StopCoroutine("BGM_Coroutine");
		StartCoroutine("BGM_Coroutine");
	}

	IEnumerator BGM_Coroutine()
	{
		float BGMax = BGM.BGMax;
		float i = Background.volume;
		// From 0.2 with BGMax 0.65 the loop takes about 45 steps of 0.01, each waiting at least
		// 0.01 s and one frame; the last step can overshoot, so the volume is set to BGMax
		// afterwards.
		while (i <= BGMax)
		{
			i += 0.01f;
			Background.volume = i;
			yield return new WaitForSeconds(0.01f);
		}
		Background.volume = BGMax;
	}

	public void MainGameBGM()
	{
		DoBGM(BGM.MainGameBGM);
	}

	public void LoadingBGM()
	{
		DoBGM(BGM.LoadingBGM);
	}

	public void BonusGameBGM()
	{
		DoBGM(BGM.BonusGameBGM);
	}
}

[System.Serializable]
public class G7SlotGameBackgroundMusic
{
	public AudioClip MainGameBGM;
	public AudioClip BonusGameBGM;
	public AudioClip LoadingBGM;
	/// <summary>
	/// Ceiling the music fade climbs to, set in the Inspector between 0 and 1.
	/// </summary>
	[Range(0, 1)]
	public float BGMax = 0.65f;
}

/// <summary>
/// Each ClipSet is played by one G7AudioPool method under a key equal to its field name, the key
/// StopAudio and hasAudio take.
/// </summary>
[System.Serializable]
public class G7SlotGameClips
{
	public ClipSet Adjust_Bet;

	public ClipSet Spin;
	public ClipSet Bonus;

	public ClipSet JP;

	public ClipSet Wild;
	public ClipSet WildArrow;
	public ClipSet WildCP;
	public ClipSet Tin;
	public ClipSet BonusWin;
	public ClipSet Line;
	public ClipSet AllLine;
	public ClipSet LineCatSymbol;
	public ClipSet BigWin;
	public ClipSet MegaWin;
	public ClipSet AllSymbol;
	public ClipSet StopSpin;
}
