/*
 * Draws arrows from each non-base wild cell toward the base wild recorded in wildShowInfo by
 * processWildSymobl, which must run first. startWildEffect creates one hidden arrow per -1 cell.
 * Two seconds later moveArrow places, rotates and tweens each arrow. Every tween's completion
 * calls arrowMoveEnd, and the last one to finish calls showWildEffect on the main game.
 */
using System.Collections.Generic;
using UnityEngine;

public class G7WildEffect: MonoBehaviour
{
    [SerializeField]
    private GameObject wildArrowEffect;
    [SerializeField]
    private G7MainGame mainGame;

    /// <summary>
    /// Keyed by flat cell index (column*4+row), the same index used in SymbolList.
    /// </summary>
    private Dictionary<int, GameObject> arrowDict;

    public void startWildEffect()
    {
        arrowDict = new Dictionary<int, GameObject>();
        this.createArrow();
        // The arrows stay inactive until this delayed call.
        this.Invoke("moveArrow", 2f);
    }

    void createArrow()
    {
        List<int> symbolList = (List<int>)mainGame.gameData.wildShowInfo["SymbolList"];
        for (int i = 0; i < symbolList.Count; i++)
        {
            int symbol = symbolList[i];
            if (symbol == -1)
            {
                GameObject arrow = GameObject.Instantiate(this.wildArrowEffect);
                arrow.SetActive(false);
                arrow.transform.SetParent(this.transform);
                arrow.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
                arrowDict.Add(i, arrow);
            }
        }
    }

    void moveArrow()
    {
        int baseIndex = (int)mainGame.gameData.wildShowInfo["WildBase"];
        if (arrowDict.Count == 0) this.mainGame.showWildEffect(); // a lone wild has no arrow to wait for
        foreach (KeyValuePair<int, GameObject> pair in arrowDict)
        {
            int index = pair.Key;
            GameObject arrow = pair.Value;
            RectTransform rect = arrow.GetComponent<RectTransform>();
            Vector3 startPos = mainGame.columnCtrl.getSlotItemWorldPos(index);
            Vector3 endPos = mainGame.columnCtrl.getSlotItemWorldPos(baseIndex);

            // Angle of the vector from the base cell to this arrow's cell, in degrees and
            // truncated to int. A cell straight above the base gives atan2(dy, 0) = 90.
            double angle = this.getArrowRotation(startPos, endPos);
            arrow.transform.localEulerAngles = new Vector3(0, 0, (int)angle);
            arrow.transform.localPosition = new Vector3(startPos.x, startPos.y, 0.0f);
            rect.pivot = new Vector2(1.0f, 0.5f);
            arrow.SetActive(true);

            mainGame.gameAudio.WildArrowSound();
            // Each tween runs 0.6 s, linear and in local space, and on completion passes the cell
            // index to arrowMoveEnd on this object.
            iTween.MoveTo(arrow, iTween.Hash("x", startPos.x, "y", startPos.y, "easeType", iTween.EaseType.linear, "time", 0.6f
            , "onupdate", "AnimationUpdate", "onupdatetarget", gameObject
            , "oncompleteparams", index, "islocal", true,
            "oncomplete", "arrowMoveEnd", "oncompletetarget", gameObject));
        }
    }

    double getArrowRotation(Vector3 LastNode, Vector3 StartNode)
    {
        var rotationAngle = System.Math.Atan2(LastNode.y - StartNode.y, LastNode.x - StartNode.x) * 180 / System.Math.PI;
        return rotationAngle;
    }

    /// <summary>
    /// showWildEffect runs when the dictionary empties (moveArrow calls it when there are no -1
    /// cells, so no arrow).
    /// </summary>
    public void arrowMoveEnd(int key)
    {
        Destroy(arrowDict[key]);
        arrowDict.Remove(key);
        if (arrowDict.Count == 0)
        {
            arrowDict.Clear();
            this.mainGame.showWildEffect();
        }
    }

    /// <summary>
    /// Destroys every arrow still pending and empties the dictionary.
    /// </summary>
    void removeArrow()
    {
        foreach (var pair in arrowDict)
        {
            Destroy(pair.Value);
        }
        arrowDict.Clear();
    }
}
