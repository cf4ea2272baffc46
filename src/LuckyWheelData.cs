/*
 * Holds the lucky wheel's server state and turns it into values for each wheel. updateData
 * replaces every list from a server dictionary. getWheelAwardIndexList then reads the stored
 * pointer counts and award indexes to decide which slot a wheel lands on.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

/// <summary>
/// 輪盤伺服器資料
/// </summary>
[Serializable]
public class LuckyWheelData
{
    // Response server.
    /// <summary>
    /// 目前輪盤指針次數，vip的1~3輪，原始123的1~3輪，免費輪盤1~3輪
    /// </summary>
    public List<long> wheel_123PinData;
    /// <summary>
    /// 獎勵指標ID列表
    /// </summary>
    public List<long> WheelAwardIndexList;
    /// <summary>
    /// 抽到的獎勵ID對應的獎勵內容數值 - 1
    /// </summary>
    public List<long> Wheel1AwardList, Wheel2AwardList, Wheel3AwardList;
    /// <summary>
    /// 輪盤獎池 -1是因為1~3輪獎池數量不同
    /// </summary>
    public List<long>[] WheelsAward123List;

    public int _whellIapLevel;
    public long TotalWin;
    public int WheelIapLevel { get { return _whellIapLevel; } set { _whellIapLevel = value; } }

    public void updateData(Dictionary<string, object> data)
    {
        // Each element is unboxed as long, so the server lists must hold boxed longs.
        wheel_123PinData = ((List<object>)data["pointerCountList"]).ConvertAll(new Converter<object, long>(s => (long)s));
        WheelAwardIndexList = ((List<object>)data["WheelAwardIndexList"]).ConvertAll(new Converter<object, long>(s => (long)s));

        Wheel1AwardList = new List<long>();
        foreach (var item in ((List<object>)data["Wheel1AwardList"]))
        {
            // Entries whose text is "0" are dropped, so an award list can be shorter than the
            // server list, with later positions shifted down.
            if (item.ToString() != "0")
            {
                Wheel1AwardList.Add((long)((Dictionary<string, object>)item)["Coins"]);
            }
        }

        Wheel2AwardList = new List<long>();
        foreach (var item in ((List<object>)data["Wheel2AwardList"]))
        {
            if (item.ToString() != "0")
            {
                Wheel2AwardList.Add((long)((Dictionary<string, object>)item)["Coins"]);
            }
        }

        Wheel3AwardList = new List<long>();
        foreach (var item in ((List<object>)data["Wheel3AwardList"]))
        {
            if (item.ToString() != "0")
            {
                // The third wheel stores multipliers from "Multiple", while the first two store
                // amounts from "Coins".
                Wheel3AwardList.Add((long)((Dictionary<string, object>)item)["Multiple"]);
            }
        }
        // Indexed by wheel ID, 0 to 2, in the same order.
        WheelsAward123List = new List<long>[3] { Wheel1AwardList, Wheel2AwardList, Wheel3AwardList };

        TotalWin = (long)data["TotalWin"];
    }

    /// <summary>
    /// 取得輪盤獎池中獎ID
    /// </summary>
    public int getWheelAwardIndexList(int wheelID)
    {
        int _wheelAwardIdx = (int)WheelAwardIndexList[wheelID];

        // A negative server index picks a random slot instead: 0 to 9 for wheel 1 and 0 to 5 for
        // wheel 2, since the int form of Random.Range excludes its upper bound.
        if (WheelAwardIndexList[wheelID] < 0)
        {
            switch (wheelID)
            {
                case 1:
                    _wheelAwardIdx = UnityEngine.Random.Range(0, 10);
                    break;
                case 2:
                    _wheelAwardIdx = UnityEngine.Random.Range(0, 6);
                    break;
            }
        }


        // 若輪盤指住次數==第三次 -> 獎項往順時鐘位移一格
        int[] time_max = { 16, 10, 6 };
        // Wheel 0's count is read one higher than stored, so a stored 2 counts as its third pin.
        var curPinTime = wheelID == 0 ? wheel_123PinData[0] + 1 : wheel_123PinData[wheelID];
        if (curPinTime == 3)
        {
            // Adding the slot count keeps the sum non-negative before the modulo; e.g. wheel 2
            // slot 5 becomes (5 + 6 + 1) % 6 = 0, wrapping to the first slot.
            _wheelAwardIdx = (_wheelAwardIdx + time_max[wheelID] + 1) % time_max[wheelID];
        }
        return _wheelAwardIdx;
    }
}
