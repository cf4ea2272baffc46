using UnityEngine;
using UnityEngine.Audio;

/// <summary>
/// G11's sounds and music. Each sound effect plays on its own child object under this transform, named after
/// the sound so that it can be stopped by that name; the music plays on its own AudioSource.
/// </summary>
public class Game11AudioPool : MonoBehaviour
{
    private AudioMixerGroup SoundEffectOutput; // 音效輸出
    public AudioSource BackgRoundMusic;
    public ClipSet BtnSpinSound;        //SPIN按鈕, 增減押注
    public ClipSet JPSound;             //JP符號
    public ClipSet AutoWinSound;        //自動轉贏線
    public ClipSet WinCoinSound;        //贏分
    public ClipSet CountDownSound;      //幸運轉盤倒數
    public ClipSet WheelSpinSound;      //幸運轉盤轉動
    public ClipSet WheelClickSound;     //幸運轉盤按下
    public ClipSet WinEffectSound;      //大獎特效

    void Awake()
    {
        SoundEffectOutput = AudioController.instance.audioMixer.FindMatchingGroups("Sound")[0];
    }

    void DoSound(ClipSet _clone, string _cloneName)
    {
        // A ClipSet without a clip creates no object.
        if (_clone._clip == null)
        {
            return;
        }
        GameObject _AudioObject = new GameObject(_cloneName);
        AudioSource _AudioSource = _AudioObject.AddComponent<AudioSource>();
        _AudioObject.transform.SetParent(transform, false);
        _AudioSource.outputAudioMixerGroup = SoundEffectOutput;
        _AudioSource.clip = _clone._clip;
        _AudioSource.mute = _clone.Mute;
        _AudioSource.playOnAwake = _clone.PlayOnAwake;
        _AudioSource.loop = _clone.Loop;
        _AudioSource.priority = _clone.Priority;
        _AudioSource.volume = _clone.Volume;
        _AudioSource.pitch = _clone.Pitch;
        _AudioSource.Play();
        // A looping sound stays until it is stopped; any other is removed once its clip has played.
        if (!_clone.Loop)
        {
            Destroy(_AudioObject, _AudioSource.clip.length);
        }
    }

    public void Btn_Spin()
    {
        DoSound(BtnSpinSound, "Btn_Spin");
    }

    public void JPSymbol()
    {
        DoSound(JPSound, "JPSymbol");
    }

    public void AUTOWIN()
    {
        DoSound(AutoWinSound, "AUTOWIN");
    }

    public void winCoin()
    {
        DoSound(WinCoinSound, "winCoin");
    }

    public void countDown()
    {
        DoSound(CountDownSound, "countDown");
    }

    public void LuckyWheelOnSpin()
    {
        DoSound(WheelSpinSound, "LuckyWheelOnSpin");
    }

    public void LuckyWheelClick()
    {
        DoSound(WheelClickSound, "LuckyWheelClick");
    }

    public void WinEffect()
    {
        BackgRoundMusic.Pause();
        DoSound(WinEffectSound, "WinEffect");
    }

    /// <summary>
    /// Stops the win effect's sound when the effect closes.
    /// </summary>
    public void closeEffect()
    {
        foreach (Transform child in transform)
        {
            if (child.name == "WinEffect")
            {
                Destroy(child.gameObject);
            }
        }
    }
}
