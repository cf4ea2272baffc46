/*
 * Sets the attached Text to the string-table entry keyed by TextStringTableNo, once at Start and
 * again whenever ReloadLanguage is called. An empty key leaves the text untouched.
 */
using UnityEngine;
using UnityEngine.UI;

public class LanguageSwitchObject : MonoBehaviour
{
	public string TextStringTableNo;
	// Use this for initialization
	void Start ()
	{
		if (TextStringTableNo.Length > 0)
		{
			gameObject.GetComponent<Text>().text = Tables.instance.stringTable.getString(TextStringTableNo);
		}
	}

	public void ReloadLanguage()
	{
		if (TextStringTableNo.Length > 0)
		{
			gameObject.GetComponent<Text>().text = Tables.instance.stringTable.getString(TextStringTableNo);
		}
	}
}
