/*
 * Keeps a single loading-screen controller that passes progress to whichever of its bundle, game
 * or baccarat loaders is active, and starts scene and lobby loads. Awake keeps only one copy: when
 * another Loading already exists, this object is destroyed before instance is set.
 */
using UnityEngine;

public class Loading : MonoBehaviour
{
    public static Loading instance;
    public BundleLoading bundleLoad;
    public GameLoading gameLoad;
    public BaccaratLoad baccaratLoading;
    public GameObject circleLoading;
    public GameObject information;
    public bool isSceneLoad;
    public bool noUIUse;

    void Awake()
    {
        if (FindObjectsOfType(GetType()).Length > 1)
        {
            DestroyImmediate(gameObject);
            return;
        }
        instance = this;
    }

    /// <summary>
    /// More than one loader may be active, and each active one receives the same percentage.
    /// </summary>
    public void setLoadingBar(float perc)
    {
        if (bundleLoad.gameObject.activeSelf)
        {
            bundleLoad.setLoadingBar(perc);
        }
        if (gameLoad.gameObject.activeSelf)
        {
            gameLoad.setLoadScenePerc(perc);
        }
        if (baccaratLoading.gameObject.activeSelf)
        {
            baccaratLoading.setLoadScenePerc(perc);
        }
    }
    public void openBundleLoad()
    { 
        bundleLoad.openBundleLoad(true);
        openInformation(true);
        isOpenCircleLoading(false);
    }

    public void isOpenCircleLoading(bool isOpen)
    {
        circleLoading.SetActive(isOpen);
    }

    public void loadSlotLobby()
    {
        StartCoroutine(gameLoad.loadSlotLobby());
    }

    /// <summary>
    /// Both game loads open their loader, store gameID on Fantasy and switch to "gamescene".
    /// </summary>
    public void loadBaccarat(int gameID)
    {
        baccaratLoading.openLoad();
        Fantasy.instance.gameID = gameID;
        Fantasy.instance.ChangeScene("gamescene", false);
    }

    public void loadGame(int gameID)
    {
        gameLoad.openLoad();
        Fantasy.instance.gameID = gameID;
        Fantasy.instance.ChangeScene("gamescene", false);
    }

    public void loadFantasyLobby()
    {
        gameLoad.openLoad();
        StartCoroutine(gameLoad.loadFantasyLobby());
    }

    /// <summary>
    /// Fills the version label from BundleVersionBindings before showing the panel; hiding leaves
    /// the text unchanged.
    /// </summary>
    public void openInformation(bool isOpen)
    {
        if(isOpen)
        {
            information.transform.Find("Version").GetComponent<UnityEngine.UI.Text>().text = "Ver." + BundleVersionBindings.BundleVersion;
        }
        information.gameObject.SetActive(isOpen);
    }
}
