/*
 * Sends G4's spin and contest spin requests and routes the replies. A reply to either spin command
 * goes to the callbacks on spinCallBack, and any other command goes to FantasyService's shared
 * handler. Every callback added before a reply fires on that reply and is then dropped.
 */
using UnityEngine;
using System.Collections.Generic;

public class G4WebService : WebService
{

    public delegate void SpinCallBack(Dictionary<string, object> data);
    public event SpinCallBack spinCallBack;
    const int spinCommID = 10004;
    const int contestSpinCommID = 11999;

    private void Awake()
    {
        // Replies reach postResult only through this subscription, so Awake must run before any
        // send.
        base.onEvent += postResult;
    }

    public void seendSpin(long nowBet, SpinCallBack func)
    {
        Dictionary<string, string> data = new Dictionary<string, string>();
        if(Fantasy.instance.DebugListStr!=string.Empty)
        {
            data.Add("DebugTest", Fantasy.instance.DebugListStr);
            data.Add("DebugRTP", "0");
        }
        data.Add("LineBet", nowBet.ToString());
        data.Add("GameSetVersion", Tables.instance.gameSet.GameSetVersionInfo.ToString());
        // Each request sets the base URL first: slotURL for a normal spin, contestURL for a
        // contest spin.
        base.URL = Fantasy.instance.data.slotURL;
        spinCallBack += func;       
        send(spinCommID, data);
    }

    /// <summary>
    /// 比賽轉frame
    /// </summary>
    /// <param name="func"></param>
    public void seenContestSpin(SpinCallBack func)
    {
        Dictionary<string, string> data = new Dictionary<string, string>();
        if (Fantasy.instance.DebugListStr != string.Empty)
        {
            data.Add("DebugTest", Fantasy.instance.DebugListStr);
            data.Add("DebugRTP", "0");
        }
        // A contest spin sends no bet, only the event id from the sign-up.
        data.Add("ContestEventID", Fantasy.instance.contestData.signUpInfo.ContestEventID.ToString());
        base.URL = Fantasy.instance.data.contestURL;
        spinCallBack += func;
        send(contestSpinCommID , data);
    }

    

    private void postResult(object data, long comm)
    {

        if (comm != spinCommID && comm != contestSpinCommID)
        {
            FantasyService.intstance.gameTransCommand(data, comm);
            return;
        }
        
        Dictionary<string, object> d = data as Dictionary<string, object>;

       
        spinCallBack(d);        
        // Cleared so the next spin's callbacks do not stack on this one's.
        spinCallBack = null;
    }
}
