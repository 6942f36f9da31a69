/*
 * Shows a click effect at each first-finger touch. Awake registers with the TouchInputMgr
 * singleton's touch-down events. Each touch moves the AnimatedUI effect to the touch position,
 * activates it and restarts its playback. OnDestroy unregisters the listener.
 */
using UnityEngine;

public class ClickEffect : MonoBehaviour {


    [SerializeField]
    AnimatedUI _effectObj;

    void _onTouchDown(int id, int fingerId, Vector3 position, bool isOverUI)
    {
        if (fingerId != 0)
        {
            return;
        }
        UnityEngine.RectTransform rt1 = _effectObj.transform as UnityEngine.RectTransform;
        rt1.position = position;
        _effectObj.gameObject.SetActive(true);
        _effectObj.StartPlay();
    }

    void Awake()
    {
        MonoSingleton<TouchInputMgr>.Instance.AddTouchDownListener(_onTouchDown);
    }

	void Start () {
	
	}
	
	void Update () {
	
	}


    void OnDestroy()
    {
        if (MonoSingleton<TouchInputMgr>.Instance != null)
        {
            MonoSingleton<TouchInputMgr>.Instance.RemoveTouchDownListener(_onTouchDown);
        }
    }
}
