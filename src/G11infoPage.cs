/*
 * Paged info panel. Awake collects the children of "Page", the matching "point" indicators, wires
 * the previous and next buttons and applies language sprites. nextPage and prePage hide the
 * current page and its dot, show the neighbour, and wrap around at both ends.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class G11InfoPage : MonoBehaviour
{
    int pageCount = 0;
    int nowPage = 0;
    List<GameObject> pageList = new List<GameObject>();
    List<GameObject> pointList = new List<GameObject>();

    [SerializeField]
    List<Sprite> languageImgList_zhTW = new List<Sprite>();
    [SerializeField]
    List<Sprite> languageImgList_zhCN = new List<Sprite>();
    [SerializeField]
    List<Sprite> languageImgList_EN = new List<Sprite>();

    private void Awake()
    {
        nowPage = 0;
        GameObject page = transform.Find("Page").gameObject;
        GameObject point = transform.Find("UI/Point").gameObject;
        pageCount = page.transform.childCount;
        for (int idx = 0; idx < pageCount; idx++)
        {
            pageList.Add(page.transform.GetChild(idx).gameObject);
            // Each child of UI/Point needs a "point" child, and there must be at least as many
            // children as pages.
            pointList.Add(point.transform.GetChild(idx).Find("point").gameObject);
        }
        transform.Find("UI/Info_BTN_PagePre").GetComponent<Button>().onClick.AddListener(prePage);
        transform.Find("UI/Info_BTN_PageNext").GetComponent<Button>().onClick.AddListener(nextPage);
        changeInfoLanguage();
    }

    void nextPage()
    {
        // nowPage only grows here and the modulo maps it to a page. With pageCount 3 and nowPage
        // 5, page 2 hides and page 0 shows.
        int newIdx = (nowPage + 1) % pageCount;
        int oldIdx = (nowPage) % pageCount;
        pageList[oldIdx].SetActive(false);
        pageList[newIdx].SetActive(true);
        pointList[oldIdx].SetActive(false);
        pointList[newIdx].SetActive(true);
        nowPage++;
    }

    void prePage()
    {
        int oldIdx = (nowPage) % pageCount;
        nowPage--;
        // Wraps below zero to the last page: with pageCount 3 and nowPage 0, page 0 hides and page
        // 2 shows.
        if (nowPage < 0)
            nowPage = pageCount - 1;
        int newIdx = (nowPage) % pageCount;
        pageList[oldIdx].SetActive(false);
        pageList[newIdx].SetActive(true);
        pointList[oldIdx].SetActive(false);
        pointList[newIdx].SetActive(true);
    }

    public void changeInfoLanguage()
    {
        if (pageList.Count == 0) return;
        // imgIdx runs across all pages, so each sprite list is one flat sequence in
        // page-then-child order; two pages with two images each use indices 0 to 3.
        int imgIdx = 0;
        for (int i = 0; i < pageList.Count; i++)
        {
            Transform transMessageContent = pageList[i].transform.Find("LanguageText");
            string language = Fantasy.instance.data.language;
            for (int j = 0; j < transMessageContent.childCount; j++)
            {
                Image img = transMessageContent.GetChild(j).GetComponent<Image>();
                // Any other language value leaves the existing sprites unchanged and does not
                // advance imgIdx.
                if (language == "zhTW")
                {
                    img.sprite = languageImgList_zhTW[imgIdx];
                    imgIdx++;
                }
                else if (language == "zhCN")
                {
                    img.sprite = languageImgList_zhCN[imgIdx];
                    imgIdx++;
                }
                else if (language == "EN")
                {
                    img.sprite = languageImgList_EN[imgIdx];
                    imgIdx++;
                }
            }
        }
    }
}
