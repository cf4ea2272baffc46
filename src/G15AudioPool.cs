/*
 * Each sound effect is built on a new child object with its ClipSet's mixer group, volume, pitch
 * and other settings. A non-looping effect is destroyed after its clip's length. The music has no
 * fade, and MainGame restarts it with looping on.
 */
using UnityEngine;
using UnityEngine.Audio;

/// <summary>
/// G15's music and sounds. Each sound effect plays on its own child object under this transform;
/// the music plays on the AudioSource of the Fantasy instance.
/// </summary>
public class G15AudioPool : MonoBehaviour
{
    private AudioMixerGroup SoundEffectOutput;
    private AudioSource Background;
    public AudioClip MainGameBGM;
    public ClipSet Standard_Click, Chips, Countdown, DealCard, TurnoverCard, DrawCard, Win, Lose;

    void Awake()
    {
        Background = Fantasy.instance.GetComponent<AudioSource>();
        // This takes the first mixer group whose path matches "Sound".
        SoundEffectOutput = AudioController.instance.audioMixer.FindMatchingGroups("Sound")[0];
    }

    void DoSound(ClipSet _clone, string _cloneName)
    {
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
        // Only non-looping effects get a timed Destroy, so a looping effect keeps its object.
        if (!_clone.Loop)
        {
            Destroy(_AudioObject, _AudioSource.clip.length);
        }
    }

    /// <summary>
    /// The table's music, from the start.
    /// </summary>
    public void MainGame()
    {
        // The clip restarts from the beginning even if it is already playing.
        Background.clip = MainGameBGM;
        Background.loop = true;
        Background.Play();
    }

    public void SE_Standard_Click() { DoSound(Standard_Click, "SE_Standard_Click"); }
    public void SE_Chips() { DoSound(Chips, "SE_Chips"); }
    public void SE_Countdown() { DoSound(Countdown, "SE_Countdown"); }
    public void SE_DealCard() { DoSound(DealCard, "SE_DealCard"); }
    public void SE_TurnoverCard() { DoSound(TurnoverCard, "SE_TurnoverCard"); }
    public void SE_DrawCard() { DoSound(DrawCard, "SE_DrawCard"); }
    public void SE_Win() { DoSound(Win, "SE_Win"); }
    public void SE_Lose() { DoSound(Lose, "SE_Lose"); }
}
