/*
 * Turns the server's online-player list into OnlinePlayerInfo values. Each item must be a
 * string-keyed dictionary with every key read below; numbers arrive boxed as long. A wrong item
 * type or a missing key throws. An empty list leaves playerInfoList empty, not null.
 */
using System.Collections.Generic;

/// <summary>
/// Players online now, parsed from the server's list the same way as FriendInviteList.
/// </summary>
[System.Serializable]
public struct OnlinePlayerList
{
    public OnlinePlayerList(List<object> playerList)
    {
        playerInfoList = new List<OnlinePlayerInfo>();

        foreach (Dictionary<string, object> dicItem in playerList)
        {
            OnlinePlayerInfo playerInfo;
            playerInfo.GID = (long)dicItem["GID"];
            playerInfo.LastLogonTime = (long)dicItem["LastLogonTime"];
            // ProfilePic and IsFriend are unboxed as long first, then narrowed to int; a direct
            // (int) cast of the boxed long would throw.
            playerInfo.HeadImgID = (int)(long)dicItem["ProfilePic"];
            playerInfo.FbID = dicItem["FB"].ToString();
            playerInfo.Country = dicItem["Country"].ToString();
            playerInfo.IsFriend = (int)(long)dicItem["IsFriend"];
            playerInfoList.Add(playerInfo);
        }
    }

    public List<OnlinePlayerInfo> playerInfoList;
}
