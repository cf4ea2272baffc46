/*
 * Sends line-bet or contest spin requests through the inherited send and hands spin responses to
 * the caller's callback. Responses to every other command are forwarded to FantasyService.
 */
using UnityEngine;
using System.Collections.Generic;

public class G7WebService : WebService
{
	public delegate void SpinCallBack(Dictionary<string, object> data);
	public event SpinCallBack spinCallBack;

	const int spinCommID = 10007;
	const int contestSpinCommID = 11999;

	void Awake()
	{
		onEvent += postResult;
	}

	public void seendSpin(long nowBet, SpinCallBack func)
	{
		Dictionary<string, string> _data = new Dictionary<string, string>();
		// Debug fields are sent only when a debug list is set; DebugRTP is "1" for normal spins
		// and "0" for contest spins.
		if (Fantasy.instance.DebugListStr != string.Empty)
		{
			_data.Add("DebugTest", Fantasy.instance.DebugListStr);
			_data.Add("DebugRTP", "1");
		}
		
		_data.Add("LineBet", nowBet.ToString());
		_data.Add("GameSetVersion", Tables.instance.gameSet.GameSetVersionInfo.ToString());
		URL = Fantasy.instance.data.mainURL;
		// Callbacks accumulate on the event, so every callback added before a response receives
		// that response.
		spinCallBack += func;
		send(spinCommID, _data);
	}

	public void seenContestSpin(SpinCallBack func)
	{
		Dictionary<string, string> _data = new Dictionary<string, string>();
		if (Fantasy.instance.DebugListStr != string.Empty)
		{
			_data.Add("DebugTest", Fantasy.instance.DebugListStr);
			_data.Add("DebugRTP", "0");
		}
		
		_data.Add("ContestEventID", Fantasy.instance.contestData.signUpInfo.ContestEventID.ToString());
		URL = Fantasy.instance.data.contestURL;
		spinCallBack += func;
		send(contestSpinCommID, _data);
	}

	void postResult (object data, long comm)
	{
		if (comm != spinCommID && comm != contestSpinCommID)
		{
			FantasyService.intstance.gameTransCommand(data, comm);
			return;
		}
		
		Dictionary<string, object> result = data as Dictionary<string, object>;
		
		// The event is cleared after one response, so each registered callback fires once.
		spinCallBack(result);
		spinCallBack = null;
	}
}
