/*
 * Three serializable structs turn lists of server dictionaries into typed lists for a message
 * board: gifts, friend invites, and players with new-message counts. Each constructor walks the
 * incoming list and reads fixed keys from each entry. Numeric values are unboxed as long and
 * narrowed to int where the field is int. Only the gift list adds lookup and update methods. These
 * search by gift number and write changed copies back, because each GiftInfo is a value.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public struct GiftList
{

    public GiftList( List<object> giftList)
    {
        giftInfoList = new List<GiftInfo>();

        // Each element must be a Dictionary<string,object> holding every key read below, or the
        // constructor throws.
        foreach (Dictionary<string,object> dicItem in giftList)
        {
            GiftInfo giftInfo;
            // A boxed long can't be unboxed straight to int, so it is unboxed to long and then
            // narrowed.
            giftInfo.EndTime = (int)(long)dicItem["STIME"];
            giftInfo.GID = (long)dicItem["GID"];
            giftInfo.GiftNO = (int)(long)dicItem["NO"];
            giftInfo.FbID = dicItem["FB"].ToString();
            giftInfo.HeadImgID = (int)(long)dicItem["ProfilePic"];
            giftInfo.PlayerName = dicItem["PlayerName"].ToString();
            giftInfo.Coin = (long)dicItem["COIN"];
            giftInfo.Description = dicItem["DESCRIPTION"].ToString();
            giftInfo.TakenTime = (long)dicItem["TAKENTIME"];
            giftInfoList.Add(giftInfo);
        }

    }

    public List<GiftInfo> giftInfoList;

    public GiftInfo getGiftInfo(int giftNo)
    {
        for(int index=0;index< giftInfoList.Count;index++)
        {
            GiftInfo giftInfo = giftInfoList[index];
            if (giftInfo.GiftNO == giftNo)
                return giftInfo;
        }
        // With no match, a default GiftInfo is returned, with GiftNO 0, TakenTime 0 and null
        // strings, instead of an error.
        GiftInfo red = new GiftInfo();

        return red;
    }

    public void setGiftTakenStatus(int giftNo)
    {
        for (int index = 0; index < giftInfoList.Count; index++)
        {
            GiftInfo giftInfo = giftInfoList[index];
            if (giftInfo.GiftNO == giftNo)
            {
                giftInfo.TakenTime = 1;
                // The list yields a copy, so the change lasts only once that copy is stored back.
                // Every entry with that number is updated.
                giftInfoList[index] = giftInfo;
            }
        }
    }

    public int getGiftNotyet()
    {
        int notyet = 0;
        for (int index = 0; index < giftInfoList.Count; index++)
        {
            // A TakenTime of 0 counts as not yet taken; with three gifts and one marked taken,
            // this returns 2.
            if (giftInfoList[index].TakenTime == 0)
                notyet++;
        }
        return notyet;
    }

}


[System.Serializable]
public struct FriendInviteList
{
    public FriendInviteList(List<object> giftList)
    {
        inviteInfoList = new List<FriendInviteData>();

        foreach (Dictionary<string, object> dicItem in giftList)
        {
            FriendInviteData friendInviteData;
            friendInviteData.GID = (long)dicItem["GID"];
            friendInviteData.FbID = dicItem["FB"].ToString();
            friendInviteData.HeadImgID = (int)(long)dicItem["ProfilePic"];
            friendInviteData.PlayerName = dicItem["PlayerName"].ToString();
            friendInviteData.VIP = (int)(long)dicItem["VIP"];
            friendInviteData.Level = (int)(long)dicItem["LV"];
            friendInviteData.Status = (int)(long)dicItem["Status"];

            inviteInfoList.Add(friendInviteData);
        }

    }

    public List<FriendInviteData> inviteInfoList;
}



[System.Serializable]
public struct MessageBoardPlayerList
{
    public MessageBoardPlayerList(List<object> playerList)
    {
        playerListData = new List<PlayerMsgListData>();

        foreach (Dictionary<string, object> dicItem in playerList)
        {
            PlayerMsgListData playerMsgListData;
            // Same parsing rules as the gift list: unbox as long, then narrow.
            playerMsgListData.GID = (long)dicItem["GID"];
            playerMsgListData.FbID = dicItem["FB"].ToString();
            playerMsgListData.HeadImgID = (int)(long)dicItem["ProfilePic"];
            playerMsgListData.PlayerName = dicItem["PlayerName"].ToString();
            playerMsgListData.NewMsgCount = (int)(long)dicItem["Num"];
            playerListData.Add(playerMsgListData);
        }

    }

    public List<PlayerMsgListData> playerListData;
}
