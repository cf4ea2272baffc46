/*
 * Wraps five bet buttons, taken from the first five children in order, together with their Images.
 * It exposes helpers that swap their sprites, show or hide the whole area, set each button's
 * interactivity, and attach click handlers that receive the area index. left3 and right3 enable
 * fixed subsets of the indexes.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class G15FiveBetArea : MonoBehaviour
{
    /// <summary>
    /// 存放5個可下注區域 王子 王 公 正 皇
    /// </summary>
    public List<Transform> fiveAreaTran;     //5個可下注區域
    /// <summary>
    /// 5個可下注區域按鈕控制
    /// </summary>
    public List<Button> FiveBetBtn = new List<Button>();
    public List<Image> FiveBetImage;
    // Use this for initialization
    void Awake()
    {
        for (int i = 0; i < 5;i++)
        {
            FiveBetBtn.Add(transform.GetChild(i).GetComponent<Button>());
            FiveBetImage.Add(transform.GetChild(i).GetComponent<Image>());
        }
    }

    public void ChangButtonImageArea(List<Sprite> obj)
    {
        for (int i = 0; i < 5; i++)
        {
            // obj must hold at least five sprites, in button order.
            FiveBetImage[i].sprite=obj[i];
        }

    }

    /// <summary>
    /// 鎖定整個區域
    /// </summary>
    /// <param name="isOpen"></param>
    public void LockAllArea(bool isOpen)
    {
        // Hides the whole object, while BtnInteractable only greys out the buttons.
        gameObject.SetActive(isOpen);
    }
    public void BtnInteractable(bool isOpen)
    {
        for (int i = 0; i < 5; i++)
        {
            FiveBetBtn[i].interactable = isOpen;
        }
    }


    public void onClickInvoke()
    {
        // Fires every listener on button 1 as if it were clicked, even when the button is not
        // interactable.
        FiveBetBtn[1].onClick.Invoke();
    }

    public delegate void function(int area);

    public void BtnEvent(int area, function functionA)
    {
        // area is captured per call; each call adds another listener, so repeated calls make
        // functionA run repeatedly.
        FiveBetBtn[area].onClick.AddListener(delegate { functionA(area); });
    }

    /// <summary>
    /// 向左轉時選後3個 右1 左三
    /// </summary>
    public void left3()
    {
        // Index 2 is the one button that both left3 and right3 enable.
        FiveBetBtn[0].interactable = true;
        FiveBetBtn[1].interactable = true;
        FiveBetBtn[2].interactable = true;
        FiveBetBtn[3].interactable = false;
        FiveBetBtn[4].interactable = false;

    }
    /// <summary>
    /// 向右轉 右三 左一
    /// </summary>
    public void right3()
    {
        FiveBetBtn[0].interactable = false;
        FiveBetBtn[1].interactable = false;
        FiveBetBtn[2].interactable = true;
        FiveBetBtn[3].interactable = true;
        FiveBetBtn[4].interactable = true;

    }

    public void ModeChang(string mode = "")
    {
        // The three known modes do nothing; any other value, including the empty default, only
        // logs a warning.
        switch (mode)
        {
            case "Lower":

                break;
            case "Mid":
                break;
            case "High":
                break;
            default:
                Debug.LogWarning("not things you know");
                break;
        }
    }
}
