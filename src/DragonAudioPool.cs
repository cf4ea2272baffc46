using System.Collections;
using UnityEngine;
using UnityEngine.Audio;

/// <summary>
/// G10's sounds: each sound effect plays on its own child object under this transform, named after its clip key; the
/// background music plays on the Fantasy instance's AudioSource.
/// </summary>
public class DragonAudioPool : MonoBehaviour
{
    private AudioMixerGroup SoundEffectOutput; // 音效輸出
    public DragonGameClips _clips;
    public AudioSource Background;
    private Transform SoundEffectPool;

    void Awake()
    {
        SoundEffectPool = transform;
        Background = Fantasy.instance.GetComponent<AudioSource>();
        SoundEffectOutput = AudioController.instance.audioMixer.FindMatchingGroups("Sound")[0];
    }

    /// <summary>
    /// A ClipSet without a clip creates no object; a non-looping one is removed after clip.length seconds.
    /// </summary>
    public void DoSound(ClipSet _clone, string _cloneName)
    {
        if (_clone._clip == null)
            return;
        GameObject _AudioObject = new GameObject();
        AudioSource _AudioSource = _AudioObject.AddComponent<AudioSource>();
        _AudioObject.transform.SetParent(SoundEffectPool, false);
        _AudioObject.transform.name = _cloneName == null ? _clone._clip.name : _cloneName;
        _AudioSource.outputAudioMixerGroup = SoundEffectOutput;
        _AudioSource.clip = _clone._clip;
        _AudioSource.mute = _clone.Mute;
        _AudioSource.playOnAwake = _clone.PlayOnAwake;
        _AudioSource.loop = _clone.Loop;
        _AudioSource.priority = _clone.Priority;
        _AudioSource.volume = _clone.Volume;
        _AudioSource.pitch = _clone.Pitch;
        _AudioSource.Play();
        if (!_clone.Loop)
            StartCoroutine(CloneClear(_AudioObject, _AudioSource.clip.length));
    }

    IEnumerator CloneClear(GameObject _clone, float WaitTime)
    {
        yield return new WaitForSeconds(WaitTime);
        if (_clone != null)
            Destroy(_clone);
    }

    public void Btn_Spin()
    {
        DoSound(_clips.Spin, "Spin");
    }

    public void Stop_wheel()
    {
        DoSound(_clips.Stop_wheel, "Stop_wheel");
    }

    public void Bonus()
    {
        DoSound(_clips.Bonus, "Bonus");
    }

    public void JP()
    {
        DoSound(_clips.JP, "JP");
    }

    public void ReSpin()
    {
        DoSound(_clips.ReSpin, "ReSpin");
    }

    /// <summary>
    /// The sound of the big symbol of that symbol (0 to 3).
    /// </summary>
    public void BigSymbolSound(int type)
    {
        DoSound(_clips.BigSymbol[type], "BigSymbol");
    }
}
