/*
 * Pages through help screens under Page, showing one page and its matching dot under UI/Point at a
 * time, with wraparound on both buttons. Sprites from three serialized lists, one per language,
 * fill each page's LanguageText images in Awake and whenever changeInfoLanguage is called again.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class G7InfoPage : MonoBehaviour {
    int pageCount;
    int nowPage;
    List<GameObject> pageList = new List<GameObject>();
    List<GameObject> pointList = new List<GameObject>();

    [SerializeField]
    List<Sprite> languageImgList_zhTW = new List<Sprite>();
    [SerializeField]
    List<Sprite> languageImgList_zhCN = new List<Sprite>();
    [SerializeField]
    List<Sprite> languageImgList_EN = new List<Sprite>();

    void Awake()
    {
        nowPage = 0;
        GameObject pageContain = transform.Find("Page").gameObject;
        GameObject pointContain = transform.Find("UI/Point").gameObject;
        pageCount = pageContain.transform.childCount;
        for (int i = 0; i < pageCount; i++)
        {
            pageList.Add(pageContain.transform.GetChild(i).gameObject);
            // The point container needs a child with a "point" object for every page, matched by
            // index.
            pointList.Add(pointContain.transform.GetChild(i).Find("point").gameObject);
        }

        
        transform.Find("UI/Info_BTN_PagePre").GetComponent<Button>().onClick.AddListener(prePage);
        transform.Find("UI/Info_BTN_PageNext").GetComponent<Button>().onClick.AddListener(nextPage);
        changeInfoLanguage();
    }

    void nextPage()
    {
        TopLayer_AudioPool.instance.PlatformStandard_Click();
        // nowPage only grows here and is used modulo pageCount. With 3 pages and nowPage 2, page 2
        // hides, page 0 shows, and nowPage becomes 3.
        int now = (nowPage + 1) % pageCount;
        int exit = nowPage % pageCount;
        pageList[exit].SetActive(false);
        pageList[now].SetActive(true);
        pointList[exit].SetActive(false);
        pointList[now].SetActive(true);
        nowPage++;
    }

    void prePage()
    {
        TopLayer_AudioPool.instance.PlatformStandard_Click();
        int exit = nowPage % pageCount;
        // Going back from nowPage 0 wraps to pageCount - 1. From 3, after wrapping forward, it
        // becomes 2, while exit is 3 % 3 = 0.
        nowPage--;
        if (nowPage < 0)
        {
            nowPage = pageCount - 1;
        }
        int now = nowPage % pageCount;
        pageList[exit].SetActive(false);
        pageList[now].SetActive(true);
        pointList[exit].SetActive(false);
        pointList[now].SetActive(true);
    }

    public void changeInfoLanguage()
    {
        if (pageList.Count == 0)
        {
            return;
        }
        // imgIdx runs across all pages, so each language list holds one sprite per image in page
        // order, then in child order. Pages without LanguageText use no sprites.
        int imgIdx = 0;
        for (int i = 0; i < pageList.Count; i++)
        {
            Transform container = pageList[i].transform.Find("LanguageText");
            if (!container)
            {
                continue;
            }
            // Any language other than these three leaves the sprites as they are and does not
            // advance imgIdx.
            string language = Fantasy.instance.data.language;
            for (int j = 0; j < container.childCount; j++)
            {
                Image textImg = container.GetChild(j).GetComponent<Image>();
                if (language == "zhTW")
                {
                    textImg.sprite = languageImgList_zhTW[imgIdx];
                    imgIdx++;
                }
                else if (language == "zhCN")
                {
                    textImg.sprite = languageImgList_zhCN[imgIdx];
                    imgIdx++;
                }
                else if (language == "EN")
                {
                    textImg.sprite = languageImgList_EN[imgIdx];
                    imgIdx++;
                }
            }
        }
    }
}
