/*
 * Inspector-editable background music clips per game state and a 0–1 maximum volume.
 */
using UnityEngine;

[System.Serializable]
public class G14SlotGameBackgroundMusic
{
    public AudioClip MainGameBGM;
    public AudioClip FreeGameBGM;
    public AudioClip ChoseGameBGM;
    public AudioClip WinEffectBGM;
    [Range(0,1)]
    public float BGMax = 0.65f;
}
