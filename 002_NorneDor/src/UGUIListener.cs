/*
 * Three fields carry a press from one callback to the next: OnPointerDown sets _isPressing, clears
 * _longPressed and records the start time; Update turns a press held long enough into a single
 * long press; OnPointerUp ends the press. Because _longPressed stays set until the next down, the
 * click that follows a long press is dropped.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Pointer events of a UI object handed to delegates: Get adds the listener to the object or
/// returns the one it already has. onClick also plays the button click sound, onClickNoSound does
/// not. Holding the pointer down for LongPressTime raises onLongPress; its release then raises
/// onLongPressUp in place of the click.
/// </summary>
public class UGUIListener : MonoBehaviour, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler
{
    public delegate void VoidDelegate(GameObject go);
    public delegate void DataDelegate(GameObject go, PointerEventData eventData);

    public const float LongPressTime = 0.5f;
    public const string ClickSound = "Click1";

    public VoidDelegate onClick;
    public VoidDelegate onClickNoSound;
    public VoidDelegate onEnter;
    public VoidDelegate onDown;
    public VoidDelegate onLongPress;
    public VoidDelegate onLongPressUp;
    public DataDelegate onDownData;
    public DataDelegate onUpData;
    public DataDelegate onEnterData;
    public DataDelegate onExitData;

    private bool _isPressing;
    private bool _longPressed;
    private float _pressTime;

    public static UGUIListener Get(GameObject go)
    {
        // Repeated Get calls on one object return the same component, so every caller shares its
        // delegates.
        UGUIListener listener = go.GetComponent<UGUIListener>();
        if (listener == null)
        {
            listener = go.AddComponent<UGUIListener>();
        }
        return listener;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // Skipped only after a long press in this same press; a short tap leaves the flag false.
        if (_longPressed)
        {
            return;
        }
        if (onClick != null)
        {
            // The sound plays only when onClick is set; an object with just onClickNoSound stays
            // silent.
            if (SourceManager._instance != null)
            {
                SourceManager._instance.Play2DSound(ClickSound);
            }
            onClick(gameObject);
        }
        if (onClickNoSound != null)
        {
            onClickNoSound(gameObject);
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        _isPressing = true;
        _longPressed = false;
        // Real time is used so that a long press still fires while timeScale is 0.
        _pressTime = Time.realtimeSinceStartup;
        if (onDown != null)
        {
            onDown(gameObject);
        }
        if (onDownData != null)
        {
            onDownData(gameObject, eventData);
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        _isPressing = false;
        if (_longPressed && onLongPressUp != null)
        {
            onLongPressUp(gameObject);
        }
        if (onUpData != null)
        {
            onUpData(gameObject, eventData);
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (onEnter != null)
        {
            onEnter(gameObject);
        }
        if (onEnterData != null)
        {
            onEnterData(gameObject, eventData);
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (onExitData != null)
        {
            onExitData(gameObject, eventData);
        }
    }

    void Update()
    {
        // Example: down at 10.0 s and an Update at 10.5 s gives 0.5 >= 0.5, so onLongPress fires;
        // the set flag stops it from firing again.
        if (_isPressing && !_longPressed && Time.realtimeSinceStartup - _pressTime >= LongPressTime)
        {
            _longPressed = true;
            if (onLongPress != null)
            {
                onLongPress(gameObject);
            }
        }
    }

    void OnDisable()
    {
        // Without this, a press cut off by disabling would count as held on re-enable and raise a
        // long press with no finger down.
        _isPressing = false;
    }
}
