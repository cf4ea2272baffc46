/*
 * Fills the lobby's online-players list and routes its title buttons. Tapping the online title, or
 * calling openOnlineUI, hides the friends window if it is open, scrolls the lobby and asks for the
 * list. setOnlinePlayerList then replaces every row with clones of a hidden template. Head
 * pictures load in coroutines, so a row can appear before its picture is set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The lobby's online-players page. Its title button scrolls the lobby to the page and asks the
/// server for the players online (GetOnlinePlayerList); the reply fills one row a player from
/// Fantasy.instance.data.onlinePlayerList. A row opens that player's profile.
/// </summary>
public class Online : MonoBehaviour
{
    public static Online instance;

    public Button onlineTitle;
    public Button friendTitle;
    public GameObject onlinePlayerItem;
    public Transform onlineContent;
    public Text onlineCountTxt;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        // The template is hidden so that it never shows as a row itself. Each clone is activated
        // when it is made.
        onlinePlayerItem.SetActive(false);
        onlineTitle.onClick.AddListener(onClickOnlineTitle);
        friendTitle.onClick.AddListener(openFriendUI);
    }

    public void openOnlineUI()
    {
        // Invoking the button's own onClick runs the same sound, scroll and request as a real tap.
        onlineTitle.onClick.Invoke();
    }

    public void openFriendUI()
    {
        LobbyUI.instance.openFriendsUI();
    }

    void onClickOnlineTitle()
    {
        Lobby_AudioPool.instance.OnlinePlayerRefresh_Click();
        // From the friends window's match button: the window closes and the online page shows.
        if (LobbyUI.instance.friendsUI.F != null)
        {
            LobbyUI.instance.friendsUI.F.SetActive(false);
        }
        BgScrollController.instance.showOnlinePlayer();
        FantasyService.intstance.sendCommand(FantasyEnum.eC2S.GetOnlinePlayerList, null, true);
    }

    public void setOnlinePlayerList()
    {
        clearOnlinePlayer();
        List<OnlinePlayerInfo> playerList = Fantasy.instance.data.onlinePlayerList.playerInfoList;
        onlineCountTxt.text = playerList.Count.ToString();
        foreach (OnlinePlayerInfo player in playerList)
        {
            GameObject item = Instantiate(onlinePlayerItem);
            // The row is named from the player's GID, so GID 1024 gives "player_1024".
            item.name = "player_" + player.GID;
            item.transform.SetParent(onlineContent);
            item.transform.localPosition = Vector3.zero;
            item.transform.localScale = Vector3.one;
            item.SetActive(true);
            item.transform.Find("GIDTxt").GetComponent<Text>().text = player.GID.ToString();
            item.transform.Find("flag").GetComponent<Image>().sprite = CountryFlag.instance.getCountryFlagByName(player.Country);
            // A non-empty FbID shows the Facebook marker and, in setHeadImg, decides where the
            // picture comes from.
            item.transform.Find("fb").gameObject.SetActive(player.FbID != string.Empty);
            item.transform.Find("friend").gameObject.SetActive(player.IsFriend == 1);
            StartCoroutine(setHeadImg(item.transform.Find("headmask/headImg").GetComponent<Image>(), player.FbID, player.HeadImgID));
            // The GID is copied into a local so that each row's button opens its own player's
            // profile.
            long GID = player.GID;
            item.GetComponent<Button>().onClick.AddListener(() => {
                TopLayer_AudioPool.instance.PlatformStandard_Click();
                Layer.instance.openPlayerInfoLayer(true, true, GID);
            });
        }
    }

    IEnumerator setHeadImg(Image headImg, string fbID, int headID)
    {
        // With an FbID the picture is downloaded and turned into a sprite of the whole texture,
        // pivoted at its bottom-left corner. Without one, headImgList is indexed by HeadImgID.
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

    void clearOnlinePlayer()
    {
        for (int i = onlineContent.childCount - 1; i >= 0; i--)
        {
            Destroy(onlineContent.GetChild(i).gameObject);
        }
    }
}
