using UnityEngine;

[System.Serializable]
public class G9SlotGameBackgroundMusic
{
    public AudioClip MainGameBGM;

    public AudioClip BonusGameBGM;

    [Range(0, 1)]
    public float BGMax = 0.65f;
}
