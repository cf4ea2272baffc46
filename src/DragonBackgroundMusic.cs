/*
 * Groups background music clips with a 0–1 volume cap, set in Unity's inspector.
 */
using UnityEngine;

[System.Serializable]
public class DragonBackgroundMusic  
{
	public AudioClip MainGameBGM;
	public AudioClip BonusGameBGM;
	public AudioClip LoadingBGM;

	[Range(0.0f,1.0f)]
	public float BGMax = 0.65f;
}
