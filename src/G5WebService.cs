/*
 * Sends slot spin requests and routes the server's replies. sendSpin and sendContestSpin build
 * form fields, set URL, add the caller's callback to spinCallBack and send with their command id.
 * postResult, subscribed in Awake to the base class's onEvent, gives spin replies to the stored
 * callbacks and clears them. Replies to any other command go to FantasyService.
 */
using System.Collections.Generic;
public class G5WebService : WebService {
    public delegate void SpinCallBack(Dictionary<string, object> data);
    private const int spinCommID = 10005;
    private const int contestSpinCommID = 11999;
    public event SpinCallBack spinCallBack;

    private void Awake() {
        onEvent += new PostEvent(postResult);
    }

    public void sendSpin(long nowBet,SpinCallBack func) {
        Dictionary<string, string> data = new Dictionary<string, string>();
        // The debug fields are sent only when a debug list string is set.
        if (Fantasy.instance.DebugListStr != string.Empty) {
            data.Add("DebugTest", Fantasy.instance.DebugListStr);
            data.Add("DebugRTP", "0");
        }
        data.Add("LineBet", nowBet.ToString());
        data.Add("GameSetVersion", Tables.instance.gameSet.GameSetVersionInfo.ToString());

        URL = Fantasy.instance.data.slotURL;
        // Callbacks pile up until a reply arrives, so if two spins are sent first, both callbacks
        // receive the first reply and the list is then cleared.
        spinCallBack += func;
        send(spinCommID, data);
    }

    public void sendContestSpin(SpinCallBack func) {
        Dictionary<string, string> data = new Dictionary<string, string>();
        if (Fantasy.instance.DebugListStr != string.Empty) {
            data.Add("DebugTest", Fantasy.instance.DebugListStr);
            data.Add("DebugRTP", "0");
        }
        data.Add("ContestEventID",Fantasy.instance.contestData.signUpInfo.ContestEventID.ToString());

        URL = Fantasy.instance.data.contestURL;
        spinCallBack += func;
        send(contestSpinCommID, data);
    }

    /// <summary>
    /// A reply that is not a string-to-object dictionary reaches the callbacks as null. Setting
    /// spinCallBack to null after invoking it means each registered callback runs for one reply
    /// only.
    /// </summary>
    private void postResult(object data, long comm) {
        if (comm != spinCommID && comm != contestSpinCommID) {
            FantasyService.intstance.gameTransCommand(data,comm);
        } else {
            Dictionary<string, object> format = data as Dictionary<string, object>;
            int errorCode = (int)comm;
            spinCallBack(format);
            spinCallBack = null;
        }

    }
}
