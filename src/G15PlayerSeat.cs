/*
 * Controls one table seat: Awake caches its parts by child name, adds a Button to the avatar and
 * hides the win and lose badges. openPlayerImage shows one of three frames, clear_Winlose hides
 * the badges, and Reset_Player switches off every child of the seat.
 */
using UnityEngine;
using UnityEngine.UI;

public class G15PlayerSeat : MonoBehaviour
{

    public Text playerName;
    public Text winObject;
    public Text loseObject;
    public Text seatCoinText;
    public GameObject Self;
    public GameObject Other;
    public GameObject mirrorLight;
    public GameObject frameMirror;
    public Image selfPicture;
    public Button AvatarBtn;

    void Awake()
    {
        seatCoinText = transform.Find("coin_Text").GetComponent<Text>();
        playerName = transform.Find("Name").GetComponent<Text>();
        AvatarBtn = transform.Find("Mask/Avatar").gameObject.AddComponent<Button>();
        Self = transform.Find("frameMe").gameObject;
        Other = transform.Find("frameOther").gameObject;
        frameMirror = transform.Find("frameMirror").gameObject;
        mirrorLight = transform.Find("Light").gameObject;
        selfPicture = transform.Find("Mask/Avatar").gameObject.GetComponent<Image>();
        winObject = transform.Find("win/Text").GetComponent<Text>();
        loseObject =transform.Find("lose/Text").GetComponent<Text>();
        winObject.transform.parent.gameObject.SetActive(false);
        loseObject.transform.parent.gameObject.SetActive(false);
    }

    /// <summary>
    /// 打開玩家圖示
    /// </summary>
    public void openPlayerImage(string Mode)
    {
        // All three frames go off first, so the chosen mode shows one frame and an unmatched Mode
        // leaves all three off.
        Self.SetActive(false);
        Other.SetActive(false);
        frameMirror.SetActive(false);
        // Turns the avatar's Mask parent back on, since Reset_Player switches it off along with
        // the other children.
        selfPicture.transform.parent.gameObject.SetActive(true);

        switch (Mode)
        {
            case "Self":
                // Only "Self" also lights mirrorLight; the other modes leave it in its current
                // state.
                mirrorLight.SetActive(true);
                Self.SetActive(true);
                break;
            case "Other":
                Other.SetActive(true);
                break;
            case "Mirror":
                frameMirror.SetActive(true);
                break;
        }
    }

    /// <summary>
    /// 將贏或輸的圖示關閉
    /// </summary>
    public void clear_Winlose()
    {
        winObject.transform.parent.gameObject.SetActive(false);
        loseObject.transform.parent.gameObject.SetActive(false);
    }

    /// <summary>
    /// 將子物件關閉
    /// </summary>
    public void Reset_Player()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(false);
        }
    }

}
