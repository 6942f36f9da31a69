/*
 * Tutorial step for the fire button. The button's alpha flashes until the pointer enters it. Once
 * the weapon has been shooting for Timer seconds, the step deactivates itself and shows
 * Step5Officer2.
 */
using UnityEngine;

public class FireButtonCheck : CinemaPlayer
{

    public UnityEngine.UI.Image FireButton;
    public Color FireButtonInitColor;

    private float flashTimer;
    int dir = 1;
    bool isAllowed = true;
    private WeaponControl weaponControl;
    public float Timer = 10;
    private float time;
    public Step5_Officer2 Step5Officer2;

    public void Awake()
    {
        // Expects a WeaponControl on the fire button's parent; ProcessCinema reads it every frame.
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
    }
    public override void ResetCinema()
    {
        flashTimer = 0;
        isAllowed = true;
        time = 0;
        if (weaponControl != null)
        {
            // Clearing IsShooting keeps shooting from before this step out of the count.
            weaponControl.IsShooting = false;
        }

        if (Step5Officer2.gameObject.activeSelf)
            Step5Officer2.gameObject.SetActive(false);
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
    }
    public override void ProcessCinema()
    {
        if (isAllowed)
        {
            // Alpha moves 10 units per second and reverses at 0 and 1.
            flashTimer += Time.deltaTime * dir * 10;
            if (flashTimer >= 1f)
                dir = -1;
            else if (flashTimer <= 0f)
                dir = 1;
            FireButton.color = new Color(FireButton.color.r, FireButton.color.g, FireButton.color.b, flashTimer);

        }

        // time grows only in frames where the weapon is shooting and is kept when shooting stops,
        // so the Timer seconds may be spread over several bursts.
        if (weaponControl.IsShooting)
        {
            time += Time.deltaTime;
            if (time >= Timer)
            {
                time = 0;
                EnableOfficer2();
            }

        }
    }

    /// <summary>
    /// Deactivates the step directly, so EndCinema's analytics report and next-step trigger do not
    /// run.
    /// </summary>
    private void EnableOfficer2()
    {
        Step5Officer2.gameObject.SetActive(true);
        gameObject.SetActive(false);
    }


}
