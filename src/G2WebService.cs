/*
 * Sends spin requests and routes their replies. Each send method builds string parameters, picks
 * the main or contest URL, adds the caller's callback to spinCallBack and posts a command.
 * postResult, hooked to the base-class event in Awake, passes spin replies to the registered
 * callbacks and clears them, and forwards every other command to FantasyService.
 */
using UnityEngine;
using System.Collections.Generic;


public class G2WebService : WebService {

    public delegate void SpinCallBack(Dictionary<string, object> data);
    /// <summary>
    /// Callbacks stay registered only until the next spin reply, which clears them all.
    /// </summary>
    public event SpinCallBack spinCallBack;
    private const int spinCommID = 10002;
    private const int contestSpinCommID = 11999;

    void Awake()
    {
        onEvent += postResult;
    }

    public void seendSpin(long nowBet, SpinCallBack func)
    {
        Dictionary<string, string> tmpInfo = new Dictionary<string, string>();
        // Debug parameters are added only when DebugListStr is non-empty.
        if (Fantasy.instance.DebugListStr != string.Empty)
        {
            tmpInfo.Add("DebugTest", Fantasy.instance.DebugListStr);
            tmpInfo.Add("DebugRTP", "0");
        }

        tmpInfo.Add("LineBet", nowBet.ToString());
        tmpInfo.Add("GameSetVersion", Tables.instance.gameSet.GameSetVersionInfo.ToString());

        URL = Fantasy.instance.data.mainURL;
        spinCallBack += func;
        send(spinCommID, tmpInfo);
    }

    public void seenContestSpin(SpinCallBack func)
    {
        Dictionary<string, string> tmpInfo = new Dictionary<string, string>();
        if (Fantasy.instance.DebugListStr != string.Empty)
        {
            tmpInfo.Add("DebugTest", Fantasy.instance.DebugListStr);
            tmpInfo.Add("DebugRTP", "0");
        }

        tmpInfo.Add("ContestEventID", Fantasy.instance.contestData.signUpInfo.ContestEventID.ToString());

        URL = Fantasy.instance.data.contestURL;
        spinCallBack += func;
        send(contestSpinCommID, tmpInfo);
    }

    private void postResult(object data, long comm)
    {
        // Replies whose command is not one of the two spin commands go to FantasyService instead
        // of the spin callbacks.
        if (comm != spinCommID && comm != contestSpinCommID)
        {
            FantasyService.intstance.gameTransCommand(data, comm);
            return;
        }

        // The cast gives null for a reply that is not a dictionary, and the callbacks check for
        // that.
        Dictionary<string, object> tmpInfo = data as Dictionary<string, object>;
        
        spinCallBack(tmpInfo);
        spinCallBack = null;

    }
}
