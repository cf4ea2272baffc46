/*
 * Fills a result list from contestRankList, one instantiated row per ranked player, numbered from
 * 1 in list order. Each row shows name, score, either a gift icon or the prize gems depending on
 * Status, a head picture and a VIP diamond. The local player's row is highlighted, and the head of
 * every other row opens that player's info layer. closeResultUI destroys the rows and hides the
 * panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ContestResult : MonoBehaviour {

    [SerializeField]
    GameObject resultItem;

    [SerializeField]
    Transform itemCont;

    void Start()
    {
        addEventListener();
    }

    void addEventListener()
    {
        transform.Find("Button_x").GetComponent<Button>().onClick.AddListener(() =>
        {
            closeResultUI();
        });
    }

    public void openResultUI()
    {
        gameObject.SetActive(true);
        // The shown place number comes from list position, not from a field of the rank entry.
        int idx = 1;
        foreach(ContestRankInfoStruct rankInfo in Fantasy.instance.contestData.contestRankList)
        {
            GameObject item = Instantiate(resultItem);
            item.transform.Find("No").GetComponent<Text>().text = idx.ToString();
            item.transform.Find("nameTxt").GetComponent<Text>().text = rankInfo.PlayerName;
            item.transform.Find("scoreTxt").GetComponent<Text>().text = rankInfo.WinCoin.ToString("#,##0");
            int state = rankInfo.Status;
            // Status 0 shows a gift icon; any other value shows PrizeGem.
            if (state == 0)
            {
                item.transform.Find("giftImg").gameObject.SetActive(true);
                item.transform.Find("Prize").gameObject.SetActive(false);
            }
            else
            {
                item.transform.Find("giftImg").gameObject.SetActive(false);
                item.transform.Find("Prize").gameObject.SetActive(true);
                item.transform.Find("Prize/Text").GetComponent<Text>().text = rankInfo.PrizeGem.ToString();
            }
            StartCoroutine(setHeadImg(item.transform.Find("headmask/headImg").gameObject, rankInfo.FB, rankInfo.ProfilePic));
            // VIP is used directly as an index into vipDiamondImgList, so it must be within that
            // list's range.
            item.transform.Find("vip/DiamondImg").GetComponent<Image>().sprite = Fantasy.instance.vipDiamondImgList[rankInfo.VIP];
            if (rankInfo.GID == Fantasy.instance.playerData.GID)
            {
                item.transform.Find("selectImg").gameObject.SetActive(true);
            }
            else
            {
                // Copied so each row's click listener keeps its own player's GID.
                long playerGid = rankInfo.GID;
                item.transform.Find("headmask").GetComponent<Button>().onClick.AddListener(()=>
                {
                    onClickPlaterHeadImg(playerGid);
                });
            }


            item.transform.SetParent(itemCont);
            item.transform.localPosition = new Vector3(0, 0, 0);
            item.transform.localScale = new Vector3(1, 1, 1);
            idx++;
        }
    }

    /// <summary>
    /// Same loading rule as in ContestGameUI: a non-empty FB id downloads the picture, otherwise
    /// ProfilePic picks a built-in head.
    /// </summary>
    IEnumerator setHeadImg(GameObject headObj, string fbID, int headID)
    {
        Image headImg = headObj.GetComponent<Image>();
        if (fbID != string.Empty)
        {
            WWW img = new WWW(GoldenUtility.getFaceBookPictureURL(fbID));
            yield return img;
            headImg.sprite = Sprite.Create(img.texture, new Rect(0, 0, img.texture.width, img.texture.height), Vector2.zero);

        }
        else
        {
            headImg.sprite = Fantasy.instance.headImgList[headID];
        }
    }

    void onClickPlaterHeadImg(long gid)
    {
        Layer.instance.openPlayerInfoLayer(true, true, gid);
        Debug.Log("GID");
    }

    void closeResultUI()
    {
        // Destroy is deferred to frame end, so childCount holds steady and the loop reaches every
        // row.
        for(int i = 0; i < itemCont.childCount; i++)
        {
            Destroy(itemCont.GetChild(i).gameObject);
        }
        gameObject.SetActive(false);
    }
}
