using UnityEngine;

/// <summary>
/// Sits with TargetingSystem and follows its touches: IsTargetedArea is true while a finger that
/// went down on the locked target's marker is held there, which WeaponControl takes as holding the
/// fire.
/// </summary>
public class ControlStatus : MonoBehaviour
{
    public bool IsTargetedArea;
    private int _fingerId = -1;
    private TouchInputSystem _input;

    void Awake()
    {
        _input = gameObject.GetComponent<TouchInputSystem>();
        if (_input == null)
        {
            _input = gameObject.AddComponent<TouchInputSystem>();
        }
        _input.OnTouchDown += OnTouchDown;
        _input.OnTouchMove += OnTouchMove;
        _input.OnTouchUp += OnTouchUp;
    }

    void OnDestroy()
    {
        if (_input == null)
            return;
        _input.OnTouchDown -= OnTouchDown;
        _input.OnTouchMove -= OnTouchMove;
        _input.OnTouchUp -= OnTouchUp;
    }

    void OnDisable()
    {
        _fingerId = -1;
        IsTargetedArea = false;
    }

    private void OnTouchDown(int id, int fingerId, Vector3 position, bool isOverUI)
    {
        if (isOverUI || _fingerId != -1)
            return;
        if (IsOnLockedTarget(position))
        {
            _fingerId = fingerId;
            IsTargetedArea = true;
        }
    }

    private void OnTouchMove(int id, int fingerId, Vector3 position, Vector3 deltaPos, bool isOverUI)
    {
        if (fingerId != _fingerId)
            return;
        // Sliding off the marker stops the fire; coming back onto it starts it again.
        IsTargetedArea = IsOnLockedTarget(position);
    }

    private void OnTouchUp(int id, int fingerId, Vector3 position, bool isOverUI)
    {
        if (fingerId != _fingerId)
            return;
        _fingerId = -1;
        IsTargetedArea = false;
    }

    private bool IsOnLockedTarget(Vector3 position)
    {
        Wars_ShipLocalValue target = TargetingSystem.GetLockedTarget();
        if (target == null || target.sunk)
            return false;
        TargetMarker marker = TargetingSystem.GetTarGetMarker(target);
        if (marker == null || !marker.MarkerObject.gameObject.activeInHierarchy)
            return false;
        return RectTransformUtility.RectangleContainsScreenPoint(marker.MarkerObject, position, null);
    }
}
