using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The persistent game manager on the object "Fantasy": it holds the player's and the game's data
/// across scenes, changes scenes, and handles the server's replies that FantasyService routes to it.
/// InitGame destroys it so that the login scene builds it afresh.
/// </summary>
public partial class Fantasy : MonoBehaviour
{
    public static Fantasy instance;

    public FantasyData data = new FantasyData();
    public PlayerData playerData = new PlayerData();
    /// <summary>
    /// The player last asked for with GetPlayerInfoByGID (a friend, a ranking row...).
    /// </summary>
    public PlayerData playerDataByGID = new PlayerData();
    /// <summary>
    /// The play record of GetPlayerRecordByGID: one list of values a game.
    /// </summary>
    public List<object> playerRecordByGID = new List<object>();
    public ContestData contestData = new ContestData();
    public PIAP pIAP;

    public int gameID;
    public bool isContest;
    public int contestWinCoin;
    public int contestIndex;
    public long MolLastCoin;
    public int adsindex;
    /// <summary>
    /// Symbols sent with each spin as "DebugTest" when not empty.
    /// </summary>
    public string DebugListStr = string.Empty;

    // Windows that the lobby opens when the player comes back to it.
    public bool isShowCoinShop;
    public bool isShowContestUI;
    public bool isShowLuckyWheel;
    public bool isShowMission;

    public List<Sprite> headImgList = new List<Sprite>();
    public List<Sprite> vipDiamondImgList = new List<Sprite>();
    const int HEAD_IMG_COUNT = 10;
    const int VIP_LEVEL_COUNT = 7;

    void Awake()
    {
        if (FindObjectsOfType(GetType()).Length > 1)
        {
            DestroyImmediate(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);

        // The avatar and VIP pictures are art; each one here is a blank sprite.
        while (headImgList.Count < HEAD_IMG_COUNT)
            headImgList.Add(new Sprite());
        while (vipDiamondImgList.Count < VIP_LEVEL_COUNT)
            vipDiamondImgList.Add(new Sprite());

        data.language = PlayerPrefs.GetString("Language", "EN");
        data.account = PlayerPrefs.GetString("Account", string.Empty);
        data.password = PlayerPrefs.GetString("Password", string.Empty);
        data.FBLogin = PlayerPrefs.GetInt("FBLogin", 0);
        data.isMusic = PlayerPrefs.GetInt("Music", 1);
        data.isSound = PlayerPrefs.GetInt("Sound", 1);
        data.isVibrate = PlayerPrefs.GetInt("Vibrate", 1);
    }

    void OnDestroy()
    {
        if (instance == this)
            instance = null;
    }

    public string getSceneName()
    {
        return SceneManager.GetActiveScene().name;
    }

    /// <summary>
    /// Loads a scene. With isAsync the scene loads in the background while the game loading bar
    /// shows its progress.
    /// </summary>
    public void ChangeScene(string sceneName, bool isAsync)
    {
        if (isAsync)
            StartCoroutine(loadSceneAsync(sceneName));
        else
            SceneManager.LoadScene(sceneName);
    }

    IEnumerator loadSceneAsync(string sceneName)
    {
        AsyncOperation op = SceneManager.LoadSceneAsync(sceneName);
        while (!op.isDone)
        {
            Loading.instance.gameLoad.setSenceAsyncPerc(op.progress);
            yield return null;
        }
        Loading.instance.gameLoad.setSenceAsyncPerc(1f);
    }

    /// <summary>
    /// Back to the start scene, which rebuilds every manager and logs in again.
    /// </summary>
    public void enterStartScene()
    {
        StopAllCoroutines();
        SceneManager.LoadScene(0);
    }

    /// <summary>
    /// Forgets the logged-in player, so the next start shows the login view.
    /// </summary>
    public void playerDataReset()
    {
        data.account = string.Empty;
        data.password = string.Empty;
        data.token = string.Empty;
        data.FBLogin = 0;
        playerData = new PlayerData();
        playerDataByGID = new PlayerData();
    }

    public void chkServerType(int serverType)
    {
        data.serverType = serverType;
    }

    /// <summary>
    /// The Facebook user is known: at login it creates or finds the account bound to it, in the
    /// lobby it binds the playing account to it.
    /// </summary>
    public void chkFacebook(string id, string name)
    {
        playerData.FB = id;
        if (getSceneName() == "login")
        {
            playerData.PlayerName = name;
            LoginMgr.instance.createAccount(true);
        }
        else
        {
            Dictionary<string, string> d = new Dictionary<string, string>();
            d["FB"] = id;
            d["Name"] = name;
            FantasyService.intstance.sendCommand(FantasyEnum.eC2S.FacebookBinding, d);
        }
    }

    /// <summary>
    /// Pays gold for an item: type 0 a lucky-wheel spin, 1 coins, 2 unlocking a game.
    /// </summary>
    public void UseGold(string pid, long price, int type)
    {
        if (playerData.Gold < price)
        {
            Layer.instance.openCoinShopUI(ShopTypeEnum.Gold);
            return;
        }
        Dictionary<string, string> d = new Dictionary<string, string>();
        d["PID"] = pid;
        d["Price"] = price.ToString();
        d["Type"] = type.ToString();
        FantasyService.intstance.sendCommand(FantasyEnum.eC2S.UseGold, d);
    }

    /// <summary>
    /// The store's products come from the IapItem table, loaded just before this.
    /// </summary>
    public void setIapData()
    {
        pIAP = new PIAP(Tables.instance.iapItemTable.getIapItemList());
    }

    /// <summary>
    /// Refreshes what the lobby shows of the player (name, coins, level, head).
    /// </summary>
    public void setLobbyUI()
    {
        if (Layer.instance.topInfo.n_TopInfo.gameObject.activeSelf)
            Layer.instance.topInfo.n_TopInfo.setLobbyUI();
        else if (Layer.instance.topInfo.g_TopInfo.gameObject.activeSelf)
            Layer.instance.topInfo.g_TopInfo.updateData();
    }

    public void phoneVibrate()
    {
        if (data.isVibrate == 1)
            Handheld.Vibrate();
    }

    /// <summary>
    /// The language as the server's tables number it: 0 Traditional Chinese, 1 English, 2
    /// Simplified Chinese.
    /// </summary>
    public int languageSerialByString()
    {
        switch (data.language)
        {
            case "zhTW": return 0;
            case "EN": return 1;
            case "zhCN": return 2;
        }
        return 1;
    }
}
