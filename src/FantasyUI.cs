using UnityEngine;

/// <summary>
/// Both Unity callbacks are empty, so this component has no runtime effect.
/// </summary>
public class FantasyUI : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{

	}

	// Update is called once per frame
	void Update ()
	{

	}
}
