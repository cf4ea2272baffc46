/*
 * Pages through the help screens under Page, keeping the indicator under UI/Point with the same
 * index active alongside the shown page. It also fills each page's LanguageText images from the
 * sprite list that matches the language setting. The two page buttons are wired in Awake, and both
 * wrap around at the ends.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class G13InfoPage : MonoBehaviour {

    private int pageCount;

    private int nowPage;

    private List<GameObject> pageList = new List<GameObject>();

    private List<GameObject> pointList = new List<GameObject>();

    [SerializeField]
    private List<Sprite> languageImgList_zhTW = new  List<Sprite>();

    [SerializeField]
    private List<Sprite> languageImgList_zhCN = new List<Sprite>();

    [SerializeField]
    private List<Sprite> languageImgList_EN = new List<Sprite>();

    void Awake () {
        nowPage = 0;
        GameObject _pageObj = transform.Find("Page").gameObject;
        GameObject _pointObj = transform.Find("UI/Point").gameObject;
        // UI/Point needs at least as many children as Page, each with a child named point, or the
        // lookup below fails.
        pageCount = _pageObj.transform.childCount;

        for(int index = 0; index < pageCount; index ++)
        {
            pageList.Add(_pageObj.transform.GetChild(index).gameObject);
            pointList.Add(_pointObj.transform.GetChild(index).Find("point").gameObject);
        }

        Button next = transform.Find("UI/Info_BTN_PagePre").GetComponent<Button>();
        Button pre = transform.Find("UI/Info_BTN_PageNext").GetComponent<Button>();
        next.onClick.AddListener(prePage);
        pre.onClick.AddListener(nextPage);

        changeInfoLanguage();
    }
    
    private void nextPage()
    {
        TopLayer_AudioPool.instance.PlatformStandard_Click();
        // nowPage is only incremented here and is reduced modulo pageCount where it is used. For
        // example, with 3 pages and nowPage 2, page 2 is hidden and page 0 is shown.
        int _nextIndex = (nowPage + 1) % pageCount;
        int _postIndex = nowPage % pageCount;
        pageList[_postIndex].SetActive(false);
        pageList[_nextIndex].SetActive(true);
        pointList[_postIndex].SetActive(false);
        pointList[_nextIndex].SetActive(true);
        ++nowPage;
    }
    private void prePage()
    {
        TopLayer_AudioPool.instance.PlatformStandard_Click();
        int _nextIndex = nowPage % pageCount;
        --nowPage;
        // Stepping back from page 0 wraps to the last page; for example, with 3 pages, page 0 is
        // hidden and page 2 is shown.
        if (nowPage < 0) nowPage = pageCount - 1; 
        int _postIndex = nowPage % pageCount;
        pageList[_nextIndex].SetActive(false);
        pageList[_postIndex].SetActive(true);
        pointList[_nextIndex].SetActive(false);
        pointList[_postIndex].SetActive(true);
    }


    /// <summary>
    /// 改變語言
    /// </summary>
    public void changeInfoLanguage()
    {
        if (pageList.Count == 0)
            return;
        // _idx runs across all pages, so each sprite list must hold the images for every page's
        // LanguageText children in page-then-child order. Any language other than the three leaves
        // the sprites unchanged.
        int _idx = 0;
        for(int i =0;i < pageList.Count; i ++)
        {
            Transform _languageObj = pageList[i].transform.Find("LanguageText");
            string _lang = Fantasy.instance.data.language;
            for (int j = 0; j < _languageObj.childCount; j ++)
            {
                Image _img = _languageObj.GetChild(j).GetComponent<Image>();
                if(_lang == "zhTW")
                {
                    _img.sprite = languageImgList_zhTW[_idx];
                    _idx++;
                }else if(_lang == "zhCN")
                {
                    _img.sprite = languageImgList_zhCN[_idx];
                    _idx++;
                }
                else if(_lang == "EN")
                {
                    _img.sprite = languageImgList_EN[_idx];
                    _idx++;
                }
            }
        }
    }
}
