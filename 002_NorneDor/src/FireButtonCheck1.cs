/*
 * Tutorial step that teaches the fire button and sets up hit tracking. On start it hides the
 * fire-button mask and adds a BulletHitCheck to CL1's ship. Until the pointer enters the fire
 * button, that button flashes and a finger bobs beside it; entering stops the flash and hides the
 * finger.
 */
using UnityEngine;

public class FireButtonCheck1 : CinemaPlayer
{

    public UnityEngine.UI.Image FireButton;
    public Color FireButtonInitColor;

    private float flashTimer;
    int dir = 1;
    bool isAllowed = true;
    private WeaponControl weaponControl;
    public float Timer = 10;
    private float time;
    public GameObject FireButtonMask;
    public GameObject finger;
    private float _updownvalue;
    private int _isDown = 2;
    public float MoveValue = 1;
    public ShipPlayer CL1_shipPlayer;
    private Wars_ShipLocalValue CL1Ship;
    public void Awake()
    {
        weaponControl = FireButton.transform.parent.GetComponent<WeaponControl>();
        UGUIListener.Get(FireButton.gameObject).onEnter += OnEnterFireButton;
    }
    private void OnDestroy()
    {
        if (FireButton == null)
            return;
        weaponControl = null;
        UGUIListener.Get(FireButton.gameObject).onEnter -= OnEnterFireButton;
    }
    void OnEnable()
    {
        ResetCinema();
        // weaponControl comes from Awake, which Unity runs before the first OnEnable, so it is
        // already set here.
        if (!weaponControl.enabled)
        {
            weaponControl.enabled = true;
        }
    }
    public override void ResetCinema()
    {
        flashTimer = 0;
        isAllowed = true;
        time = 0;
        if (weaponControl != null)
        {
            weaponControl.IsShooting = false;
        }
        // The mask is put back on every enable. StartCinema hides it only after base.StartCinema
        // has run this reset, so the order there matters.
        if (!FireButtonMask.activeSelf)
            FireButtonMask.SetActive(true);
    }
    void Update()
    {
        CheckPlay();
    }
    void OnDisable()
    {
    }
    public override void EndCinema()
    {
        isAllowed = true;
        if (FireButton != null)
        {
            FireButton.color = FireButtonInitColor;
        }

        base.EndCinema();
    }
    public void OnEnterFireButton(GameObject obj)
    {
        isAllowed = false;
        FireButton.color = FireButtonInitColor;
        finger.SetActive(false);
    }
    public override void StartCinema()
    {
        base.StartCinema();
        FireButtonMask.SetActive(false);

        if (CL1_shipPlayer != null)
        {
            CL1Ship = CL1_shipPlayer.GetShipComp();
            // The added BulletHitCheck takes the ship's current HP as its MaxHP in its own Start.
            BulletHitCheck hitCheck = CL1Ship.gameObject.AddComponent<BulletHitCheck>();
            if (!hitCheck.enabled)
                hitCheck.enabled = true;
        }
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
            FireButton.color = new Color(FireButton.color.r, FireButton.color.g, FireButton.color.b, flashTimer);

            if (!finger.activeSelf)
                finger.SetActive(true);

            // _isDown starts at 2, so the offset moves 2 units per second and reverses past ±1.
            // The finger is placed MoveValue times that offset from a point 10 units right of and
            // 20 units below the fire button.
            _updownvalue += Time.deltaTime * _isDown;
            if (_updownvalue >= 1f || _updownvalue <= -1f)
            {
                _isDown *= -1;
            }
            finger.transform.position = new Vector2(FireButton.transform.position.x + 10, FireButton.transform.position.y - 20 + MoveValue * _updownvalue);
        }
    }


}
