/*
 * Sends spin requests to the server and hands each spin reply to the callback passed in; normal
 * and contest spins differ in command ID, server URL and request fields. The base class raises
 * onEvent with each reply, and postResult routes spin replies to the pending callback and forwards
 * every other command to FantasyService.
 */
using System.Collections.Generic;
using UnityEngine;

public class G6WebService : WebService
{
    public delegate void SpinCallBack(Dictionary<string, object> data);
    public event SpinCallBack spinCallBack;

    const int spinCommID  = 10006;
	const int contestSpinCommID = 11999;

	void Awake()
    {
        onEvent += new PostEvent(postResult);
    }
    #region Command
    public void seendSpin(long nowBet, SpinCallBack func)
    {
		Dictionary<string, string> value = new Dictionary<string, string>();
		
		if(Fantasy.instance.DebugListStr != string.Empty)
		{
			value.Add("DebugTest", Fantasy.instance.DebugListStr);
			value.Add("DebugRTP", "1");
		}
		
		value.Add("LineBet", nowBet.ToString()); 

		value.Add("GameSetVersion", Tables.instance.gameSet.GameSetVersionInfo.ToString());
        URL = Fantasy.instance.data.mainURL;
        // Handlers are added, not replaced; postResult fires all of them and then clears them when
        // the reply arrives.
        spinCallBack += func;
        send(spinCommID, value);
    }
    
    public void seenContestSpin(SpinCallBack func)
    {
		Dictionary<string, string> value = new Dictionary<string, string>();
		
		if(Fantasy.instance.DebugListStr != string.Empty)
		{
			value.Add("DebugTest", Fantasy.instance.DebugListStr);
			value.Add("DebugRTP", "0");
		}

		value.Add("ContestEventID", Fantasy.instance.contestData.signUpInfo.ContestEventID.ToString());
        URL = Fantasy.instance.data.contestURL;
        spinCallBack += func;
        send(contestSpinCommID, value);
    }
    #endregion

    void postResult(object data, long comm)
	{
		if (comm == spinCommID || comm == contestSpinCommID) 
		{
			// A reply that is not a string-to-object dictionary reaches the callback as null.
			Dictionary<string, object> value = data as Dictionary<string, object>;

			spinCallBack(value);
			spinCallBack = null;
		}
		else
		{
			FantasyService.intstance.gameTransCommand(data, comm);
		}
    }

}
