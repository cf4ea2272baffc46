/*
 * Inspector settings: the two background clips and the fade-up's top volume.
 */
using UnityEngine;

[System.Serializable]
public class SlotGameBackgroundMusic
{
	public AudioClip MainGameBGM;
	public AudioClip BonusGameBGM;
	[Range(0, 1)]
	public float BGMax = 0.65f;
}
