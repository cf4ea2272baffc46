/*
 * Drives the settings panel: an on/off toggle for each child of the "Slider" object, a language
 * dropdown and a logout button. Toggle states are saved in PlayerPrefs under each slider's object
 * name and restored in OnEnable; every toggle except "Vibrate" also sets the audio value of the
 * same name. Choosing a different language stores it in Fantasy.instance.data and reloads the
 * start scene, and logout asks for confirmation through the shared message box before resetting
 * player data.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.EventSystems;

public class Setting : MonoBehaviour {

    Dropdown langList;
    public Button logout;
    public List<string> languageList = new List<string>();
    public List<string> languageNameStringList = new List<string>();
    public List<Text> sliderTextList = new List<Text>();
    static UnityEngine.Events.UnityAction<BaseEventData> rr;

    Dictionary<string, Slider> sliderDict = new Dictionary<string, Slider>();

    void Awake()
    {
        Transform itemSliders = transform.Find("Slider");
        for (int i = 0; i < itemSliders.childCount; ++i)
        {
            string itemName = itemSliders.GetChild(i).name;
            // Copied into loop-local variables so each click delegate captures its own name and
            // index rather than the final loop value.
            int sliderText = i;
            // The child name is the dictionary key, so two slider children with the same name make
            // Add throw.
            sliderDict.Add(itemName, itemSliders.GetChild(i).GetComponent<Slider>());
            UIEventListener UIEvent = itemSliders.GetChild(i).gameObject.AddComponent<UIEventListener>();
            UIEvent.OnClick += delegate { onClickSlider(itemName,sliderText); };
        }

        transform.Find("Button_x").GetComponent<Button>().onClick.AddListener(()=>
        {
            TopLayer_AudioPool.instance.Exit_Click();
            gameObject.SetActive(false);
        });

        langList = transform.Find("LangList").GetComponent<Dropdown>();
        langList.onValueChanged.AddListener((selectedItem)=>
        {
            TopLayer_AudioPool.instance.DownMenu_Click();
            onChangeLanguage(selectedItem);
        });

        logout.onClick.AddListener(logoutCheck);
    }

    void start()
    {
        EventTrigger eventTrigger = transform.Find("LangList").GetComponent<EventTrigger>();
        EventTrigger.Entry entry = new EventTrigger.Entry();
        entry.eventID = EventTriggerType.PointerClick;
        entry.callback.AddListener((data) => { TopLayer_AudioPool.instance.PlatformStandard_Click(); });
        eventTrigger.triggers.Add(entry);
    }

    void OnEnable()
    {
        updateLanguageDropDownList();

        foreach (KeyValuePair<string, Slider> itemSlider in sliderDict )
        {
            // GetInt returns 0 for a key never saved, so a toggle starts off until it has been
            // switched once.
            int value = PlayerPrefs.GetInt(itemSlider.Key);
            itemSlider.Value.value = (float)value;
        }

        // IndexOf gives -1 when the current language is not in languageList; a changed value fires
        // onValueChanged, which onChangeLanguage ignores when the language is the same.
        langList.value = languageList.IndexOf(Fantasy.instance.data.language);;
    }

    void updateLanguageDropDownList()
    {
        for (int i = 0; i < langList.options.Count; i++)
        {
            // On the first call the list is shorter than the options, so each raw option text, a
            // string-table id, is saved before being replaced by its translation; later calls
            // translate from the saved ids because the options then hold translated text.
            if (languageNameStringList.Count < langList.options.Count)
            {
                languageNameStringList.Add(new string(langList.options[i].text.ToCharArray()));
                langList.options[i].text = Tables.instance.stringTable.getString(langList.options[i].text);
            }
            else
            {
                langList.options[i].text = Tables.instance.stringTable.getString(languageNameStringList[i]);
            }
        }
    }


    void logoutCheck()
    {
        // Only asks for confirmation; logoutExecute runs as the message box callback.
        Layer.instance.messageBox.setMessageBox(
            Tables.instance.stringTable.getString("1900009"),
            true,
            new MessageBox.MsgEvent(logoutExecute),
            true
        );
    }

    void logoutExecute()
    {
        gameObject.SetActive(false);

        Fantasy.instance.playerDataReset();
        Fantasy.instance.enterStartScene();  
    }

    void onClickSlider(string item,int sliderNo)
    {
        TopLayer_AudioPool.instance.PlatformStandard_Click();
        // sliderNo indexes sliderTextList, so that list must follow the same child order as the
        // sliders.
        Slider slider = sliderDict[item];
        if (slider.value > 0.0f)
        {
            slider.value = 0.0f;
            sliderTextList[sliderNo].text = "Off";
            if (item != "Vibrate")
            {
                // Off sets the audio value to -80 and on sets it to 0; the Vibrate toggle changes
                // only its slider, label and saved state.
                AudioController.instance.setFloat(item, -80.0f);
            }
        }
        else
        {
            slider.value = 1.0f;
            sliderTextList[sliderNo].text = "On";
            if (item != "Vibrate")
            {
                AudioController.instance.setFloat(item, 0.0f);
            }
        }
        // Saved as 0 or 1, the only values the slider takes here, and read back in OnEnable.
        PlayerPrefs.SetInt(item, (int)slider.value);
    }

    public void switchLanguage(bool open)
    {
        Transform setTrans = transform.Find("LangList");
        Transform UITrans = transform.Find("UI");
        setTrans.gameObject.SetActive(open);
        UITrans.GetChild(0).gameObject.SetActive(open);
        UITrans.GetChild(4).gameObject.SetActive(open);
    }

    void onChangeLanguage(int selectIdx)
    {
        // Returns early when the chosen language is already active, so setting the dropdown value
        // does not reload the scene.
        if (languageList[selectIdx] == Fantasy.instance.data.language)
        {
            // on every switch scene, languageList.onValueChanged called.
            return;
        }

        string selectLanguage = languageList[selectIdx];
        string nowSceneName = Fantasy.instance.getSceneName();
        Fantasy.instance.data.language = selectLanguage;
        Fantasy.instance.enterStartScene();

    }
}
