/*
 * Sets the attached Text once, at Start, to the inspector string for the current language code
 * "EN", "zhTW" or "zhCN". Any other code leaves the text unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

public class NoTableLanguageSwitchObject : MonoBehaviour
{
	public string EN;
	public string zhTW;
	public string zhCN;
	// Use this for initialization
	void Start ()
	{
		switch (Fantasy.instance.data.language)
		{
			case "EN":
				gameObject.GetComponent<Text>().text = EN;
				break;
			case "zhTW":
				gameObject.GetComponent<Text>().text = zhTW;
				break;
			case "zhCN":
				gameObject.GetComponent<Text>().text = zhCN;
				break;
		}
	}
}
