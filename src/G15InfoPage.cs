/*
 * Pages through help pages. Each child of "Page" has a matching indicator at "UI/Point/<i>/point",
 * and previous and next buttons swap one page and indicator pair for another, wrapping at both
 * ends. changeInfoLanguage sets the sprites in each page's "LanguageText" children from the list
 * for the current language. Awake must build the page lists first.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class G15InfoPage : MonoBehaviour
{
    [SerializeField]
    [Header("有幾頁")]
    List<GameObject> pageList = new List<GameObject>();

    [SerializeField]
    [Header("有幾個頁面提示點")]
    List<GameObject> pointList = new List<GameObject>();

    int pageCount;
    int nowPage;

    [SerializeField]
    List<Sprite> languageImgList_zhTW;
    [SerializeField]
    List<Sprite> languageImgList_zhCN;
    [SerializeField]
    List<Sprite> languageImgList_EN;

    void Awake()
    {
        nowPage = 0;
        GameObject go = transform.Find("Page").gameObject;
        GameObject go2 = transform.Find("UI/Point").gameObject;
        pageCount = go.transform.childCount;
        for (int i = 0; i < pageCount; i++)
        {
            pageList.Add(go.transform.GetChild(i).gameObject);
            pointList.Add(go2.transform.GetChild(i).Find("point").gameObject);
        }

        transform.Find("UI/Info_BTN_PagePre").GetComponent<Button>().onClick.AddListener(prePage);
        transform.Find("UI/Info_BTN_PageNext").GetComponent<Button>().onClick.AddListener(nextPage);

        changeInfoLanguage();
    }

    void nextPage()
    {
        // nowPage grows without wrapping, and the modulo picks the index: with 3 pages, nowPage 2
        // hides page 2, shows page 0, and becomes 3, which maps to 0.
        int target = (nowPage + 1) % (pageCount);
        int nowP = nowPage % pageCount;
        pageList[nowP].SetActive(false);
        pointList[nowP].SetActive(false);
        pageList[target].SetActive(true);
        pointList[target].SetActive(true);
        nowPage++;
    }

    void prePage()
    {
        // With 3 pages, nowPage 0 hides page 0, wraps nowPage to 2, and shows page 2.
        int nowP = nowPage % pageCount;
        nowPage--;
        if (nowPage < 0)
        {
            nowPage = pageCount - 1;
        }
        int target = nowPage % pageCount;
        pageList[nowP].SetActive(false);
        pageList[target].SetActive(true);

        pointList[nowP].SetActive(false);
        pointList[target].SetActive(true);
    }


    /// <summary>
    /// 更換遊戲說明的語系
    /// </summary>
    public void changeInfoLanguage()
    {
        string language = Fantasy.instance.data.language;
        if (pageList.Count == 0) return;
        // listIndex runs across all pages, so each language list is one flat list in
        // page-then-child order with at least one sprite per image. Other language values leave
        // the sprites unchanged.
        int listIndex = 0;
        for (int i = 0; i < pageList.Count; i++)                          //每一面
        {
            Transform LangText = pageList[i].transform.Find("LanguageText");

            for (int j = 0; j < LangText.childCount; j++)                //里面有的Image
            {
                Image zhIMG = LangText.GetChild(j).GetComponent<Image>();   //抓出來
                if (language == "zhTW")
                {
                    zhIMG.sprite = languageImgList_zhTW[listIndex];
                    listIndex++;
                }
                else if (language == "zhCN")
                {
                    zhIMG.sprite = languageImgList_zhCN[listIndex];
                    listIndex++;
                }
                else if (language == "EN")
                {
                    zhIMG.sprite = languageImgList_EN[listIndex];
                    listIndex++;
                }
            }
        }
    }
}
