/*
 * Shows only the info page object that matches the current language setting: index 0 for zhTW, 1
 * for zhCN and 2 for EN; any other code leaves all of them hidden.
 */
using System.Collections.Generic;
using UnityEngine;

public class G5InfoPage : MonoBehaviour {

    public List<GameObject> languageObjList;

	void Awake ()
	{
	
	}

    void Start()
    {
		changeInfoLanguage ();

    }

    public void changeInfoLanguage()
    {
        string language = Fantasy.instance.data.language;

        foreach(GameObject o in languageObjList)
        {
            o.SetActive(false);
        }

        if( language == "zhTW")
        {
            languageObjList[0].SetActive(true);
        }
        else if (language == "zhCN")
        {
            languageObjList[1].SetActive(true);
        }
        else if(language == "EN")
        {
            languageObjList[2].SetActive(true);
        }
    }
}
