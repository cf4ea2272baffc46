/*
 * Plays slot-game sound effects and swaps background music. Awake caches the parent for effect
 * objects, the AudioSource on Fantasy.instance and the mixer's "Sound" group, so Fantasy and
 * AudioController must exist first. Each effect method passes one ClipSet from _clips to DoSound.
 * DoBGM changes the shared background clip and starts a fade-up capped by BGM.BGMax.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Audio;

/// <summary>
/// Sound effects and background music of the slot games that share it. Each effect plays on a child
/// object named after its clip key; background music plays on the Fantasy instance's AudioSource.
/// </summary>
public class SlotGameAudioPool : MonoBehaviour
{
	private AudioMixerGroup SoundEffectOutput;
	public SlotGameBackgroundMusic BGM;

	private AudioSource Background;
	private Transform SoundEffectPool;

	public SlotGameClips _clips;

	void Awake()
	{
		AudioSet();
	}

	void AudioSet()
	{
		SoundEffectPool = transform;
		Background = Fantasy.instance.GetComponent<AudioSource>();
		// FindMatchingGroups returns an array, and [0] throws if the mixer has no group matching
		// "Sound".
		SoundEffectOutput = AudioController.instance.audioMixer.FindMatchingGroups("Sound")[0];
	}

	/// <summary>
	/// Non-looping clips are destroyed after clip.length seconds.
	/// </summary>
	public void DoSound(ClipSet _clone, string _cloneName)
	{
		if (_clone._clip == null)
			return;
		GameObject _cloneGameObj = new GameObject();
		AudioSource _cloneAudio = _cloneGameObj.AddComponent<AudioSource>() as AudioSource;
		_cloneGameObj.transform.SetParent(SoundEffectPool, false);
		_cloneGameObj.transform.name = _cloneName == null ? _clone._clip.name : _cloneName;
		_cloneAudio.outputAudioMixerGroup = SoundEffectOutput;
		_cloneAudio.clip = _clone._clip;
		_cloneAudio.mute = _clone.Mute;
		_cloneAudio.playOnAwake = _clone.PlayOnAwake;
		_cloneAudio.loop = _clone.Loop;
		_cloneAudio.priority = _clone.Priority;
		_cloneAudio.volume = _clone.Volume;
		_cloneAudio.pitch = _clone.Pitch;
		_cloneAudio.Play();
		if (!_clone.Loop)
			StartCoroutine(CloneClear(_cloneGameObj, _cloneAudio.clip.length));
	}

	IEnumerator CloneClear(GameObject _clone, float WaitTime)
	{
		// The wait is clip.length at normal pitch; a clip played at pitch 2 ends in half that
		// time, but this wait does not shrink.
		yield return new WaitForSeconds(WaitTime);
		if (_clone != null)
			Destroy(_clone);
	}

	public void Btn_Spin()
	{
		DoSound(_clips.Spin, "Spin");
	}

	public void StopSpin()
	{
		DoSound(_clips.StopSpin, "StopSpin");
	}

	//BET +/-
	public void BetSound()
	{
		DoSound(_clips.Adjust_Bet, "Adjust_Bet");
	}

	//JACK POT 彩金
	public void JackPotSound()
	{
		DoSound(_clips.JP, "JP");
	}

	//Bonus
	public void BonusSound()
	{
		DoSound(_clips.Bonus, "Bonus");
	}

	public void TinSound()
	{
		DoSound(_clips.Tin, "Tin");
	}

	public void ShowLineSound()
	{
		DoSound(_clips.Line, "Line");
	}

	public void BonusWinSound()
	{
		DoSound(_clips.BonusWin, "BonusWin");
	}

	public void PickSound()
	{
		DoSound(_clips.Pick, "Pick");
	}

	public void PickSound_2()
	{
		DoSound(_clips.Pick_2, "Pick_2");
	}

	public void CountDownSound()
	{
		DoSound(_clips.CountDown, "CountDown");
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
		// A clip that is already set keeps playing, so calling MainGameBGM twice does not restart
		// it.
		if (Background.clip == _AudioClip)
			return;

		Background.clip = _AudioClip;
		Background.Pause();
		Background.volume = 0;
		Background.Play();
		Background.volume = 0.2f;

		// StopCoroutine with a string only stops coroutines started by that same string, so both
		// calls use the name. Stopping first ends any fade still running, so two fades never raise
		// the volume together.
		StopCoroutine("BGM_Coroutine");
		StartCoroutine("BGM_Coroutine");
	}

	/// <summary>
	/// The volume rises 0.01 a step from 0.2 up to BGMax.
	/// </summary>
	IEnumerator BGM_Coroutine()
	{
		float BGMax = BGM.BGMax;
		float i = Background.volume;
		// E.g. BGMax 0.65 from 0.2: after 46 steps i reaches about 0.66 and the loop ends, then
		// the volume is set back to exactly 0.65. A BGMax below 0.2 skips the loop and drops the
		// volume at once.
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

	public void BonusGameBGM()
	{
		DoBGM(BGM.BonusGameBGM);
	}
}
