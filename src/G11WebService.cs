using UnityEngine;
using System.Collections.Generic;

public class G11WebService : WebService
{
    /// <summary>
    /// The spin's reply goes to spinCallBack; all other commands go to the shared handler.
    /// </summary>
    private const int spinCommID = 10011;
    public delegate void SpinCallBack(Dictionary<string, System.Object> data);//回傳事件
    public event SpinCallBack spinCallBack;

    void Awake()
    {
        onEvent += postResult;
    }

    public void seendSpin(long nowBet, SpinCallBack func)
    {
        Dictionary<string, string> wwwForm = new Dictionary<string, string>();
        // A non-empty debug list adds test fields to the request.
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

    void postResult(System.Object data, long comm)
    {
        if (comm != spinCommID)
        {
            FantasyService.intstance.gameTransCommand(data, comm);
            return;
        }
        // A reply that is not a dictionary reaches the handler as null, a failed bet.
        spinCallBack(data as Dictionary<string, System.Object>);
        spinCallBack = null;
    }
}
