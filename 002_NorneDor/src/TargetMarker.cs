/*
 * Drives the on-screen marker for one target ship: the icon, name, distance text and HP bar that
 * follow the ship. SetTargetMarker binds the ship and chooses colors and which parts show, based
 * on whether the ship is on the player's team. LateUpdate runs every frame: it decides whether the
 * marker may show, moves it with the ship, and refreshes HP and distance. SetMarkerableByPlayer
 * both toggles the marker and writes the same state back to the ship. ShowTargetDetails swaps the
 * HP bar for the sign icon and feeds the sight check, while TargetClicked locks the ship through
 * the targeting system.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 目标的标示系统(比方说,下面那个红色的标示就是TagMarker控制的;显示那个红色的标志,并设置飘着的名字)
/// </summary>
public class TargetMarker : MonoBehaviour
{

    /// <summary>
    /// 挂在目标身上的 Wars_ShipLocalValue组件
    /// </summary>
    public Wars_ShipLocalValue targetShip;
    /// <summary>
    /// 显示的距离
    /// </summary>
    public Text Distance;
    /// <summary>
    /// 玩家名字
    /// </summary>
    public Text PlayerName;
    /// <summary>
    /// 标签容器,就是TagMarker预制体
    /// </summary>
    public RectTransform MarkerObject;
    /// <summary>
    /// 显示的船型
    /// </summary>
    public Image HullType;
    /// <summary>
    /// 那个红色的小眼睛
    /// </summary>
    public Image Sign;
    public Image Sunk;
    public Image HP;
    public Image HPBAR;
    public Color EnemyColor;
    public Color EnemyTextColor;
    public Color FriendlyColor;
    public Color FriendlyTextColor;
    public Color SquadColor;
    public Color SquadTextColor;
    public Color FleetColor;
    public Color FleetTextColor;
    /// <summary>
    /// Colors given as 0–255 channel values scaled to 0–1, used for allies from the player's origin
    /// team.
    /// </summary>
    public Color GreenName = new Color(22.0f / 255.0f, 227.0f / 255.0f, 45 / 255.0f, 1.0f);
    public Color GreenHp = new Color(29.0f / 255.0f, 152.0f / 255.0f, 20.0f / 255.0f, 1.0f);
    /// <summary>
    /// 目标系统
    /// </summary>
    public TargetingSystem _targetSystem;
    /// <summary>
    /// Last HP written to the bar; it starts at 0, so the bar is first filled once the ship's HP
    /// differs from 0.
    /// </summary>
    private int _lastHP;
    private RaycastHit hit = new RaycastHit();

    /// <summary>
    /// 国际化配置中的Km
    /// </summary>
    public static string UnitCountWord;

    /// <summary>
    /// Set by ShowTargetDetails; lets an enemy's marker show when full sight is off.
    /// </summary>
    bool _showingThisShip;
    /// <summary>
    /// 目标是否为友方
    /// </summary>
    bool _isPlayerTeam;

    public static bool DISPLAY_HP_BAR = true;

    /// <summary>
    /// In this file the flag is only ever set to false. While it is true, LateUpdate hides the
    /// marker and reports the ship as not markable.
    /// </summary>
    public bool IsBlockByMountin = false;
    /// <summary>
    /// Seconds since the last terrain-blocking check; the check runs at most once every 0.5 s.
    /// </summary>
    private float _checkLockerTime;
    void Awake()
    {
        // UnitCountWord is static, so each marker's Awake rewrites it for all markers; it falls
        // back to an empty string when key 128 is missing.
        if (Wars_Values.stringsDic.ContainsKey(128))
        {
            UnitCountWord = Wars_Values.stringsDic[128];
        }
        else
        {
            UnitCountWord = string.Empty;
        }
    }

    // Use this for initialization
    void Start()
    {
    }

    void OnDestroy()
    {
    }

    public void UnRegisterClickEvent()
    {
    }
    public void RegisterClickEvent()
    {
    }


    public GameObject GetMarker()
    {
        return Sign.gameObject;
    }


    /// <summary>
    /// Reused screen position of the point above the ship.
    /// </summary>
    private Vector3 screenPos;



    /// <summary>
    /// 上面那个红色的小图标,以及飘在上面的船的名字都是在这里出现的
    /// </summary>
    void LateUpdate()
    {
        // Nothing updates until a target is bound and a player exists; each nested else branch
        // hides a marker that is still shown.
        if (targetShip != null && NFLSceneManager.player != null)
        {
            if (targetShip.isShipVisible)
            {
                if (!targetShip.sunk)
                {      // 目标在现场没被击沉时
                    // && binds tighter than ||, so an ally always passes. An enemy must be inside
                    // the effective range for its distance and concealment, and also be either in
                    // full sight or selected through ShowTargetDetails.
                    if (_isPlayerTeam ||
                        TargetingSystem.CheckInsideEffectiveRange(targetShip.CameraDistance, targetShip.Conceal) &&  // 判定射程
                        (TargetingSystem.FULL_SIGHT || (!TargetingSystem.FULL_SIGHT && _showingThisShip)))
                    {
                        // The blocking check runs only for enemies, and only when automatic HP
                        // display or auto aim is on or the player has not locked a target. When
                        // the check finds no block the flag is cleared; a block that is found does
                        // not set it.
                        if (BattleCamera._ins.IsAutoToShowMakerHp || BattleCamera._ins.IsAutoAim || !TargetingSystem.SelfLock)
                        {
                            if (targetShip.playerTeam != NFLSceneManager.player.playerTeam)
                            {
                                _checkLockerTime += Time.deltaTime;
                                if (_checkLockerTime >= 0.5f)
                                {
                                    _checkLockerTime = 0f;
                                    if (!TargetingSystem.CheckShipIsBlockByMountin(targetShip))
                                    {
                                        IsBlockByMountin = false;
                                    }
                                }
                            }
                        }
                        if (IsBlockByMountin)
                        {
                            if (MarkerObject.gameObject.activeSelf)
                            {
                                SetMarkerableByPlayer(false);
                            }
                        }
                        else { 
                            // Called every frame the marker may show, which also rewrites the
                            // ship's markable flag.
                            SetMarkerableByPlayer(true);
                        }

                        if (Sunk.gameObject.activeSelf)
                        {
                            Sunk.gameObject.SetActive(false);
                        }

                        // The HP fill is recomputed only when HP changes; 750 of 1000 gives 0.75.
                        if (_lastHP != targetShip.hp)
                        {
                            HP.fillAmount = (float)targetShip.hp / targetShip.MaxHP;
                            _lastHP = targetShip.hp;
                        }
                        //显示Marker的物体
                        if (MarkerObject.gameObject.activeSelf)
                        {
                            // The anchor is raised by half the click box height plus the box
                            // centre's y and converted to screen space. It is then lifted 15
                            // pixels and given z 0 for the overlay.
                            screenPos = Camera.main.WorldToScreenPoint(targetShip.transform.position + Vector3.up * (targetShip.shipElements.clickBox.bounds.size.y / 2 + targetShip.shipElements.clickBox.bounds.center.y));
                            screenPos.y += 15;
                            MarkerObject.position = new Vector3(screenPos.x, screenPos.y, 0);
                        }

                        targetShip.IsMarkerableByPlayer = !IsBlockByMountin;

                        if (PlayerName.gameObject.activeInHierarchy && NFLSceneManager.player.playerTeam != targetShip.playerTeam)
                        {
                            // Distance is shown only for enemies while the name is active; 12.345
                            // becomes "12.35" followed by a space and the unit word.
                            Distance.text = targetShip.CameraDistance.ToString("F2") + " " + UnitCountWord;
                        }
                    }
                    else if (MarkerObject.gameObject.activeSelf)
                    {
                        SetMarkerableByPlayer(false);
                    }
                }
                else if (MarkerObject.gameObject.activeSelf)
                {
                    SetMarkerableByPlayer(false);
                }
            }
            else if (MarkerObject.gameObject.activeSelf)
            {
                SetMarkerableByPlayer(false);
            }
        }
    }

    /// <summary>
    /// Does nothing when no player exists. The name is the fleet tag in brackets, if there is one,
    /// followed by the ship object's name.
    /// </summary>
    public void SetTargetMarker(Wars_ShipLocalValue targetShip, TargetingSystem TargetSystem, Sprite hullUse)
    {
        if (NFLSceneManager.player != null)
        {
            _targetSystem = TargetSystem;
            this.targetShip = targetShip;
            Sign.sprite = HullType.sprite = hullUse;
            // Enemies get enemy colors and no HP bar; LateUpdate fills in their distance.
            if (targetShip.playerTeam != NFLSceneManager.player.playerTeam)
            {
                _isPlayerTeam = false;
                SetColor(EnemyColor, EnemyTextColor);
                Distance.text = string.Empty;
                PlayerName.text = string.Empty;
                if (!string.IsNullOrEmpty(targetShip.fleetTag))
                {
                    PlayerName.text = PlayerName.text + "[" + targetShip.fleetTag + "]";
                }
                PlayerName.text += targetShip.gameObject.name;
                HPBAR.gameObject.SetActive(false);
            }
            else//友方
            {
                _isPlayerTeam = true;
                Distance.text = string.Empty;
                PlayerName.text = string.Empty;
                if (!string.IsNullOrEmpty(targetShip.fleetTag))
                {
                    PlayerName.text = PlayerName.text + "[" + targetShip.fleetTag + "]";
                }
                // Squad color wins over fleet color, which wins over the plain friendly color; a
                // squadID of 0 or less never matches.
                if (targetShip.squadID > 0 && targetShip.squadID == NFLSceneManager.player.squadID)
                {
                    SetColor(SquadColor, SquadTextColor);
                }
                else if (!string.IsNullOrEmpty(targetShip.fleetTag) && targetShip.fleetTag == NFLSceneManager.player.fleetTag)
                {
                    SetColor(FleetColor, FleetTextColor);
                }
                else
                {
                    SetColor(FriendlyColor, FriendlyTextColor);
                }

                // A ship in another seat from the player's own origin team gets green name, HP and
                // hull colors over the team color; an originTeamID of -1 turns this off.
                if (NFLSceneManager.player.originTeamID != -1 &&
                   NFLSceneManager.player.seatID != targetShip.seatID &&
                   NFLSceneManager.player.originTeamID == targetShip.originTeamID)
                {
                    PlayerName.color = GreenName;
                    HP.color = GreenHp;
                    HullType.color = GreenName;
                }
                Distance.gameObject.SetActive(false);
                PlayerName.text += targetShip.gameObject.name;
                // With the distance hidden, the name row is moved to the distance text's height.
                PlayerName.transform.parent.transform.localPosition = new Vector3(PlayerName.transform.parent.transform.localPosition.x, Distance.rectTransform.transform.localPosition.y, 0);
                HPBAR.gameObject.SetActive(true);
                Sign.gameObject.SetActive(false);
            }
        }
    }


    /// <summary>
    /// 点击标志时锁定目标
    /// </summary>
    /// <param name="button"></param>
    public void TargetClicked(GameObject button)
    {
        // With a player present, only enemy ships can be locked; without one, any target is
        // locked.
        if (NFLSceneManager.player != null)
        {
            if (targetShip.playerTeam != NFLSceneManager.player.playerTeam)
            {
                _targetSystem.SetLockedTarget(targetShip);
            }
        }
        else
        {
            _targetSystem.SetLockedTarget(targetShip);
        }
    }
    /// <summary>
    /// Also decides, through _showingThisShip, whether an enemy outside full sight may show.
    /// </summary>
    public void ShowTargetDetails(bool show)
    {
        _showingThisShip = show;

        if (show)
        {
            HPBAR.gameObject.SetActive(true);
            Sign.gameObject.SetActive(false);
        }
        else
        {
            HPBAR.gameObject.SetActive(false);
            Sign.gameObject.SetActive(true);
        }
    }
    private void SetColor(Color color, Color textColor)
    {
        // Text parts take the text color and icon parts take the marker color.
        Distance.color = textColor;
        Sign.color = color;
        PlayerName.color = textColor;
        HP.color = color;
        HullType.color = color;
    }

    public void SetMarkerableByPlayer(bool isMarkerable)
    {
        // The ship's flag is written even when the marker itself stays hidden.
        targetShip.IsMarkerableByPlayer = isMarkerable;

        // When the target is the observer, its marker is hidden regardless of isMarkerable.
        if (NFLSceneManager.observer != null && targetShip == NFLSceneManager.observer)
        {
            if (MarkerObject.gameObject.activeSelf)
            {
                MarkerObject.gameObject.SetActive(false);
            }
        }
        else
        {
            MarkerObject.gameObject.SetActive(isMarkerable);
        }
    }
}
