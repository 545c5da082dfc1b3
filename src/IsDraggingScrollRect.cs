/*
 * Extends the UI scroll rect with a flag that stays true from the start to the end of a
 * left-button drag, so other code can tell a drag apart from a plain click.
 */
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class IsDraggingScrollRect : ScrollRect
{
    private bool _isDragging;

    public bool IsDragging
    {
        get
        {
            return _isDragging;
        }
    }

    public override void OnBeginDrag(PointerEventData eventData)
    {
        base.OnBeginDrag(eventData);

        if(eventData.button != PointerEventData.InputButton.Left)
        {
            return;
        }

        // A drag that begins while the component is inactive leaves the flag unchanged.
        if(!IsActive())
        {
            return;
        }

        _isDragging = true;
    }

    public override void OnEndDrag(PointerEventData eventData)
    {
        base.OnEndDrag(eventData);

        if(eventData.button != PointerEventData.InputButton.Left)
        {
            return;
        }

        _isDragging = false;
    }
}
