/*
 * Runs a paged info panel. Awake gathers the page objects under Page and their matching indicator
 * dots under UI/Point, hooks up the previous and next buttons, and sets each page's images for the
 * current language. Each page turn plays the platform click sound, turns the old page and dot off
 * and the new pair on, and wraps at both ends.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class G3InfoPage : MonoBehaviour
{
    int pageCount;
    /// <summary>
    /// nowPage keeps growing when paging forward, so every read reduces it modulo pageCount.
    /// </summary>
    int nowPage;
    List<GameObject> pageList = new List<GameObject>();
    List<GameObject> pointList = new List<GameObject>();

    #region 語系圖片列表
    /// <summary>中文語言資訊</summary>
    [SerializeField]
    List<Sprite> languageImgList_zhTW = new List<Sprite>();

    /// <summary>簡體語言資訊</summary>
    [SerializeField]
    List<Sprite> languageImgList_zhCN = new List<Sprite>();

    /// <summary>英文語言資訊</summary>
    [SerializeField]
    List<Sprite> languageImgList_EN = new List<Sprite>();
    #endregion

    void Awake()
    {
        nowPage = 0;
        GameObject info_page_obj = transform.Find("Page").gameObject;
        GameObject info_page_point_obj = transform.Find("UI/Point").gameObject;
        pageCount = info_page_obj.transform.childCount;

        for(int i = 0; i < pageCount; i++)
        {
            pageList.Add(info_page_obj.transform.GetChild(i).gameObject);
            // Dot i is the child named point under the i-th child of UI/Point, so that node needs
            // at least as many children as Page has pages.
            pointList.Add(info_page_point_obj.transform.GetChild(i).Find("point").gameObject);
        }

        transform.Find("UI/Info_BTN_PagePre").GetComponent<Button>().onClick.AddListener(() => prePage());
        transform.Find("UI/Info_BTN_PageNext").GetComponent<Button>().onClick.AddListener(() => nextPage());
        changeInfoLanguage();
    }

    /// <summary>下一個分頁</summary>
    void nextPage()
    {
        TopLayer_AudioPool.instance.PlatformStandard_Click();
        // Example with 3 pages at nowPage 2: new_page is 0 and now_page is 2. nowPage then becomes
        // 3, which again maps to page 0.
        int new_page = (nowPage + 1)% pageCount;
        int now_page = nowPage % pageCount;
        pageList[now_page].SetActive(false);
        pageList[new_page].SetActive(true);
        pointList[now_page].SetActive(false);
        pointList[new_page].SetActive(true);
        nowPage++;
    }

    /// <summary>上一個分頁</summary>
    void prePage()
    {
        TopLayer_AudioPool.instance.PlatformStandard_Click();
        // old_page is read before the decrement. Going back from 0 wraps to the last page, so with
        // pageCount 3 the new page is 2.
        int old_page = nowPage % pageCount;
        nowPage--;
        if (nowPage< 0)
        {
            nowPage = pageCount - 1;
        }

        int new_page = nowPage % pageCount;
        pageList[old_page].SetActive(false);
        pageList[new_page].SetActive(true);
        pointList[old_page].SetActive(false);
        pointList[new_page].SetActive(true);
    }

    /// <summary>
    /// 變更語系
    /// </summary>
    public void changeInfoLanguage()
    {
        if (pageList.Count == 0)
            return;
        // index runs across all pages, so each language list is flat: page order, then child
        // order, one sprite per image. A language other than the three codes leaves the sprites
        // unchanged.
        int index = 0;
        for(int i = 0; i < pageList.Count; i++)
        {
            Transform language_text = pageList[i].transform.Find("LanguageText");
            string language = Fantasy.instance.data.language;
            for (int j = 0; j < language_text.childCount; j++)
            {
                Image img = language_text.GetChild(j).GetComponent<Image>();
                switch (language)
                {
                    case "zhTW":
                        img.sprite = languageImgList_zhTW[index];
                        index++;
                        break;
                    case "zhCN":
                        img.sprite = languageImgList_zhCN[index];
                        index++;
                        break;
                    case "EN":
                        img.sprite = languageImgList_EN[index];
                        index++;
                        break;
                }
            }
        }
    }
}
