/*
 * Sends spin requests and routes their replies. Each send method builds a string form, points URL
 * at the slot or contest server, and subscribes the caller's callback to spinCallBack before
 * sending. postResult, hooked to onEvent in Awake, passes a reply to either spin command to every
 * subscribed callback and then clears them, so each callback serves a single reply.
 */
using System.Collections.Generic;

namespace G8
{
    /// <summary>
    /// The game's server commands: the spin and the contest spin. A reply to any other command goes to the
    /// shared game handler.
    /// </summary>
    public class G8WebService : WebService
    {
        public delegate void SpinCallBack(Dictionary<string, object> data);
        private const int spinCommID = 10008;
        private const int contestSpinCommID = 11999;
        public event SpinCallBack spinCallBack;

        private void Awake()
        {
            onEvent += new PostEvent(postResult);
        }

        // The game hands in its total bet; the server is sent the bet of one of its lines.
        public void sendSpin(long nowBet, SpinCallBack func)
        {
            Dictionary<string, string> data = new Dictionary<string, string>();
            // The debug fields go into the form only when a debug list is set.
            if (Fantasy.instance.DebugListStr != string.Empty)
            {
                data.Add("DebugTest", Fantasy.instance.DebugListStr);
                data.Add("DebugRTP", "0");
            }
            // Integer division rounds down any total bet that is not a multiple of the line count.
            data.Add("LineBet", (nowBet / G8MonsterConst.SLOT_MAX_LINE).ToString());
            data.Add("GameSetVersion", Tables.instance.gameSet.GameSetVersionInfo.ToString());

            URL = Fantasy.instance.data.slotURL;
            // Callbacks are added, not replaced, so two sends before a reply both receive that
            // first reply.
            spinCallBack += func;
            send(spinCommID, data);
        }

        public void sendContestSpin(SpinCallBack func)
        {
            Dictionary<string, string> data = new Dictionary<string, string>();
            if (Fantasy.instance.DebugListStr != string.Empty)
            {
                data.Add("DebugTest", Fantasy.instance.DebugListStr);
                data.Add("DebugRTP", "0");
            }
            data.Add("ContestEventID", Fantasy.instance.contestData.signUpInfo.ContestEventID.ToString());

            URL = Fantasy.instance.data.contestURL;
            spinCallBack += func;
            send(contestSpinCommID, data);
        }

        private void postResult(object data, long comm)
        {
            if (comm != spinCommID && comm != contestSpinCommID)
            {
                FantasyService.intstance.gameTransCommand(data, comm);
            }
            else
            {
                spinCallBack(data as Dictionary<string, object>);
                // Clearing here keeps a finished spin's callback from firing on the next reply.
                spinCallBack = null;
            }
        }
    }
}
