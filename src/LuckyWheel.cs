/*
 * Runs a three-wheel lucky spin screen in Unity. Opening it picks free, paid or ten-times mode and
 * fills the wheel labels from tables. A free or paid spin sends a command or spends gold; a
 * ten-times spin takes a stored result and passes it straight to spinLuckyWheel. spinLuckyWheel
 * loads the result into luckyWheelData and turns the won pins into AllpinList. After a shuffle
 * animation the player, or the auto-pick countdown, opens gift boxes that each reveal one won pin,
 * while the unopened boxes get grey leftover pins; the pins then land on the wheels, three iTween
 * phases spin each wheel to its award index, and lights and checkout totals are shown before
 * finalCallBack sets up the next round or ends. The steps share state through fields such as
 * isCanOpenAward, giftClickCount, MAXPin, RollingID and LightUpID, and Start must finish resolving
 * references before openUI is called.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class LuckyWheel : MonoBehaviour {
    /// <summary>
    /// Created in Awake when null; holds the current IAP level and the parsed spin result (pins per
    /// wheel, award indices, award lists and total) read by the spin, light and checkout steps.
    /// </summary>
    private LuckyWheelData luckyWheelData = null;


    [SerializeField]
    private GameObject exitMessageBox;

    [SerializeField]
    private Sprite GreenPinSprite;
    [SerializeField]
    private Sprite BluePinSprite;
    [SerializeField]
    private Sprite RedPinSprite;
    [SerializeField]
    private Sprite FreeSpinImg;
    [SerializeField]
    private Sprite PaidSpinImg;
    [SerializeField]
    private List<Sprite> ArrowSpriteList_G = new List<Sprite>();

    /// <summary>
    /// Per-wheel reveal effects in wheel order; updatePaidWheel and updateTenTimesWheel switch them
    /// on one by one and closeAllWheelEffect hides them.
    /// </summary>
    [SerializeField]
    private List<GameObject> ChangeWheelEffect = new List<GameObject>();
    [SerializeField]
    private List<GameObject> WheelGameObject = new List<GameObject>();

    [SerializeField]
    private Image[] giftMoveImageList;

    [SerializeField]
    private LuckyWheelType WheelType = LuckyWheelType.none;

    private GameObject LuckyWheelObject, WheelPanel;
    private Animator wheelAnimator;

    /// <summary>
    /// Pin sprites in wheel order green, blue, red, so a color index 0, 1 or 2 from AllpinList or
    /// pinColorList maps straight to a sprite.
    /// </summary>
    private Sprite[] ArrowSpriteList;

    /// <summary>
    /// Free mode shows FreeLuckyUIList and hides PaidLuckyUIList, paid mode does the reverse;
    /// TapImgList holds one tab image per free pick count from 1 to 3.
    /// </summary>
    private GameObject[] FreeLuckyUIList, PaidLuckyUIList, times_10LuckyUI, TapImgList;
    private Text VipTapTxt;

    /// <summary>
    /// Replaced in Start with children 0 to 7 of giftlist, while giftButtonList gets children 8 to
    /// 15, so gift slot i pairs child i with child i + 8.
    /// </summary>
    [SerializeField]
    private Image[] giftPinImgList;
    [SerializeField]
    private GameObject[] giftButtonList;
    private Button FreeSpinBtn, PaidSpinBtn;
    private Text CheckoutMoneyTxt, CheckoutBonusMoneyTxt, CheckoutVIPMultipleTxt, TotalMoneyTxt;

    /// <summary>
    /// Pin objects per wheel (2 green, 3 blue, 3 red); closeGiftShowPinStep3 switches on the first
    /// wheel_123PinData[i] entries of row i, so a wheel's pin count must stay within its row
    /// length.
    /// </summary>
    private List<List<GameObject>> wheelPinList;

    /// <summary>
    /// The rotating wheel images: index 0 green (main), 1 blue, 2 red; the rotation steps and the
    /// label fill coroutines address wheels by this index.
    /// </summary>
    private GameObject[] RollingWheelImgObj;
    [SerializeField]
    private List<Image[]> WheelLight_RGBImgList;
    private List<GameObject> WheelWinLightObj;

    /// <summary>
    /// Segment count per wheel: 16, 10 and 6, so one segment spans 22.5, 36 and 60 degrees; used to
    /// turn an award index into an angle and to wrap light indices.
    /// </summary>
    private int[] WheelContent = new int[] { 16, 10, 6 };

    private Transform[] ManyBlueWheelTextsList, ManyRedWheelTextsList;

    private Text FBFriendNumberTxt;
    private Image[] ManyRedWheelVIPImgList;
    private GameObject BlueWheelMask, RedWheelMask;
    private GameObject giftAnim, SelectTheTabImg;
    private Image VipDiamondImg, RedWheelVIPLockImg;
    private MoreWheel transitionWheel;

    private Button BlueWheelFBLoginBtn, AutoPickBtn, Button_X, InfoButton;
    /// <summary>
    /// Default pin color per gift slot, restored by closeDefultPinPosition in every initialWheelUI.
    /// </summary>
    private List<int> pinColorList;
    /// <summary>
    /// Works as a lock on gift picking: it is cleared while a pick is processed or auto-pick runs,
    /// and PickTimeEndRun sets it again only while picks remain.
    /// </summary>
    private bool isCanOpenAward = false;
    /// <summary>
    /// Picks per round in paid and ten-times mode; free mode uses the login streak instead, capped
    /// at 3.
    /// </summary>
    private int PAIDMAXCOUNT = 5;
    /// <summary>
    /// Seconds since 1970-01-01 UTC, taken in openUI and compared with FreeWheelTime to decide
    /// whether a free spin is open.
    /// </summary>
    private long nowTime;
    /// <summary>
    /// Picks allowed this round; giftClickCount counts up to it.
    /// </summary>
    private int MAXPin = 1;
    /// <summary>
    /// Shuffled pool of eight colors (two 0, three 1, three 2); spinLuckyWheel removes one entry
    /// per won pin, and what is left fills the unopened boxes in PickTimeEndRun.
    /// </summary>
    private List<int> notWinList;
    [SerializeField]
    public LuckyTentimes times_10CS;
    /// <summary>
    /// Boxes opened this round, reset to 0 in randomExchange.
    /// </summary>
    private int giftClickCount = 0;
    /// <summary>
    /// Seconds left on the auto-pick countdown, reset to 10 in randomExchange and shown in the
    /// button text.
    /// </summary>
    private int AutoNumber = 10;
    /// <summary>
    /// GiftBoxRemainList holds slot ids 0 to 7 not yet opened; AllpinList holds won pin colors not
    /// yet revealed, one entry per pin.
    /// </summary>
    private List<int> GiftBoxRemainList, AllpinList;
    private int[] lightAndWheelNumberOffset = new int[3];
    /// <summary>
    /// Checkout sums filled by initialWinInfo and printed by winLightUp.
    /// </summary>
    private long money;
    private long bonusMoney;
    private long vipMultiple;
    /// <summary>
    /// RollingID is the next wheel WheelRollingStep1 will start; LightUpID is the next wheel
    /// winLightUp will light.
    /// </summary>
    private int RollingID;
    private int LightUpID;

    /// <summary>
    /// Row selector for the wheel label tables: 1 in free mode, 2 in paid and ten-times mode, and
    /// -10 until the first initialWheelUI.
    /// </summary>
    private int turnSpinType = -10;
    /// <summary>
    /// Format for the auto-pick button with the countdown in {0}; initialWheelUI rebuilds it from
    /// the localized label.
    /// </summary>
    private string autoPickStr = "AutoPick({0})";

    private void onClick_InfoWheel() {
        TopLayer_AudioPool.instance.PlatformStandard_Click();
        transitionWheel.openUI();
    }
    /// <summary>
    /// Adds new Yes and No listeners to the confirmation box on each call. With WheelIapLevel above
    /// 0 the player is asked first, otherwise the screen closes at once; loginFB is passed on so
    /// exitLuckyWheel can skip the advertising popup.
    /// </summary>
    private void onClick_X(bool loginFB = false) {
        exitMessageBox.transform.Find("YesBtn").GetComponent<Button>().onClick.AddListener(() => {
            exitMessageBox.SetActive(false);
            exitLuckyWheel(loginFB);
        });

        exitMessageBox.transform.Find("NoBtn").GetComponent<Button>().onClick.AddListener(() => {
            exitMessageBox.SetActive(false);
            exitMessageBox.transform.Find("NoBtn").GetComponent<Button>().onClick.RemoveAllListeners();
            exitMessageBox.transform.Find("YesBtn").GetComponent<Button>().onClick.RemoveAllListeners();
        });

        if (luckyWheelData.WheelIapLevel > 0) {
            exitMessageBox.SetActive(true);
        } else {
            exitLuckyWheel(loginFB);
        }
    }
    /// <summary>
    /// Closes the screen with loginFB set, so no advertising follows, and starts Facebook login
    /// only when the player is not already logged in.
    /// </summary>
    private void onClick_Login() {
        onClick_X(true);
        if (Fantasy.instance.data.FBLogin == 0 ||
            Fantasy.instance.playerData.FB == string.Empty)
        {
            FB_Manager.inst.FB_Init(false);
        }
    }

    /// <summary>
    /// Click handler for gift slot giftID. Clicks on an opened slot or after the last pick are
    /// dropped; otherwise the lock is taken, the box opens, and PickTimeEndRun either finishes
    /// picking or releases the lock.
    /// </summary>
    public void GiftBox_OnClick(PointerEventData data, int giftID) {
        if ((!GiftBoxRemainList.Contains(giftID)) || giftClickCount >= MAXPin) {
            return;
        }

        if (isCanOpenAward) {
            isCanOpenAward = false;
            PickGiftBox(giftID);
            PickTimeEndRun();
        }
    }

    /// <summary>
    /// Called once a second by InvokeRepeating from showGiftHideBOX; after ten calls AutoNumber
    /// reaches 0 and the remaining picks are made automatically.
    /// </summary>
    private void CountDownAutoPickGiftBox() {
        AutoNumber--;
        AutoPickBtn.transform.Find("Text").GetComponent<Text>().text = string.Format(autoPickStr, AutoNumber);
        if (AutoNumber <= 0) {
            autoPickAllPin();
        }
    }
    /// <summary>
    /// Reveals one won pin under a gift box by taking a random entry out of AllpinList, so each won
    /// pin appears once.
    /// </summary>
    private void PickGiftBox(int giftID) {
        Lobby_AudioPool.instance.SelectPointer_Click();
        // Integer Random.Range excludes the upper bound; with an empty AllpinList it returns 0,
        // which the next check catches.
        int Ncolor = UnityEngine.Random.Range(0, AllpinList.Count);
        if (Ncolor >= AllpinList.Count) {
            return;
        }
        if (giftButtonList[giftID].activeSelf) {
            giftButtonList[giftID].GetComponent<Animator>().SetTrigger("Pressed");
        }
        // The sprite is read before RemoveAt drops that entry, so this order matters.
        giftPinImgList[giftID].sprite = ArrowSpriteList[AllpinList[Ncolor]];
        AllpinList.RemoveAt(Ncolor);
        giftPinImgList[giftID].gameObject.SetActive(true);
        GiftBoxRemainList.Remove(giftID);
        giftClickCount++;
        // Shows MAXPin followed by a localized label: one string id for 1 or fewer, another for
        // more.
        VipTapTxt.text = MAXPin.ToString() + (MAXPin <= 1 ? Tables.instance.stringTable.getString("2400001") : Tables.instance.stringTable.getString("2400002"));
    }

    /// <summary>
    /// Makes the remaining picks at random. It returns when the lock is already taken, so the
    /// button and the countdown cannot both run it.
    /// </summary>
    private void autoPickAllPin() {
        string tmpStrack = StackTraceUtility.ExtractStackTrace();
        if (!isCanOpenAward) {
            return;
        }
        CancelInvoke("CountDownAutoPickGiftBox");
        isCanOpenAward = false;
        AutoPickBtn.gameObject.SetActive(false);
        if (giftClickCount < MAXPin) {
            // Example: MAXPin 5 with 2 boxes opened schedules three random picks, all firing after
            // 0.3 s, then PickTimeEndRun after 1 s, when giftClickCount has reached MAXPin.
            for (int i = giftClickCount; i < MAXPin; i++) {
                StartCoroutine(eventLucky(randomPickGiftBox, 0.3f));
            }
        }
        StartCoroutine(eventLucky(PickTimeEndRun, 1f));
    }
    /// <summary>
    /// Opens a random slot that is still in GiftBoxRemainList.
    /// </summary>
    private void randomPickGiftBox() {
        int NGiftId = GiftBoxRemainList[UnityEngine.Random.Range(0, GiftBoxRemainList.Count)];
        if (!GiftBoxRemainList.Contains(NGiftId) || giftClickCount >= MAXPin) {
            Debug.LogError("LuckyWhell giftID: " + NGiftId + "  giftClickCount: " + giftClickCount);
            return;
        }
        PickGiftBox(NGiftId);
    }
    /// <summary>
    /// When every pick is made, disables the unopened boxes, gives them leftover colors from
    /// notWinList and starts the reveal; otherwise it releases the pick lock.
    /// </summary>
    private void PickTimeEndRun() {
        if (giftClickCount >= MAXPin) {
            
            CancelInvoke("CountDownAutoPickGiftBox");

            for (int i = 0; i < GiftBoxRemainList.Count; i++) {
                int NGiftId = GiftBoxRemainList[i];
                if (giftButtonList[NGiftId].activeSelf) {
                    giftButtonList[NGiftId].GetComponent<Animator>().SetTrigger("Disabled");
                }
                if (NGiftId >= giftPinImgList.Length || i >= notWinList.Count) {
                    Debug.LogError("EndPickTimeCheckAndRun Error :" + NGiftId);
                }

                // Slot i of GiftBoxRemainList takes notWinList[i]; for example, with MAXPin 5 and
                // 5 won pins, both lists hold 3 entries.
                giftPinImgList[NGiftId].sprite = ArrowSpriteList_G[notWinList[i]];
            }

            AutoPickBtn.gameObject.SetActive(false);
            SelectTheTabImg.SetActive(false);
            StartCoroutine(closeGiftShowPinStep3());
        } else {
            isCanOpenAward = true;
        }
    }
    /// <summary>
    /// Hides every segment light and the light pad container of all three wheels.
    /// </summary>
    private void closeAllWheelLight() {
        foreach (Image[] lightList in WheelLight_RGBImgList) {
            foreach (Image img in lightList) {
                img.gameObject.SetActive(false);
            }
        }
        foreach (GameObject lightObj in WheelWinLightObj) {
            lightObj.SetActive(false);
        }
    }
    /// <summary>
    /// Empties every label under the three wheel images.
    /// </summary>
    private void clearWheelCoinText() {
        Text[] wheel_1Text = RollingWheelImgObj[0].transform.Find("Text").GetComponentsInChildren<Text>();
        Text[] wheel_2Text = RollingWheelImgObj[1].transform.Find("Text").GetComponentsInChildren<Text>();
        Text[] wheel_3Text = RollingWheelImgObj[2].transform.Find("Text").GetComponentsInChildren<Text>();
        for (int i = 0; i < wheel_1Text.Length; i++) {
            wheel_1Text[i].text = string.Empty;
        }
        for (int i = 0; i < wheel_2Text.Length; i++) {
            wheel_2Text[i].text = string.Empty;
        }
        for (int i = 0; i < wheel_3Text.Length; i++) {
            wheel_3Text[i].text = string.Empty;
        }
    }
    private void closeAllWheelEffect() {
        foreach (GameObject wheelEffect in ChangeWheelEffect) {
            wheelEffect.gameObject.SetActive(false);
        }
    }
    private void closeGiftPinButton() {
        foreach (GameObject PinButton in giftButtonList) {
            PinButton.SetActive(false);
        }
    }
    private void OpenGiftPinPinImage(bool Switch) {
        foreach (Image pinImg in giftPinImgList) {
            pinImg.gameObject.SetActive(Switch);
        }
    }
    /// <summary>
    /// Restores each gift slot's pin sprite from pinColorList before a new round.
    /// </summary>
    private void closeDefultPinPosition() {
        for (int pinid = 0; pinid < giftPinImgList.Length; pinid++) {
            giftPinImgList[pinid].sprite = ArrowSpriteList[pinColorList[pinid]];
        }
    }

    private void closeAllWheelPin() {
        foreach (List<GameObject> pinList in wheelPinList) {
            foreach (GameObject pinObj in pinList) {
                pinObj.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Fills the wheel labels for the current mode. Paid and ten-times reveal the wheels one after
    /// another; free fills all three at once with no delay. MoreWheel fills the blue and red wheels
    /// from the IAP level and the player's VIP value.
    /// </summary>
    private void updateWheelContent() {
        switch (WheelType) {
            case LuckyWheelType.PaidSpin:
                StartCoroutine(updatePaidWheel());
                break;
            case LuckyWheelType.times10_Spin:
                StartCoroutine(updateTenTimesWheel());
                break;
            case LuckyWheelType.FreeSpin:
                StartCoroutine(setMainWheelContent(0f));
                StartCoroutine(transitionWheel.setFBWheelContent(RollingWheelImgObj[1].transform.Find("Text"), turnSpinType, luckyWheelData.WheelIapLevel, 0f));
                StartCoroutine(transitionWheel.setVIPWheelContent(RollingWheelImgObj[2].transform.Find("Text"), (int)Fantasy.instance.playerData.VIP, 0f));
                break;
        }
    }
    /// <summary>
    /// Reveals the wheels at 1 s, 1.5 s and 2 s, each with its effect, a sound, cleared labels,
    /// rotation reset to zero and new labels written with a short delay per label. At 3 s it brings
    /// back the exit and spin buttons that showPayUI hid.
    /// </summary>
    private IEnumerator updatePaidWheel() {
        yield return new WaitForSeconds(1f);
        ChangeWheelEffect[0].gameObject.SetActive(true);
        Lobby_AudioPool.instance.LuckyWheelLevelUp();
        resetMainWheelText();
        WheelGameObject[0].transform.localEulerAngles = new Vector3(0, 0, 0f);
        StartCoroutine(setMainWheelContent(0.02f));
        yield return new WaitForSeconds(0.5f);
        ChangeWheelEffect[1].gameObject.SetActive(true);
        Lobby_AudioPool.instance.LuckyWheelLevelUp();
        resetFBWheelText();
        WheelGameObject[1].transform.localEulerAngles = new Vector3(0, 0, 0f);
        StartCoroutine(transitionWheel.setFBWheelContent(RollingWheelImgObj[1].transform.Find("Text"), turnSpinType, luckyWheelData.WheelIapLevel, 0.02f));
        yield return new WaitForSeconds(0.5f);
        ChangeWheelEffect[2].gameObject.SetActive(true);
        Lobby_AudioPool.instance.LuckyWheelLevelUp();
        resetVipWheelText();
        WheelGameObject[2].transform.localEulerAngles = new Vector3(0, 0, 0f);
        StartCoroutine(transitionWheel.setVIPWheelContent(RollingWheelImgObj[2].transform.Find("Text"), (int)Fantasy.instance.playerData.VIP, 0.04f));
        yield return new WaitForSeconds(1f);
        openExitButton();
        PaidSpinBtn.gameObject.SetActive(true);
    }
    /// <summary>
    /// Same reveal as updatePaidWheel but with the effect first and no buttons. When a result has
    /// already been consumed (currentTimes at least 1), the wheels start spinning one second later,
    /// because spinLuckyWheel skips gift picking in rounds after the first.
    /// </summary>
    private IEnumerator updateTenTimesWheel() {
        
        ChangeWheelEffect[0].gameObject.SetActive(true);
        yield return new WaitForSeconds(0.5f);
        Lobby_AudioPool.instance.LuckyWheelLevelUp();
        resetMainWheelText();
        WheelGameObject[0].transform.localEulerAngles = new Vector3(0, 0, 0f);
        StartCoroutine(setMainWheelContent(0f));

        ChangeWheelEffect[1].gameObject.SetActive(true);
        yield return new WaitForSeconds(0.5f);
        Lobby_AudioPool.instance.LuckyWheelLevelUp();
        resetFBWheelText();
        WheelGameObject[1].transform.localEulerAngles = new Vector3(0, 0, 0f);
        StartCoroutine(transitionWheel.setFBWheelContent(RollingWheelImgObj[1].transform.Find("Text"), turnSpinType, luckyWheelData.WheelIapLevel, 0f));

        ChangeWheelEffect[2].gameObject.SetActive(true);
        yield return new WaitForSeconds(0.5f);
        Lobby_AudioPool.instance.LuckyWheelLevelUp();
        resetVipWheelText();
        WheelGameObject[2].transform.localEulerAngles = new Vector3(0, 0, 0f);
       StartCoroutine(transitionWheel.setVIPWheelContent(RollingWheelImgObj[2].transform.Find("Text"), (int)Fantasy.instance.playerData.VIP, 0.05f));

        if (times_10CS.currentTimes >= 1) {
            yield return new WaitForSeconds(1f);
            startWheelRotate();
        }
        
    }

    private void resetVipWheelText() {
        Text[] wheel_VipText = RollingWheelImgObj[2].transform.Find("Text").GetComponentsInChildren<Text>();
        for (int i = 0; i < wheel_VipText.Length; i++) {
            wheel_VipText[i].text = string.Empty;
        }
    }
    private void resetMainWheelText() {
        Text[] wheel_mainText = RollingWheelImgObj[0].transform.Find("Text").GetComponentsInChildren<Text>();
        for (int i = 0; i < wheel_mainText.Length; i++) {
            wheel_mainText[i].text = string.Empty;
        }
    }
    private void resetFBWheelText() {
        Text[] wheel_FBText = RollingWheelImgObj[1].transform.Find("Text").GetComponentsInChildren<Text>();
        for (int i = 0; i < wheel_FBText.Length; i++) {
            wheel_FBText[i].text = string.Empty;
        }
    }
    /// <summary>
    /// Fills the five small red wheels with VIP content and gives each a diamond image stepping up
    /// from the player's VIP; for example, VIP 4 gives image indices 5, 0, 1, 2, 3 because of the %
    /// 6 wrap.
    /// </summary>
    private void updateManyWheelContent() {
        int VipIndex = (int)Fantasy.instance.playerData.VIP;
        for (int index = 0; index < ManyBlueWheelTextsList.Length; index++) {
            VipIndex++;
            StartCoroutine(transitionWheel.setVIPWheelContent(ManyRedWheelTextsList[index], Fantasy.instance.playerData.VIP, 0f));
            ManyRedWheelVIPImgList[index].sprite = Fantasy.instance.vipDiamondImgList[VipIndex % 6];
        }
    }

    /// <summary>
    /// Writes the main wheel labels from the table row for turnSpinType and the current IAP level,
    /// formatted by GoldenUtility.getTransformCoinKMB and lower-cased, waiting delayTime before
    /// each label. The content list needs at least as many entries as there are labels.
    /// </summary>
    private IEnumerator setMainWheelContent(float delayTime = 0f) {
        Text[] mainTextList = RollingWheelImgObj[0].transform.Find("Text").GetComponentsInChildren<Text>();
        var currentContentList = Tables.instance.luckyWheelMainWheelTable.getMainWheelContent(turnSpinType, luckyWheelData.WheelIapLevel);

        for (int idx = 0; idx < mainTextList.Length; idx++) {
            yield return new WaitForSeconds(delayTime);
            mainTextList[idx].text = GoldenUtility.getTransformCoinKMB(currentContentList[idx]).ToLower();
        }
    }
    /// <summary>
    /// Waits frame by frame until the session token is set, then resolves all scene references by
    /// path and wires buttons and animation callbacks; openUI depends on these fields.
    /// </summary>
    private IEnumerator Start() {
        while (Fantasy.instance.data.token == string.Empty) {
            yield return null;
        }

        LuckyWheelObject = transform.Find("luckywheel").gameObject;
        WheelPanel = transform.Find("luckywheel/wheel").gameObject;
        wheelAnimator = WheelPanel.GetComponent<Animator>();
        transitionWheel = WheelPanel.transform.Find("morewheel").GetComponent<MoreWheel>();
        Button_X = WheelPanel.transform.Find("Button_X").GetComponent<Button>();
        Button_X.onClick.AddListener(() => {
            onClick_X();
        });
        // Each time the wheel panel animation ends, the Facebook and VIP locks are checked again.
        WheelPanel.GetComponent<AnimationEventCB>().setAnimationEndCB(chkLock_FB_Vip);
        InfoButton = WheelPanel.transform.Find("Button_?").GetComponent<Button>();
        InfoButton.onClick.AddListener(() => {
            onClick_InfoWheel();
        });
        SelectTheTabImg = WheelPanel.transform.Find("giftlist/Select the tab").gameObject;
        AutoPickBtn = WheelPanel.transform.Find("giftlist/Button_AutoPick").GetComponent<Button>();
        AutoPickBtn.onClick.AddListener(() => {
            Lobby_AudioPool.instance.AutoSelectPointer_Click();
            autoPickAllPin();
        });
        FreeLuckyUIList = new GameObject[2] { WheelPanel.transform.Find("giftlist/Taps").gameObject, WheelPanel.transform.Find("giftlist/Button_freespin").gameObject
        };
        PaidLuckyUIList = new GameObject[3] {
            WheelPanel.transform.Find("luckywheel/altraluckywheel").gameObject,
            WheelPanel.transform.Find("giftlist/VIP_Taps").gameObject,
            WheelPanel.transform.Find("giftlist/Button_Spinagain").gameObject
        };
        times_10LuckyUI = new GameObject[] { WheelPanel.transform.Find("luckywheel/altraluckywheel").gameObject, WheelPanel.transform.Find("giftlist/VIP_Taps").gameObject };
        VipTapTxt = WheelPanel.transform.Find("giftlist/VIP_Taps/Text").GetComponent<Text>();

        TapImgList = new GameObject[3] {
            WheelPanel.transform.Find("giftlist/Taps/01_2").gameObject,
            WheelPanel.transform.Find("giftlist/Taps/02_2").gameObject,
            WheelPanel.transform.Find("giftlist/Taps/03_2").gameObject
        };
        ArrowSpriteList = new Sprite[] { GreenPinSprite, BluePinSprite, RedPinSprite };

        giftPinImgList = new Image[8];
        giftButtonList = new GameObject[8];
        // Relies on hierarchy order: children 0 to 7 of giftlist are pin images and children 8 to
        // 15 the matching gift buttons.
        for (int i = 0; i < 8; i++) {
            giftPinImgList[i] = WheelPanel.transform.Find("giftlist").GetChild(i).GetComponent<Image>();
            giftButtonList[i] = WheelPanel.transform.Find("giftlist").GetChild(i + 8).gameObject;
        }

        FreeSpinBtn = WheelPanel.transform.Find("giftlist/Button_freespin").GetComponent<Button>();
        PaidSpinBtn = WheelPanel.transform.Find("giftlist/Button_Spinagain").GetComponent<Button>();
        FreeSpinBtn.onClick.AddListener(() => {
            SpinBtn_OnClick(0);
        });
        PaidSpinBtn.onClick.AddListener(() => {
            SpinBtn_OnClick(1);
        });

        CheckoutMoneyTxt = WheelPanel.transform.Find("Checkout/Money/Text2").GetComponent<Text>();
        CheckoutBonusMoneyTxt = WheelPanel.transform.Find("Checkout/Bonus/Text2").GetComponent<Text>();
        CheckoutVIPMultipleTxt = WheelPanel.transform.Find("Checkout/VIP/Text2").GetComponent<Text>();
        TotalMoneyTxt = WheelPanel.transform.Find("Checkout/TotalMoneyTxt").GetComponent<Text>();

        wheelPinList = new List<List<GameObject>>() {
                new List<GameObject> {
                    WheelPanel.transform.Find("green/diamond_01").gameObject,
                    WheelPanel.transform.Find("green/diamond_03").gameObject,
                },
                new List<GameObject>(){
                    WheelPanel.transform.Find("blue/diamond_02").gameObject,
                    WheelPanel.transform.Find("blue/diamond_01").gameObject,
                    WheelPanel.transform.Find("blue/diamond_03").gameObject,
                },
                new List<GameObject> {
                    WheelPanel.transform.Find("red/diamond_02").gameObject,
                    WheelPanel.transform.Find("red/diamond_01").gameObject,
                    WheelPanel.transform.Find("red/diamond_03").gameObject,
                }
            };
        RollingWheelImgObj = new GameObject[3] {
            WheelPanel.transform.Find("green/Image (1)").gameObject,
            WheelPanel.transform.Find("blue/Image (1)").gameObject,
            WheelPanel.transform.Find("red/Image (1)").gameObject
        };
        WheelWinLightObj = new List<GameObject>() {
                WheelPanel.transform.Find("green/Image (1)/lightPads").gameObject,
                WheelPanel.transform.Find("blue/Image (1)/lightPads").gameObject,
                WheelPanel.transform.Find("red/Image (1)/lightPads").gameObject
            };
        WheelLight_RGBImgList = new List<Image[]>() {
                WheelWinLightObj[0].GetComponentsInChildren<Image>(),
                WheelWinLightObj[1].GetComponentsInChildren<Image>(),
                WheelWinLightObj[2].GetComponentsInChildren<Image>()
        };
        ManyBlueWheelTextsList = new Transform[] { WheelPanel.transform.Find("manywheel/blue (6)/Image (1)/Text"), WheelPanel.transform.Find("manywheel/blue (5)/Image (1)/Text"), WheelPanel.transform.Find("manywheel/blue (2)/Image (1)/Text"), WheelPanel.transform.Find("manywheel/blue (4)/Image (1)/Text"), WheelPanel.transform.Find("manywheel/blue (3)/Image (1)/Text") };
        ManyRedWheelTextsList = new Transform[] { WheelPanel.transform.Find("manywheel/red (6)/Image (1)/Text"), WheelPanel.transform.Find("manywheel/red (5)/Image (1)/Text"), WheelPanel.transform.Find("manywheel/red (2)/Image (1)/Text"), WheelPanel.transform.Find("manywheel/red (4)/Image (1)/Text"), WheelPanel.transform.Find("manywheel/red (3)/Image (1)/Text") };
        ManyRedWheelVIPImgList = new Image[] { WheelPanel.transform.Find("manywheel/red (6)/vip/vip").GetComponent<Image>(), WheelPanel.transform.Find("manywheel/red (5)/vip/vip").GetComponent<Image>(), WheelPanel.transform.Find("manywheel/red (2)/vip/vip").GetComponent<Image>(), WheelPanel.transform.Find("manywheel/red (4)/vip/vip").GetComponent<Image>(), WheelPanel.transform.Find("manywheel/red (3)/vip/vip").GetComponent<Image>() };

        giftAnim = WheelPanel.transform.Find("giftlist/gift_move").gameObject;

        
        System.Array.Clear(giftMoveImageList, 0, giftMoveImageList.Length);

        for(int i=0; i< giftAnim.transform.childCount; i++) {
            giftMoveImageList = giftAnim.GetComponentsInChildren<Image>();
        }

        // The end of the shuffle animation shows the gift buttons and starts the auto-pick
        // countdown; its first event plays the shuffling sound.
        giftAnim.GetComponent<AnimationEventCB>().setAnimationEndCB(showGiftHideBOX);
        giftAnim.GetComponent<AnimationEventCB>().setAnimation1CB(Lobby_AudioPool.instance.Shuffling);


        FBFriendNumberTxt = WheelPanel.transform.Find("blue/FB/Text (1)").GetComponent<Text>();
        BlueWheelMask = WheelPanel.transform.Find("blue/black").gameObject;
        BlueWheelFBLoginBtn = WheelPanel.transform.Find("blue/login").GetComponent<Button>();
        BlueWheelFBLoginBtn.onClick.AddListener(() => {
            onClick_Login();
        });

        if (Fantasy.instance.playerData.FB != string.Empty) {
            BlueWheelFBLoginBtn.gameObject.SetActive(false);
        }
        VipDiamondImg = WheelPanel.transform.Find("red/vip/vip").GetComponent<Image>();
        RedWheelMask = WheelPanel.transform.Find("red/black").gameObject;
        RedWheelVIPLockImg = WheelPanel.transform.Find("red/lock").GetComponent<Image>();

        Dictionary<string, string> iapDatag = new Dictionary<string, string>();
        iapDatag["IAPType"] = Fantasy.instance.data.IAPType.ToString();
        iapDatag["ActivityFlag"] = "106";
        // Requests cash item info for this activity once per Start.
        FantasyService.intstance.sendCommand(FantasyEnum.eC2S.GetCashItemInfo, iapDatag, true);

        WheelPanel.transform.GetComponent<AnimationEventCB>().init();
        WheelPanel.transform.GetComponent<AnimationEventCB>().setAnimationEventCB(0, Lobby_AudioPool.instance.FreeWheelShowup);
        WheelPanel.transform.GetComponent<AnimationEventCB>().setAnimationEventCB(1, playPayWheelShowup);
        addGiftEventListener();
    }
    void playPayWheelShowup() {
    }
    /// <summary>
    /// Adds a PointerClick entry to each gift button's EventTrigger; idx is copied per iteration so
    /// each lambda keeps its own slot id instead of the shared loop variable.
    /// </summary>
    void addGiftEventListener() {
        for (int index = 0; index < giftButtonList.Length; index++) {
            int idx = index;
            EventTrigger trigger = giftButtonList[index].GetComponent<EventTrigger>();
            EventTrigger.Entry PressUp = new EventTrigger.Entry();
            PressUp.eventID = EventTriggerType.PointerClick;
            PressUp.callback.AddListener((data) => { GiftBox_OnClick((PointerEventData)data, idx); });
            trigger.triggers.Add(PressUp);
        }
    }

    /// <summary>
    /// True only while this object is active and in the given mode.
    /// </summary>
    public bool isOpenLuckyWheelUI(LuckyWheelType SpinType) {
        if (gameObject.activeSelf && SpinType == WheelType) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Resets to the first IAP level and records the open time, then sets up the round, shows the
    /// screen, reloads language on tagged objects, and plays the entry animation and music.
    /// </summary>
    public void openUI() {
        BgScrollController.instance.enabled = false;
        FantasyLobby.instance.setShopEffectOpen(false);

        Fantasy.instance.data.hasSpun = false;
        luckyWheelData.WheelIapLevel = 0;
        nowTime = (int)(System.DateTime.UtcNow - new System.DateTime(1970, 1, 1)).TotalSeconds;
        initialWheelUI();
        LuckyWheelObject.SetActive(true);

        foreach (GameObject obj in GameObject.FindGameObjectsWithTag("LanguageSwitchTag")) {
            if (obj.GetComponent<LanguageSwitchObject>()) {
                obj.GetComponent<LanguageSwitchObject>().ReloadLanguage();
            }
            else {
                Debug.LogWarning(obj.transform.parent.name);
            }
        }

        flyEnterAnim();
        Lobby_AudioPool.instance.BGM_LuchyWheel();
    }

    /// <summary>
    /// Creates the data object here so it exists before Start and before any outside call.
    /// </summary>
    private void Awake() {
        if (luckyWheelData == null) {
            luckyWheelData = new LuckyWheelData();
        }
    }

    /// <summary>
    /// Sets up one round: checks the level, resets the pin pools, picks the mode, fills labels and
    /// resets lights, locks and texts. Runs on open and again from finalCallBack between rounds;
    /// once WheelIapLevel passes the last entry of the buy table, the screen closes instead.
    /// </summary>
    private void initialWheelUI() {
        if (luckyWheelData.WheelIapLevel >= Tables.instance.luckyWheelBuyInfo.WheelLevel.Count) {
            exitLuckyWheel();
            return;
        }
        isCanOpenAward = true;
        pinColorList = new List<int>() { 0, 1, 1, 1, 0, 2, 2, 2 };
        // Reshuffled each round; spinLuckyWheel later removes the won colors from it.
        notWinList = GoldenUtility.listRandomize<int>(new List<int>() { 0, 0, 1, 1, 1, 2, 2, 2 });

        closeDefultPinPosition();
        closeAllWheelEffect();
        closeGiftPinButton();
        OpenGiftPinPinImage(true);

        // Ten-times mode takes priority; otherwise a free spin when FreeWheelTime is already
        // behind nowTime, else a paid spin.
        if (times_10CS.isTen10) {
            WheelType = LuckyWheelType.times10_Spin;
            // StartCoroutine runs showtimes10UI up to its first yield, so it can call
            // SpinBtn_OnClick(2) before updateWheelContent below.
            StartCoroutine(showtimes10UI());
            turnSpinType = 2;
        }
        else if (Fantasy.instance.playerData.FreeWheelTime < nowTime) {
            WheelType = LuckyWheelType.FreeSpin;
            InfoButton.gameObject.SetActive(true);
            showFreeUI();
            turnSpinType = 1;
        }
        else {
            WheelType = LuckyWheelType.PaidSpin;
            InfoButton.gameObject.SetActive(false);
            showPayUI();
            turnSpinType = 2;
        }

        giftAnim.SetActive(false);

        updateWheelContent();
        if (!times_10CS.isTen10) {
            closeAllWheelPin();
        }

        closeAllWheelLight();

        BlueWheelMask.SetActive(false);

        chkLock_FB_Vip();


        // Shows at least 20; the real friend count appears only above 20.
        if (FB_Manager.inst.getFBFriendList().Count <= 20) {
            FBFriendNumberTxt.text = "20";
        } else {
            FBFriendNumberTxt.text = FB_Manager.inst.getFBFriendList().Count.ToString();
        }
        SelectTheTabImg.SetActive(false);
        AutoPickBtn.gameObject.SetActive(false);

        // Rebuilt from the localized label so the countdown still fills {0}.
        autoPickStr = Tables.instance.stringTable.getString("2400010") + "({0})";
        AutoPickBtn.transform.Find("Text").GetComponent<Text>().text = string.Format(autoPickStr, AutoNumber);
    }
    /// <summary>
    /// Reskins the shuffle images and both images of every gift button with the free or paid gift
    /// sprite.
    /// </summary>
    public void giftImageChange(Sprite FreeOrPaid) {
        foreach (Image gift in giftMoveImageList) {
            gift.sprite = FreeOrPaid;
        }
        foreach (GameObject GBox in giftButtonList) {
            GBox.GetComponent<Image>().sprite = FreeOrPaid;
            GBox.transform.Find("gift (1)").GetComponent<Image>().sprite = FreeOrPaid;
        }
    }
    /// <summary>
    /// Paid mode: five picks and the price from the buy table for the current level; the spin and
    /// exit buttons stay hidden until updatePaidWheel shows them.
    /// </summary>
    void showPayUI() {
        giftImageChange(PaidSpinImg);
        foreach (GameObject obj in FreeLuckyUIList) { obj.SetActive(false); }
        foreach (GameObject obj in PaidLuckyUIList) { obj.SetActive(true); }
        Text priceTxt = PaidSpinBtn.transform.Find("CoinText").GetComponent<Text>();
        priceTxt.text
                                    = Tables.instance.luckyWheelBuyInfo.getLuckyWheelBuyCoin(luckyWheelData.WheelIapLevel); ;
        PaidSpinBtn.gameObject.SetActive(false);
        Button_X.gameObject.SetActive(false);
        MAXPin = PAIDMAXCOUNT;
        VipTapTxt.text = PAIDMAXCOUNT + Tables.instance.stringTable.getString("2400002");
        VipDiamondImg.sprite = Fantasy.instance.vipDiamondImgList[int.Parse(Fantasy.instance.playerData.VIP.ToString())];
    }
    /// <summary>
    /// Free mode: picks follow the login streak, capped at 3; for example, a streak of 5 gives
    /// MAXPin 3 and shows TapImgList[2].
    /// </summary>
    void showFreeUI() {
        giftImageChange(FreeSpinImg);
        foreach (GameObject obj in FreeLuckyUIList) { obj.SetActive(true); }
        foreach (GameObject obj in PaidLuckyUIList) { obj.SetActive(false); }
        foreach (GameObject obj in TapImgList) { obj.SetActive(false); }

        WheelPanel.transform.Find("luckywheel/altraluckywheel").gameObject.SetActive(false);
        WheelPanel.transform.Find("giftlist/VIP_Taps").gameObject.SetActive(false);


        if (Fantasy.instance.playerData.ContinuousDailyLoginCountForLuckyWheel >= 0) {
            MAXPin = (int)(Fantasy.instance.playerData.ContinuousDailyLoginCountForLuckyWheel > 3 ? 3 : Fantasy.instance.playerData.ContinuousDailyLoginCountForLuckyWheel);
        }

        TapImgList[MAXPin - 1].SetActive(true);

        // A VIP of 0 still uses diamond image 1.
        int VipIndex = int.Parse((Fantasy.instance.playerData.VIP == 0 ? 1 : Fantasy.instance.playerData.VIP).ToString());
        VipDiamondImg.sprite = Fantasy.instance.vipDiamondImgList[VipIndex];

        updateManyWheelContent();

        // The exit button appears after 1.8 s.
        StartCoroutine(eventLucky(openExitButton, 1.8f));
    }

    /// <summary>
    /// Ten-times mode: the same setup as paid, then it spins by itself, at once when currentTimes
    /// is above 1 and otherwise after 2 s.
    /// </summary>
    private IEnumerator showtimes10UI() {
        giftImageChange(PaidSpinImg);

        foreach (GameObject obj in FreeLuckyUIList) { obj.SetActive(false); }
        foreach (GameObject obj in PaidLuckyUIList) { obj.SetActive(false); }

        WheelPanel.transform.Find("luckywheel/altraluckywheel").gameObject.SetActive(true);
        WheelPanel.transform.Find("giftlist/VIP_Taps").gameObject.SetActive(true);

        PaidSpinBtn.gameObject.SetActive(false);
        Button_X.gameObject.SetActive(false);
        MAXPin = PAIDMAXCOUNT;
        VipTapTxt.text = PAIDMAXCOUNT + Tables.instance.stringTable.getString("2400002");
        VipDiamondImg.sprite = Fantasy.instance.vipDiamondImgList[int.Parse(Fantasy.instance.playerData.VIP.ToString())];

        if (times_10CS.currentTimes > 1) {
            SpinBtn_OnClick(2);
        }
        else {
            yield return new WaitForSeconds(2f);
            SpinBtn_OnClick(2);
        }
    }


    /// <summary>
    /// Free mode plays its entry state directly; the other modes drive the animator through the
    /// stage parameter.
    /// </summary>
    private void flyEnterAnim() {
        if (WheelType == LuckyWheelType.FreeSpin) {
            wheelAnimator.Play("EnterfreeWheel", 0);
        } else {
            wheelAnimator.SetInteger("stage", 3);
        }
    }

    /// <summary>
    /// Closes the screen and restores the lobby: background scrolling back on, wheel audio stopped,
    /// a coin refresh requested, running wheel tweens stopped and the animator stage reset to 0.
    /// Advertising opens only when its flag is set and the close did not come from the Facebook
    /// login button.
    /// </summary>
    public void exitLuckyWheel(bool loginFB = false) {
        BgScrollController.instance.enabled = true;
        string tmpStrack = StackTraceUtility.ExtractStackTrace();
        Lobby_AudioPool.instance.StopFreeWheelShowup();
        Lobby_AudioPool.instance.StopPayWheelShowup();
        TopLayer_AudioPool.instance.Exit_Click();

        
        FantasyService.intstance.sendCommand(FantasyEnum.eC2S.GetPlayerDataCoin, null, true);

        for (int rolling = 0; rolling < RollingWheelImgObj.Length; rolling++) {
            iTween.Stop(RollingWheelImgObj[rolling]);
        }

        wheelAnimator.SetInteger("stage", 0);
        LuckyWheelObject.SetActive(false);
        Lobby_AudioPool.instance.BGM_Lobby();
        FantasyLobby.instance.setShopEffectOpen(true);

        if (Fantasy.instance.data.isOpenLuckyWheelAdvertising && !loginFB) {
            LobbyUI.instance.openAdvertisingUI(9);
        }
    }

    /// <summary>
    /// Stores a ten-times result through times_10CS and hides the Facebook login button.
    /// </summary>
    public void record10TimesData(Dictionary<string, object> resultDict) {
        times_10CS.save10TimesData(resultDict);
        BlueWheelFBLoginBtn.gameObject.SetActive(false);
    }

    /// <summary>
    /// Handles a spin: 0 is free, 1 is paid with gold, 2 is the next stored ten-times result. The
    /// Facebook token, or an empty string when there is none, goes into the command data.
    /// </summary>
    private void SpinBtn_OnClick(int SpinType) {
        Lobby_AudioPool.instance.StartSelection_Click();
        Dictionary<string, string> cmdData = new Dictionary<string, string>();
        if (FB_Manager.inst.GetToken() != null) {
            cmdData["FB_access_token"] = FB_Manager.inst.GetToken();
        }
        else {
            cmdData["FB_access_token"] = string.Empty;
        }
        if (SpinType == 0) {
            FreeSpinBtn.gameObject.SetActive(false);
            FantasyService.intstance.sendCommand(FantasyEnum.eC2S.GetFreeSpin, cmdData, true);
        }
        else if (SpinType == 1) {
            // PID and IAPID come from the buy info entry at the current IAP level, so the level
            // must index that list.
            string PID = Fantasy.instance.data.luckyWheelBuyInfo[luckyWheelData.WheelIapLevel]["PID"].ToString();
            string IAPID = Fantasy.instance.data.luckyWheelBuyInfo[luckyWheelData.WheelIapLevel]["IAPID"].ToString();
            cmdData["PID"] = PID;

            int price = int.Parse(Tables.instance.luckyWheelBuyInfo.getLuckyWheelBuyCoin(luckyWheelData.WheelIapLevel));

            Fantasy.instance.UseGold(PID, price, 0);
        }
        else if (SpinType == 2) {
            // The result is read at currentTimes before the increment, so the first call reads
            // entry 0 and each later call reads the next.
            var times10Result = (List<System.Object>)times_10CS.times_10Dictionary["Result"];

            var currentResult = times10Result[times_10CS.currentTimes] as Dictionary<string, System.Object>;
            times_10CS.remainTimes--;
            times_10CS.currentTimes++;

            spinLuckyWheel(currentResult);
        }
    }
    /// <summary>
    /// Applies one spin result: hides buttons, loads the result, and builds AllpinList with one
    /// color index per won pin while taking the same colors out of notWinList. Example: pins per
    /// wheel {1, 2, 0} give AllpinList {0, 1, 1} and remove one 0 and two 1s from notWinList,
    /// leaving five entries.
    /// </summary>
    public void spinLuckyWheel(Dictionary<string, object> resultDict) {


        Button_X.gameObject.SetActive(false);
        PaidSpinBtn.gameObject.SetActive(false);
        BlueWheelFBLoginBtn.gameObject.SetActive(false);

        luckyWheelData.updateData(resultDict);

        AllpinList = new List<int>();
        for (int i = 0; i < luckyWheelData.wheel_123PinData.Count; i++) {
            for (int j = 0; j < luckyWheelData.wheel_123PinData[i]; j++) {
                AllpinList.Add(i);
                notWinList.Remove(i);
            }
        }

        Fantasy.instance.data.hasSpun = true;

		// Ten-times rounds after the first skip gift picking; updateTenTimesWheel starts the
		// wheels instead.
		if(times_10CS.currentTimes > 1 && times_10CS.isTen10) {
        } else {
            randomExchange();
        }
        FantasyLobby.instance.CheckAndUpdateLuckyWheelCoundDown();

    }
    /// <summary>
    /// Starts the gift round: all eight slots open again, the pick count and countdown reset,
    /// buttons, lights and pins hidden, and the shuffle animation started, whose end runs
    /// showGiftHideBOX.
    /// </summary>
    private void randomExchange() {
        InfoButton.gameObject.SetActive(false);
        GiftBoxRemainList = new List<int>();

        for (int i = 0; i < 8; i++) {
            GiftBoxRemainList.Add(i);
        }

        giftClickCount = 0;
        AutoNumber = 10;

        closeGiftPinButton();
        closeAllWheelLight();
        if (!times_10CS.isTen10) {
            closeAllWheelPin();
        }

        giftAnim.SetActive(true);
        OpenGiftPinPinImage(false);
    }
    /// <summary>
    /// Runs at the end of the shuffle animation: shows every gift button in its normal state and
    /// starts the countdown, one tick per second after a one-second delay.
    /// </summary>
    public void showGiftHideBOX() {
        foreach (GameObject pinButton in giftButtonList) {
            pinButton.SetActive(true);
            pinButton.transform.GetComponent<Animator>().SetTrigger("Normal");
        }
        giftAnim.SetActive(false);
        AutoPickBtn.gameObject.SetActive(true);
        SelectTheTabImg.SetActive(true);
        AutoPickBtn.transform.Find("Text").GetComponent<Text>().text = string.Format(autoPickStr, AutoNumber);
        InvokeRepeating("CountDownAutoPickGiftBox", 1f, 1f);
    }
    /// <summary>
    /// After 1 s swaps the unopened buttons for their grey pins; after another second places the
    /// won pins on the wheels, plays the ten-times score entry when currentTimes is 1, then starts
    /// the wheels.
    /// </summary>
    IEnumerator closeGiftShowPinStep3() {
        yield return new WaitForSeconds(1f);
        for (int i = 0; i < GiftBoxRemainList.Count; i++) {
            int NGiftId = GiftBoxRemainList[i];
            giftButtonList[NGiftId].gameObject.SetActive(false);
            giftPinImgList[NGiftId].gameObject.SetActive(true);
        }
        yield return new WaitForSeconds(1f);

        for (int i = 0; i < luckyWheelData.wheel_123PinData.Count; i++) {
            for (int j = 0; j < luckyWheelData.wheel_123PinData[i]; j++) {
                wheelPinList[i][j].SetActive(true);
            }
        }


		if(times_10CS.currentTimes == 1) {
            wheelAnimator.Play("EnterTimes_10Score", 0);
            yield return new WaitForSeconds(3);
        }


        startWheelRotate();

    }

    /// <summary>
    /// Resets RollingID, lights the award segments and fills the checkout sums, then calls
    /// WheelRollingStep1 once per wheel; each call starts the wheel at RollingID and advances it,
    /// so wheels 0, 1 and 2 start together.
    /// </summary>
    public void startWheelRotate() {
        RollingID = 0;
        initialWinInfo();
        for (int rolling = 0; rolling < RollingWheelImgObj.Length; rolling++) {
            WheelRollingStep1();
        }
    }

    /// <summary>
    /// Final display once the last wheel stops. It sets the animator stage for free or paid and
    /// lights one wheel every 0.5 s from 1 s in. It then shows the total and schedules
    /// finalCallBack 5.5 s later, or 3 s later in ten-times mode.
    /// </summary>
    public IEnumerator ShowWinCoin_Step6() {
        float finaltime = 5.5f;
        if (WheelType == LuckyWheelType.FreeSpin) {
            wheelAnimator.SetInteger("stage", 1);
        } else if (WheelType == LuckyWheelType.PaidSpin) {
            wheelAnimator.SetInteger("stage", 4);
        }
        yield return new WaitForSeconds(1f);
        Debug.Log("Step7");
        LightUpID = 0;
        for (int light = 0; light < WheelWinLightObj.Count; light++) {
            // winLightUp reads LightUpID, not this loop value, so each delayed call lights the
            // next wheel in turn.
            StartCoroutine(eventLucky(winLightUp, 0.5f * light));
        }
        yield return new WaitForSeconds(0.25f);
        Lobby_AudioPool.instance.WheelBonusReceive();
		if(times_10CS.isTen10) {
            finaltime = 3f;
            times_10CS.showThisRoundCoin(luckyWheelData.TotalWin);
        } else {
            TweenTxt.valueTo(TotalMoneyTxt.gameObject, 0, luckyWheelData.TotalWin, 2f, true, false);
        }

        StartCoroutine(eventLucky(finalCallBack, finaltime));
    }
    private void openExitButton() {
        Button_X.gameObject.SetActive(true);
    }
    /// <summary>
    /// Moves to the next round. Free mode sets WheelType to paid and the level to 0, then re-inits
    /// after 0.75 s. Ten-times re-inits while results remain, else ends. Paid re-inits at the next
    /// level, which closes the screen once the buy table runs out.
    /// </summary>
    private void finalCallBack() {
        luckyWheelData.WheelIapLevel++;
        if (WheelType == LuckyWheelType.FreeSpin) {
            wheelAnimator.SetInteger("stage", 2);
            WheelType = LuckyWheelType.PaidSpin;
            luckyWheelData.WheelIapLevel = 0;
            StartCoroutine(eventLucky(initialWheelUI, 0.75f));
            return;
        }
        // WheelType is times10_Spin here, so the paid branch below is skipped.
        if (times_10CS.isTen10) {
            if (times_10CS.remainTimes > 0) {
                initialWheelUI();
                return;
            }
            StartCoroutine(times_10End());
        }
        if (WheelType == LuckyWheelType.PaidSpin) {
            wheelAnimator.SetInteger("stage", 5);
            initialWheelUI();
        }
    }
    /// <summary>
    /// Shows the ten-times total and resets the level, waits 5 s, then closes the screen, clears
    /// the wheel pins and opens the gold shop.
    /// </summary>
    IEnumerator times_10End() {
        CancelInvoke("CountDownAutoPickGiftBox");
        times_10CS.showTotalWinCoin();
        luckyWheelData.WheelIapLevel = 0;
        yield return new WaitForSeconds(5f);
        times_10CS.resetWinTextUI();
        exitLuckyWheel();
        closeAllWheelPin();
        Layer.instance.openCoinShopUI(ShopTypeEnum.Gold);
        yield break;
    }

    /// <summary>
    /// First spin phase: three full turns in 0.5 s, then WheelRollingStep2 on this object with the
    /// wheel index; calls after all three wheels have started do nothing.
    /// </summary>
    public void WheelRollingStep1() {
        if (RollingID >= RollingWheelImgObj.Length) {
            return;
        }

        iTween.RotateTo(RollingWheelImgObj[RollingID], iTween.Hash(
            "easeType", iTween.EaseType.easeInSine,
            "time", 0.5f,
            "rotation", new Vector3(0, 0, 1080),
            "onComplete", "WheelRollingStep2",
            "onCompletetarget", gameObject,
            "onCompleteparams", RollingID
        ));
        RollingID++;
    }
    /// <summary>
    /// Second phase: turns on to 2160 degrees at constant speed for 2, 3 or 4 s by wheel, so the
    /// wheels stop one after another.
    /// </summary>
    public void WheelRollingStep2(int RollingID) {
        float time = 0f;
        switch (RollingID) {
            case 0:
                time = 2;
                break;
            case 1:
                time = 3;
                break;
            case 2:
                time = 4;
                break;
        }

        iTween.RotateTo(RollingWheelImgObj[RollingID], iTween.Hash(
            "easeType", iTween.EaseType.linear,
            "time", time,
            "rotation", new Vector3(0, 0, 2160),
            "onComplete", "WheelRollingStep3",
            "onCompletetarget", gameObject,
            "onCompleteparams", RollingID
        ));
    }
    /// <summary>
    /// Last phase: eases to an absolute angle of segment width times award index; for example,
    /// award index 3 on the 16-segment main wheel gives 22.5 × 3 = 67.5 degrees. Only the red
    /// wheel, which finishes last, starts ShowWinCoin_Step6.
    /// </summary>
    public void WheelRollingStep3(int PrizeID) {
        int Prize = luckyWheelData.getWheelAwardIndexList(PrizeID);
        switch (PrizeID) {
            case 0:
                iTween.RotateTo(RollingWheelImgObj[PrizeID], iTween.Hash(
                    "easeType", iTween.EaseType.easeOutBack,
                    "time", 1,
                    "rotation", new Vector3(0, 0, (360f / WheelContent[0]) * Prize)
                    ));
                break;
            case 1:
                iTween.RotateTo(RollingWheelImgObj[PrizeID], iTween.Hash(
                    "easeType", iTween.EaseType.easeOutBack,
                    "time", 1,
                    "rotation", new Vector3(0, 0, (360f / WheelContent[1]) * Prize)
                    ));
                break;
            case 2:
                // ShowWinCoin_Step6() in the hash only creates the iterator; none of its body runs
                // until iTween's completion hands it to StartCoroutine.
                iTween.RotateTo(RollingWheelImgObj[PrizeID], iTween.Hash(
                    "easeType", iTween.EaseType.easeOutBack,
                    "time", 1,
                    "rotation", new Vector3(0, 0, (360f / WheelContent[2]) * Prize),
                    "onComplete", "StartCoroutine",
                    "oncompleteparams", ShowWinCoin_Step6(),
                    "onCompletetarget", gameObject
                    ));
                break;
        }
    }

    /// <summary>
    /// The blue wheel mask shows unless the player has a Facebook id, and its login button shows
    /// only outside ten-times mode; the red wheel mask and lock show while VIP is 0.
    /// </summary>
    private void chkLock_FB_Vip() {
        if (Fantasy.instance.playerData.FB != string.Empty) {
            BlueWheelMask.SetActive(false);
            BlueWheelFBLoginBtn.gameObject.SetActive(false);
        } else {
            BlueWheelMask.SetActive(true);
            if (!times_10CS.isTen10) {
                BlueWheelFBLoginBtn.gameObject.SetActive(true);
            }
        }


        if (Fantasy.instance.playerData.VIP == 0) {
            RedWheelMask.SetActive(true);
            RedWheelVIPLockImg.gameObject.SetActive(true);
        } else {
            RedWheelMask.SetActive(false);
            RedWheelVIPLockImg.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// For each wheel, lights one segment per award from the award index on, wrapping at the
    /// segment count; for example, on the 10-segment blue wheel, index 9 with two awards lights 9
    /// and 0. It then sums each wheel's award list into money, bonusMoney and vipMultiple, uses 1
    /// when the multiple sums to 0, and zeroes the checkout texts.
    /// </summary>
    public void initialWinInfo() {
        for (int winwheel = 0; winwheel < WheelLight_RGBImgList.Count; winwheel++) {
            for (int lightDetail = 0; lightDetail < luckyWheelData.WheelsAward123List[winwheel].Count; lightDetail++) {
                WheelLight_RGBImgList[winwheel][(luckyWheelData.WheelAwardIndexList[winwheel] + lightDetail) % WheelContent[winwheel]].gameObject.SetActive(true);
            }
        }

        money = 0;
        bonusMoney = 0;
        vipMultiple = 0;
        luckyWheelData.Wheel1AwardList.ForEach(m => addlong2longValue(m, ref money));
        luckyWheelData.Wheel2AwardList.ForEach(bm => addlong2longValue(bm, ref bonusMoney));
        luckyWheelData.Wheel3AwardList.ForEach(mu => addlong2longValue(mu, ref vipMultiple));

        if (vipMultiple == 0) {
            vipMultiple = 1;
        }

        CheckoutMoneyTxt.text = "0";
        CheckoutBonusMoneyTxt.text = "0";
        CheckoutVIPMultipleTxt.text = "0";
        TotalMoneyTxt.text = "0";
    }

    private void addlong2longValue(long a, ref long b) {
        b += a;
    }
    private void multilong2longValue(long a, ref long b) {
        b *= a;
    }
    /// <summary>
    /// Lights the wheel at LightUpID and prints its sum (money, bonus, then multiple); calls after
    /// the third do nothing.
    /// </summary>
    private void winLightUp() {
        if (LightUpID < WheelWinLightObj.Count) {
            WheelWinLightObj[LightUpID].SetActive(true);
            switch (LightUpID) {
                case 0:
                    CheckoutMoneyTxt.text = money.ToString("#,##0");
                    break;
                case 1:
                    CheckoutBonusMoneyTxt.text = bonusMoney.ToString("#,##0");
                    break;
                case 2:
                    CheckoutVIPMultipleTxt.text = vipMultiple.ToString("#,##0");
                    break;
            }
            LightUpID++;
        }
    }


    /// <summary>
    /// Runs call after waitTime seconds; the delay helper used for the timed steps.
    /// </summary>
    private IEnumerator eventLucky(functionA call, float waitTime) {
        yield return new WaitForSeconds(waitTime);
        call();
    }
    /// <summary>
    /// Runs the named method of this component after waitTime through MonoBehaviour.Invoke.
    /// </summary>
    private void LuckyInvoke(string functionName, float waitTime) {
        Invoke(functionName, waitTime);
    }
    private delegate void functionA();
}
