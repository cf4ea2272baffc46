/*
 * Exercises the lobby's social pages by clicking through the client and then checking both the
 * printed screen and the Account objects held in the server's commands' state. Most tests log in
 * as a guest through LoggedIn, then make other players with Other or edit the player's own Account
 * (friends, gifts, invites, records) between clicks. The next server request sees those edits. Two
 * tests end a run and start another on the same state file to play a second user or a second
 * start, and passing the first run's prefs file as well keeps the same install.
 */
using System.Linq;
using GameServer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static SlotGameRun;

// The lobby's social jobs (profile, friends, gifts, mail and messages, Facebook), from the player's start through
// the server stand-in. The other players are made as a user would (another start) or, where that is the plain
// way, in the server's state.
public class SocialTests
{
    const string Guest = "click LoginMgr/login/login_bg2/GuestButton";
    /// <summary>
    /// The profile page serves both the player's own profile and those of players found by GID.
    /// </summary>
    const string Profile = "Fantasy/Layer/playerInfo/profilePage";
    const string Mail = "Fantasy/Layer/mailBox";
    const string Friends = "LobbyUI/friendsUI";

    /// <summary>
    /// Boots for 8 s, logs in as a guest and waits 3 s, leaving the player in the lobby.
    /// </summary>
    static PlayerRun LoggedIn() { return new PlayerRun().Do("wait 8", Guest, "wait 3"); }
    static Commands Server(PlayerRun run) { return run.player.server.commands; }
    /// <summary>
    /// Makes another player directly in the server's state and names it; tests use its GID for
    /// searches and compare it with friend lists.
    /// </summary>
    static Account Other(PlayerRun run, string name)
    {
        Account a = Server(run).state.NewAccount(null, "pw");
        a.PlayerName = name;
        return a;
    }
    static Sprite Sprite(string path) { return Player.GamePlayer.Lookup(path).GetComponent<Image>().sprite; }

    [Fact]
    public void TheOwnProfileShowsThePlayersNameLevelCoinsAndVip()
    {
        using var run = LoggedIn().Do("click Fantasy/Layer/topInfo/n_TopInfo/Button_user", "wait 1");
        string screen = Screen(run, Profile);
        // A guest's name is Guest followed by its GID.
        Assert.Contains("NameInputField: Guest" + Me(run).GID, screen);
        Assert.Contains("level/LvTxt: 1", screen);
        Assert.Contains("coins/Text: " + Me(run).Coin.ToString("#,##0"), screen);
        Assert.Contains("now_VIP/Text: Member", screen);

        // A player at the top level shows MAX in place of the exp numbers; the next profile shows its numbers again.
        Account other = Other(run, "Ann");
        // Level 30 is the top level here, so her profile shows MAX.
        other.LV = 30;
        // Searching Ann's GID from the friends page opens her profile in the same page.
        run.Do("click Fantasy/Layer/playerInfo/Button/Button_x", "click LobbyUI/Button_friends", "wait 1",
            "type " + Friends + "/F/searchGIDTxt " + other.GID, "click " + Friends + "/F/searchPlayerByGIDBtn", "wait 1");
        Assert.Contains("level/percent: MAX\n", Screen(run, Profile));
        Assert.DoesNotContain("level/exp:", Screen(run, Profile));
        // Reopening the player's own level 1 profile must bring the exp numbers back, so the MAX
        // state does not carry over.
        run.Do("click Fantasy/Layer/playerInfo/Button/Button_x", "click Fantasy/Layer/topInfo/n_TopInfo/Button_user", "wait 1");
        Assert.Contains("level/exp: 0/1,000\n", Screen(run, Profile));
    }

    [Fact]
    public void ARenameGoesThroughTheTextFilterAndAnEmptyNameIsNotSent()
    {
        // Typing into the name field sends the rename, and the filtered word and spaces are
        // dropped, leaving LuckyStar.
        using var run = LoggedIn().Do("click Fantasy/Layer/topInfo/n_TopInfo/Button_user", "wait 1",
            "type " + Profile + "/NameInputField Lucky fuck Star", "wait 1");
        Assert.Equal("LuckyStar", Me(run).PlayerName);
        Assert.Contains("NameInputField: LuckyStar", Screen(run, Profile));
        // Requests with code 102 are counted before the two further inputs.
        int renames = Server(run).received.Count(c => c == 102);
        // An empty name, then a name that is only the filtered word: neither may send a request,
        // and the shown name stays.
        run.Do("type " + Profile + "/NameInputField", "type " + Profile + "/NameInputField fuck", "wait 1");
        Assert.Equal(renames, Server(run).received.Count(c => c == 102));
        Assert.Contains("NameInputField: LuckyStar", Screen(run, Profile));
    }

    [Fact]
    public void ANewHeadShowsInTheProfileAndTheTopBar()
    {
        using var run = LoggedIn().Do("click Fantasy/Layer/topInfo/n_TopInfo/Button_user", "wait 1",
            "click " + Profile + "/Button/Button_camera", "click " + Profile + "/avatarChangePage/Selectyouravatar/head9", "wait 1");
        // The choice is stored on the server, and the same Sprite object, compared by reference,
        // shows in the top bar and then in the reopened profile.
        Assert.Equal(9, Me(run).ProfilePic);
        Sprite head = Fantasy.instance.headImgList[9];
        Assert.Same(head, Sprite("Fantasy/Layer/topInfo/n_TopInfo/Button_user/mask/Image"));
        run.Do("click Fantasy/Layer/playerInfo/Button/Button_x", "click Fantasy/Layer/topInfo/n_TopInfo/Button_user", "wait 1");
        Assert.Same(head, Sprite(Profile + "/Head/headSprite"));
    }

    [Fact]
    public void ThePlayRecordShowsEachGamesWinsAndSpins()
    {
        using var run = LoggedIn();
        // Records are keyed by game number, so entry 2 prints as Game 2.
        Me(run).records[2] = new PlayRecord { Win = 1500, BiggestWin = 1000, Spins = 3 };
        run.Do("click Fantasy/Layer/topInfo/n_TopInfo/Button_user", "wait 1", "click Fantasy/Layer/playerInfo/Button/RecodeBtn", "wait 1");
        string screen = Screen(run, "Fantasy/Layer/playerInfo/recodePage");
        Assert.Contains("TitleText: Game 2\n", screen);
        Assert.Contains("MainText/ValueText: 1,500 Coins", screen);
        Assert.Contains("ValueText: 3 Spins", screen);
    }

    [Fact]
    public void APlayerFoundByGidIsAddedAsAFriendWhoGetsAnInviteThenRemoved()
    {
        using var run = LoggedIn();
        Account other = Other(run, "Ann");
        run.Do("click LobbyUI/Button_friends", "wait 1", "type " + Friends + "/F/searchGIDTxt " + other.GID,
            "click " + Friends + "/F/searchPlayerByGIDBtn", "wait 1");
        Assert.Contains("NameInputField: Ann", Screen(run, Profile));
        run.Do("click " + Profile + "/Button/Button_friend", "wait 1");
        // Adding works one way: the player's friends gain Ann, and Ann's invites gain the player's
        // GID.
        Assert.Equal(new[] { other.GID }, Me(run).friends);
        Assert.Equal(new[] { Me(run).GID }, other.invites);
        Assert.Contains("friend/nameTxt: Ann", Screen(run.Do("click Fantasy/Layer/playerInfo/Button/Button_x", "click LobbyUI/Button_friends", "wait 1"), Friends));

        // The friend list's entry opens Ann's profile, where the same friend button now removes
        // her.
        run.Do("click " + Friends + "/friendScrollContent/friendBtn(Clone)", "wait 1", "click " + Profile + "/Button/Button_friend", "wait 1");
        Assert.Empty(Me(run).friends);
    }

    [Fact]
    public void AFriendGetsOneGiftADayAndGiftsToAllGoOnlyToFriendsWhoseDayIsUp()
    {
        using var run = LoggedIn();
        Account ann = Other(run, "Ann"), bob = Other(run, "Bob");
        // Friends are added directly in the state with Ann first, so the first list entry is hers.
        Me(run).friends.AddRange(new[] { ann.GID, bob.GID });
        run.Do("click LobbyUI/Button_friends", "wait 1", "click " + Friends + "/friendScrollContent/friendBtn(Clone)/friend/Button_gift", "wait 2");
        Assert.Single(ann.gifts);
        Assert.Empty(bob.gifts);
        // After the gift, her gift button is disabled.
        Assert.False(Player.GamePlayer.Lookup(Friends + "/friendScrollContent/friendBtn(Clone)/friend/Button_gift").GetComponent<Button>().interactable);

        // The group gift passes over Ann, already given to, and sends Bob one gift of 1,000 coins.
        run.Do("click " + Friends + "/F/Button_groupgift", "wait 2");
        Assert.Single(ann.gifts);
        Assert.Single(bob.gifts);
        Assert.Equal(1000, bob.gifts[0].COIN);
    }

    [Fact]
    public void TheMailBoxTakesOneGiftThenAllAndRefusesAGiftThatIsGone()
    {
        using var run = LoggedIn();
        Account me = Me(run), ann = Other(run, "Ann");
        long coin = me.Coin;
        // A gift from Ann, not yet taken, listed under her name.
        me.gifts.Add(new Gift { NO = 1, GID = ann.GID, COIN = 1000 });
        run.Do("click Fantasy/Layer/topInfo/n_TopInfo/Button_mail", "wait 1");
        Assert.Contains("giftItem(Clone)/nameTxt: Ann", Screen(run, Mail));
        run.Do("click " + Mail + "/giftContent/giftItem(Clone)/GetBtn", "wait 1");
        Assert.Equal(coin + 1000, me.Coin);
        // The client's coins follow the server's.
        Assert.Equal(me.Coin, Fantasy.instance.playerData.Coin);

        me.gifts.Add(new Gift { NO = 2, GID = ann.GID, COIN = 1000 });
        me.gifts.Add(new Gift { NO = 3, GID = ann.GID, COIN = 1000 });
        // Receive all takes gifts 2 and 3 at once, bringing the total to 3,000 over the starting
        // coins.
        run.Do("click " + Mail + "/Button_x", "click Fantasy/Layer/topInfo/n_TopInfo/Button_mail", "wait 1",
            "click " + Mail + "/GiftPage/ReceiveAllBtn", "wait 1");
        Assert.Equal(coin + 3000, me.Coin);
        Assert.All(me.gifts, g => Assert.NotEqual(0, g.TAKENTIME));

        me.gifts.Add(new Gift { NO = 4, GID = ann.GID, COIN = 1000 });
        run.Do("click " + Mail + "/Button_x", "click Fantasy/Layer/topInfo/n_TopInfo/Button_mail", "wait 1");
        me.gifts[3].TAKENTIME = State.Now;   // taken meanwhile on another device
        // Taking a gift already marked taken is refused, and the coins stay at 3,000 over the
        // start.
        run.Do("click " + Mail + "/giftContent/giftItem(Clone)/GetBtn", "wait 1");
        Assert.Contains("This gift is gone.", Screen(run, "Fantasy/Layer/messageBox"));
        Assert.Equal(coin + 3000, me.Coin);
    }

    [Fact]
    public void AnInviteIsAcceptedOrRefusedFromTheMailBoxAndTheBadgeCountsWhatWaits()
    {
        using var run = LoggedIn();
        Account me = Me(run), ann = Other(run, "Ann"), bob = Other(run, "Bob");
        // Two invites and one gift wait, so the mail badge counts 3.
        me.invites.AddRange(new[] { ann.GID, bob.GID });
        me.gifts.Add(new Gift { NO = 1, GID = ann.GID, COIN = 1000 });
        run.Do("click Fantasy/Layer/topInfo/n_TopInfo/Button_mail", "wait 1", "click " + Mail + "/Button_x", "wait 1");
        Assert.Contains("MailCount/Text: 3", Screen(run, "Fantasy/Layer/topInfo/n_TopInfo"));

        // Accept takes the first invite, Ann's, and Cancel refuses the next, Bob's; only the gift
        // is left, so the badge shows 1.
        run.Do("click Fantasy/Layer/topInfo/n_TopInfo/Button_mail", "wait 1", "click " + Mail + "/Tab/FollowPlayerBtn",
            "click " + Mail + "/inviteContent/inviteItem(Clone)/AcceptBtn", "wait 1",
            "click " + Mail + "/inviteContent/inviteItem(Clone)/CancelBtn", "wait 1", "click " + Mail + "/Button_x", "wait 1");
        Assert.Equal(new[] { ann.GID }, me.friends);
        Assert.Empty(me.invites);
        Assert.Contains("MailCount/Text: 1", Screen(run, "Fantasy/Layer/topInfo/n_TopInfo"));
    }

    [Fact]
    public void APrivateMessageReachesTheOtherPlayersChatListWhereItIsReadAndDeleted()
    {
        // Ann logs in as a guest and leaves, and her run's files are reused below.
        var ann = LoggedIn();
        long annGID = Fantasy.instance.playerData.GID;
        ann.Dispose();
        // Bob starts a new install with no prefs file on the same server state, finds Ann by GID
        // and sends a message; the empty block disposes his run as soon as the commands are done.
        using (var bob = new PlayerRun(null, null, ann.stateFile).Do("wait 8", Guest, "wait 3", "click LobbyUI/Button_friends", "wait 1",
            "type " + Friends + "/F/searchGIDTxt " + annGID, "click " + Friends + "/F/searchPlayerByGIDBtn", "wait 1",
            "click " + Profile + "/Button/Button_mail", "type " + Profile + "/MessageUI/InputField Hello Ann!", "click " + Profile + "/MessageUI/Btn_Send", "wait 1")) { }

        // Passing Ann's prefs and state files starts her install again, which logs in with no
        // click.
        using var again = new PlayerRun(ann.prefsFile, null, ann.stateFile).Do("wait 8");
        Assert.Contains("MailCount/Text: 1", Screen(again, "Fantasy/Layer/topInfo/n_TopInfo"));
        again.Do("click Fantasy/Layer/topInfo/n_TopInfo/Button_mail", "wait 1", "click " + Mail + "/Tab/MessageBtn");
        Assert.Contains("newMsg/countTxt: 1", Screen(again, Mail + "/messageContent"));
        again.Do("click " + Mail + "/messageContent/messageItem(Clone)/ReadBtn", "wait 1");
        // The chat line names Bob by his guest name, Guest and his GID.
        Assert.Contains("chatItem(Clone): Guest100002: Hello Ann!", Screen(again, Mail + "/chatContent"));
        Assert.DoesNotContain("newMsg", Screen(again, Mail + "/messageContent"));
        again.Do("click " + Mail + "/messageContent/messageItem(Clone)/DeleteBtn", "wait 1");
        Assert.DoesNotContain("messageItem", Screen(again, Mail + "/messageContent"));
        // Deleting removes the message on the server too.
        Assert.Empty(Me(again).messages);
    }

    [Fact]
    public void TheOnlineListShowsThePlayersLoggedInLately()
    {
        using var run = LoggedIn();
        Account ann = Other(run, "Ann"), bob = Other(run, "Bob");
        // Ann logged in just now and Bob 86,400 s (a day) earlier, so only Ann is listed.
        ann.LastLogonTime = State.Now;
        bob.LastLogonTime = State.Now - 86400;
        Me(run).friends.Add(ann.GID);
        run.Do("click LobbyUI/onlineTitle", "wait 1");
        string screen = Screen(run, "LobbyUI/onlineContent");
        Assert.Contains("player_" + ann.GID + "/GIDTxt", screen);
        Assert.DoesNotContain("player_" + bob.GID, screen);
        // Ann's entry also carries the friend marker, since she is among the player's friends.
        Assert.True(Player.GamePlayer.Lookup("LobbyUI/onlineContent/player_" + ann.GID + "/friend") != null);
    }

    [Fact]
    public void AGuestBoundToFacebookFromTheProfileLogsInWithFacebookAsTheSamePlayer()
    {
        var first = LoggedIn().Do("click Fantasy/Layer/topInfo/n_TopInfo/Button_user", "wait 1", "click " + Profile + "/Button/Button_fb", "wait 1");
        // The binding stores the Facebook id on the guest's account.
        Assert.Equal("10001", Me(first).FB);
        long gid = Me(first).GID;
        first.Dispose();
        // A new install on the same state, logging in with Facebook, gets the same GID.
        using var second = new PlayerRun(null, null, first.stateFile).Do("wait 8", "click LoginMgr/login/login_bg2/FBButton", "wait 3");
        Assert.Equal(gid, Fantasy.instance.playerData.GID);
    }

    [Fact]
    public void FollowingFacebookFriendsMakesTheirPlayersFriends()
    {
        using var run = new PlayerRun();
        Account carl = Other(run, "Carl");
        carl.FB = "30003";
        // Set after the PlayerRun constructor, which clears FB_USER_FRIENDS; the one friend named
        // carries Carl's FB id.
        System.Environment.SetEnvironmentVariable("FB_USER_FRIENDS", "30003:Carl");
        run.Do("wait 8", "click LoginMgr/login/login_bg2/FBButton", "wait 3", "click LobbyUI/Button_friends", "wait 1",
            "click " + Friends + "/F/FriendScrollView/Viewport/Content/Button_Who'sPlay?",
            "click " + Friends + "/F/who'splay/fb_f/Scroll View/Viewport/Content/fbFriendBtn(Clone)",
            "click " + Friends + "/F/who'splay/fb_f/Button_follow", "wait 1");
        Assert.Equal(new[] { carl.GID }, Me(run).friends);
        Assert.Contains("friend/nameTxt: Carl", Screen(run, Friends + "/friendScrollContent"));
    }
}
