/*
 * Plays the slot game's sound effects and background music. AudioSet runs from Awake and caches
 * three things: the shared background AudioSource, the mixer group for effects and a table from
 * Sound_Type to ClipSet. playSound looks up a ClipSet and passes it to DoSound, which spawns a
 * child GameObject with its own AudioSource, named "Sound" plus the enum name. stopSound and
 * HasAudio find those children by that name. A coroutine destroys non-looping effects after their
 * clip length, while DoBGM swaps the background clip and fades its volume up toward BGM.BGMax.
 */
using UnityEngine;
using UnityEngine.Audio;
using System.Collections;
using System.Collections.Generic;

public class G5Audio : MonoBehaviour
{
    /// <summary>
    /// Every spawned effect AudioSource is routed to this group, the first result of
    /// FindMatchingGroups("Sound").
    /// </summary>
    private AudioMixerGroup SoundEffectOutput;

    public G5SlotGameBackgroundMusic BGM;
    public G5SlotGameClips _clips;

    /// <summary>
    /// Taken from the Fantasy instance's own AudioSource, so the BGM methods below change that
    /// shared component directly.
    /// </summary>
    AudioSource Background;

    /// <summary>
    /// Parent of every spawned effect object; the children's names are the only way effects are
    /// found again to check or stop them.
    /// </summary>
    private Transform AudioWrap;

    /// <summary>
    /// Filled only when _clips is set, and playSound reads it with the indexer, so a type never
    /// added here, such as NONE, throws KeyNotFoundException.
    /// </summary>
    private Dictionary<Sound_Type, ClipSet> _dictTypeSound;

    public AddSound _AddSound;
    public delegate void AddSound(ClipSet _cloneSound, string _soundName = null);

    public ClearInvoke _Clear;
    public delegate void ClearInvoke(GameObject _clone, float WaitTime = 0);

    /// <summary>
    /// The numbered members map to list positions in G5SlotGameClips, for example Btn_Spins2 to
    /// Btn_Spins[2].
    /// </summary>
    public enum Sound_Type
    {
        NONE = 0,
        LineBomb,
        SymbolInPlace,
        EnterBonus,
        Btn_Add,
        Btn_Click,
        Btn_Play,
        CountDown,
        Pick,
        Line,
        Tin,
        WinBigMoney,
        WinBoxMoney,
        ShowSubGameScore,
        ReceiveMoney,
        EventSymbolLink,
        ReSpinSound,
        Btn_Spins0,
        Btn_Spins1,
        Btn_Spins2,
        Btn_Spins3,
        EventSymbolShow0,
        EventSymbolShow1,
        EventSymbolShow2,
        WinLineSounds0,
        WinLineSounds1,
        WinLineSounds2,
    }

    private void Awake()
    {
        AudioSet();
    }

    /// <summary>
    /// Indexing FindMatchingGroups with [0] requires the mixer to contain at least one group
    /// matching "Sound". If _clips is null the table stays empty, and playSound and stopSound
    /// return early instead of reading it.
    /// </summary>
    private void AudioSet()
    {
        AudioWrap = this.transform;
        Background = Fantasy.instance.GetComponent<AudioSource>();
        SoundEffectOutput = AudioController.instance.audioMixer.FindMatchingGroups("Sound")[0];

        _dictTypeSound = new Dictionary<Sound_Type, ClipSet>();

        if (_clips == null)
            return;

        _dictTypeSound[Sound_Type.LineBomb] = _clips.LineBomb;
        _dictTypeSound[Sound_Type.SymbolInPlace] = _clips.SymbolInPlace;
        _dictTypeSound[Sound_Type.EnterBonus] = _clips.EnterBonus;
        // Two button types map to differently named ClipSets: Btn_Add plays Btn_Bet and Btn_Click
        // plays Btn_Other.
        _dictTypeSound[Sound_Type.Btn_Add] = _clips.Btn_Bet;
        _dictTypeSound[Sound_Type.Btn_Click] = _clips.Btn_Other;
        _dictTypeSound[Sound_Type.Btn_Play] = _clips.Btn_Play;
        _dictTypeSound[Sound_Type.CountDown] = _clips.CountDown;
        _dictTypeSound[Sound_Type.Pick] = _clips.Pick;
        _dictTypeSound[Sound_Type.Line] = _clips.Line;
        _dictTypeSound[Sound_Type.Tin] = _clips.Tin;
        _dictTypeSound[Sound_Type.WinBigMoney] = _clips.WinBigMoney;
        _dictTypeSound[Sound_Type.WinBoxMoney] = _clips.WinBoxMoney;
        _dictTypeSound[Sound_Type.ShowSubGameScore] = _clips.ShowSubGameScore;
        _dictTypeSound[Sound_Type.ReceiveMoney] = _clips.ReceiveMoney;
        _dictTypeSound[Sound_Type.EventSymbolLink] = _clips.EventSymbolLink;
        _dictTypeSound[Sound_Type.ReSpinSound] = _clips.ReSpinSound;

        // These fixed indexes need Btn_Spins to hold at least four entries and EventSymbolShow and
        // WinLineSounds at least three each; a shorter list throws ArgumentOutOfRangeException and
        // stops AudioSet part-way.
        _dictTypeSound[Sound_Type.Btn_Spins0] = _clips.Btn_Spins[0];
        _dictTypeSound[Sound_Type.Btn_Spins1] = _clips.Btn_Spins[1];
        _dictTypeSound[Sound_Type.Btn_Spins2] = _clips.Btn_Spins[2];
        _dictTypeSound[Sound_Type.Btn_Spins3] = _clips.Btn_Spins[3];

        _dictTypeSound[Sound_Type.EventSymbolShow0] = _clips.EventSymbolShow[0];
        _dictTypeSound[Sound_Type.EventSymbolShow1] = _clips.EventSymbolShow[1];
        _dictTypeSound[Sound_Type.EventSymbolShow2] = _clips.EventSymbolShow[2];

        _dictTypeSound[Sound_Type.WinLineSounds0] = _clips.WinLineSounds[0];
        _dictTypeSound[Sound_Type.WinLineSounds1] = _clips.WinLineSounds[1];
        _dictTypeSound[Sound_Type.WinLineSounds2] = _clips.WinLineSounds[2];
    }

    /// <summary>
    /// Every child with the name is destroyed, so overlapping copies of one sound type stop
    /// together. Destroy takes effect at the end of the frame, so HasAudio called in the same frame
    /// still finds them.
    /// </summary>
    private void StopAudio(string objName)
    {
        foreach (Transform child in AudioWrap)
        {
            if (child.name == objName)
                Destroy(child.gameObject);
        }
    }

    private bool HasAudio(string objName)
    {
        foreach (Transform child in AudioWrap)
        {
            if (child.name == objName)
                return true;
        }

        return false;
    }

    /// <summary>
    /// A ClipSet without a clip is ignored. When _cloneName is null, the object takes the clip's
    /// name. Looping sounds are never scheduled for removal and stay until StopAudio destroys them
    /// by name.
    /// </summary>
    public void DoSound(ClipSet _clone, string _cloneName)
    {
        if (_clone._clip == null)
            return;

        GameObject whichAudio = new GameObject();
        AudioSource Kkk_AudioSource = whichAudio.AddComponent<AudioSource>();
        whichAudio.transform.SetParent(AudioWrap, false);
        whichAudio.transform.name = _cloneName == null ? _clone._clip.name : _cloneName;
        whichAudio.SetActive(whichAudio);

        Kkk_AudioSource.outputAudioMixerGroup = SoundEffectOutput;
        Kkk_AudioSource.clip = _clone._clip;
        Kkk_AudioSource.mute = _clone.Mute;
        Kkk_AudioSource.playOnAwake = _clone.PlayOnAwake;
        Kkk_AudioSource.loop = _clone.Loop;
        Kkk_AudioSource.priority = _clone.Priority;
        Kkk_AudioSource.volume = _clone.Volume;
        Kkk_AudioSource.pitch = _clone.Pitch;

        Kkk_AudioSource.Play();

        // A non-looping sound is removed after its clip length; for a 1.5 s clip, the object is
        // deactivated and destroyed 1.5 s after Play.
        if (!_clone.Loop && whichAudio != null)
        {
            _Clear = DoClear;
            _Clear(whichAudio, Kkk_AudioSource.clip.length);
        }
    }

    public void DoClear(GameObject _clone, float WaitTime)
    {
        StartCoroutine(CloneClear(_clone, WaitTime));
    }

    /// <summary>
    /// Each step re-checks _clone because StopAudio may destroy the object during the wait, and a
    /// destroyed Unity object compares equal to null.
    /// </summary>
    IEnumerator CloneClear(GameObject _clone, float WaitTime)
    {
        if (_clone != null)
            yield return new WaitForSeconds(WaitTime);

        if (_clone != null)
            _clone.SetActive(false);

        if (_clone != null)
            Destroy(_clone);
    }

    /// <summary>
    /// The object name is "Sound" plus the enum name, for example Sound_Type.Tin gives "SoundTin".
    /// With enforce false, a copy of the same type still playing blocks the new one; with the
    /// default true, copies overlap.
    /// </summary>
    public void playSound(Sound_Type type, bool enforce = true)
    {
        if (_clips == null)
            return;

        if (!enforce && HasAudio("Sound" + type))
            return;

        _AddSound = DoSound;
        _AddSound(_dictTypeSound[type], "Sound" + type);
    }

    public void stopSound(Sound_Type type)
    {
        if (_clips == null)
            return;
        StopAudio("Sound" + type);
    }

    public void BGMPause(bool isPause = false)
    {
        if (isPause)
            Background.Pause();
        else
            Background.UnPause();
    }

    /// <summary>
    /// Passing the clip already assigned returns early, so repeated calls do not restart the music.
    /// The fade starts from 0.2, and restarting the coroutine by name keeps only one fade running.
    /// </summary>
    public void DoBGM(AudioClip _AudioClip)
    {
        if (Background.clip == _AudioClip)
            return;

        Background.clip = _AudioClip;
        Background.Pause();
        Background.volume = 0;
        Background.Play();
        Background.volume = 0.2f;

        StopCoroutine("BGM_Coroutine");
        StartCoroutine("BGM_Coroutine");
    }

    /// <summary>
    /// Raises the volume by 0.01 every 0.01 s from its current value. From 0.2 to the default 0.65,
    /// that takes about 46 steps before i passes BGMax and the volume is set to BGMax exactly. If
    /// BGMax is below the starting volume, the loop never runs and the volume drops straight to
    /// BGMax.
    /// </summary>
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
public class G5SlotGameBackgroundMusic
{
    public AudioClip MainGameBGM;
    public AudioClip BonusGameBGM;
    public AudioClip LoadingBGM;

    /// <summary>
    /// Target volume of the background fade, limited to 0–1 in the Inspector.
    /// </summary>
    [Range(0, 1.0f)]
    public float BGMax = 0.65f;
}

[System.Serializable]
public class G5SlotGameClips
{
    public ClipSet Btn_Play;
    public ClipSet Btn_Other;
    public ClipSet Btn_Bet;
    public ClipSet EnterBonus;
    public ClipSet LineBomb;
    public ClipSet SymbolInPlace;
    public ClipSet CountDown;
    public ClipSet Pick;
    public ClipSet Line;
    public ClipSet Tin;
    public ClipSet WinBigMoney;
    public ClipSet WinBoxMoney;
    public ClipSet ShowSubGameScore;
    public ClipSet ReceiveMoney;
    public ClipSet EventSymbolLink;
    public ClipSet ReSpinSound;
    public List<ClipSet> Btn_Spins;
    public List<ClipSet> EventSymbolShow;
    public List<ClipSet> WinLineSounds;
}
