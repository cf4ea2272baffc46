/*
 * Sends spin requests to the server and routes the replies. Each request method fills a string
 * dictionary, sets URL for a normal or contest spin, and adds the caller's callback to
 * spinCallBack before sending. postResult, hooked to onEvent in Awake, handles every reply.
 * Non-spin commands are forwarded to FantasyService.
 */
using System.Collections.Generic;
public class G14WebService : WebService
{
    private const int spinCommID = 10014;
    private const int contestSpinCommID = 11999;

    public delegate void SpinCallBack(Dictionary<string, object> data);
    public event SpinCallBack spinCallBack;

    // Use this for initialization
    void Awake()
    {
        onEvent += postResult;
    }

    public void seendSpin(long nowBet, SpinCallBack func)
    {
        Dictionary<string, string> lsData = new Dictionary<string, string>();
		// Debug fields are added only when a debug list is set; DebugRTP is "1" here and "0" for
		// contest spins.
		if (Fantasy.instance.DebugListStr != string.Empty) {
			lsData.Add("DebugTest", Fantasy.instance.DebugListStr);
			lsData.Add("DebugRTP", "1");
		}
        lsData.Add("LineBet", nowBet.ToString());
        lsData.Add("GameSetVersion", Tables.instance.gameSet.GameSetVersionInfo.ToString());
        URL = Fantasy.instance.data.mainURL;

        // Callbacks accumulate with +=. All callbacks added since the last result are invoked
        // together, then cleared in postResult.
        this.spinCallBack += func;
        this.send(spinCommID, lsData);
    }

    public void seenContestSpin(SpinCallBack func)
    {
        Dictionary<string, string> lsData = new Dictionary<string, string>();
		if (Fantasy.instance.DebugListStr != string.Empty) {
			lsData.Add("DebugTest", Fantasy.instance.DebugListStr);
			lsData.Add("DebugRTP", "0");
		}
        lsData.Add("ContestEventID", Fantasy.instance.contestData.signUpInfo.ContestEventID.ToString());
        URL = Fantasy.instance.data.contestURL;

        this.spinCallBack += func;
        this.send(contestSpinCommID, lsData);
    }

    /// <summary>
    /// 取得Server 端回傳資料
    /// </summary>
    private void postResult(object data, long comm)
    {
        if (comm != spinCommID && comm != contestSpinCommID)
        {
            FantasyService.intstance.gameTransCommand(data, comm);
            return;
        }

        // If the reply is not a Dictionary<string, object>, callbacks receive null.
        Dictionary<string, object> dicData = data as Dictionary<string, object>;
        spinCallBack(dicData);
        spinCallBack = null;
    }
}
