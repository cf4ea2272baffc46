using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The yes/no question window over the lobby and games. Two pairs of buttons: leave (back to the
/// fantasy lobby) with stay, or shop (the coin shop) with close. openUI says which show.
/// </summary>
public class SwitchOptionUI : MonoBehaviour
{
    public static SwitchOptionUI instance;

    [SerializeField]
    private Text msgText;
    [SerializeField]
    private Button exitBtn;
    [SerializeField]
    private Button cancelBtn;
    [SerializeField]
    private Button shopBtn;
    [SerializeField]
    private Button closeBtn;

    void Awake()
    {
        instance = this;
        exitBtn.onClick.AddListener(onClickExit);
        cancelBtn.onClick.AddListener(closeUI);
        shopBtn.onClick.AddListener(onClickShop);
        closeBtn.onClick.AddListener(closeUI);
        // Hidden until a question opens it; instance is set first, while the object is awake.
        gameObject.SetActive(false);
    }

    /// <summary>
    /// 開啟選項視窗: each flag shows its button; msg is the question.
    /// </summary>
    public void openUI(bool isExit, bool isCancel, bool isShop, bool isClose, string msg)
    {
        msgText.text = msg;
        exitBtn.gameObject.SetActive(isExit);
        cancelBtn.gameObject.SetActive(isCancel);
        shopBtn.gameObject.SetActive(isShop);
        closeBtn.gameObject.SetActive(isClose);
        gameObject.SetActive(true);
        transform.SetAsLastSibling();
    }

    void onClickExit()
    {
        TopLayer_AudioPool.instance.PlatformStandard_Click();
        gameObject.SetActive(false);
        Layer.instance.topInfo.closeUI();
        Loading.instance.loadFantasyLobby();
    }

    void onClickShop()
    {
        TopLayer_AudioPool.instance.PlatformStandard_Click();
        gameObject.SetActive(false);
        Layer.instance.openCoinShopUI(ShopTypeEnum.Coin);
    }

    void closeUI()
    {
        TopLayer_AudioPool.instance.Exit_Click();
        gameObject.SetActive(false);
    }
}
