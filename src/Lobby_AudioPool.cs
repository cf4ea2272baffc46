/*
 * Plays lobby sound effects and background music through one scene component reachable from a
 * static instance. Each effect request builds a temporary child GameObject with its own
 * AudioSource routed to the first "Sound" mixer group. Non-looping children are destroyed once
 * their clip length has elapsed, while looping ones stay until stopped by name. Background music
 * reuses a single AudioSource taken from Fantasy.instance. Switching tracks restarts that source
 * at volume 0.2 and fades up to BGMax.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Audio;

public class Lobby_AudioPool : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so callers can only use it after this component has woken.
    /// </summary>
    public static Lobby_AudioPool instance;
    //混音器
    AudioMixerGroup SoundEffectOutput;
    //音效參數
    public BackgroundMusic BGM;
    public clips _clips;
    /// <summary>
    /// Shared music source; DoBGM swaps its clip and BGMPause pauses or resumes it.
    /// </summary>
    AudioSource Background;
    /// <summary>
    /// Parent of every live effect object; StopAudio, HasAudio and the 25-child cap all read its
    /// children.
    /// </summary>
    Transform SoundEffectPool;
    /// <summary>
    /// Reassigned to DoSound before every effect call, then invoked at once.
    /// </summary>
    public AddSound _AddSound;
    public ClearInvoke _Clear;

    void Awake()
    {
        instance = this;
        // Relies on Fantasy.instance and AudioController.instance already being assigned;
        // otherwise this throws a NullReferenceException during Awake.
        AudioSet();
    }
    void AudioSet()
    {
        SoundEffectPool = transform;
        Background = Fantasy.instance.GetComponent<AudioSource>();
        // Takes the first group matching "Sound"; if no group matches, the empty array makes this
        // throw.
        SoundEffectOutput = AudioController.instance.audioMixer.FindMatchingGroups("Sound")[0];
    }
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Destroys every child with this exact name, so duplicate copies of one effect all stop
    /// together.
    /// </summary>
    public void StopAudio(string objName)
    {
        foreach (Transform item in SoundEffectPool)
        {
            if (item.name == objName)
                Destroy(item.gameObject);
        }
    }
    /// <summary>
    /// True when at least one child carries the name, whether it is still playing or waiting to be
    /// cleared.
    /// </summary>
    public bool HasAudio(string objName)
    {
        int _checker = 0;
        foreach (Transform item in SoundEffectPool)
        {
            if (item.name == objName)
                _checker++;
        }
        return _checker >= 1;
    }
    /// <summary>
    /// The optional name defaults to null, which makes DoSound fall back to the clip's own name.
    /// </summary>
    public delegate void AddSound(ClipSet _cloneSound, string _soundName = null);
    public delegate void ClearInvoke(GameObject _clone, float WaitTime = 0);

    /// <summary>
    /// Nothing plays if the clip slot is empty or more than 25 effects are alive, so at most 26
    /// child objects exist at once; a 27th request is silently dropped.
    /// </summary>
    public void DoSound(ClipSet _clone, string _cloneName)
    {
        if (_clone._clip == null) return;
        if (SoundEffectPool.childCount > 25) return;
        GameObject _Animation = new GameObject();
        AudioSource _audioSource = _Animation.AddComponent<AudioSource>();
        _Animation.transform.SetParent(SoundEffectPool, false);
        // This name is what StopAudio and HasAudio later match on.
        _Animation.transform.name = _cloneName == null ? _clone._clip.name : _cloneName;
        _Animation.SetActive(_Animation);
        _audioSource.outputAudioMixerGroup = SoundEffectOutput;
        _audioSource.clip = _clone._clip;
        _audioSource.mute = _clone.Mute;
        _audioSource.playOnAwake = _clone.PlayOnAwake;
        _audioSource.loop = _clone.Loop;
        _audioSource.priority = _clone.Priority;
        _audioSource.volume = _clone.Volume;
        _audioSource.pitch = _clone.Pitch;
        _audioSource.Play();
        // Looping clips are never cleared here; they stay until StopAudio removes them by name.
        if (!_clone.Loop && _Animation != null)
        {
            _Clear = DoClear;
            // Example: a 1.5 s clip is deactivated and destroyed about 1.5 s after starting.
            _Clear(_Animation, _audioSource.clip.length);
        }
    }
    public void DoClear(GameObject _clone, float WaitTime)
    {
        StartCoroutine(CloneClear(_clone, WaitTime));
    }
    /// <summary>
    /// The object can be destroyed by StopAudio during the wait, so each step checks for null again
    /// before touching it.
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

    public void DailyBonusShowtime()
    {
        _AddSound = DoSound;
        _AddSound(_clips.DailyBonusShowtime, "DailyBonusShowtime");
    }
    public void DailyBonusReceive()
    {
        _AddSound = DoSound;
        _AddSound(_clips.DailyBonusReceive, "DailyBonusReceive");
    }
    public void NextPage_Click()
    {
        _AddSound = DoSound;
        _AddSound(_clips.NextPage_Click, "NextPage_Click");
    }
    public void OnlinePlayerRefresh_Click()
    {
        _AddSound = DoSound;
        _AddSound(_clips.OnlinePlayerRefresh_Click, "OnlinePlayerRefresh_Click");
    }
    public void IntoSlot_Click()
    {
        _AddSound = DoSound;
        _AddSound(_clips.IntoSlot_Click, "IntoSlot_Click");
    }
    public void IntoTournament_Click()
    {
        _AddSound = DoSound;
        _AddSound(_clips.IntoTournament_Click, "IntoTournament_Click");
    }
    public void IntoLuckWheel_Click()
    {
        _AddSound = DoSound;
        _AddSound(_clips.IntoLuckWheel_Click, "IntoLuckWheel_Click");
    }
    public void IntoBaccarat_Click()
    {
        _AddSound = DoSound;
        _AddSound(_clips.IntoBaccarat_Click, "IntoBaccarat_Click");
    }
    public void IntoBlackJack_Click()
    {
        _AddSound = DoSound;
        _AddSound(_clips.IntoBlackJack_Click, "IntoBlackJack_Click");
    }
    public void PlatformEarnCoin()
    {
        _AddSound = DoSound;
        _AddSound(_clips.PlatformEarnCoin, "PlatformEarnCoin");
    }
    public void TournamentInvite()
    {
        _AddSound = DoSound;
        _AddSound(_clips.TournamentInvite, "TournamentInvite");
    }
    public void FreeWheelShowup()
    {
        _AddSound = DoSound;
        _AddSound(_clips.FreeWheelShowup, "FreeWheelShowup");
    }
    /// <summary>
    /// Matches the name FreeWheelShowup gives its object, so it stops every copy of that sound.
    /// </summary>
    public void StopFreeWheelShowup()
    {
        StopAudio("FreeWheelShowup");
    }
    public void PayWheelShowup()
    {
        _AddSound = DoSound;
        _AddSound(_clips.PayWheelShowup, "PayWheelShowup");
    }
    public void StopPayWheelShowup()
    {
        StopAudio("PayWheelShowup");
    }
    public void StartSelection_Click()
    {
        _AddSound = DoSound;
        _AddSound(_clips.StartSelection_Click, "StartSelection_Click");
    }
    public void Shuffling()
    {
        _AddSound = DoSound;
        _AddSound(_clips.Shuffling, "Shuffling");
    }
    public void SelectPointer_Click()
    {
        _AddSound = DoSound;
        _AddSound(_clips.SelectPointer_Click, "SelectPointer_Click");
    }
    public void AutoSelectPointer_Click()
    {
        _AddSound = DoSound;
        _AddSound(_clips.AutoSelectPointer_Click, "AutoSelectPointer_Click");
    }
    public void WheelRotating()
    {
        _AddSound = DoSound;
        _AddSound(_clips.WheelRotating, "WheelRotating");
    }
    public void WheelBonusReceive()
    {
        _AddSound = DoSound;
        _AddSound(_clips.WheelBonusReceive, "WheelBonusReceive");
    }
    public void LuckyWheelLevelUp()
    {
        _AddSound = DoSound;
        _AddSound(_clips.LuckyWheelLevelUp, "LuckyWheelLevelUp");
    }
    public void SurchFail()
    {
        _AddSound = DoSound;
        _AddSound(_clips.SurchFail, "SurchFail");
    }
    public void SurchSuccess()
    {
        _AddSound = DoSound;
        _AddSound(_clips.SurchSuccess, "SurchSuccess");
    }
    public void SendGift_Click()
    {
        _AddSound = DoSound;
        _AddSound(_clips.SendGift_Click, "SendGift_Click");
    }
    public void GetNewMission_Click()
    {
        _AddSound = DoSound;
        _AddSound(_clips.GetNewMission_Click, "GetNewMission_Click");
    }
    public void NotYat_Click()
    {
        _AddSound = DoSound;
        _AddSound(_clips.NotYat_Click, "NotYat_Click");
    }
    public void GetSignInAward_Click()
    {
        // The object is named "GetSignInAward" without the _Click suffix, so a lookup by name has
        // to use that form.
        _AddSound = DoSound;
        _AddSound(_clips.GetSignInAward, "GetSignInAward");
    }

    #region 背景音樂
    /// <summary>
    /// The default false resumes the music; only true pauses it.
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
        // Requesting the clip that is already loaded returns early, so the track neither restarts
        // nor fades again.
        if (Background.clip == _AudioClip) return;
        Background.clip = _AudioClip;
        Background.Pause();
        Background.volume = 0;
        // Playback starts at volume 0 and is immediately set to 0.2, so the fade effectively
        // begins from 0.2.
        Background.Play();
        Background.volume = 0.2f;
        // The coroutine is stopped and started by its string name, which lets a new track cancel
        // an unfinished fade.
        StopCoroutine("BGM_Coroutine");
        StartCoroutine("BGM_Coroutine");
    }

    /// <summary>
    /// Raises volume by 0.01 roughly every 0.01 s until it passes BGMax, then sets it to exactly
    /// BGMax. With the default 0.65 this takes about 45 steps from 0.2. If BGMax is below 0.2, the
    /// loop is skipped and the volume drops straight to BGMax.
    /// </summary>
    IEnumerator BGM_Coroutine()
    {
        float BGMax = BGM.BGMax;
        float i = Background.volume;
        while (i <= BGMax)
        {
            i += 0.01f;
            Background.volume = i;
            yield return new WaitForSeconds(.01f);
        }
        Background.volume = BGMax;
    }

    public void BGM_Lobby()
    {
        DoBGM(BGM.BGM_Lobby);
    }
    public void BGM_DailyBonus()
    {
        DoBGM(BGM.BGM_DailyBonus);
    }
    public void BGM_SlotMenu()
    {
        DoBGM(BGM.BGM_SlotMenu);
    }
    public void BGM_LuchyWheel()
    {
        DoBGM(BGM.BGM_LuchyWheel);
    }
    public void BGM_Tournament()
    {
        DoBGM(BGM.BGM_Tournament);
    }
    #endregion
}
[Serializable]
public class BackgroundMusic
{
    public AudioClip BGM_Lobby;
    public AudioClip BGM_DailyBonus;
    public AudioClip BGM_SlotMenu;
    public AudioClip BGM_LuchyWheel;
    public AudioClip BGM_Tournament;
    /// <summary>
    /// Upper limit the fade reaches, shown as a 0 to 1 slider in the inspector.
    /// </summary>
    [Range(0f, 1f)]
    public float BGMax = 0.65f;
}
[Serializable]
public class clips
{
    public ClipSet DailyBonusShowtime;
    public ClipSet DailyBonusReceive;
    public ClipSet NextPage_Click;
    public ClipSet OnlinePlayerRefresh_Click;
    public ClipSet IntoSlot_Click;
    public ClipSet IntoTournament_Click;
    public ClipSet IntoLuckWheel_Click;
    public ClipSet IntoBaccarat_Click;
    public ClipSet IntoBlackJack_Click;
    public ClipSet PlatformEarnCoin;
    public ClipSet TournamentInvite;
    public ClipSet FreeWheelShowup;
    public ClipSet PayWheelShowup;
    public ClipSet StartSelection_Click;
    public ClipSet Shuffling;
    public ClipSet SelectPointer_Click;
    public ClipSet AutoSelectPointer_Click;
    public ClipSet WheelRotating;
    public ClipSet WheelBonusReceive;
    public ClipSet LuckyWheelLevelUp;
    public ClipSet SurchFail;
    public ClipSet SurchSuccess;
    public ClipSet SendGift_Click;
    public ClipSet GetNewMission_Click;
    public ClipSet NotYat_Click;
    public ClipSet GetSignInAward;
}
[Serializable]
public class ClipSet
{
    public AudioClip _clip;
    public bool Mute;
    public bool PlayOnAwake;
    public bool Loop;
    [Range(0f, 1f)]
    public int Priority;
    [Range(0f, 1f)]
    public float Volume = 0.6f;
    [Range(0f, 1f)]
    public float Pitch = 1;
}
