/*
 * Runs a looping page viewer whose dot indicators mirror the active page. It also loads localised
 * text images onto each page. Start gathers the pages and points by child index, so both
 * containers must list them in the same order. nowPage only tracks position; the modulo in each
 * handler maps it to a list index.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class G1InfoPage : MonoBehaviour
{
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

    void Start()
    {
        nowPage = 0;
        GameObject pageObj = transform.Find("Page").gameObject;
        GameObject pointObj = transform.Find("UI/Point").gameObject;
        pageCount = pageObj.transform.childCount;
        for (int i = 0; i < pageCount; i++)
        {
            pageList.Add(pageObj.transform.GetChild(i).gameObject);
            pointList.Add(pointObj.transform.GetChild(i).Find("point").gameObject);
        }

        transform.Find("UI/Info_BTN_PagePre").GetComponent<Button>().onClick.AddListener(prePage);
        transform.Find("UI/Info_BTN_PageNext").GetComponent<Button>().onClick.AddListener(nextPage);
        changeInfoLanguage();
    }

    void nextPage()
    {
        TopLayer_AudioPool.instance.PlatformStandard_Click();
        // nowPage keeps growing, so the modulo wraps it. Example with 3 pages and nowPage 2: page
        // 2 is hidden, page 0 is shown, and nowPage becomes 3, which maps to 0 next time.
        int tmpOld = (nowPage + 1) % pageCount;
        int now = nowPage % pageCount;

        pageList[now].SetActive(false);
        pageList[tmpOld].SetActive(true);

        pointList[now].SetActive(false);
        pointList[tmpOld].SetActive(true);
        nowPage++;
    }

    void prePage()
    {
        TopLayer_AudioPool.instance.PlatformStandard_Click();
        // Example with 3 pages and nowPage 4: page 1 is hidden, nowPage becomes 3, and page 0 is
        // shown.
        int tmpOld = nowPage % pageCount;

        nowPage--;
        if (nowPage < 0) nowPage = pageCount - 1;

        int now = nowPage % pageCount;

        pageList[tmpOld].SetActive(false);
        pageList[now].SetActive(true);

        pointList[tmpOld].SetActive(false);
        pointList[now].SetActive(true);
    }

    public void changeInfoLanguage()
    {
        // Can be called from outside before Start has filled pageList; in that case it does
        // nothing.
        if(pageList.Count == 0)
        {
            return;
        }

        // index runs on across all pages, so each sprite list must hold every page's images in
        // page order, then child order. For any other language the images are left unchanged.
        int index = 0;
        for (int i = 0; i < pageList.Count; i++)
        {
            Transform languageText = pageList[i].transform.Find("LanguageText");
            string language = Fantasy.instance.data.language;
            for (int k = 0; k < languageText.childCount; k++)
            {
                Image img = languageText.GetChild(k).GetComponent<Image>();
                if (language == "zhTW")
                {
                    img.sprite = languageImgList_zhTW[index];
                    index++;
                }
                else if (language == "zhCN")
                {
                    img.sprite = languageImgList_zhCN[index];
                    index++;
                }
                else if (language == "EN")
                {
                    img.sprite = languageImgList_EN[index];
                    index++;
                }
            }
        }
    }
}
