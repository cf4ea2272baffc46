/*
 * Sends a normal or contest spin request and passes its reply to the handler given with it. Each
 * send fills a form, adding the debug fields only when a debug list is set, points URL at the
 * matching server and adds the handler. postResult, hooked to onEvent in Awake, passes the replies
 * of other commands on to the shared service.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class G10WebService : WebService
{
    private const int spinCommID = 10010;//免費轉動
    private const int contestSpinCommID = 11999;//好玩轉動
    public delegate void SpinCallBack(Dictionary<string, System.Object> data);//回傳事件
    public event SpinCallBack spinCallBack;

    void Awake()
    {
        // Every reply this service gets comes through postResult.
        onEvent += postResult;
    }

    public void seendSpin(long nowBet, SpinCallBack func)
    {
        Dictionary<string, string> wwwForm = new Dictionary<string, string>();
        if (Fantasy.instance.DebugListStr != string.Empty)
        {
            wwwForm.Add("DebugTest", Fantasy.instance.DebugListStr);
            wwwForm.Add("DebugRTP", "0");
        }
        wwwForm.Add("LineBet", nowBet.ToString());
        wwwForm.Add("GameSetVersion", Tables.instance.gameSet.GameSetVersionInfo.ToString());
        URL = Fantasy.instance.data.mainURL;
        // Added handlers are called once and then cleared in postResult.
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
        // A contest spin sends no bet or game set version, only the event it was signed up for.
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
        // A reply that is not a dictionary reaches the handler as null, a failed bet.
        spinCallBack(data as Dictionary<string, System.Object>);
        // Clearing after the call keeps a handler from hearing a later spin's reply.
        spinCallBack = null;
    }
}
