/********************************************************************
	created:	2016/04/23 18:57
	filename: 	GunAimer.cs
	purpose:	艉炮的瞄准表示
*********************************************************************/
using UnityEngine;
using System.Collections.Generic;
using NorneDor;
using UnityEngine.UI;

/// <summary>
/// Holds the UI images for one gun's aim marker; the gunAimIcon prefab carries it, and
/// SetGunSetAimers clones that prefab once for each gun index.
/// </summary>
public class GunAimObject:MonoBehaviour
{
    public Image GunAim;
    public Image GunAimReload;
    public Image GunReloadMask;
}

/// <summary>
/// SetGunSetAimers binds a gun list and picks gun or torpedo mode, creating and hiding markers for
/// each index. LateUpdate then shows and places the marker at each index of the active mode and
/// colours it. Gun markers slide sideways by how far the barrel is from its target direction.
/// Torpedo markers sit on the water at the launcher. GetFireAvailable reports whether any weapon
/// counted as ready in the last pass.
/// </summary>
public class GunAimer : MonoBehaviour 
{
	public GunAimObject gunAimIcon;
	public TorpAimer TorpAimer;
	public Color ReadyColor;
	public Color RotateColor;
	public Color DisabledColor;
	public Color NotInAngleColor;
	/// <summary>
	/// width is the sideways UI offset for a 90° or larger aim error. Past fadeOffWidth the marker
	/// fades out: with 500/400 the ratio is 0.8, so a rate of 0.9 gives alpha 1 - 0.1/0.2 = 0.5.
	/// </summary>
	public float width = 500.0f;
	public float fadeOffWidth = 400.0f;
	
    /// <summary>
    /// Index i pairs with gunAimers[i] or TorpAimers[i]; SetGunSetAimers replaces this reference
    /// outright.
    /// </summary>
    public List<Wars_NavalGun> currentGunSets;		//玩家当前on发射的炮
	public List<GunAimObject> gunAimers;
	public List<TorpAimer> TorpAimers;

	float _GunRot180 = 0;
    float _TargetRot180 = 0;
	float _diffRate = 0;
	int _alphaDir = 1;
	/// <summary>
	/// Moves 2 units per second in _alphaDir. The direction flips only inside the loop, a frame
	/// late, so it can overshoot 0 or 1 slightly. It pulses torpedo alpha while reloading.
	/// </summary>
	public float _alphaTimer = 0.0f;
	Color _aimColor = new Color();
	/// <summary>
	/// Starts at 100, so GetFireAvailable is true until the first frame that runs the loop, which
	/// resets it to 0.
	/// </summary>
	int _fireAvailableCount = 100;
	bool _isTorp = false;		//！torp ⇒ gun；  每条船只能选中一种发射的武器
	GameObject _TorpParent;

    // Use this for initialization
    void Awake()
    {
		// Replaces any inspector-assigned lists, so gun markers come only from SetGunSetAimers.
		gunAimers = new List<GunAimObject>();		//瞄准器UI
		currentGunSets = new List<Wars_NavalGun>();		//玩家的炮
		_aimColor = new Color();
	}
	
	// Update is called once per frame
	void LateUpdate() 
	{
        // While observing someone other than the player, only gun markers are hidden and the rest
        // of the update is skipped.
        if (NFLSceneManager.observer!=null&&NFLSceneManager.observer!=NFLSceneManager.player)
        {
            for (int i = 0; i < gunAimers.Count; i++)
            {
                if (gunAimers[i]!=null)
                {
                    if (gunAimers[i].gameObject.activeSelf)
                    {
                        gunAimers[i].gameObject.SetActive(false);
                    }
                }
            }
            return;
        }
        
        _alphaTimer += 2*Time.deltaTime * _alphaDir;
		if (currentGunSets!=null&&Camera.main != null)
		{
			float timer = 0.0f;
			_fireAvailableCount = 0;
            for (int i = 0; i < currentGunSets.Count; i++)
            {
                if (currentGunSets[i] != null)
				{

					if (!_isTorp && i < gunAimers.Count)   //选择发射的炮弹不是雷 且 第i个炮台下标在gunAimers的范围
                    {
                        if (!gunAimers[i].gameObject.activeSelf)
                        {
                            gunAimers[i].gameObject.SetActive(true);
                        }
						// Local yaw is folded into (-180, 180]; one ±360 step is enough only for
						// inputs within ±540.
						_GunRot180 = currentGunSets[i].transform.localEulerAngles.y;		// 炮口转向
                        if (_GunRot180 > 180)
                        {
                            _GunRot180 -= 360;
                        }
                        else if (_GunRot180 < -180)
                        {
                            _GunRot180 += 360;
                        }

                        // Turns the world shooting direction into one relative to the ship's root
                        // yaw. Example: shootingDir 100, root 30 gives 70; a local yaw of 350
                        // becomes -10; -10 - 70 = -80, and -80/90 = -0.889, so x = -444 with width
                        // 500.
                        _TargetRot180 = currentGunSets[i].shootingDir - currentGunSets[i].transform.root.eulerAngles.y;		//目标角度
                        if (_TargetRot180 > 180)
                        {
                            _TargetRot180 -= 360;
                        }
                        else if (_TargetRot180 < -180)
                        {
                            _TargetRot180 += 360;
                        }
                        _TargetRot180 = _GunRot180 - _TargetRot180;
                        if (_TargetRot180 > 180)
                        {
                            _TargetRot180 -= 360;
                        }
                        else if (_TargetRot180 < -180)
                        {
                            _TargetRot180 += 360;
                        }

                        _diffRate = Mathf.Clamp(_TargetRot180 / 90.0f , -1, 1);

                        gunAimers[i].GunAim.rectTransform.localPosition = new Vector3(_diffRate * width, 0.0f, 0.0f);

                        if (_alphaTimer > 1)
                        {
                            _alphaDir = -1;
                        }
                        else if (_alphaTimer < 0)
                        {
                            _alphaDir = 1;
                        }

                        // Ready means the gun is at its shoot angle and at least one barrel is
                        // loaded; only then is it counted for GetFireAvailable.
                        if (!currentGunSets[i].NotAtShootAngle && currentGunSets[i].reloaded != 0) //炮角度有效
                        {
							_fireAvailableCount++;
							// Only RGB is copied; alpha is set from the fade rule below.
							_aimColor.r = ReadyColor.r;
							_aimColor.g = ReadyColor.g;
							_aimColor.b = ReadyColor.b;
						
						}else
						{
							_aimColor.r = RotateColor.r;
							_aimColor.g = RotateColor.g;
							_aimColor.b = RotateColor.b;
						}
						
						if (Mathf.Abs(_diffRate) > fadeOffWidth / width)
						{
							_aimColor.a = 1.0f - (Mathf.Abs(_diffRate) - fadeOffWidth / width ) / (1.0f - fadeOffWidth / width);
						}else
						{
							_aimColor.a = 1.0f;
						}
                        // With any barrel loaded the bar stays full. With none loaded it shows the
                        // largest per-barrel reloadTimer divided by the maximum reload time.
                        timer = currentGunSets[i].GetMaxReloadTime();          //最大装填用时

                        if (currentGunSets[i].reloaded < currentGunSets[i].barrels)
                        {
                            if (currentGunSets[i].reloaded <= 0)
							{
								timer = 0;
                                for (int j = 0; j < currentGunSets[i].gunG.barrelCount; j++)
								{
                                    if (currentGunSets[i].reloadTimer[j] > timer)
									{
                                        timer = currentGunSets[i].reloadTimer[j];
									}
								}
							}
                        }
						gunAimers[i].GunAimReload.fillAmount = timer / currentGunSets[i].GetMaxReloadTime();
						// GunAim keeps its own RGB and takes only the fade alpha, while the reload
						// bar takes the full state colour.
						gunAimers[i].GunAim.color = new Color(gunAimers[i].GunAim.color.r, gunAimers[i].GunAim.color.g,
							gunAimers[i].GunAim.color.b, _aimColor.a);
						gunAimers[i].GunAimReload.color = _aimColor;
						
					}else if (_isTorp&&i < TorpAimers.Count && TorpAimers[i].GunUse != null) 		//选择发射的炮弹是雷 “&&” 第i个炮台下标在TorpAimers的范围“&&”当前TorpAimers含有GunSets
					{
						//Torp瞄准
                        if (!TorpAimers[i].gameObject.activeSelf)
                        {
                            TorpAimers[i].gameObject.SetActive(true);
                        }
						
						_GunRot180 = currentGunSets[i].transform.localEulerAngles.y;		//发射器转向 
                        if (_GunRot180 > 180)
                        {
                            _GunRot180 -= 360;
                        }
                        else if (_GunRot180 < -180)
                        {
                            _GunRot180 += 360;
                        }
						
						// Unlike the gun branch, shootingDir is used without subtracting the
						// ship's yaw.
						_TargetRot180 = currentGunSets[i].shootingDir;			
                        if (_TargetRot180 > 180)
                        {
                            _TargetRot180 -= 360;
                        }
                        else if (_TargetRot180 < -180)
                        {
                            _TargetRot180 += 360;
                        }
						_diffRate = Mathf.Clamp((_GunRot180 - _TargetRot180)/90, -1, 1);
						
						// Places the marker at the launcher's x/z, 0.1 above the highest wave
						// level (amplitude plus height), facing the launcher's yaw.
						TorpAimers[i].transform.position = new Vector3(TorpAimers[i].GunUse.transform.position.x, OceanControlSystem.waveAmplitude + OceanControlSystem.waveHeight + 0.1f, TorpAimers[i].GunUse.transform.position.z);
                        TorpAimers[i].transform.eulerAngles = new Vector3(0, TorpAimers[i].GunUse.transform.eulerAngles.y, 0);
						
						if (_alphaTimer > 1)
                        {
                            _alphaDir = -1;
                        }
                        else if (_alphaTimer < 0)
                        {
                            _alphaDir = 1;
                        }
						
						// Checked in priority order: out of ammo (bullets[0] <= 0), then dead
						// angle, then ready (counted), else rotating.
						if (currentGunSets[i].gunL.bullets[0] <= 0)
						{
							_aimColor.r = DisabledColor.r;
							_aimColor.g = DisabledColor.g;
							_aimColor.b = DisabledColor.b;
						}else if (TorpAimers[i].GunUse.DeadAngle)
						{
							_aimColor.r = NotInAngleColor.r;
							_aimColor.g = NotInAngleColor.g;
							_aimColor.b = NotInAngleColor.b;
						}
                        else if (!TorpAimers[i].GunUse.NotAtShootAngle && currentGunSets[i].reloaded != 0)
						{
							 _fireAvailableCount++;
							_aimColor.r = ReadyColor.r;
							_aimColor.g = ReadyColor.g;
							_aimColor.b = ReadyColor.b;
						}else
						{
							_aimColor.r = RotateColor.r;
							_aimColor.g = RotateColor.g;
							_aimColor.b = RotateColor.b;
						}
						// Full alpha when every barrel is loaded; otherwise it pulses with
						// _alphaTimer.
						_aimColor.a = 1.0f;
						if (currentGunSets[i].reloaded < currentGunSets[i].barrels)
						{
							_aimColor.a *= _alphaTimer;
						}
						TorpAimers[i].AimSprite.color = _aimColor;
					}
                }
            }
        }
    }
	
	/// <summary>
	/// Call this whenever the weapon set or mode changes. New markers are left hidden so LateUpdate
	/// can show only the ones in use. A null list still replaces currentGunSets, which makes
	/// LateUpdate skip all markers.
	/// </summary>
	public void SetGunSetAimers(List<Wars_NavalGun> GunSets, bool isTorp)
	{
        if (GunSets != null)
		{
			bool wasTorp = _isTorp;
			_isTorp = isTorp;
            // Runs to the longest of the three lists so that markers past the end of a shorter new
            // list are hidden too. TorpAimers is not created in Awake, so it must already exist or
            // Count throws.
            for (int i = 0; i < GunSets.Count || i < gunAimers.Count || i < TorpAimers.Count; i++)
            {
                if (i < GunSets.Count && GunSets[i] != null)
                {
					if (!_isTorp)
					{
						if (i >= gunAimers.Count)
						{
						// The clone's GunAim rect, not the clone root, is parented under this UI
						// transform and reset to the centre at unit scale.
						GunAimObject tempGunAimer = Instantiate(gunAimIcon.gameObject).GetComponent<GunAimObject>();
						tempGunAimer.GunAim.rectTransform.SetParent(transform);
						tempGunAimer.GunAim.rectTransform.localPosition = Vector3.zero;
						tempGunAimer.GunAim.rectTransform.localScale = Vector3.one;
						gunAimers.Add(tempGunAimer);
						}
                        gunAimers[i].gameObject.SetActive(false);
					}else
					{
						if (i >= TorpAimers.Count)
						{
							if (_TorpParent == null)
							{
								// Torpedo markers are world objects, grouped under one root
								// created on first need.
								_TorpParent = new GameObject("_TorpParent");
							}
						TorpAimer tempTorpAimer = Instantiate(TorpAimer.gameObject).GetComponent<TorpAimer>();
						tempTorpAimer.transform.parent = _TorpParent.transform;
						tempTorpAimer.transform.localPosition = Vector3.zero;
						tempTorpAimer.transform.localScale = Vector3.one;
						TorpAimers.Add(tempTorpAimer);
						}
						TorpAimers[i].GunUse = GunSets[i];
                        TorpAimers[i].gameObject.SetActive(false);
					}
                }else
				{
					if (!_isTorp)
					{
						if (i < gunAimers.Count)
						{
                            gunAimers[i].gameObject.SetActive(false);
						}
					}else
					{
						if (i < TorpAimers.Count)
						{
                            TorpAimers[i].gameObject.SetActive(false);
						}
					}
				}

                // On a mode switch, the other mode's marker at this index is hidden so that both
                // kinds never show at once.
                if (wasTorp != _isTorp)
                {
                    if (_isTorp)
                    {
                        if (i < gunAimers.Count)
                        {
                            gunAimers[i].gameObject.SetActive(false);
                        }
                    }
                    else
                    {
                        if (i < TorpAimers.Count)
                        {
                            TorpAimers[i].gameObject.SetActive(false);
                        }
                    }
                }
            }
        }
		currentGunSets = GunSets;
	}
	
	/// <summary>
	/// True if at least one gun or launcher was counted ready in the latest LateUpdate that ran the
	/// loop.
	/// </summary>
	public bool GetFireAvailable()
	{
		return _fireAvailableCount > 0;
	}
}
