/*
 * Sends spin requests for normal or contest play and routes replies through the base WebService
 * onEvent. A reply to either spin command goes to the callbacks queued by the send call, which are
 * then cleared. Any other command is passed on to FantasyService.
 */
using UnityEngine;
using System.Collections.Generic;

public class G3WebService : WebService {
	/// <summary>
	/// Command ids that postResult treats as spin replies; every other id is handed to
	/// gameTransCommand.
	/// </summary>
	const int spinCommID = 10003;
	const int contestSpinCommID = 11999;

	public delegate void SpinCallBack(Dictionary<string, object> data);

	public event SpinCallBack spinCallBack;

	/// <summary>
	/// Hooks postResult to the base class event, so replies arriving before Awake has run never
	/// reach it.
	/// </summary>
	private void Awake(){
		onEvent += postResult;
	}
	
	public void seendSpin(long nowBet, SpinCallBack func) {
		Dictionary<string, string> param = new Dictionary<string, string>();
		// The debug fields are added only when a debug list is set; DebugRTP is then always "0".
		if (Fantasy.instance.DebugListStr != string.Empty)
		{
			param.Add("DebugTest", Fantasy.instance.DebugListStr);
			param.Add("DebugRTP", "0");
		}
		param.Add("LineBet", nowBet.ToString());
		param.Add("GameSetVersion", Tables.instance.gameSet.GameSetVersionInfo.ToString());
		URL = Fantasy.instance.data.mainURL;
		// Callbacks are added with +=, so every callback queued before a reply arrives runs on
		// that one reply.
		this.spinCallBack += func;
		send(spinCommID, param);
	}

	public void seenContestSpin(SpinCallBack func)
	{
		Dictionary<string, string> param = new Dictionary<string, string>();
		if (Fantasy.instance.DebugListStr != string.Empty)
		{
			param.Add("DebugTest", Fantasy.instance.DebugListStr);
			param.Add("DebugRTP", "0");
		}
		param.Add("ContestEventID", Fantasy.instance.contestData.signUpInfo.ContestEventID.ToString());
		URL = Fantasy.instance.data.contestURL;
		this.spinCallBack += func;
		send(contestSpinCommID, param);
	}

	void postResult(object data, long comm){
		if (comm != spinCommID && comm != contestSpinCommID)
		{
			FantasyService.intstance.gameTransCommand (data, comm);
			return;
		}
		var resultData = data as Dictionary<string, object>;
		int _getComm = (int)comm;
		spinCallBack (resultData);
		// Clearing after the call makes each queued callback run once, for a single reply.
		spinCallBack = null;
	}
}
