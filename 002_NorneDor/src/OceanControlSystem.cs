/*
 * Animates and sets up the sea surface. A single instance, created on demand by CheckIns or set in
 * Awake, holds the ocean renderer and the foam camera. Update copies its inspector wave settings
 * into static fields every frame, so static helpers such as GetSeaHeight compute the same wave
 * that the shader draws. Update also moves two phase values forward, pushes wave and foam values
 * into the ocean's shared material, keeps the ocean under the battle camera's focus point and
 * keeps the foam camera above the player. The static setters supply the ocean object, the foam
 * texture and camera, and the water quality stored in PlayerPrefs under NFLWaterFX, which picks
 * simple or refractive water.
 */
using UnityEngine;
using UnityStandardAssets.Water;
using MsgClass;

public class OceanControlSystem : MonoBehaviour
{
    private static OceanControlSystem _ins;
    private static bool ChangedQualityNotProcess = false;

    public delegate void SetOceanEffect(bool onoff);
    /// <summary>
    /// SetOceacnQuality calls this with true only for level 1.
    /// </summary>
    public static SetOceanEffect SetOceanEffectOnOff;

    public Renderer Ocean;
    public Light Sun;
    public Camera FoamCam;
    public float _speedX = 0.5f;
    public float _speedZ = 0.5f;
    public float _waveScaleX = 50;
    public float _waveScaleZ = 35;
    public float _waveAmplitude = 0.5f;
    public float _waveHeight;
    private RenderTexture foamMap = null;
    /// <summary>
    /// Static copies of the instance fields, refreshed each Update and read by GetSeaHeight.
    /// </summary>
    public static float waveHeight;
    public static float speedX = 0.5f;
    public static float speedZ = 0.5f;
    /// <summary>
    /// Wave phase, kept between 0 and 5 by Update.
    /// </summary>
    public static float waveX;
    public static float waveZ;
    public static float waveScaleX = 50;
    public static float waveScaleZ = 35;
    public static float waveAmplitude = 0.5f;


    void Awake()
    {
        _ins = this;
        // Applies the stored quality at start; PlayerPrefs.GetInt returns 0 when the key is
        // missing, which picks simple water. If no Ocean is assigned yet this returns early, and
        // SetOceanObject applies the quality later.
        SetOceacnQuality(PlayerPrefs.GetInt("NFLWaterFX"));
        EventClass.OnQualityChange += OnQualityChange;
    }

    void OnDestroy()
    {
        if (_ins == this)
        {
            _ins = null;
        }
        EventClass.OnQualityChange -= OnQualityChange;
    }

    public void OnQualityChange(int quality)
    {
        // Only records that a change came while no instance existed; when an instance exists,
        // nothing else is done here.
        if (_ins == null)
        {
            ChangedQualityNotProcess = true;
            return;
        }
    }

    private static void CheckIns()
    {
        if (_ins == null)
        {
            // Makes a host GameObject with this component when none exists; its Ocean stays unset
            // until SetOceanObject is called.
            _ins = new GameObject("OceanSystem", typeof(OceanControlSystem)).GetComponent<OceanControlSystem>();
        }
    }

    public static void SetFoamTexture(RenderTexture foamMap, Camera foamCam)
    {
        CheckIns();
        // Writes to sharedMaterial, so every renderer using the ocean material gets the foam map.
        _ins.Ocean.sharedMaterial.SetTexture("_FoamMap", foamMap);
        _ins.foamMap = foamMap;
        _ins.FoamCam = foamCam;

        int waterFXLevel = PlayerPrefs.GetInt("NFLWaterFX");
        // Level 0 turns the foam camera off, matching SetOceacnQuality.
        _ins.FoamCam.gameObject.SetActive(waterFXLevel == 0 ? false : true);
    }

    /// <summary>
    /// 设置海洋对象
    /// </summary>
    public static void SetOceanObject(GameObject o)
    {
        CheckIns();
        // An object without a Renderer is ignored, and the current ocean is kept.
        if (o.GetComponent<Renderer>() == null)
            return;
        _ins.Ocean = o.GetComponent<Renderer>();
        // Update moves the ocean transform every frame, so its children are detached and no longer
        // follow it.
        _ins.Ocean.transform.DetachChildren();
        // Applies the stored quality again, now that an Ocean exists to carry the Water component.
        SetOceacnQuality(PlayerPrefs.GetInt("NFLWaterFX"));
    }

    /// <summary>
    /// 海洋控制,设置参数
    /// </summary>
    public static void ss(Color fogColor,
            float fogStart,
            float fogEnd,
            Color ambientSkyColor,
            Color ambientEquatorColor,
            Color ambientGroundColor,
            Color sprayColor,
            string skyBoxUse,
            string mapObject
            )
    {
        RenderSettings.fogColor = fogColor;           //设置雾化颜色
        RenderSettings.fogStartDistance = fogStart;   //设置雾化开始位置
        RenderSettings.fogEndDistance = fogEnd;       //设置雾化结束位置

        // Trilight uses the three colours below for the sky, horizon and ground ambient light.
        RenderSettings.ambientMode = UnityEngine.Rendering.AmbientMode.Trilight;
        RenderSettings.ambientSkyColor = ambientSkyColor;
        RenderSettings.ambientEquatorColor = ambientEquatorColor;
        RenderSettings.ambientGroundColor = ambientGroundColor;

        // Tints the shared spray material, which changes every object that uses it.
        Material sprayMat = (Wars_Values.LoadObject(LoadAssetType.included, "FoamU")) as Material;
        sprayMat.SetColor("_TintColor", sprayColor);

        RenderSettings.skybox = Wars_Values.LoadObject(LoadAssetType.skybox, skyBoxUse) as Material;
        RenderSettings.defaultReflectionMode = UnityEngine.Rendering.DefaultReflectionMode.Custom;

        // Any exception while reading the skybox's _Tex cubemap is swallowed, so the rest of the
        // scene setup still runs.
        try
        {
            RenderSettings.customReflection = RenderSettings.skybox.GetTexture("_Tex") as Cubemap;
        }
        catch
        {
           //天空盒内置反射贴图资讯读取失败
        }
        //生成泡沫相机数据
        RenderTexture foamMap = new RenderTexture(512, 512, 0, RenderTextureFormat.ARGB32);
        // The render texture is local here and goes only to the foam camera's targetTexture.
        foamMap.name = "FoamMap";
        foamMap.isPowerOfTwo = true;
        foamMap.hideFlags = HideFlags.DontSave;
        GameObject FoamCamObj = new GameObject("FoamCam");
        _ins.FoamCam = FoamCamObj.AddComponent<Camera>();
        _ins.FoamCam.orthographic = true;
        _ins.FoamCam.aspect = 1f;
        _ins.FoamCam.orthographicSize = 150f;
        _ins.FoamCam.clearFlags = CameraClearFlags.SolidColor;
        _ins.FoamCam.backgroundColor = new Color(0.5f, 0.5f, 0.5f, 0.5f);
        // Renders only the WaterSprayFX and IgnoreWater layers on a mid-grey background, over a
        // 300 by 300 area (orthographic size 150 on a square aspect).
        _ins.FoamCam.cullingMask = 1 << LayerMask.NameToLayer("WaterSprayFX") | 1 << LayerMask.NameToLayer("IgnoreWater");
        // A depth of -5 makes this camera render before cameras with a higher depth.
        _ins.FoamCam.depth = -5f;
        _ins.FoamCam.targetTexture = foamMap;

        Wars_Values.LoadObject(LoadAssetType.objects, mapObject);

        // Refreshes the environment lighting after the render settings above have changed.
        DynamicGI.UpdateEnvironment();
    }

    /// <summary>
    /// 设置海洋材质质量等级
    /// </summary>
    public static void SetOceacnQuality(int level)
    {
        if (_ins == null)
        {
            return;
        }
        if (_ins.Ocean == null)
        {
            return;
        }

        // Adds a Water component when one is missing, so the mode can always be set.
        Water water = _ins.Ocean.GetComponent<Water>();
        if (water == null)
        {
            water = _ins.Ocean.gameObject.AddComponent<Water>();
        }

        // Level 0 gives simple water with the foam camera off; every other level gives refractive
        // water with the foam camera on.
        if (level == 0)
        {
            if (_ins.FoamCam != null)
            {
                _ins.FoamCam.gameObject.SetActive(false);
            }
            water.waterMode = Water.WaterMode.Simple;
        }
        else
        {
            if (_ins.FoamCam != null)
            {
                _ins.FoamCam.gameObject.SetActive(true);
            }
            water.waterMode = Water.WaterMode.Refractive;
        }
        if (SetOceanEffectOnOff != null)
        {
            // Listeners get true only for level 1, so levels above 1 report false even though the
            // water is refractive.
            SetOceanEffectOnOff(level == 1);
        }
    }
    void Update()
    {
        // Copying the inspector values to statics each frame lets edits made in the Inspector
        // reach GetSeaHeight at runtime.
        speedX = _speedX;
        speedZ = _speedZ;
        waveScaleX = _waveScaleX;
        waveScaleZ = _waveScaleZ;
        waveAmplitude = _waveAmplitude;
        waveHeight = _waveHeight;

        //更新数据
        if (waveScaleX != 0)
        {
            // The phase wraps at 5, and at a speed of 0.5 one full cycle takes 10 seconds. A scale
            // of 0 freezes the phase on that axis.
            waveX += Time.deltaTime * speedX;
            if (waveX >= 5)
            {
                waveX -= 5;
            }
        }
        if (waveScaleZ != 0)
        {
            waveZ += Time.deltaTime * speedZ;
            if (waveZ >= 5)
            {
                waveZ -= 5;
            }
        }
        //海洋材质浮动
        if (Ocean == null)
            return;
        Ocean.sharedMaterial.SetFloat("_useTimeX", waveX);
        Ocean.sharedMaterial.SetFloat("_useTimeZ", waveZ);
        Ocean.sharedMaterial.SetFloat("_scaleFoctorX", waveScaleX);
        Ocean.sharedMaterial.SetFloat("_scaleFoctorZ", waveScaleZ);
        Ocean.sharedMaterial.SetFloat("_am", waveAmplitude);
        Ocean.sharedMaterial.SetFloat("_seaHeight", waveHeight);
        // The ocean follows the camera focus point at sea level, which keeps the mesh centred on
        // the area the camera looks at.
        _oceanPos = BattleCamera.CameraFocusPoint;
        _oceanPos.y = 0;
        Ocean.transform.position = _oceanPos;
        //设置基于海面的自定义相机值
        //如果泡沫相机启用了，就更新它
        if (FoamCam != null && FoamCam.gameObject.activeInHierarchy)
        {
            //passing the position of the camera to the shader for application of foam
            Ocean.sharedMaterial.SetFloat("_FoamCamX", FoamCam.transform.position.x);
            Ocean.sharedMaterial.SetFloat("_FoamCamY", FoamCam.transform.position.z);
            //passing the value of the Foam Orthographic camera size to the shader so it has the right scale to scale the render texture
            Ocean.sharedMaterial.SetFloat("_FoamSize", FoamCam.orthographicSize * 2);
            _CheckFoamTexTimer += Time.deltaTime;
            // Every 5 seconds, a foam camera that has lost its target texture gets foamMap back
            // along with a grey background.
            if (_CheckFoamTexTimer > 5)
            {
                _CheckFoamTexTimer = 0;
                if (FoamCam.targetTexture == null)
                {
                    FoamCam.backgroundColor = new Color(0.5f, 0.5f, 0.5f);
                    FoamCam.targetTexture = foamMap;

                }
            }

            if (NFLSceneManager.player != null)
            {
                _foamCamPos = NFLSceneManager.player.transform.position;
                // The foam camera stays 100 units above the player, at the player's x and z.
                _foamCamPos.y = 100f;
                FoamCam.transform.position = _foamCamPos;
            }
        }
    }
    private float _CheckFoamTexTimer = 0;
    private Vector3 _oceanPos;
    private Vector3 _foamCamPos;

    /// <summary>
    /// 根据给予的世界坐标,取得这个点的海面高度
    /// </summary>
    public static float GetSeaHeight(Vector3 worldPos)
    {
        // The wave is a sine over x times a cosine over z, scaled to ±0.5 × waveAmplitude around
        // waveHeight; dividing the phase by 5 turns its 0 to 5 range into one full cycle. Example:
        // phase 0, x = waveScaleX / 4 (12.5 for a scale of 50) and z = 0 give sin 90° × cos 0° =
        // 1, so the height is 0.25 with an amplitude of 0.5 and a height of 0.
        return Mathf.Sin((waveX / 5 + worldPos.x / waveScaleX) * 360 * Mathf.Deg2Rad) * Mathf.Cos((waveZ / 5 + worldPos.z / waveScaleZ) * 360 * Mathf.Deg2Rad) * 0.5f * waveAmplitude + waveHeight;
    }
}
