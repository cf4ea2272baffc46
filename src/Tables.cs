using UnityEngine;

/// <summary>
/// The setting tables, kept across scenes. BundleLoading.CheckVersion fills them from the
/// "tables.unity3d" bundle; the game set comes from the server (GetGameSetInfo).
/// </summary>
public class Tables : MonoBehaviour
{
    public static Tables instance;

    public StringTable stringTable = new StringTable();
    public GameSet gameSet = new GameSet();
    public PlayerExpTable expTable;
    public VIPOffer vipTable;
    public LuckyWheelMainWheelTable luckyWheelMainWheelTable;
    public LuckyWheelFBWheelTable luckyWheelFBWheelTable;
    public LuckyWheelVIPWheelTable luckyWheelVIPWheelTable;
    public LuckyWheelBuyInfoTable luckyWheelBuyInfo;
    public BillBoardTable billBoardTable;
    public IapItemTable iapItemTable;

    void Awake()
    {
        if (FindObjectsOfType(GetType()).Length > 1)
        {
            DestroyImmediate(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);
    }
}
