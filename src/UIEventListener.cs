/*
 * Turns Unity EventSystem pointer callbacks into C# events, so other code can subscribe to clicks,
 * hover and press on any UI object carrying this component. Each handler checks for subscribers
 * before raising its event.
 */
using UnityEngine;
using UnityEngine.EventSystems;
public class UIEventListener : MonoBehaviour, IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler
{
    /// <summary>
    /// Handlers receive the GameObject this component sits on, so one handler can serve several
    /// objects.
    /// </summary>
    public delegate void UIEventProxy(GameObject btnEvent);

    public event UIEventProxy OnClick;
    public event UIEventProxy OnMouseEnter;
    public event UIEventProxy OnMouseExit;
    public event UIEventProxy OnMouseDown;
    public event UIEventProxy OnMouseUp;
    public void OnPointerClick(PointerEventData eventData)
    {
        if (OnClick != null)
        {
            OnClick(this.gameObject);
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (OnMouseEnter != null)
        {
            OnMouseEnter(this.gameObject);
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (OnMouseExit != null)
        {
            OnMouseExit(this.gameObject);
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (OnMouseDown != null)
        {
            OnMouseDown(this.gameObject);
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (OnMouseUp != null)
        {
            OnMouseUp(this.gameObject);
        }
    }
}
