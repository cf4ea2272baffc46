/*
 * Plays the game's one-shot sound effects and its background music through a single pool object.
 * Awake keeps one instance and stores it in the static field. AudioSet then finds the parent's
 * background AudioSource and the mixer group named "Sound". Each named wrapper passes a
 * TopLayer_ClipSet from _clips to DoSound, which creates a child AudioSource. Non-looping children
 * are removed after their clip length by the CloneClear coroutine. The win methods swap the
 * background clip for a one-shot win track. effectWin remembers the music that was playing so that
 * closeEffect can restore it.
 */
using UnityEngine.Audio;
using System.Collections;
///--------使用方法---------///
/*
直接呼叫TopLayer_AudioPool.instance.Wronging();
或    TopLayer_AudioPool.instance._AddSound(TopLayer_AudioPool.instance._clips.PlatformStandard_Click);
*/
///-------------------------///
using UnityEngine;

/// <summary>
/// Must sit on a child of an object that carries both an AudioSource (used for background music)
/// and an AudioController whose mixer has at least one group matching "Sound"; AudioSet reads both
/// from the parent.
/// </summary>
public class TopLayer_AudioPool : MonoBehaviour
{
    // Instance
    public static TopLayer_AudioPool instance;

    // 聲音效果池
    private AudioMixerGroup SoundEffectOutput;

    //背景音效設定檔
    public TopLayer_BackgroundMusic BGM;

    //遊戲內所有音效設定檔
    public TopLayer_clips _clips;

    //背景物件設定
    private AudioSource Background;
    /// <summary>
    /// The pool is this object's own transform, so every spawned effect is a direct child that
    /// StopAudio and closeEffect can find by name.
    /// </summary>
    private Transform SoundEffectPool;

    //暫存目前的背景音樂Clip
    private AudioClip tempCurrentBackgroundClip;

    #region Delegate 時間性與系統性功能宣告
    public delegate void AddSound(TopLayer_ClipSet _cloneSound, string _soundName = null);
    public AddSound _AddSound;
    public delegate void ClearInvoke(GameObject _clone, float WaitTime = 0);
    public ClearInvoke _Clear;
    #endregion

    void Awake()
    {
        // If another instance already exists, this copy destroys itself before touching instance.
        // The first instance stays registered.
        if (FindObjectsOfType(GetType()).Length > 1)
        {
            DestroyImmediate(gameObject);
            return;
        }
        instance = this;
        AudioSet();
    }
    void AudioSet()
    {
        SoundEffectPool = transform;
        Background = SoundEffectPool.parent.GetComponent<AudioSource>();
        // Takes the first of the matching mixer groups. Every effect created by DoSound is routed
        // to this group.
        SoundEffectOutput = SoundEffectPool.parent.GetComponent<AudioController>().audioMixer.FindMatchingGroups("Sound")[0];
    }
    void Start()
    {
    }
    void Update()
    {
    }
    /// <summary>
    /// Removes every child with this name, not just the first. Unity defers Destroy to the end of
    /// the frame, so the foreach over children is not disturbed.
    /// </summary>
    public void StopAudio(string objName)
    {
        foreach (Transform AudioObj in SoundEffectPool)
        {
            if (AudioObj.name == objName)
            {
                Destroy(AudioObj.gameObject);
            }
        }

    }

    /// <summary>
    /// 載入聲音設定檔，宣告完該設定檔後，以設定值進行發聲
    /// </summary>
    /// <param name="_clone">宣告好的聲音設定檔</param>
    /// <param name="_cloneName">新物件要取的名稱</param>
    public void DoSound(TopLayer_ClipSet _clone, string _cloneName)
    {
        // A ClipSet with no clip assigned plays nothing and creates no object.
        if (_clone._clip == null)
        {
            return;
        }
        GameObject _aClip = new GameObject();
        AudioSource _newSound = _aClip.AddComponent<AudioSource>();
        _aClip.transform.SetParent(SoundEffectPool, false);
        // A null name falls back to the clip's own name. The wrappers below always pass their
        // method name, so StopAudio can target them by that string.
        _aClip.transform.name = _cloneName == null ? _clone._clip.name : _cloneName;
        _aClip.SetActive(true);

        #region 設定音效
        // Copies every ClipSet setting onto the new source. Nothing else in this class changes
        // these values after playback starts.
        _newSound.outputAudioMixerGroup = SoundEffectOutput;
        _newSound.clip = _clone._clip;
        _newSound.mute = _clone.Mute;
        _newSound.playOnAwake = _clone.PlayOnAwake;
        _newSound.loop = _clone.Loop;
        _newSound.priority = _clone.Priority;
        _newSound.volume = _clone.Volume;
        _newSound.pitch = _clone.Pitch;
        #endregion

        _newSound.Play();

        // Looping effects are never cleaned up here; they stay until StopAudio or closeEffect
        // removes them. For a 1.5 s clip, the object is disabled and destroyed 1.5 s after Play.
        if (!_clone.Loop && _aClip != null)
        {
            _Clear = DoClear;
            _Clear(_aClip, _newSound.clip.length);
        }
    }

    public void DoClear(GameObject _clone, float WaitTime)
    {
        StartCoroutine(CloneClear(_clone, WaitTime));
    }

    IEnumerator CloneClear(GameObject _clone, float WaitTime)
    {
        // Each check repeats because the object may already have been destroyed during the wait,
        // for example by StopAudio. Unity's null comparison is true for destroyed objects.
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

    public void PlatformStandard_Click()
    {
        // Each wrapper points the delegate at DoSound and calls it at once. The name it passes
        // becomes the child's name.
        _AddSound = DoSound;
        _AddSound(_clips.PlatformStandard_Click, "PlatformStandard_Click");
    }
    public void LvUp()
    {
        _AddSound = DoSound;
        _AddSound(_clips.LvUp, "LvUp");
    }
    public void VipUp()
    {
        _AddSound = DoSound;
        _AddSound(_clips.VipUp, "VipUp");
    }
    public void Wronging()
    {
        _AddSound = DoSound;
        _AddSound(_clips.Wronging, "Wronging");
    }
    public void Exit_Click()
    {
        _AddSound = DoSound;
        _AddSound(_clips.Exit_Click, "Exit_Click");
    }
    public void FirstLoging_Click()
    {
        _AddSound = DoSound;
        _AddSound(_clips.FirstLoging_Click, "FirstLoging_Click");
    }
    public void StoreMoney_Click()
    {
        _AddSound = DoSound;
        _AddSound(_clips.StoreMoney_Click, "StoreMoney_Click");
    }
    public void OpenGift_Click()
    {
        _AddSound = DoSound;
        _AddSound(_clips.OpenGift_Click, "OpenGift_Click");
    }
    public void ReceiveGift_Click()
    {
        _AddSound = DoSound;
        _AddSound(_clips.ReceiveGift_Click, "ReceiveGift_Click");
    }
    public void SendMessage_Click()
    {
        _AddSound = DoSound;
        _AddSound(_clips.SendMessage_Click, "SendMessage_Click");
    }
    public void DownMenu_Click()
    {
        _AddSound = DoSound;
        _AddSound(_clips.DownMenu_Click, "DownMenu_Click");
    }
    public void Buying_Click()
    {
        _AddSound = DoSound;
        _AddSound(_clips.Buying_Click, "Buying_Click");
    }
    public void GiftEffectSound()
    {
        _AddSound = DoSound;
        _AddSound(_clips.GiftEffectSound, "GiftEffectSound");
    }
    public void Standard_Click()
    {
        _AddSound = DoSound;
        _AddSound(_clips.Standard_Click, "Standard_Click");
    }
    public void WinEffectSound()
    {
        _AddSound = DoSound;
        _AddSound(_clips.WinEffectSound, "WinEffectSound");
    }

    #region 背景音樂
    /// <summary>
    /// 暫定背景音樂
    /// </summary>
    /// <param name="isPause">是否要暫定背景音樂</param>
    public void BGMPause(bool isPause = false)
    {
        // With the default argument of false, a call resumes the music rather than pausing it.
        if (isPause)
        {
            Background.Pause();
        }
        else
        {
            Background.UnPause();
        }
    }
    /// <summary>
    /// 播放背景音樂
    /// </summary>
    /// <param name="_AudioClip">宣告的聲音檔</param>
    public void DoBGM(AudioClip _AudioClip)
    {
        // Calling with the clip already assigned returns at once, so the current track is not
        // restarted and its loop setting is left as it is.
        if (Background.clip == _AudioClip)
        {
            return;
        }
        Background.clip = _AudioClip;
        Background.Pause();
        // The track restarts from the beginning at volume BGM.BGMax and loops. The win methods
        // below turn looping off after this call.
        Background.volume = 0;
        Background.Play();
        Background.volume = BGM.BGMax;
        Background.loop = true;
    }
    /// <summary>
    /// Each win method plays the shared WinEffectSound, switches the background track, then
    /// disables looping so the win track plays once.
    /// </summary>
    public void BonusYouWin()
    {
        WinEffectSound();
        DoBGM(BGM.BonusYouWin);
        Background.loop = false;
    }
    public void BigWin()
    {
        WinEffectSound();
        DoBGM(BGM.BigWin);
        Background.loop = false;
    }
    public void MegaWin()
    {
        WinEffectSound();
        DoBGM(BGM.MegaWin);
        Background.loop = false;
    }
    public void SuperWin()
    {
        WinEffectSound();
        DoBGM(BGM.SuperWin);
        Background.loop = false;
    }

    public void UltraWin()
    {
        WinEffectSound();
        DoBGM(BGM.UltraWin);
        Background.loop = false;
    }

    public void JackpotWin()
    {
        WinEffectSound();
        DoBGM(BGM.JackpotWin);
        Background.loop = false;
    }
    public void coinSound()
    {
        DoBGM(BGM.JackpotWin);
    }

    public void effectWin(int typeid)
    {
        // Saves the background clip only on the first win since the last closeEffect. Chained wins
        // therefore still return to the original music.
        if (tempCurrentBackgroundClip == null)
        {
            tempCurrentBackgroundClip = Background.clip;
        }
        // The ids map as follows: 0 is bonus, 1 is big, 2 is super, 3 is mega, 4 is ultra and 5 is
        // jackpot. Any other id only saves the clip.
        switch (typeid)
        {
            case 0:
                BonusYouWin();
                break;
            case 1:
                BigWin();
                break;
            case 2:
                SuperWin();
                break;
            case 3:
                MegaWin();
                break;
            case 4:
                UltraWin();
                break;
            case 5:
                JackpotWin();
                break;
        }
    }

    public void closeEffect()
    {
        if (tempCurrentBackgroundClip != null)
        {
            // DoBGM sets loop back to true, so the restored music loops again. Every lingering
            // WinEffectSound child is destroyed by name.
            DoBGM(tempCurrentBackgroundClip);
            foreach (Transform AudioObj in SoundEffectPool)
            {
                if (AudioObj.name == "WinEffectSound")
                {
                    Destroy(AudioObj.gameObject);
                }
            }
        }
        // Cleared even when nothing was saved, so the next effectWin captures whatever is playing
        // then.
        tempCurrentBackgroundClip = null;
    }
    #endregion
}

/// <summary>
/// 背景音樂的Class
/// </summary>
[System.Serializable]
public class TopLayer_BackgroundMusic
{
    public AudioClip BonusYouWin;
    public AudioClip BigWin;
    public AudioClip SuperWin;
    public AudioClip MegaWin;
    public AudioClip UltraWin;
    public AudioClip JackpotWin;

    /// <summary>
    /// DoBGM applies this value as the volume of every background track it starts.
    /// </summary>
    [Range(0, 1)]
    public float BGMax = 0.65f;
}
/// <summary>
/// 所有音效的Class
/// </summary>
[System.Serializable]
public class TopLayer_clips
{
    /// <summary>
    /// Each field is the settings block for one named wrapper method on TopLayer_AudioPool. A field
    /// with no clip makes that wrapper silent.
    /// </summary>
    public TopLayer_ClipSet PlatformStandard_Click;
    public TopLayer_ClipSet LvUp;
    public TopLayer_ClipSet VipUp;
    public TopLayer_ClipSet Wronging;
    public TopLayer_ClipSet Exit_Click;
    public TopLayer_ClipSet FirstLoging_Click;
    public TopLayer_ClipSet StoreMoney_Click;
    public TopLayer_ClipSet OpenGift_Click;
    public TopLayer_ClipSet ReceiveGift_Click;
    public TopLayer_ClipSet SendMessage_Click;
    public TopLayer_ClipSet DownMenu_Click;
    public TopLayer_ClipSet Buying_Click;
    public TopLayer_ClipSet Standard_Click;
    public TopLayer_ClipSet WinEffectSound;
    public TopLayer_ClipSet GiftEffectSound;
}
/// <summary>
/// 聲音設定檔整合Class
/// </summary>
[System.Serializable]
public class TopLayer_ClipSet
{
    /// <summary>
    /// DoSound copies these values onto a fresh AudioSource when it plays the sound.
    /// </summary>
    public AudioClip _clip;
    public bool Mute = false;
    public bool PlayOnAwake = false;
    public bool Loop = false;
    [Range(0, 1)]
    public int Priority = 0;
    [Range(0, 1)]
    public float Volume = 0.6f;
    [Range(0, 1)]
    public float Pitch = 1f;
}
