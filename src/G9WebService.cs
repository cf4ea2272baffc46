/*
 * Each send adds its callback to spinCallBack, sets the base URL and sends the form. postResult
 * then calls every callback added before the reply and clears the event, so a callback serves one
 * reply only. Awake subscribes postResult to onEvent, so it must run before any send.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// G9's spin and contest spin. Both replies go to spinCallBack; all other commands go to the shared handler.
/// </summary>
public class G9WebService : WebService
{
    private const int spinCommID = 10009;//轉動
    private const int contestSpinCommID = 11999;//好玩轉動
    public delegate void SpinCallBack(Dictionary<string, System.Object> data);//回傳事件
    public event SpinCallBack spinCallBack;

    void Awake()
    {
        onEvent += postResult;
    }

    /// <summary>
    /// G9 sends its whole bet as LineBet.
    /// </summary>
    public void seendSpin(long nowBet, SpinCallBack func)
    {
        Dictionary<string, string> wwwForm = new Dictionary<string, string>();
        if (Fantasy.instance.DebugListStr != string.Empty)
        {
            wwwForm.Add("DebugTest", Fantasy.instance.DebugListStr);
            // The normal spin sends DebugRTP as "1", while the contest spin sends "0".
            wwwForm.Add("DebugRTP", "1");
        }
        wwwForm.Add("LineBet", nowBet.ToString());
        wwwForm.Add("GameSetVersion", Tables.instance.gameSet.GameSetVersionInfo.ToString());
        // A normal spin goes to mainURL and a contest spin to contestURL, and the URL is set again
        // on every send.
        URL = Fantasy.instance.data.mainURL;
        spinCallBack += func;
        send(spinCommID, wwwForm);
    }

    /// <summary>
    /// 好玩遊戲轉動
    /// </summary>
    public void seenContestSpin(SpinCallBack func)
    {
        Dictionary<string, string> wwwForm = new Dictionary<string, string>();
        if (Fantasy.instance.DebugListStr != string.Empty)
        {
            wwwForm.Add("DebugTest", Fantasy.instance.DebugListStr);
            wwwForm.Add("DebugRTP", "0");
        }
        // A contest spin carries no bet, only the contest event id from the sign-up.
        wwwForm.Add("ContestEventID", Fantasy.instance.contestData.signUpInfo.ContestEventID.ToString());
        URL = Fantasy.instance.data.contestURL;
        spinCallBack += func;
        send(contestSpinCommID, wwwForm);
    }

    void postResult(System.Object data, long comm)
    {
        if (comm != spinCommID && comm != contestSpinCommID)
        {
            FantasyService.intstance.gameTransCommand(data, comm);
            return;
        }
        spinCallBack(data as Dictionary<string, System.Object>);
        // Cleared after the call so the callbacks of the next spin start fresh.
        spinCallBack = null;
    }
}
