/*
 * Keeps, for each tab index, the list of IDs that still have an unclaimed reward, as sent by the
 * server. Every set call rebuilds the whole outer list.
 */
using UnityEngine;
using System.Collections.Generic;

public class BillBoardRewardCount
{
    #region 變數宣告
    private List<List<long>> hasRewardBoardTypeList;
    #endregion

    public BillBoardRewardCount(List<object> _data)
    {
        this.hasRewardBoardTypeList = new List<List<long>>();
        this.setBillBoardRewardCountData(_data);
    }

    public void setBillBoardRewardCountData(List<object> _data)
    {
        this.hasRewardBoardTypeList = new List<List<long>>();

        for(int i = 0; i < _data.Count; i++)
        {
            List<object> oldList = (List<object>) _data[i];
            // Each item must be a boxed long, since ConvertAll unboxes it.
            List<long> newList = oldList.ConvertAll(s => (long)s);

            this.hasRewardBoardTypeList.Add(newList);
        }
    }

    public void updateBillBoardRewardCountData(int boardType, int rankID)
    {
        // Removes only the first matching ID. A missing ID leaves the list unchanged, while an
        // out-of-range boardType throws.
        this.hasRewardBoardTypeList[boardType].Remove(rankID);
    }

    public List<List<long>> getHasRewardData()
    {
        return this.hasRewardBoardTypeList;
    }

    /// <summary>
    /// True as soon as any tab's list is non-empty.
    /// </summary>
    public bool isHasRankingReward()
    {
        for(int i = 0 ; i < hasRewardBoardTypeList.Count ; i++)
        {
            List<long> boardTypeList = hasRewardBoardTypeList[i];
            if (boardTypeList.Count > 0)
            {
                return true;
            }
        }

        return false;
    }
}
