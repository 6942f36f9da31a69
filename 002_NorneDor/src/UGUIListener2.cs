using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Drag events of a UI object handed to delegates; kept apart from UGUIListener so that only the
/// objects that are dragged take the drag handlers (and so capture the drag from a parent).
/// </summary>
public class UGUIListener2 : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public delegate void DragDelegate(GameObject go, PointerEventData eventData);

    public DragDelegate onBeginDrag;
    public DragDelegate onDrag;
    public DragDelegate onEndDrag;

    public static UGUIListener2 Get(GameObject go)
    {
        UGUIListener2 listener = go.GetComponent<UGUIListener2>();
        if (listener == null)
        {
            listener = go.AddComponent<UGUIListener2>();
        }
        return listener;
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (onBeginDrag != null)
        {
            onBeginDrag(gameObject, eventData);
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (onDrag != null)
        {
            onDrag(gameObject, eventData);
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (onEndDrag != null)
        {
            onEndDrag(gameObject, eventData);
        }
    }
}
