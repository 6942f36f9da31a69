using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Raises the touches of the screen as events: OnTouchDown when a finger goes down, OnTouchMove
/// while it moves (with the movement since the last frame) and OnTouchUp when it is lifted or
/// cancelled. id is the touch's index this frame, fingerId the finger's own id; isOverUI tells
/// whether the finger is over a UI object, so world input can ignore touches meant for the HUD.
/// </summary>
public class TouchInputSystem : MonoBehaviour
{
    public event TouchDownReponse OnTouchDown;
    public event TouchMoveReponse OnTouchMove;
    public event TouchUpReponse OnTouchUp;

    void Update()
    {
        for (int i = 0; i < Input.touchCount; i++)
        {
            Touch touch = Input.GetTouch(i);
            Vector3 position = touch.position;
            bool isOverUI = EventSystem.current != null && EventSystem.current.IsPointerOverGameObject(touch.fingerId);
            switch (touch.phase)
            {
                case TouchPhase.Began:
                    if (OnTouchDown != null)
                    {
                        OnTouchDown(i, touch.fingerId, position, isOverUI);
                    }
                    break;
                case TouchPhase.Moved:
                    if (OnTouchMove != null)
                    {
                        OnTouchMove(i, touch.fingerId, position, touch.deltaPosition, isOverUI);
                    }
                    break;
                case TouchPhase.Ended:
                case TouchPhase.Canceled:
                    if (OnTouchUp != null)
                    {
                        OnTouchUp(i, touch.fingerId, position, isOverUI);
                    }
                    break;
            }
        }
    }
}
