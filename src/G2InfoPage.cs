/*
 * Pages through help screens with previous and next buttons, showing one page and its indicator
 * point at a time, and fills each page's text images with sprites for the current language.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class G2InfoPage : MonoBehaviour {

    private int pageCount;
    private int nowPage;
    private List<GameObject> pageList = new List<GameObject>();
    private List<GameObject> pointList = new List<GameObject>();

    [SerializeField]
    private List<Sprite> languageImgList_zhTW = new List<Sprite>();

    [SerializeField]
    private List<Sprite> languageImgList_zhCN = new List<Sprite>();

    [SerializeField]
    private List<Sprite> languageImgList_EN = new List<Sprite>();

    void Start () {
        nowPage = 0;
        GameObject pageObj = transform.Find("Page").gameObject;
        GameObject pointObj = transform.Find("UI/Point").gameObject;
        pageCount = pageObj.transform.childCount;

        for (int i = 0; i < pageCount; i++)
        {
            pageList.Add(pageObj.transform.GetChild(i).gameObject);
            // Page i pairs with the point object inside the i-th child of UI/Point, so Point needs
            // at least as many children as Page.
            pointList.Add(pointObj.transform.GetChild(i).Find("point").gameObject);
        }

        transform.Find("UI/Info_BTN_PagePre").GetComponent<Button>().onClick.AddListener(prePage);
        transform.Find("UI/Info_BTN_PageNext").GetComponent<Button>().onClick.AddListener(nextPage);

        changeInfoLanguage();
    }

    void nextPage()
    {
        TopLayer_AudioPool.instance.PlatformStandard_Click();
        // nowPage only grows here, and the modulo keeps the index in range; with 3 pages, nowPage
        // 5 hides page 2 and shows page 0.
        int nextPageCount = (nowPage + 1) % pageCount;
        int nowPageCount = nowPage % pageCount;
        pageList[nowPageCount].SetActive(false);
        pageList[nextPageCount].SetActive(true);
        pointList[nowPageCount].SetActive(false);
        pointList[nextPageCount].SetActive(true);
        nowPage++;
    }

    void prePage()
    {
        TopLayer_AudioPool.instance.PlatformStandard_Click();
        int nowPageCount = nowPage % pageCount;
        nowPage--;

        // Wraps from the first page to the last: with 3 pages, going back from page 0 shows page
        // 2.
        if (nowPage < 0)
            nowPage = pageCount - 1;

        int prePageCout = nowPage % pageCount;
        pageList[nowPageCount].SetActive(false);
        pageList[prePageCout].SetActive(true);
        pointList[nowPageCount].SetActive(false);
        pointList[prePageCout].SetActive(true);
    }

    public void changeInfoLanguage()
    {
        // Start fills the lists, so a call before Start does nothing.
        if (pageList.Count == 0)
            return;

        // index runs across all pages, so each language list is read in page order and then child
        // order; a page with 2 images followed by one with 3 uses entries 0-1 and then 2-4.
        int index = 0;
        for (int i = 0; i < pageList.Count; i++)
        {
            Transform languageText = pageList[i].transform.Find("LanguageText");
            string language = Fantasy.instance.data.language;
            for (int j = 0; j < languageText.childCount; j++)
            {
                Image languageImg = languageText.GetChild(j).GetComponent<Image>();

                // Any other language code leaves the sprites unchanged.
                if (language == "zhTW")
                {
                    languageImg.sprite = languageImgList_zhTW[index];
                    index++;
                    continue;
                }
                   
                if (language == "zhCN")
                {
                    languageImg.sprite = languageImgList_zhCN[index];
                    index++;
                    continue;
                }
                    
                if (language == "EN")
                {
                    languageImg.sprite = languageImgList_EN[index];
                    index++;
                    continue;
                }
            }
        }
    }
}
