/*
 * On Start, replaces this object's Text with the string-table entry for TextStringTableNo; an
 * empty key leaves the text unchanged.
 */
using UnityEngine;
using UnityEngine.UI;


public class G15SwitchText : MonoBehaviour
{
    public string TextStringTableNo;

    void Start()
    {
        if (TextStringTableNo.Length > 0)
        {
            gameObject.GetComponent<Text>().text = Tables.instance.stringTable.getString(TextStringTableNo);
        }
    }
}
