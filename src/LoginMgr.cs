/*
 * Runs the login screen: Awake keeps a single instance, and Start wires the guest, Facebook,
 * account-login and create-account buttons, then asks FantasyService for the service URL.
 * checkVersion then either forces an update or starts bundle loading. Guest and account logins
 * send commands directly, while the Facebook button only starts the FB_Manager flow.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoginMgr : MonoBehaviour
{
    public static LoginMgr instance;
    GameObject m_login;
    InputField accountInput;
    InputField passWordInput;

    void Awake()
    {
        // The count includes this object, so any count above one means an earlier instance exists
        // and the newcomer is removed before it can overwrite instance.
        if (FindObjectsOfType(GetType()).Length > 1)
        {
            DestroyImmediate(gameObject);
            return;
        }

        instance = this;

        m_login = transform.Find("login").gameObject;
        
    }
    void Start()
    {
        // Every path lives under the "login" child; a renamed node makes Find return null and
        // throws here.
        m_login.transform.Find("login_bg2/GuestButton").GetComponent<Button>().onClick.AddListener(() => createAccount(false, false));
        m_login.transform.Find("login_bg2/FBButton").GetComponent<Button>().onClick.AddListener(loginFaceBook);
        m_login.transform.Find("login_bg2/EnterAccount/LoginBtn").GetComponent<Button>().onClick.AddListener(loginAccount);
        m_login.transform.Find("login_bg2/EnterAccount/CreateBtn").GetComponent<Button>().onClick.AddListener(() => createAccount(false, true));
        accountInput = m_login.transform.Find("login_bg2/EnterAccount/InAccount").GetComponent<InputField>();
        passWordInput = m_login.transform.Find("login_bg2/EnterAccount/InPassword").GetComponent<InputField>();
        Layer.instance.topInfo.closeUI();
        
        FantasyService.intstance.getServiceURL();
    }

    public void checkVersion(float nowVer,float minVer,int _serverType)
    {
        float ver = GoldenUtility.getAppVersion();
        // The server type is passed on before the check, so it is applied even when an update is
        // forced. For example, ver 1.2 with minVer 1.3 shows the update box, and 1.3 loads
        // bundles.
        Fantasy.instance.chkServerType(_serverType);
        if (ver < minVer)
        {
            Debug.Log("強迫更新");
            Layer.instance.messageBox.setMessageBox("The game version is not correct. Please update.", false, updateGameApp, true);
        }
        else
            Loading.instance.openBundleLoad();
    }


    /// <summary>
    /// A guest sends Creator with an empty dictionary, while Facebook binding adds BindID, Type "1"
    /// and Name, and sets FBLogin to 2.
    /// </summary>
    public void createAccount(bool isFacebook, bool isCreateAccount=false)
    {
        TopLayer_AudioPool.instance.FirstLoging_Click();
        if (isCreateAccount)
        {
            Layer.instance.opentCreateAccountUI();
        }
        else
        {
            var d = new System.Collections.Generic.Dictionary<string, string>();
            if (isFacebook)
            {
                d["BindID"] = Fantasy.instance.playerData.FB;
                d["Type"] = "1";
                d["Name"] = Fantasy.instance.playerData.PlayerName;
                Fantasy.instance.data.FBLogin = 2;
            }
            FantasyService.intstance.sendCommand(FantasyEnum.eC2S.Creator, d);
        }
    }

    public void isOpenLoginView(bool isOpen)
    {
        var t = m_login.transform.Find("login_bg2/EnterAccount");
        for (int i = 0; i < t.childCount; i++)
        {
            var o = t.GetChild(i);
            if (o.CompareTag("LanguageSwitchTag"))
                o.GetComponent<LanguageSwitchObject>().ReloadLanguage();
        }
        t.transform.Find("LoginBtn/Text").GetComponent<LanguageSwitchObject>().ReloadLanguage();
        t.transform.Find("CreateBtn/Text").GetComponent<LanguageSwitchObject>().ReloadLanguage();
        // Opening with a saved account and password skips the form and goes straight to the lobby,
        // leaving m_login's active state as it was.
        if (isOpen && Fantasy.instance.data.account != string.Empty && Fantasy.instance.data.password != string.Empty)
        {
            loginLobby();
            return;
        }
        m_login.SetActive(isOpen);
    }

    public void loginLobby()
    {
        FantasyService.intstance.sendCommand(FantasyEnum.eC2S.Login);
        Loading.instance.gameLoad.openLoad();
        Fantasy.instance.ChangeScene("lobby", true);
    }

    public void loginFaceBook()
    {
        TopLayer_AudioPool.instance.FirstLoging_Click();
        FB_Manager.inst.FB_Init();
    }

    void loginAccount()
    {
        var d = new System.Collections.Generic.Dictionary<string, string>();
        d["BindID"] = accountInput.text;
        d["Type"] = "2";
        // Only the hash from getHashStr is sent, never the typed password; Type "2" marks an
        // account login.
        d["Password"] = GoldenUtility.getHashStr(passWordInput.text);
        FantasyService.intstance.sendCommand(FantasyEnum.eC2S.AccountCheck, d);
    }
    void updateGameApp()
    {
        // Opens the store page for this app's identifier, then kills the process so the outdated
        // build cannot continue.
        Application.OpenURL("https://play.google.com/store/apps/details?id=" + Application.identifier);
        System.Diagnostics.Process.GetCurrentProcess().Kill();
    }

    void OnDestroy()
    {
        // Clears the static only for the registered instance, so destroying a duplicate leaves the
        // live one reachable.
        if (instance == this)
            instance = null;
    }
}
