/*
 * Plays slot-game sound effects and background music through Unity audio. Each effect call,
 * whether named or custom, goes through DoSound. DoSound builds a child GameObject under this
 * component with its own AudioSource, routed to the mixer's "Sound" group. Non-looping effects are
 * destroyed by a coroutine once their clip length has passed, while looping ones stay until
 * StopAudio removes them by name. Background music uses the AudioSource on the Fantasy instance:
 * DoBGM swaps the clip and starts a fade toward BGM.BGMax. AudioSet must run in Awake before any
 * of this, since it fills the pool, mixer group and background source.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Audio;

public class G14AudioPool : MonoBehaviour
{
    public delegate void AddSound(ClipSet _cloneSound, string _soundName = null);
    private AudioMixerGroup SoundEffectOutput; // 音效輸出
    public G14SlotGameBackgroundMusic BGM;
    public G14SlotGameClips _clips;
    private AudioSource Background;
    private Transform SoundEffectPool;
    public AddSound _AddSound;
    public delegate void ClearInvoke(GameObject _clone, float WaitTime = 0);
    public ClearInvoke _Clear;

    void Awake()
    {
        AudioSet();
    }

    void AudioSet()
    {
        SoundEffectPool = gameObject.transform;
        Background = Fantasy.instance.GetComponent<AudioSource>();
        // Takes the first mixer group whose path matches "Sound"; every effect source created
        // later is routed there.
        SoundEffectOutput = AudioController.instance.audioMixer.FindMatchingGroups("Sound")[0];
    }

    /// <summary>
    /// Destroys every child whose name matches, so several overlapping copies of the same effect
    /// all stop. Unity's Destroy takes effect after the current update, so hasAudio may still
    /// report them until then.
    /// </summary>
    public void StopAudio(string objName) {
        foreach(Transform child in SoundEffectPool) {
            if (child.name == objName) {
                Destroy(child.gameObject);
            }
        }
    }

    /// <summary>
    /// Matches on the child's GameObject name, which DoSound sets to the given name or, when that
    /// is null, to the clip's name.
    /// </summary>
    public bool hasAudio(string objName) {
        foreach (Transform child in SoundEffectPool)
        {
            if (child.name == objName)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Returns without creating anything when the ClipSet has no clip. Otherwise it makes one new
    /// source per call, so repeated calls layer sounds instead of restarting one.
    /// </summary>
    public void DoSound(ClipSet _clone, string _cloneName)
    {
        if (_clone._clip == null)
        {
            return;
        }
        // 建立空遊戲物件
        GameObject _AudioObject = new GameObject();
        AudioSource _AudioSource = _AudioObject.AddComponent<AudioSource>();
        _AudioObject.transform.SetParent(SoundEffectPool, false);
        _AudioObject.transform.name  = _cloneName == null ? _clone._clip.name : _cloneName;
        _AudioObject.SetActive(_AudioObject);
        _AudioSource.outputAudioMixerGroup = SoundEffectOutput;
        _AudioSource.clip = _clone._clip;
        _AudioSource.mute = _clone.Mute;
        _AudioSource.playOnAwake = _clone.PlayOnAwake;
        _AudioSource.loop = _clone.Loop;
        _AudioSource.priority = _clone.Priority;
        _AudioSource.volume = _clone.Volume;
        _AudioSource.pitch = _clone.Pitch;
        _AudioSource.Play();
        // Looping effects skip this timed cleanup and keep playing until StopAudio destroys them.
        if (!_clone.Loop && _AudioObject != null)
        {
            _Clear = DoClear;
            _Clear(_AudioObject, _AudioSource.clip.length);
        }
    }
    public void DoClear(GameObject _clone, float WaitTime)
    {
        StartCoroutine(CloneClear(_clone, WaitTime));
    }
    /// <summary>
    /// The clone is checked again after the wait because StopAudio may already have destroyed it,
    /// and Unity's overloaded null comparison then treats it as null.
    /// </summary>
    IEnumerator CloneClear(GameObject _clone, float WaitTime)
    {
        if (_clone != null)
        {
            yield return new WaitForSeconds(WaitTime);
        }
        if (_clone != null)
        {
            _clone.SetActive(false);
        }
        if (_clone != null)
        {
            Destroy(_clone);
        }
    }

    /// <summary>
    /// Each of these wrappers plays one ClipSet from _clips and uses its field name as the object
    /// name, so StopAudio and hasAudio can target it by that name.
    /// </summary>
    public void BtnClick()
    {
        _AddSound = DoSound;
        _AddSound.Invoke(_clips.BtnClick, "BtnClick");
    }

    public void AdjustBet()
    {
        _AddSound = DoSound;
        _AddSound.Invoke(_clips.AdjustBet, "AdjustBet");
    }

    public void Spin()
    {
        _AddSound = DoSound;
        _AddSound.Invoke(_clips.Spin, "Spin");
    }

    public void ReelStop()
    {
        _AddSound = DoSound;
        _AddSound.Invoke(_clips.ReelStop, "ReelStop");
    }

    public void Wild()
    {
        _AddSound = DoSound;
        _AddSound.Invoke(_clips.Wild, "Wild");
    }

    public void Bonus()
    {
        _AddSound = DoSound;
        _AddSound.Invoke(_clips.Bonus, "Bonus");
    }

    public void JP()
    {
        _AddSound = DoSound;
        _AddSound.Invoke(_clips.JP, "JP");
    }

    public void Tin()
    {
        _AddSound = DoSound;
        _AddSound.Invoke(_clips.Tin, "Tin");
    }

    public void WinLine()
    {
        _AddSound = DoSound;
        _AddSound.Invoke(_clips.WinLine, "WinLine");
    }

    public void WinCoin()
    {
        _AddSound = DoSound;
        _AddSound.Invoke(_clips.WinCoin, "WinCoin");
    }

    public void Transitions()
    {
        _AddSound = DoSound;
        _AddSound.Invoke(_clips.Transitions, "Transitions");
    }
    public void PickBox()
    {
        _AddSound = DoSound;
        _AddSound.Invoke(_clips.PickBox, "PickBox");
    }
    public void PickOpen()
    {
        _AddSound = DoSound;
        _AddSound.Invoke(_clips.PickOpen, "PickOpen");
    }
    public void CountDown()
    {
        _AddSound = DoSound;
        _AddSound.Invoke(_clips.CountDown, "CountDown");
    }
    public void BigWin()
    {
        _AddSound = DoSound;
        _AddSound.Invoke(_clips.BigWin, "BigWin");
    }
    public void MegaWin()
    {
        _AddSound = DoSound;
        _AddSound.Invoke(_clips.MegaWin, "MegaWin");
    }
    public void JackpotWin()
    {
        _AddSound = DoSound;
        _AddSound.Invoke(_clips.JackpotWin, "JackpotWin");
    }
    /// <summary>
    /// Plays any ClipSet under a caller-chosen name; passing null for the name falls back to the
    /// clip's name.
    /// </summary>
    public void CustomizeSound(ClipSet cilp, string name) {
        _AddSound = DoSound;
        _AddSound.Invoke(cilp, name);
    }

    /// <summary>
    /// The default false resumes, so calling it with no argument unpauses the music.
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
    public void DoBGM(AudioClip _AudioClip)
    {
        // Requesting the track that is already loaded does nothing, so the music is not restarted
        // and no new fade begins.
        if (Background.clip == _AudioClip)
        {
            return;
        }
        Background.clip = _AudioClip;
        Background.Pause();
        Background.volume = 0;
        Background.Play();
        // The fade always starts from 0.2. For example, with BGMax 0.5 it rises 0.01 per step
        // until it passes 0.5, then is clamped to 0.5. If BGMax is below 0.2, the loop never runs
        // and the volume drops straight to BGMax.
        Background.volume = 0.2f;
        // A fade still running from the previous track is stopped first, so two coroutines never
        // step the volume at once. Stopping by string works only because it is also started by
        // string.
        StopCoroutine("BGM_Coroutine");
        StartCoroutine("BGM_Coroutine");
    }

    IEnumerator BGM_Coroutine()
    {
        float BGMax = BGM.BGMax;
        float i = Background.volume;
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

    public void FreeGameBGM()
    {
        DoBGM(BGM.FreeGameBGM);
    }

    public void ChoseGameBGM()
    {
        DoBGM(BGM.ChoseGameBGM);
    }

    public void WinEffectBGM()
    {
        DoBGM(BGM.WinEffectBGM);
    }
}
[System.Serializable]
public class G14SlotGameClips
{
    public ClipSet BtnClick;
    public ClipSet AdjustBet;
    public ClipSet Spin;
    public ClipSet ReelStop;
    public ClipSet Wild;
    public ClipSet Bonus;
    public ClipSet JP;
    public ClipSet Tin;
    public ClipSet WinLine;
    public ClipSet WinCoin;
    public ClipSet Transitions;
    public ClipSet PickBox;
    public ClipSet PickOpen;
    public ClipSet CountDown;
    public ClipSet BigWin;
    public ClipSet MegaWin;
    public ClipSet JackpotWin;
}
