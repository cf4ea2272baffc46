/*
 * Each effect gets a new AudioSource object routed to the mixer's "Sound" group and copying its
 * ClipSet's settings. A non-looping effect removes itself once its clip's length has passed, and
 * StopAudio removes an effect early by name. Music changes go through DoBGM, which restarts a
 * fade-in coroutine. Awake must run before any sound or music call, because it fetches the music
 * source and the mixer group.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Audio;

/// <summary>
/// G13's sounds: each effect plays on a child object of this transform named after its clip key, so
/// StopAudio can stop it by that name; the background music plays on the Fantasy instance's AudioSource.
/// </summary>
public class G13AudioPool : MonoBehaviour
{
    private AudioMixerGroup SoundEffectOutput;
    public G13SlotGameBackgroundMusic BGM;
    public G13SlotGameClips _clips;
    private AudioSource Background;
    private Transform SoundEffectPool;

    void Awake()
    {
        SoundEffectPool = transform;
        Background = Fantasy.instance.GetComponent<AudioSource>();
        SoundEffectOutput = AudioController.instance.audioMixer.FindMatchingGroups("Sound")[0];
    }

    public void StopAudio(string objName)
    {
        // Unity's Destroy takes effect after the current frame's update, so removing children
        // while looping over them is fine. Every child with the name is removed, so overlapping
        // copies of one effect all stop at once.
        foreach (Transform child in SoundEffectPool)
        {
            if (child.name == objName)
                Destroy(child.gameObject);
        }
    }

    void DoSound(ClipSet _clone, string _cloneName)
    {
        if (_clone._clip == null)
            return;
        GameObject _AudioObject = new GameObject(_cloneName);
        AudioSource _AudioSource = _AudioObject.AddComponent<AudioSource>();
        // With false, the new object keeps its local transform instead of being moved to keep its
        // world position.
        _AudioObject.transform.SetParent(SoundEffectPool, false);
        _AudioSource.outputAudioMixerGroup = SoundEffectOutput;
        _AudioSource.clip = _clone._clip;
        _AudioSource.mute = _clone.Mute;
        _AudioSource.playOnAwake = _clone.PlayOnAwake;
        _AudioSource.loop = _clone.Loop;
        _AudioSource.priority = _clone.Priority;
        _AudioSource.volume = _clone.Volume;
        _AudioSource.pitch = _clone.Pitch;
        _AudioSource.Play();
        // A looping sound stays until StopAudio removes it.
        if (!_clone.Loop)
            StartCoroutine(CloneClear(_AudioObject, _AudioSource.clip.length));
    }

    IEnumerator CloneClear(GameObject _clone, float WaitTime)
    {
        yield return new WaitForSeconds(WaitTime);
        // StopAudio may already have destroyed the object during the wait, and Unity's null check
        // catches that.
        if (_clone != null)
            Destroy(_clone);
    }

    public void BetSound() { DoSound(_clips.Adjust_Bet, "Adjust_Bet"); }
    public void Btn_Spin() { DoSound(_clips.Spin, "Spin"); }
    public void BonusSound() { DoSound(_clips.Bonus, "Bonus"); }
    public void WildSound() { DoSound(_clips.Wild, "Wild"); }
    public void TinSound() { DoSound(_clips.Tin, "Tin"); }
    public void SE_FadeIn() { DoSound(_clips.SE_FadeIn, "SE_FadeIn"); }
    public void StopSpin() { DoSound(_clips.StopSpin, "StopSpin"); }
    public void ShowLineSound() { DoSound(_clips.Line, "Line"); }
    public void AddWinMoney() { DoSound(_clips.AddWinMoney, "AddWinMoney"); }
    public void AllLineSound() { DoSound(_clips.AllLine, "AllLine"); }
    public void PickCardOpen() { DoSound(_clips.PickCardOpen, "PickCardOpen"); }
    public void PickCardSelect() { DoSound(_clips.PickCardSelect, "PickCardSelect"); }
    public void PickCardCountdown() { DoSound(_clips.PickCardCountdown, "PickCardCountdown"); }

    public void BGMPause(bool isPause = false)
    {
        // With the default false, this call resumes the music.
        if (isPause)
            Background.Pause();
        else
            Background.UnPause();
    }

    // Asking for the clip that plays already neither restarts nor fades it.
    void DoBGM(AudioClip _AudioClip)
    {
        if (Background.clip == _AudioClip)
            return;
        Background.clip = _AudioClip;
        Background.Play();
        Background.volume = 0.2f;
        // StopCoroutine with a string stops only coroutines that were started with a string, so
        // both calls use the name.
        StopCoroutine("BGM_Coroutine");
        StartCoroutine("BGM_Coroutine");
    }

    // Fades the music in from 0.2 up to BGMax.
    IEnumerator BGM_Coroutine()
    {
        float i = Background.volume;
        // From 0.2, the volume rises 0.01 per step, with at least 0.01 s between steps. For
        // example, with BGMax 0.5 it takes about 30 steps, may overshoot by one step, and is then
        // clamped. If BGMax is below 0.2, the loop never runs and the volume drops straight to
        // BGMax.
        while (i <= BGM.BGMax)
        {
            i += 0.01f;
            Background.volume = i;
            yield return new WaitForSeconds(0.01f);
        }
        Background.volume = BGM.BGMax;
    }

    public void MainGameBGM() { DoBGM(BGM.MainGameBGM); }
    public void BonusGameBGM() { DoBGM(BGM.BonusGameBGM); }
}
