/*
 * Extends ScrollRect so other code can subscribe to its begin-drag, drag and end-drag events
 * through add and remove methods. Each override calls its subscribers first and then the base
 * ScrollRect handling, so listeners get the pointer data before the content moves.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class NFLScrollRect : ScrollRect
{
    public delegate void DragDelegate(PointerEventData eventData);
    /// <summary>
    /// Multicast delegates that stay null until the first subscriber is added, which is why each
    /// override checks before invoking.
    /// </summary>
    private DragDelegate _onBegingDragHandler;
    private DragDelegate _onDragHandler;
    private DragDelegate _onEndDragHandler;

    public void AddBegingDragCallback(DragDelegate func)
    {
        _onBegingDragHandler += func;
    }

    public void RemoveBegingDragCallback(DragDelegate func)
    {
        _onBegingDragHandler -= func;
    }

    public void AddDragCallback(DragDelegate func)
    {
        _onDragHandler += func;
    }

    public void RemoveDragCallback(DragDelegate func)
    {
        _onDragHandler -= func;
    }

    public void AddEndDragCallback(DragDelegate func)
    {
        _onEndDragHandler += func;
    }

    public void RemoveEndDragCallback(DragDelegate func)
    {
        _onEndDragHandler -= func;
    }

    public override void OnBeginDrag(PointerEventData eventData)
    {
        if (_onBegingDragHandler != null)
        {
            _onBegingDragHandler(eventData);
        }
        base.OnBeginDrag(eventData);
    }

    public override void OnDrag(PointerEventData eventData)
    {
        if (_onDragHandler != null)
        {
            _onDragHandler(eventData);
        }
        base.OnDrag(eventData);
    }

    public override void OnEndDrag(PointerEventData eventData)
    {
        if (_onEndDragHandler != null)
        {
            _onEndDragHandler(eventData);
        }
        base.OnEndDrag(eventData);
    }
}
