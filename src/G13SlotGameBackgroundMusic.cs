/*
 * Holds main and bonus music clips plus a 0–1 volume cap.
 */
using UnityEngine;

[System.Serializable]
public class G13SlotGameBackgroundMusic
{
    public AudioClip MainGameBGM;

    public AudioClip BonusGameBGM;

    [Range(0, 1)]
    public float BGMax = 0.65f;
}
