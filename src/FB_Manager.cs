/*
 * Wraps the Facebook SDK for login: the lazily created singleton initializes the SDK, signs in
 * with read permissions when no session exists, then stores the user id and token and requests the
 * friend list and profile through the Graph API. The profile reply fills the shared FBCallBackData
 * with result 1 and hands it to FB_CallBack, which passes id and name to Fantasy and may continue
 * the lucky-wheel flow, while a failed sign-in sends result -1. The same fb_data object is reused,
 * so its fields carry over between calls. FB_Init has to run first, since the other requests
 * return without effect while logged out.
 */
using UnityEngine;
using Facebook.Unity;
using System.Collections.Generic;
using System.Runtime.InteropServices;

public struct FBFriendData {
    public string id;
    public string name;
    public string url;

    /// <summary>
    /// Only the stored id is altered: an id of "123" is kept as "123@FB", while name and url are
    /// kept as given.
    /// </summary>
    public FBFriendData(string _id, string _name, string _url)
    {
        Debug.Log("id " + _id + " name : " + _name + " url " + _url);
        id = _id + "@FB";
        name = _name;
        url = _url;
    }
}

public class FB_Manager : MonoBehaviour
{
    //credential
    private static FB_Manager _instance;

    [HideInInspector]
    public string uid;
    private string token;

    public bool isFBLogin;
    bool openLuckyWheel; //For log User to Re-open LuckyWheel UI

    FBCallBackData fb_data = new FBCallBackData();
    List<FBFriendData> fbfriendList = new List<FBFriendData>();
    List<FBFriendData> fbinvitablefriendList = new List<FBFriendData>();
    string sharedContent;
    string sharedImg;
    public delegate void fbLoginCB(string v, string img);
    public fbFeebCB feedCB;
    public delegate void fbFeebCB();

    /// <summary>
    /// The first access creates a "_FBManager_" object and marks it DontDestroyOnLoad, so the same
    /// manager and its lists survive scene changes.
    /// </summary>
    public static FB_Manager inst {
        get {
            if (_instance == null)
            {
                GameObject go = new GameObject("_FBManager_");
                _instance = go.AddComponent<FB_Manager>();
                DontDestroyOnLoad(_instance.gameObject);
            }
            return _instance;
        }
    }

    void Start()
    {

    }

    /// <summary>
    /// Order matters: when the SDK is already initialized, InitCallback runs at once, before
    /// openLuckyWheel is assigned, so any FB_CallBack made during that call sees the previous flag
    /// value.
    /// </summary>
    public void FB_Init(bool _isOpenLuckyWheel = false)
    {
        if (FB.IsInitialized)
            InitCallback();
        else
            FB.Init(InitCallback, OnHideUnity);
        openLuckyWheel = _isOpenLuckyWheel;
    }

    void InitCallback()
    {
        Debug.Log("FB Init done.");
        if (FB.IsLoggedIn)
        {
            Debug.Log("FB Logged In");
            AccessToken aToken = AccessToken.CurrentAccessToken;

            this.uid = aToken.UserId;

            this.token = aToken.TokenString;
            // FB_CallBack runs here with whatever fb_data already holds; userInfoCallback calls it
            // again with result 1 once the profile request answers.
            FB_CallBack(fb_data);
            getFBFriend();
            getFBInvitableFriend();
            getUserInfo();
            isFBLogin = true;
        }
        else
        {
            FBLogin();
        }
    }

    /// <summary>
    /// Setting timeScale to 0 freezes time-scaled game logic while the Facebook UI covers the app,
    /// and 1 resumes it.
    /// </summary>
    void OnHideUnity(bool isGameShown)
    {
        if (!isGameShown)
        {
            // Pause the game - we will need to hide
            Time.timeScale = 0;
        }
        else
        {
            // Resume the game - we're getting focus again
            Time.timeScale = 1;
        }
    }

    void FBLogin()
    {
        List<string> list = new List<string>() { "public_profile", "email", "user_friends" };
        FB.LogInWithReadPermissions(list, AuthCallback);
    }

    void AuthCallback(ILoginResult result)
    {
        // Success is judged by FB.IsLoggedIn rather than by the result object, so cancellation and
        // errors both end up reported as result -1.
        if (FB.IsLoggedIn)
        {
            Debug.Log("FB login worked !");
            AccessToken aToken = AccessToken.CurrentAccessToken;
            Debug.Log(aToken.UserId);
            this.uid = aToken.UserId;
            this.token = aToken.TokenString;
            getFBFriend();
            getFBInvitableFriend();
            getUserInfo();
            isFBLogin = true;
        }
        else
        {
            fb_data.result = -1;
            FB_CallBack(fb_data);
            Debug.Log("User cancelled login");
        }
    }

    /// <summary>
    /// Sends an app request to the given ids and returns silently when logged out; the callback
    /// only logs the raw reply.
    /// </summary>
    public void InviteFriend(string[] to)
    {

            
        string[] to2 = (string[]) to.Clone();
        if (!FB.IsLoggedIn)
            return;
        FB.AppRequest(
            message: "Come play this great game!",
            to: to,
            filters: null,
            excludeIds: null,
            maxRecipients: null,
            data: null,
            title: "一起玩吧",
            callback: delegate (IAppRequestResult result)
            {
                Debug.Log("Come play this great game  _____" + result.RawResult);
            }
        );
    }

    /// <summary>
    /// With login true the reply goes through userInfoCallback and the login handling in
    /// FB_CallBack; with false it goes to setUserInfo, which only refreshes the lobby UI.
    /// </summary>
    public void getUserInfo(bool login = true)
    {
        if (FB.IsLoggedIn)
        {
            if (login)
            {
                FB.API("me?fields=id,name", HttpMethod.GET, userInfoCallback);
            }
            else
            {
                FB.API("me?fields=id,name", HttpMethod.GET, setUserInfo);
            }
            
        }
    }

    void setUserInfo(IGraphResult result)
    {
        if (result.ResultDictionary != null)
        {
            fb_data.name = (string)result.ResultDictionary["name"];
            fb_data.id = (string)result.ResultDictionary["id"];
            Fantasy.instance.setLobbyUI();
        }
    }

    void userInfoCallback(IGraphResult result)
    {
        if (result.ResultDictionary != null)
        {

            fb_data.name = (string)result.ResultDictionary["name"];
            fb_data.id = (string)result.ResultDictionary["id"];
            fb_data.result = 1;
            FB_CallBack(fb_data);
        }
    }
    #region FBFriendAPICallback

    public void getFBFriend()
    {
        if (FB.IsLoggedIn)
        {
            FB.API("me/friends?fields=installed,name,id,picture", HttpMethod.GET, APICallback);
        }
    }
    /// <summary>
    /// The list is cleared before the null check, so an empty reply leaves no stale friends. Each
    /// entry must hold id, name and picture.data.url, or the casts and lookups throw.
    /// </summary>
    void APICallback(IGraphResult result)
    {
        fbfriendList.Clear();
        if (result.ResultDictionary != null)
        {
            List<object> list = new List<object>();
            list = (List<object>)result.ResultDictionary["data"];
            Debug.Log(list.Count);
            for (int i = 0; i < list.Count; i++)
            {
                Dictionary<string, object> d = (Dictionary<string, object>)list[i];

                fbfriendList.Add(
                    new FBFriendData(
                        (string)d["id"],
                        (string)d["name"],
                        (string)((Dictionary<string, object>)((Dictionary<string, object>)d["picture"])["data"])["url"]
                        )
                    );
            }
        }
    }
    #endregion
    #region FBTAGGABLE_FRIEND
    public void getFBInvitableFriend()
    {
        if (FB.IsLoggedIn)
        {
        }
    }
    void FBInvitableFriendAPICallback(IGraphResult result)
    {
        fbinvitablefriendList.Clear();
        if (result.ResultDictionary != null)
        {
            List<object> list = new List<object>();
            list = (List<object>)result.ResultDictionary["data"];
            Debug.Log(list.Count);
            for (int i = 0; i < list.Count; i++)
            {
                Dictionary<string, object> d = (Dictionary<string, object>)list[i];

                fbinvitablefriendList.Add(
                    new FBFriendData(
                        (string)d["id"],
                        (string)d["name"],
                        (string)((Dictionary<string, object>)((Dictionary<string, object>)d["picture"])["data"])["url"]
                        )
                    );
            }
        }
    }
    #endregion


    /// <summary>
    /// Returns the state at call time; when logged out it starts an asynchronous sign-in
    /// (initializing first if needed) and returns false, and cb later gets sharedContent and
    /// sharedImg only if that sign-in succeeds. When already logged in, cb is not called.
    /// </summary>
    public bool IsLoggedIn(fbLoginCB cb)
    {
        if (!FB.IsLoggedIn)
        {
            if (FB.IsInitialized)
            {
                List<string> list = new List<string>() { "public_profile", "email", "user_friends" };
                FB.LogInWithReadPermissions(list, (ILoginResult result) =>
                {
                    if (FB.IsLoggedIn)
                    {
                        cb(sharedContent, sharedImg);
                    }
                });
            }
            else
            {
                FB.Init(() => {
                    List<string> list = new List<string>() { "public_profile", "email", "user_friends" };
                    FB.LogInWithReadPermissions(list, (ILoginResult result) =>
                    {
                        if (FB.IsLoggedIn)
                        {
                            cb(sharedContent, sharedImg);
                        }
                    });
                }, OnHideUnity);
            }
        }
        return FB.IsLoggedIn;
    }
    /// <summary>
    /// Returns the live list, not a copy, so a later APICallback clears and refills what callers
    /// hold.
    /// </summary>
    public List<FBFriendData> getFBFriendList()
    {
        return fbfriendList;
    }
    public List<FBFriendData> getFBTaggableFriendList()
    {
        return fbinvitablefriendList;
    }
    public void showMessage(string _value, string _imagePath)
    {
    }

    /// <summary>
    /// The handler is one-shot: it is cleared after running, so each share needs feedCB assigned
    /// again.
    /// </summary>
    void FeedCallback(IShareResult result)
    {
        if (feedCB != null)
        {
            feedCB();
            feedCB = null;
        }
    }

    /// <summary>
    /// Result codes: 1 is success, -1 and -2 log distinct failure messages, anything else logs the
    /// raw code.
    /// </summary>
    public void FB_CallBack(FBCallBackData _data)
    {
        switch (_data.result)
        {
            case 1:
                // chkFacebook runs only when the Graph id differs from the id already stored on
                // the player, so repeated logins to the same account skip it.
                if (Fantasy.instance.playerData.FB != _data.id)
                {
                    Fantasy.instance.chkFacebook(_data.id, _data.name);
                }
                if (openLuckyWheel)
                {
                    FantasyLobby.instance.continueOpenLuckyWheel();
                }
                break;
            case -1:
                Debug.Log("FB登入失敗 : 帳號密碼有誤。");
                break;
            case -2:
                Debug.Log("FB登入失敗 : 帳號重複登入。");
                break;
            default:
                Debug.Log("FB登入失敗 :" + _data.result);
                break;
        }
    }

    /// <summary>
    /// Stays null until a login has stored a token.
    /// </summary>
    public string GetToken()
    {
        return token;
    }
    
    static FacebookDelegate<IAppRequestResult> ui;
}
