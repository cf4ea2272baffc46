/*
 * Runs a paged info panel. Awake gathers each child of "Page" with the matching "point" indicator
 * under "UI/Point", hooks up the previous and next buttons, and loads the sprites for the current
 * language. The buttons play a click, hide the shown page and its indicator, and show the
 * neighbouring page, wrapping at either end.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
public class G6InfoPage : MonoBehaviour{
	
	int pageCount;
	/// <summary>
	/// nextPage only ever increases this, so readers take it modulo pageCount; with 3 pages, a
	/// value of 4 means page 1.
	/// </summary>
	int nowPage;
	List<GameObject> pageList = new List<GameObject>();
	List<GameObject> pointList = new List<GameObject>();
	[SerializeField]
	List<Sprite> languageImgList_zhTW= new List<Sprite>();
	[SerializeField]
	List<Sprite> languageImgList_zhCN= new List<Sprite>();
	[SerializeField]
	List<Sprite> languageImgList_EN= new List<Sprite>();
	void Awake () {
		nowPage = 0;
		GameObject Page = transform.Find("Page").gameObject;
		GameObject Point = transform.Find("UI/Point").gameObject;
		pageCount = Page.transform.childCount;
		for (int j = 0; j < pageCount; j++) {
			pageList.Add(Page.transform.GetChild(j).gameObject);
			// Point needs at least as many children as Page, in the same order, or GetChild fails.
			pointList.Add(Point.transform.GetChild(j).Find("point").gameObject);
		}
		transform.Find("UI/Info_BTN_PagePre").GetComponent<Button>().onClick.AddListener(prePage);
		transform.Find("UI/Info_BTN_PageNext").GetComponent<Button>().onClick.AddListener(nextPage);
		changeInfoLanguage();
	}
	
	void nextPage(){
		TopLayer_AudioPool.instance.PlatformStandard_Click();
		int NextpageNumber = (nowPage + 1) % pageCount;
		int pageNumber = nowPage % pageCount;
		pageList[pageNumber].SetActive(false);
		pageList[NextpageNumber].SetActive(true);
		pointList[pageNumber].SetActive(false);
		pointList[NextpageNumber].SetActive(true);
		nowPage ++;
	}
	void prePage(){
		TopLayer_AudioPool.instance.PlatformStandard_Click();
		// This is the page being left. With 3 pages and nowPage 0, page 0 is hidden and page 2
		// shown.
		int NextpageNumber = (nowPage ) % pageCount;
		nowPage --;
		if (nowPage < 0) {
			nowPage = pageCount - 1;
		}
		int pageNumber = nowPage % pageCount;
		pageList[NextpageNumber].SetActive(false);
		pageList[pageNumber].SetActive(true);
		pointList[NextpageNumber].SetActive(false);
		pointList[pageNumber].SetActive(true);
	}
	
	public void changeInfoLanguage(){
		if (pageList.Count == 0) {
			return;
		}
		// The index runs across all pages, so each list is used in page order, then child order.
		// An unmatched language leaves the sprites unchanged.
		int imgIndex = 0;
		for (int i = 0; i < pageList.Count; i++) {
			Transform lang = pageList[i].transform.Find("LanguageText");
			string s = Fantasy.instance.data.language;
			for (int j = 0; j < lang.childCount; j++) {
				Image img = lang.GetChild(j).GetComponent<Image>();
				if (s == "zhTW") {
					img.sprite = languageImgList_zhTW[imgIndex];
					imgIndex++;
				}else if (s == "zhCN") {
					img.sprite = languageImgList_zhCN[imgIndex];
					imgIndex++;
				}else if (s == "EN") {
					img.sprite = languageImgList_EN[imgIndex];
					imgIndex++;
				}
			}
		}
	}
}
