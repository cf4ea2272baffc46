/*
 * Pages through info screens with previous and next buttons and swaps their text images to the
 * current language. Awake pairs each child of Page with the point marker of the same index under
 * UI/Point, wires both buttons and fills the images. nowPage is a running counter that nextPage
 * and prePage reduce modulo pageCount, hiding the old page and marker before showing the new one.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class G14InfoPage : MonoBehaviour
{
    //資訊頁面
    [SerializeField]
    List<Sprite> languageImgList_zhTW = new List<Sprite>();
    [SerializeField]
    List<Sprite> languageImgList_zhCN = new List<Sprite>();
    [SerializeField]
    List<Sprite> languageImgList_EN = new List<Sprite>();

    List<GameObject> pageList = new List<GameObject>();
    List<GameObject> pointList = new List<GameObject>();    //頁數動畫

    int pageCount;
    int nowPage;


    void Awake () {
        nowPage = 0;
        var pageObj = transform.Find("Page").gameObject;
        var pointObj = transform.Find("UI/Point").gameObject;
        // UI/Point needs at least as many children as Page, and each must hold a "point" child.
        pageCount = pageObj.transform.childCount;

        //讀取資訊頁面
        for (int i = 0; i < pageCount; i++)
        {
            pageList.Add(pageObj.transform.GetChild(i).gameObject);
            pointList.Add(pointObj.transform.GetChild(i).Find("point").gameObject);
        }

        transform.Find("UI/Info_BTN_PagePre").GetComponent<Button>().onClick.AddListener(prePage);
        transform.Find("UI/Info_BTN_PageNext").GetComponent<Button>().onClick.AddListener(nextPage);

        changeInfoLanguage();
    }

    /// <summary>
    /// 下一頁
    /// </summary>
    void nextPage()
    {
        TopLayer_AudioPool.instance.PlatformStandard_Click();
        // For example, with 3 pages and nowPage at 2, page 2 is hidden and page 0 shown.
        int newPage = (nowPage + 1) % pageCount;
        int prePage = nowPage % pageCount;

        pageList[prePage].SetActive(false);
        pageList[newPage].SetActive(true);
        pointList[prePage].SetActive(false);
        pointList[newPage].SetActive(true);
        nowPage++;
    }

    /// <summary>
    /// 上一頁
    /// </summary>
    void prePage()
    {
        TopLayer_AudioPool.instance.PlatformStandard_Click();
        // Here newPage holds the page being left and prePage the one shown. From nowPage 0 with 3
        // pages, page 0 is hidden and nowPage wraps to 2.
        int newPage = nowPage % pageCount;
        nowPage--;
        if (nowPage < 0)
        {
            nowPage = pageCount - 1;
        }
        int prePage = nowPage % pageCount;

        pageList[newPage].SetActive(false);
        pageList[prePage].SetActive(true);
        pointList[newPage].SetActive(false);
        pointList[prePage].SetActive(true);
    }

    public void changeInfoLanguage() {
        // Returns when Page has no children, since there is nothing to localize.
        if (pageList.Count == 0) return;

        // idx runs across all pages, so each sprite list is laid out page by page and child by
        // child. If page 0 has 2 images, page 1 starts at index 2.
        int idx = 0;
        for (int i = 0; i < pageList.Count; i++)
        {
            var textTmp = pageList[i].transform.Find("LanguageText");
            string nowLanguage = Fantasy.instance.data.language;
            for (int j = 0; j < textTmp.childCount; j++)
            {
                var img = textTmp.GetChild(j).GetComponent<Image>();

                // An unlisted language leaves the sprites unchanged and does not advance idx.
                if (nowLanguage == "zhTW")
                {
                    img.sprite = languageImgList_zhTW[idx];
                     idx++;
                }
                else if (nowLanguage == "zhCN")
                {
                    img.sprite = languageImgList_zhCN[idx];
                     idx++;
                }
                else if (nowLanguage == "EN")
                {
                    img.sprite = languageImgList_EN[idx];
                     idx++;
                }
            }
        }
    }

}
