/*
 * Tutorial step for the bullet-type and fire buttons. While the fire-button mask is shown, the
 * bullet button flashes until it is clicked; the click shows the bullet-type mask and hides the
 * fire-button mask. From then on, the fire button flashes until the pointer enters it. Once the
 * weapon has been shooting for Timer seconds, the step hides itself, shows Step5Officer3 and
 * restores the fire-button mask.
 */
using UnityEngine;

public class BulletTypeButtonCheck : CinemaPlayer
{

    public UnityEngine.UI.Image BulletButton;
    public Color BulletButtonInitColor;
    public UnityEngine.UI.Image FireButton;
    public Color FireButtonInitColor;

    private float flashTimer;
    int dir = 1;
    bool isAllowed = true;
    private WeaponControl weaponControl;
    public float Timer = 10;
    private float time;
    public Transform FireButtonMask;
    public Transform BulletTypeButtonMask;
    public Step5_Officer3 Step5Officer3;
    public void Awake()
    {
        weaponControl = BulletButton.transform.parent.GetComponent<WeaponControl>();
        UGUIListener.Get(BulletButton.gameObject).onClick += OnClickBulletButton;
        UGUIListener.Get(FireButton.gameObject).onEnter += OnEnterFireButton;
    }
    private void OnDestroy()
    {
        if (BulletButton == null)
            return;
        weaponControl = null;
        UGUIListener.Get(BulletButton.gameObject).onClick -= OnClickBulletButton;
        UGUIListener.Get(FireButton.gameObject).onEnter -= OnEnterFireButton;
    }

    void OnEnable()
    {
        BulletTypeButtonMask.gameObject.SetActive(false);
        ResetCinema();
    }

    public override void ResetCinema()
    {
        flashTimer = 0;
        isAllowed = true;
        time = 0;

        if (weaponControl != null)
        {
            // Clearing IsShooting keeps shooting from before this step out of the Timer count.
            weaponControl.IsShooting = false;
        }

        if (Step5Officer3.gameObject.activeSelf)
            Step5Officer3.gameObject.SetActive(false);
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
        if (BulletButton != null)
        {
            BulletButton.color = BulletButtonInitColor;
        }

        base.EndCinema();
    }
    public void OnClickBulletButton(GameObject obj)
    {
        BulletTypeButtonMask.gameObject.SetActive(true);
        BulletButton.color = BulletButtonInitColor;
        isAllowed = false;
        Invoke("ResetStep", 1.5f);
        FireButtonMask.gameObject.SetActive(false);
    }
    public void OnEnterFireButton(GameObject obj)
    {
        isAllowed = false;
        FireButton.color = FireButtonInitColor;
    }
    public override void ProcessCinema()
    {
        // The two flash blocks are chosen by whether the fire-button mask is shown, so in any
        // frame at most one of them advances the shared flashTimer and dir.
        if (isAllowed && FireButtonMask.gameObject.activeSelf)
        {
            // Alpha moves 10 units per second and reverses at 0 and 1; at 60 fps each frame adds
            // about 0.17.
            flashTimer += Time.deltaTime * dir * 10;
            if (flashTimer >= 1f)
                dir = -1;
            else if (flashTimer <= 0f)
                dir = 1;
            BulletButton.color = new Color(BulletButton.color.r, BulletButton.color.g, BulletButton.color.b, flashTimer);

        }

        if (FireButtonMask == null)
            return;

        if (!FireButtonMask.gameObject.activeSelf)
        {
            if (isAllowed)
            {
                flashTimer += Time.deltaTime * dir * 10;
                if (flashTimer >= 1f)
                    dir = -1;
                else if (flashTimer <= 0f)
                    dir = 1;
                FireButton.color = new Color(FireButton.color.r, FireButton.color.g, FireButton.color.b, flashTimer);

            }
            // time grows only in frames where the weapon is shooting and is kept when shooting
            // stops. With Timer at 10, any 10 seconds of shooting in total bring up the officer.
            if (weaponControl.IsShooting)
            {
                time += Time.deltaTime;
                if (time >= Timer)
                {
                    time = 0;
                    EnableOfficer3();
                }

            }
        }
    }

    /// <summary>
    /// Leaves the step by deactivating it directly rather than through EndCinema, so no analytics
    /// report or next-step trigger runs here.
    /// </summary>
    private void EnableOfficer3()
    {
        Step5Officer3.gameObject.SetActive(true);
        gameObject.SetActive(false);
        FireButtonMask.gameObject.SetActive(true);
    }


}
