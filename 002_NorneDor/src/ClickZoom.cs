/*
 * Tutorial step for the telescope zoom button. Until the button is clicked, the zoom image's alpha
 * flashes and a finger bobs below it. The click stops both, restores the image color, shows the
 * zoom-button mask and activates Step4Officer3.
 */
using UnityEngine;

public class ClickZoom : CinemaPlayer
{

    public UnityEngine.UI.Image Zoomer;
    public Color ZoomerInitColor;
    private float flashTimer;
    int dir = 1;
    bool isAllowed = true;
    private TelescopeControl telecopeControl;
    public GameObject ZoomButtonMask;
    public GameObject Step4Officer2;
    public GameObject Step4Officer3;
    public float Timer = 3;
    private int clickCount = 0;
    private float time;
    public GameObject finger;
    private float _updownvalue;
    private int _isDown = 2;
    public float MoveValue = 1;

    /// <summary>
    /// The click listener is added once here and removed in OnDestroy, so it stays attached while
    /// the step is disabled.
    /// </summary>
    public void Awake()
    {
        telecopeControl = Zoomer.GetComponent<TelescopeControl>();
        UGUIListener.Get(Zoomer.gameObject).onClick += OnClickTelescope;
    }
    private void OnDestroy()
    {
        if (Zoomer == null)
            return;
        telecopeControl = null;
        UGUIListener.Get(Zoomer.gameObject).onClick -= OnClickTelescope;
    }

    void OnEnable()
    {
        ResetCinema();
    }


    public override void ResetCinema()
    {
        flashTimer = 0;
        isAllowed = true;
        clickCount = 0;
        time = 0;
        // Both officer objects are hidden on each enable, so a restarted step begins without them.
        if (Step4Officer2.activeSelf)
            Step4Officer2.SetActive(false);
        if (Step4Officer3.activeSelf)
            Step4Officer3.SetActive(false);
    }

    /// <summary>
    /// CheckPlay runs on the physics step here, where Time.deltaTime returns the fixed timestep, so
    /// Duration and the flash speed follow fixed updates.
    /// </summary>
    void FixedUpdate()
    {
        CheckPlay();
    }

    void OnDisable()
    {
    }

    public override void EndCinema()
    {
        isAllowed = true;
        if (Zoomer != null)
        {
            Zoomer.color = ZoomerInitColor;
        }

        base.EndCinema();
    }

    public void OnClickTelescope(GameObject obj)
    {
        isAllowed = false;

        Zoomer.color = ZoomerInitColor;
        ZoomButtonMask.SetActive(true);

        finger.SetActive(false);
        var officer3 = Step4Officer3.GetComponent<Step4_Officer3>();
        Step4Officer3.SetActive(true);
    }
    public override void ProcessCinema()
    {
        if (isAllowed)
        {
            flashTimer += Time.deltaTime * dir * 10;
            if (flashTimer >= 1f)
                dir = -1;
            else if (flashTimer <= 0f)
                dir = 1;
            Zoomer.color = new Color(Zoomer.color.r, Zoomer.color.g, Zoomer.color.b, flashTimer);

            if (!finger.activeSelf)
                finger.SetActive(true);

            // _isDown starts at 2, so the offset moves 2 units per second and reverses once it
            // passes ±1. The finger sits MoveValue times that offset from a point 10 units right
            // of and 20 units below the zoom image.
            _updownvalue += Time.deltaTime * _isDown;
            if (_updownvalue >= 1f || _updownvalue <= -1f)
            {
                _isDown *= -1;
            }
            finger.transform.position = new Vector2(Zoomer.transform.position.x + 10, Zoomer.transform.position.y - 20 + MoveValue * _updownvalue);
        }
    }
}
