/*
 * Shows a scrolling list of record entries for one GID. isOpenUI stores the GID before activating
 * the object, so OnEnable can send it in a GetPlayerRecordByGID command; setRecordInfo then
 * rebuilds the list from Fantasy.instance.playerRecordByGID. Each entry is a list: a string-table
 * id for the title, then a [label id, amount, unit id] list, then [label id, amount, optional unit
 * id] sub-rows.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class RecodePage : MonoBehaviour {

    /// <summary>
    /// Content transform of the scroll view, found in Start; every record item is parented under
    /// it.
    /// </summary>
    GameObject recordPanel;

    [SerializeField] GameObject recordItem;
    [SerializeField] GameObject subRecordItem;

    /// <summary>
    /// Indexed by record position, so it needs at least as many sprites as there are records.
    /// </summary>
    [SerializeField] List<Sprite> smallIconList;

    long CurrentGID;

	void Start () {
        recordPanel = transform.Find("Scroll View/Viewport/Content").gameObject;

        clearPanels(recordPanel);
	}

    void OnEnable()
    {
        Dictionary<string, string> pData = new Dictionary<string, string>();
        pData["GID"] =  CurrentGID.ToString();
        if (FantasyService.intstance != null)
        {
            FantasyService.intstance.sendCommand(FantasyEnum.eC2S.GetPlayerRecordByGID, pData);
        }
    }

    public void isOpenUI(bool isOpen,long _currentGID = 0)
    {
        // The GID must be set before SetActive, because activation runs OnEnable, which reads
        // CurrentGID.
        CurrentGID = _currentGID;
        gameObject.SetActive(isOpen);
    }

    void clearPanels(GameObject targetPanel)
    {
        // Destroy is deferred to the end of the frame, so the child count stays the same while
        // this loop walks it.
        for (int i = 0; i < targetPanel.transform.childCount; i++)
        {
            GameObject item = targetPanel.transform.GetChild(i).gameObject;
            Destroy(item);
        }
    }

    public void setRecordInfo()
    {
        clearPanels(recordPanel);
        for (int i = 0; i < Fantasy.instance.playerRecordByGID.Count; i++)
        {
            generateRecordItem(Fantasy.instance.playerRecordByGID[i] as List<object>, i);
        }
    }

    void generateRecordItem(List<object> dataItem, int idx)
    {
        // An entry with fewer than three elements, that is, with no sub-row, creates no item.
        if (dataItem.Count < 3) { return; }
        GameObject item = Instantiate(recordItem);
        item.transform.SetParent(recordPanel.transform);
        item.transform.localPosition = new Vector3(0f, 0f, 0f);
        item.transform.localScale = new Vector3(1f, 1f, 1f);
        item.transform.Find("smallIcon").GetComponent<Image>().sprite = smallIconList[idx];
        item.transform.Find("TitleText").GetComponent<Text>().text = Tables.instance.stringTable.getString(dataItem[0].ToString());
        item.transform.Find("MainText").GetComponent<Text>().text = Tables.instance.stringTable.getString((dataItem[1] as List<object>)[0].ToString());
        // The amount is parsed as a long and grouped by thousands, so 1234567 shows as "1,234,567"
        // followed by a space and the translated unit.
        item.transform.Find("MainText/ValueText").GetComponent<Text>().text = long.Parse((dataItem[1] as List<object>)[1].ToString()).ToString("#,##0") + " " + Tables.instance.stringTable.getString((dataItem[1] as List<object>)[2].ToString());

        clearPanels(item.transform.Find("SubPanel").gameObject);
        // Sub-rows start at index 2; a sub-row with fewer than two elements is skipped.
        for (int i = 2; i < dataItem.Count; i++)
        {
            List<object> subItem = dataItem[i] as List<object>;
            if (subItem.Count < 2) { continue; }
            GameObject subObjectItem = Instantiate(subRecordItem);
            subObjectItem.transform.SetParent(item.transform.Find("SubPanel"));
            subObjectItem.transform.localPosition = new Vector3(0f, 0f, 0f);
            subObjectItem.transform.localScale = new Vector3(1f, 1f, 1f);
            subObjectItem.transform.GetComponent<Text>().text = Tables.instance.stringTable.getString(subItem[0].ToString());
            // The unit string is appended only when the sub-row carries a third element.
            subObjectItem.transform.Find("ValueText").GetComponent<Text>().text = long.Parse(subItem[1].ToString()).ToString("#,##0") + (subItem.Count > 2 ? " " + Tables.instance.stringTable.getString(subItem[2].ToString()) : "");
        }
    }

    /// <summary>
    /// Builds items from a fixed JSON literal parsed with MiniJSON instead of the server data,
    /// without clearing the panel first.
    /// </summary>
    void testset()
    {
        string debugStr = "[[1001001,[1001001,1],[1001001,2],[1001001,3],[1001001,4],[1001001,5]],[1001001,[1001001,1],[1001001,2],[1001001,3],[1001001,4],[1001001,5]],[1001001,[1001001,1],[1001001,2],[1001001,3],[1001001,4],[1001001,5]]]";

        List<object> dataItemList = MiniJSON.Json.Deserialize(debugStr) as List<object>;
        for (int i = 0; i < dataItemList.Count; i++)
        {
            generateRecordItem(dataItemList[i] as List<object>, i);
        }
      }
}
