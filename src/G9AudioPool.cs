/*
 * Plays G9's sound effects and fades in its music. Each public sound method passes one ClipSet
 * from _clips to DoSound, which builds a fresh AudioSource routed to the mixer's Sound group. The
 * mixer group, the music source and the pool parent are all looked up in Awake, so Awake must run
 * before any sound plays. The music methods swap the clip on the shared source and fade it up.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Audio;

/// <summary>
/// G9's sounds and music. Each sound effect plays on its own child object under this transform; the music plays
/// on the AudioSource of the Fantasy instance.
/// </summary>
public class G9AudioPool : MonoBehaviour
{
    private AudioMixerGroup SoundEffectOutput; // 音效輸出
    public SlotGameBackgroundMusic BGM;
    public G9SlotGameClips _clips;
    private AudioSource Background;
    private Transform SoundEffectPool;

    void Awake()
    {
        SoundEffectPool = gameObject.transform;
        Background = Fantasy.instance.GetComponent<AudioSource>();
        // The first group matching "Sound" becomes the output for every effect.
        SoundEffectOutput = AudioController.instance.audioMixer.FindMatchingGroups("Sound")[0];
    }

    void DoSound(ClipSet _clone, string _cloneName)
    {
        // A ClipSet with no clip plays nothing and creates no object.
        if (_clone._clip == null)
        {
            return;
        }
        // The object is named after the sound, so it can be found under the pool.
        GameObject _AudioObject = new GameObject(_cloneName);
        AudioSource _AudioSource = _AudioObject.AddComponent<AudioSource>();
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
        // A looping sound stays; any other is removed once its clip has played.
        if (!_clone.Loop)
        {
            Destroy(_AudioObject, _AudioSource.clip.length);
        }
    }

    public void Btn_Spin()
    {
        DoSound(_clips.Btn_Spin, "Btn_Spin");
    }

    public void ChangBet()
    {
        DoSound(_clips.ChangBet, "ChangBet");
    }

    public void BonusSound()
    {
        DoSound(_clips.BonusSound, "BonusSound");
    }

    public void GrowUP()
    {
        DoSound(_clips.GrowUP, "GrowUP");
    }

    public void ShowLineSound()
    {
        DoSound(_clips.ShowLineSound, "ShowLineSound");
    }

    public void BearBoom()
    {
        DoSound(_clips.BearBoom, "BearBoom");
    }

    /// <summary>
    /// The default of false resumes, so BGMPause() unpauses.
    /// </summary>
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

    void DoBGM(AudioClip _AudioClip)
    {
        // Asking for the clip already set does nothing, so the music neither restarts nor fades
        // again.
        if (Background.clip == _AudioClip)
        {
            return;
        }
        Background.clip = _AudioClip;
        Background.Pause();
        Background.Play();
        // The fade runs from 0.2 up to BGMax; stopping it first keeps two fades from running at once.
        Background.volume = 0.2f;
        StopCoroutine("BGM_Coroutine");
        StartCoroutine("BGM_Coroutine");
    }

    IEnumerator BGM_Coroutine()
    {
        float i = Background.volume;
        // The volume rises 0.01 per wait. From 0.2 up to a BGMax of 1.0 that is about 80 steps.
        // Each wait lasts at least 0.01 s, so the fade takes at least 0.8 s.
        while (i <= BGM.BGMax)
        {
            i += 0.01f;
            Background.volume = i;
            yield return new WaitForSeconds(0.01f);
        }
        // The loop stops just above BGMax, so the volume is set back to BGMax exactly.
        Background.volume = BGM.BGMax;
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
