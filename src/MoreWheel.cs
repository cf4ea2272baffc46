/*
 * Shows a panel with two horizontal scroll lists and fills the red list with six VIP-level wheel
 * previews built from the redShell prefab. Start caches the scroll content objects and builds the
 * list, openUI rebuilds it on later opens, and closeUI and OnDestroy destroy the items. While no
 * finger touches the screen, Update eases each content panel back inside its scroll range. The
 * content coroutines fill a preview's labels from the wheel tables one label at a time.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine.UI;
using UnityEngine;

public class MoreWheel : MonoBehaviour
{
    /// <summary>
    /// Multiplied by Time.deltaTime to form the Lerp factor; at 50 and 60 frames per second it is
    /// about 0.83, so the panel covers most of the remaining distance each frame.
    /// </summary>
    [SerializeField]
    private float scrollLimitSpeed = 50f;

    [SerializeField]
    public GameObject redShell;
    [SerializeField]
    public GameObject blueShell;

    GameObject blueScrollView;
    GameObject redScrollView;
    GameObject blueScrollPanel;
    GameObject redScrollPanel;
    List<int> FreeWheelFBFriendCountList;

    // Use this for initialization
    void Start()
    {
        blueScrollView = transform.Find("blueScrollView").gameObject;
        redScrollView = transform.Find("redScrollView").gameObject;
        blueScrollPanel = transform.Find("blueScrollView/Viewport/Content").gameObject;
        redScrollPanel = transform.Find("redScrollView/Viewport/Content").gameObject;

        transform.Find("Button_X").GetComponent<Button>().onClick.AddListener(closeUI);

        clearPanelTtems();
        initUI();
    }

    // Update is called once per frame
    void Update()
    {
        // The pull-back runs only without touches, so it does not fight a finger dragging the
        // list.
        if (Input.touchCount == 0)
        {
            // A content panel is in range while its x lies between -sizeDelta.x and 0; outside
            // that range it is pulled toward the nearer limit.
            if (blueScrollPanel.GetComponent<RectTransform>().anchoredPosition.x > 0f) {
                LerpToPanel(blueScrollPanel.GetComponent<RectTransform>(), 0f, scrollLimitSpeed);
            }
            if (blueScrollPanel.GetComponent<RectTransform>().anchoredPosition.x < -blueScrollPanel.GetComponent<RectTransform>().sizeDelta.x) {
                LerpToPanel(blueScrollPanel.GetComponent<RectTransform>(), -blueScrollPanel.GetComponent<RectTransform>().sizeDelta.x, scrollLimitSpeed);
            }

            if (redScrollPanel.GetComponent<RectTransform>().anchoredPosition.x > 0f) {
                LerpToPanel(redScrollPanel.GetComponent<RectTransform>(), 0f, scrollLimitSpeed);
            }
            if (redScrollPanel.GetComponent<RectTransform>().anchoredPosition.x < -redScrollPanel.GetComponent<RectTransform>().sizeDelta.x) {
                LerpToPanel(redScrollPanel.GetComponent<RectTransform>(), -redScrollPanel.GetComponent<RectTransform>().sizeDelta.x, scrollLimitSpeed);
            }         
        }
    }

    void LerpToPanel(RectTransform MainPanel, float position, float speed)
    {
        // Mathf.Lerp clamps its factor to 1, so a long frame moves the panel straight to the
        // target without overshooting.
        float newX = Mathf.Lerp(MainPanel.anchoredPosition.x, position, Time.deltaTime * speed);
        // y is set to 0, so any vertical offset of the panel is dropped.
        Vector2 newPosition = new Vector2(newX, 0f);
        MainPanel.anchoredPosition = newPosition;
    }

    /// <summary>
    /// 打開輪盤外帶其他輪盤的增益
    /// </summary>
    public void openUI()
    {
        gameObject.SetActive(true);

        // redScrollView is set only in Start, so before Start has run the list is left for Start
        // to build rather than being built twice.
        if (redScrollView !=null) {
            initUI();
        }

        transform.Find("Desc").GetComponent<Text>().text = Tables.instance.stringTable.getString("2400025");
    }

    public void closeUI()
    {
        clearPanelTtems();
        this.gameObject.SetActive(false);
    }

    public void OnDestroy()
    {
        clearPanelTtems();
    }

    /// <summary>
    /// Destroy takes effect at the end of the frame, so childCount does not change inside the first
    /// loop and every child is reached.
    /// </summary>
    private void clearPanelTtems()
    {
        //FB好友輪盤
        for (int i = 0; i < blueScrollPanel.transform.childCount; i++)
        {
            GameObject panelOBJ = blueScrollPanel.transform.GetChild(i).gameObject;
            Destroy(panelOBJ);
        }
        //VIP輪盤
        foreach (Transform itemOBJ in redScrollPanel.transform)
        {
            Destroy(itemOBJ.gameObject);
        }
    }

    private void initUI()
    {
        //FB好友輪盤
        FreeWheelFBFriendCountList = new List<int>();

        //多種等級輪盤
        for (int i = 1; i < 7; i++)
        {
            // Six wheels, for levels 1 to 6; the same i also selects the badge sprite, so
            // vipDiamondImgList needs at least seven entries.
            var item1 = Instantiate(redShell);
            item1.transform.SetParent(redScrollPanel.transform);
            item1.transform.localPosition = new Vector3(0, 0, 0);
            // The local position is reset after SetParent so the parent does not offset the item,
            // and the scale is set to 1.2 on each axis.
            item1.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);

            int itemIdxFinal = i;
            // The coroutine runs on this component, so deactivating or destroying the panel stops
            // the label filling.
            StartCoroutine(setVIPWheelContent(item1.transform.Find("red (2)/Image (1)/Text"), itemIdxFinal));
            
            item1.transform.Find("red (2)/vip/vip").GetComponent<Image>().sprite = Fantasy.instance.vipDiamondImgList[i];
        }
    }

    //輪盤文字內容:FB
    public IEnumerator setFBWheelContent(Transform TextListParent, int SpinType, int wheelLevel, float delayTime = 0f)
    {
        // Labels are matched to table values by position, so the table list must have at least as
        // many entries as there are Text children.
        Text[] fbTextList = TextListParent.GetComponentsInChildren<Text>();
        List<long> FBContentList = Tables.instance.luckyWheelFBWheelTable.getFBWheelContent(SpinType, wheelLevel);
        for (int i = 0; i < fbTextList.Length; i++)
        {
            // Waits delayTime before each label, so with a delay the labels appear one after
            // another.
            yield return new WaitForSeconds(delayTime);
            fbTextList[i].text = GoldenUtility.getTransformCoinKMB(FBContentList[i]).ToLower();
        }
    }

    //輪盤文字內容:VIP
    public IEnumerator setVIPWheelContent(Transform TextListParent, long VIPLevel, float delayTime = 0f)
    {
        // Matches labels by position the same way as setFBWheelContent, using the VIP table for
        // the given level.
        Text[] vipTextList = TextListParent.GetComponentsInChildren<Text>();
        List<int> currentContentList = Tables.instance.luckyWheelVIPWheelTable.getVIPWheelContent(VIPLevel);
        for (int i = 0; i < vipTextList.Length; i++)
        {
            yield return new WaitForSeconds(delayTime);
            vipTextList[i].text = GoldenUtility.getTransformCoinKMB(currentContentList[i]).ToLower();
        }
    }
}
