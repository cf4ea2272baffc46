using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Empty component. PlayerInfoUI only checks whether its GameObject is active.
/// </summary>
public class AchievementPage : MonoBehaviour {

	// Use this for initialization

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
