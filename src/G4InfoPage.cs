/*
 * Drives a paged info panel. Awake collects the pages under "Page" and the indicator dots under
 * "UI/Point", wires the previous and next buttons, and applies localized images. Each button
 * handler hides the current page and dot and shows the neighbouring one, wrapping at either end.
 * changeInfoLanguage swaps sprites on every page that has a "LanguageText" child.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class G4InfoPage : MonoBehaviour
{
	private int pageCount= 0,nowPage =0;

	private List<GameObject> pageList = new List<GameObject> ();
	private List<GameObject> pointList = new List<GameObject> ();
	[SerializeField]
	private List<Sprite> languageImgList_zhTW = new List<Sprite> ();
	[SerializeField]
	private List<Sprite> languageImgList_zhCN = new List<Sprite> ();
	[SerializeField]
	private List<Sprite> languageImgList_EN = new List<Sprite> ();

	private void Awake()
	{
		nowPage = 0;
		GameObject pageObj = this.transform.Find ("Page").gameObject;
		GameObject pointObj = this.transform.Find ("UI/Point").gameObject;
		// Page and dot lists share indices, so "UI/Point" needs at least as many children as
		// "Page", each with a "point" child.
		pageCount = pageObj.transform.childCount;
		for(int i=0;i<pageCount;i++)
		{
			pageList.Add (pageObj.transform.GetChild (i).gameObject);
			pointList.Add (pointObj.transform.GetChild (i).Find ("point").gameObject);
		}
		this.transform.Find ("UI/Info_BTN_PagePre").GetComponent<Button> ().onClick.AddListener (prePage);
		this.transform.Find ("UI/Info_BTN_PageNext").GetComponent<Button> ().onClick.AddListener (nextPage);
		changeInfoLanguage ();
	}

	private void nextPage()
	{
		TopLayer_AudioPool.instance.PlatformStandard_Click ();
		// nowPage only grows here and is reduced modulo pageCount when used; with 3 pages, nowPage
		// 2 gives nowNum 2 and nextNum 0.
		int nextNum = (nowPage + 1) % pageCount;
		int nowNum = nowPage % pageCount;
		pageList [nowNum].SetActive (false);
		pageList [nextNum].SetActive (true);

		pointList [nowNum].SetActive (false);
		pointList [nextNum].SetActive (true);
		nowPage = nowPage + 1;
	}

	private void  prePage()
	{
		TopLayer_AudioPool.instance.PlatformStandard_Click ();
		int nowNum = nowPage % pageCount;	
		nowPage = nowPage - 1;
		// Stepping back from page 0 wraps to the last page, e.g. with 3 pages nowPage -1 becomes
		// 2.
		if(nowPage <0)
			nowPage = pageCount - 1;
		int preNum = nowPage % pageCount;
		pageList [nowNum].SetActive (false);
		pageList [preNum].SetActive (true);
		pointList [nowNum].SetActive (false);
		pointList [preNum].SetActive (true);
	}

	public void changeInfoLanguage()
	{
		if (pageList.Count == 0) {
			return;
		}
		// The counter is not reset per page, so each sprite list is read in order across the
		// LanguageText children of all pages; a language other than the three leaves sprites
		// unchanged.
		int imgCounter = 0;
		for (int i = 0; i < pageList.Count; i++) {
			if (!pageList [i].transform.Find ("LanguageText")) {
				continue;
			}
			Transform Text = pageList [i].transform.Find ("LanguageText");
			string nowLanguage = Fantasy.instance.data.language;
			for (int j = 0; j< Text.childCount; j++) {
				Image nowImg =  Text.GetChild (j).GetComponent<Image> ();
				if (nowLanguage == "zhTW") {
					nowImg.sprite = languageImgList_zhTW [imgCounter];
					imgCounter++;
				} else if (nowLanguage == "zhCN") {
					nowImg.sprite = languageImgList_zhCN [imgCounter];
					imgCounter++;
				} else if(nowLanguage == "EN"){
					nowImg.sprite = languageImgList_EN [imgCounter];
					imgCounter++;
				}	
			}
		}

	}
}
