using UnityEngine;
using UnityEngine.Audio;

/// <summary>
/// Holds the game's audio mixer. The mixer's exposed volumes "Music" and "Sound" are set here
/// (0 on, -80 muted) and kept by the mixer; at start they follow the on/off saved by the settings window.
/// </summary>
public class AudioController : MonoBehaviour
{
    public static AudioController instance;

    public AudioMixer audioMixer;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        setFloat("Music", PlayerPrefs.GetInt("Music", 1) > 0 ? 0.0f : -80.0f);
        setFloat("Sound", PlayerPrefs.GetInt("Sound", 1) > 0 ? 0.0f : -80.0f);
    }

    public void setFloat(string name, float value)
    {
        audioMixer.SetFloat(name, value);
    }
}
