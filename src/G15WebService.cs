/*
 * Sends this game's requests through the WebService base and routes the replies. Every send method
 * records the command id in spinCommID, builds a string dictionary of parameters, points URL at
 * the main URL and calls send. Replies arrive through onEvent, which Awake hooks up.
 * post15GetCommandResult picks the command id out of each reply and starts
 * mainGame.webResultIDChange with that id and the full reply.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;


public class G15WebService : WebService {

    const int contestSpinCommID = 11999;
    /// <summary>
    /// Overwritten by every send method, so it holds the id of the most recent request.
    /// </summary>
    private int spinCommID = 10011;
    public G15MainGame mainGame;

    public delegate IEnumerator CoroutineBackEvent(Dictionary<string, System.Object> data);
    public delegate void CallBackEvent(Dictionary<string, System.Object> data);
    public event CoroutineBackEvent coroutineBackEvent = null;
    public event CallBackEvent callBackEvent = null;

    void Awake()
    {
        onEvent += new PostEvent(post15GetCommandResult);
        // G15MainGame must sit on the same GameObject, since replies are handed to it.
        mainGame = GetComponent<G15MainGame>();
    }

    /// <summary>
    /// 請求結束遊戲
    /// </summary>
    public void sendLeaveGame(int CommID)
    {
        spinCommID = CommID;
        Dictionary<string, string> d = new Dictionary<string, string>();
        // The URL is reread on every request, so a change to the main URL applies to the next
        // send.
        URL = Fantasy.instance.data.mainURL;
        send(spinCommID, d);
    }

    /// <summary>
    /// 切桌用的函數
    /// </summary>
    public void sendChangTable(int ChangTableNum,int CommID)
    {
        spinCommID = CommID;
        Dictionary<string, string> d = new Dictionary<string, string>();
        d.Add("SelectLevel", ChangTableNum.ToString());
        URL = Fantasy.instance.data.mainURL;
        send(spinCommID, d);
    }

    /// <summary>
    /// 發送下注的字典
    /// </summary>
    public void sendAreaBet(string areaBetCoin,int CommID)
    {
        spinCommID = CommID;
        Dictionary<string, string> d = new Dictionary<string, string>();
        d.Add("Bet", areaBetCoin);
        // DebugTest is added only when the debug string is non-empty.
        if (Fantasy.instance.DebugListStr != string.Empty)
        {
            d.Add("DebugTest", Fantasy.instance.DebugListStr);
        }
        URL = Fantasy.instance.data.mainURL;
        send(spinCommID, d);
    }

    /// <summary>
    /// 發送自動跟隨的字典
    /// </summary>
    public void sendAutoMode(int Mode,int Round,int area,int CommID)
    {
        spinCommID = CommID;
        Dictionary<string, string> d = new Dictionary<string, string>();
        // All numeric parameters travel as decimal strings.
        d.Add("AutoBet", Mode.ToString());
        d.Add("AutoBetRound", Round.ToString());
        d.Add("BankerOrPlayer", area.ToString());
        URL = Fantasy.instance.data.mainURL;
        send(spinCommID, d);
    }

    /// <summary>
    /// 送出明鏡跟隨的字典
    /// </summary>
    public void sendMirrorMode(int Round,long GID, int CommID)
    {
        spinCommID = CommID;
        Dictionary<string, string> d = new Dictionary<string, string>();
        d.Add("mirrorBetRound", Round.ToString());
        d.Add("mirrorBet", GID.ToString());
        URL = Fantasy.instance.data.mainURL;
        send(spinCommID, d);
    }

    public void enterBaccarat(CallBackEvent func, int CommID)
    {
        Debug.Log("傳送百家樂進場等待進場~~~~~~~~~~~~~~~~~~~");
        spinCommID = CommID;
        Dictionary<string, string> d = new Dictionary<string, string>();
        URL = Fantasy.instance.data.mainURL;
        send(spinCommID, d);
    }

    public void updeteBaccarat(CallBackEvent func, int CommID)
    {
        spinCommID = CommID;
        Dictionary<string, string> d = new Dictionary<string, string>();
        URL = Fantasy.instance.data.mainURL;
        send(spinCommID, d);
    }

    public void coroutineSend(CoroutineBackEvent func, int CommID)
    {
        spinCommID = CommID;
        Dictionary<string, string> d = new Dictionary<string, string>();
        URL = Fantasy.instance.data.mainURL;
        send(spinCommID, d);
    }

    private void post15GetCommandResult(object data, long comm)
    {
        // Fallback id used when the reply has no usable OuputComm.Comm, for example when OuputComm
        // is an empty dictionary.
        int bigCommand = 12001;

        Dictionary<string, System.Object> dic = data as Dictionary<string, System.Object>;


        // key存在，無資料
        if (dic.Count == 1)
        {
            return;
        }
        
        try
        {
            Dictionary<string, System.Object> server = (Dictionary<string, System.Object>)dic["OuputComm"];
            if (server.Count > 0)
            {
                // The value is unboxed to long before narrowing; unboxing a boxed long straight to
                // int would throw InvalidCastException.
                bigCommand = (int)(long)server["Comm"];
            }
        }
        catch
        {
            // A missing key lands here; the warning is logged and processing continues with the
            // fallback id.
            Debug.LogWarning("沒有的comm" + comm);
        }
        StartCoroutine(mainGame.webResultIDChange(bigCommand,dic));
    }

}
