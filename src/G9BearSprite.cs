using System.Collections;
using UnityEngine;

/// <summary>
/// One bear of the 6×6 board: a copy of the bear picture of its type (G9MainGame.BearType) in its slot, on the
/// main board or on the bonus board. It grows a level for each winning round it stays through.
/// </summary>
public class G9BearSprite
{
    public int type;
    public int bearLevel;
    /// <summary>
    /// The bear's object in its slot; null once the bear is removed.
    /// </summary>
    public GameObject bearAnim;

    public G9BearSprite(int type, int pos, bool bonus)
    {
        this.type = type;
        G9MainGameUI UI = G9MainGame.instance.UI;
        bearAnim = Object.Instantiate(UI.BearItemList[type]);
        bearAnim.transform.SetParent((bonus ? UI.BonusSlotList : UI.slotList)[pos].transform);
        bearAnim.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
        bearAnim.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// The colour-changing bears of the opening board start their animation one after another.
    /// </summary>
    public IEnumerator openBearColorAnimator(float delaySec)
    {
        Animator animator = bearAnim.GetComponent<Animator>();
        animator.enabled = false;
        yield return new WaitForSeconds(delaySec);
        animator.enabled = true;
    }

    public bool bearin()
    {
        return bearAnim != null;
    }

    public void lienBoom()
    {
        if (bearAnim != null)
        {
            bearAnim.GetComponent<Animator>().SetTrigger("Boom");
        }
    }

    public void removeBear()
    {
        Object.Destroy(bearAnim);
        bearAnim = null;
    }

    /// <summary>
    /// A bear that popped leaves once its boom has played.
    /// </summary>
    public void removeBear2()
    {
        Object.Destroy(bearAnim, 0.5f);
        bearAnim = null;
    }
}
