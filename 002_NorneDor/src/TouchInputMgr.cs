using UnityEngine;

/// <summary>
/// The one touch source for screen-wide listeners (such as the click effect): it reads the touches
/// through a TouchInputSystem on its own object and passes each touch down to its listeners.
/// </summary>
public class TouchInputMgr : MonoSingleton<TouchInputMgr>
{
    private TouchInputSystem _input;
    private TouchDownReponse _onTouchDown;

    void Awake()
    {
        _input = gameObject.GetComponent<TouchInputSystem>();
        if (_input == null)
        {
            _input = gameObject.AddComponent<TouchInputSystem>();
        }
        _input.OnTouchDown += _touchDown;
    }

    protected override void OnDestroy()
    {
        if (_input != null)
        {
            _input.OnTouchDown -= _touchDown;
        }
        base.OnDestroy();
    }

    public void AddTouchDownListener(TouchDownReponse listener)
    {
        _onTouchDown += listener;
    }

    public void RemoveTouchDownListener(TouchDownReponse listener)
    {
        _onTouchDown -= listener;
    }

    private void _touchDown(int id, int fingerId, Vector3 position, bool isOverUI)
    {
        if (_onTouchDown != null)
        {
            _onTouchDown(id, fingerId, position, isOverUI);
        }
    }
}
