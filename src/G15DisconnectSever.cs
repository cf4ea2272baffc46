/*
 * Shows a disconnect notice panel, whose button only hides the panel again. disconnectLeave, run
 * as a coroutine, shows the panel and waits three seconds. It then changes the text, loads the
 * lobby, sends the G15leave command and closes the top info UI.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class G15DisconnectSever : MonoBehaviour
{
    public Button disconnectBtn;
    public Text disconnectText;
    void Start()
    {
        disconnectText = transform.Find("Text").GetComponent<Text>();
        disconnectBtn = transform.Find("Button").GetComponent<Button>();
        disconnectBtn.onClick.AddListener(() => { gameObject.SetActive(false); });
        disconnectText.text = Tables.instance.stringTable.getString("122");
    }
    public IEnumerator disconnectLeave()
    {

        gameObject.SetActive(true);
        yield return new WaitForSeconds(3.0f);
        disconnectText.text = "連線逾時 請重新進入遊戲";
        Loading.instance.loadFantasyLobby();
        FantasyService.intstance.sendCommand(FantasyEnum.eC2S.G15leave,null,true);
        Layer.instance.topInfo.closeUI();
        Debug.LogWarning("我做的!!不要懷疑");
    }
}
