/*
 * Drives the battle HUD for the observed ship: it fills the HP bar, colors nine armor-section
 * images (three deck, three left belt, three right belt), and shows the fire and flooding
 * countdowns. Awake registers handlers for hit, HP-change, battle-info and debuff messages plus
 * two message events, and OnDestroy removes the same handlers and any alarm clocks still held. Hit
 * and HP-change handlers store the local player's part HP in _tmpBattleStatus, and repaint through
 * _checkArmor when the affected seat is the observer. Debuffs start a TimeSystem alarm clock whose
 * first tick records the total time, while Update drains the fill images every frame in between.
 * Other systems can force a repaint through the static UpdateArmorSystem, which uses the instance
 * stored in _ins.
 */
using UnityEngine;
using UnityEngine.UI;
using NorneDor;
using System;

/// <summary>
/// 装甲系统
/// </summary>
public class ArmorSystem : MonoBehaviour {
    /// <summary>
    /// Applied by _checkArmor to a section whose HP ratio is exactly 0.5; Black is applied to any
    /// ratio of zero or less.
    /// </summary>
    public Color Red = new Color(1, 0, 0);           //弱点红色
    public Color Black = new Color(0, 0, 0);         //死亡黑色

    public const float RedArmorPercentage = 0.5f;               //装甲弱点的百分比
    public const float BlackArmorPercentage = 0;                 //装甲死亡的百分比

    /// <summary>
    /// 甲板装甲UI
    /// </summary>
    public Image[] Deck;
    /// <summary>
    /// 左侧装甲带UI
    /// </summary>
    public Image[] BeltLeft;
    /// <summary>
    /// 右侧装甲带UI
    /// </summary>
    public Image[] BeltRight;

    /// <summary>
    /// 起火的图片
    /// </summary>
    public Image Fire_breaking_out;
    /// <summary>
    /// 起火的倒计时
    /// </summary>
    public Text Left_time_fire;

    /// <summary>
    /// 进水的图片
    /// </summary>
    public Image Flooding_Water;
    /// <summary>
    /// 进水的时间
    /// </summary>
    public Text Left_time_Water;

    /// <summary>
    /// 血量（进度条）
    /// </summary>
    public Image Player_HPUI;
    /// <summary>
    /// 还有几滴血
    /// </summary>
    public Text HPtext;

    /// <summary>
    /// Ship config for the local player's ship class, set by _receivePlayerBattleInfo when a
    /// battle-info message matches the local player.
    /// </summary>
    private Wars_ObjectData _playerShip;

    /// <summary>
    /// Previous HP percent on the 0–100 scale, so _checkArmor can tell when HP crosses below 30.
    /// Because it starts at 0, the first repaint never plays the damage alarm, even when the ship
    /// starts below 30%.
    /// </summary>
    private float _PlayerLastHPPercent = 0;

    /// <summary>
    /// After a breach alarm plays, _soundCD is set to this value and Update counts it down by
    /// deltaTime, so the alarm plays at most about once every 10 seconds.
    /// </summary>
    private const float _maxSoundCD= 10f;   //装甲被击缓冲
    private float _soundCD= 0;

    /// <summary>
    /// Child images of the fire and water panels, looked up by name on the first Update that needs
    /// them and then reused.
    /// </summary>
    private Image Fire_img;
    private Image Water_Imag;
    private int m_hp;

    #region * public interface for other system

    /// <summary>
    /// 一片装甲对应的血量 (docked on the armor Object)
    /// </summary>
    public int BaseHpPerArmor
    {
        // HP of one armor plate, read from the first shipData entry of the observed ship;
        // _checkArmor multiplies it by a section's plate count to get that section's full HP.
        get
        {
            // Falls back to 50 HP per armor plate when no observed ship exists yet.
            if (NFLSceneManager.observer == null) return 50;
            return NFLSceneManager.observer.shipData.shipData[0].ArmorHP;
        }
    }

    /// <summary>
    /// Seeds the cache from the local player's current state and then repaints. _receiveHit
    /// compares new part HP with this cache, and a section can raise the breach alarm only if its
    /// cached value is above zero.
    /// </summary>
    public void RefreshAromr()
    {
        // Cache order matches the partHP indices used by the handlers: 0–2 deck, 3–5 left belt,
        // 6–8 right belt.
        _tmpBattleStatus.deckf = NFLSceneManager.player.deck[0];
        _tmpBattleStatus.deckm = NFLSceneManager.player.deck[1];
        _tmpBattleStatus.deckr = NFLSceneManager.player.deck[2];

        _tmpBattleStatus.blf = NFLSceneManager.player.beltLeft[0];
        _tmpBattleStatus.blm = NFLSceneManager.player.beltLeft[1];
        _tmpBattleStatus.blr = NFLSceneManager.player.beltLeft[2];

        _tmpBattleStatus.brf = NFLSceneManager.player.beltRight[0];
        _tmpBattleStatus.brm = NFLSceneManager.player.beltRight[1];
        _tmpBattleStatus.brr = NFLSceneManager.player.beltRight[2];

        _tmpBattleStatus.hp = NFLSceneManager.player.hp;

        // s is set to 0 here, while _receiveHit stores the shooter's seat in it.
        _tmpBattleStatus.s = 0;
        _tmpBattleStatus.p = NFLSceneManager.player.seatID;

        _checkArmor();
    }

    /// <summary>
    /// 收到命中
    /// </summary>
    /// <param name="sd"></param>
    private void _receiveHit(SessionData sd)
    {
        // The "as" cast yields null when the payload is missing or of another type, and the null
        // check below then logs and returns.
        MsgClass.Ans_ConfirmHit aholp = sd.getData(typeof(MsgClass.Ans_ConfirmHit)) as MsgClass.Ans_ConfirmHit;
        if (aholp == null)
        {
            Debug.LogError("the ConfirmHit data is null!!");
            return;
        }
        #region 装甲报警提示
        // The breach alarm is considered only for hits on the local player's seat, and only after
        // the cooldown has run out.
        if (NFLSceneManager.player != null && aholp.targetSeatID == NFLSceneManager.player.seatID && _soundCD <= 0.0001f)
        {
            // A section counts as newly breached when its cached HP was positive and the new HP is
            // zero or less. For example, a cached deckm of 40 with partHP[1] of 0 triggers the
            // alarm, while a section already at 0 cannot trigger it again.
            if ( (_tmpBattleStatus.deckf > 0 && aholp.partHP[0] <= 0)
                || (_tmpBattleStatus.deckm > 0 && aholp.partHP[1] <= 0)
                || (_tmpBattleStatus.deckr > 0 && aholp.partHP[2] <= 0)
                || (_tmpBattleStatus.blf > 0 && aholp.partHP[3] <= 0)
                || (_tmpBattleStatus.blm > 0 && aholp.partHP[4] <= 0)
                || (_tmpBattleStatus.blr > 0 && aholp.partHP[5] <= 0)
                || (_tmpBattleStatus.brf > 0 && aholp.partHP[6] <= 0)
                || (_tmpBattleStatus.brm > 0 && aholp.partHP[7] <= 0)
                || (_tmpBattleStatus.brr > 0 && aholp.partHP[8] <= 0))
            {
                SourceManager._instance.Play2DSound("Breakdown_of_deck");
                // The officer voice is scheduled to start after the breakdown clip's length, so
                // the two sounds play one after the other.
                Invoke("_struckOfficerSound", SourceManager._instance.GetSoundLength("Breakdown_of_deck"));
                _soundCD = _maxSoundCD;
            }
        }
        #endregion

        // The cache is updated after the breach test, because the test compares the old values
        // with the new ones. It holds the local player's values only, so hits on other seats
        // leave it as it is.
        if (NFLSceneManager.player != null && aholp.targetSeatID == NFLSceneManager.player.seatID)
        {
            _tmpBattleStatus.deckf = aholp.partHP[0];
            _tmpBattleStatus.deckm = aholp.partHP[1];
            _tmpBattleStatus.deckr = aholp.partHP[2];

            _tmpBattleStatus.blf = aholp.partHP[3];
            _tmpBattleStatus.blm = aholp.partHP[4];
            _tmpBattleStatus.blr = aholp.partHP[5];

            _tmpBattleStatus.brf = aholp.partHP[6];
            _tmpBattleStatus.brm = aholp.partHP[7];
            _tmpBattleStatus.brr = aholp.partHP[8];

            // shipHP[0] is taken as the ship's total HP, in the same way as in the observer update
            // below.
            _tmpBattleStatus.hp = aholp.shipHP[0];

            _tmpBattleStatus.s = aholp.shooterSeatID;
            _tmpBattleStatus.p = aholp.targetSeatID;
        }

        // Only hits on the observed ship change the HP shown and repaint the display.
        if(NFLSceneManager.observer != null && aholp.targetSeatID == NFLSceneManager.observer.seatID)
        {
            // The observer's hp must be written before _checkArmor, because _checkArmor reads the
            // HP bar value from it.
            NFLSceneManager.observer.hp = aholp.shipHP[0];
            // This hit sound plays on every hit on the observed ship and has no cooldown, unlike
            // the breach alarm.
            SourceManager._instance.Play2DSound("BeStruck");
            _checkArmor();
        }
    }

    private void _receiveHPChange(SessionData sd)
    {
        MsgClass.Ans_ShipHPChange ansHPChange = sd.getData<MsgClass.Ans_ShipHPChange>();
        if (ansHPChange == null)
        {

            DebugHandler.LogError("the ShipHPChange data is null!!");
            return;
        }

        //炸卡了  解决办法:程序在这边兼容一下
        // Like a hit, a change on another seat leaves the local player's parts in the cache as
        // they are.
        if (ansHPChange.partHP != null && ansHPChange.partHP.Count >= 9
            && NFLSceneManager.player != null && ansHPChange.seatID == NFLSceneManager.player.seatID)
        {
            // The guard above skips part updates when partHP holds fewer than nine entries, so
            // indexes 0–8 cannot go out of range.
            _tmpBattleStatus.deckf = ansHPChange.partHP[0];
            _tmpBattleStatus.deckm = ansHPChange.partHP[1];
            _tmpBattleStatus.deckr = ansHPChange.partHP[2];

            _tmpBattleStatus.blf = ansHPChange.partHP[3];
            _tmpBattleStatus.blm = ansHPChange.partHP[4];
            _tmpBattleStatus.blr = ansHPChange.partHP[5];

            _tmpBattleStatus.brf = ansHPChange.partHP[6];
            _tmpBattleStatus.brm = ansHPChange.partHP[7];
            _tmpBattleStatus.brr = ansHPChange.partHP[8]; 
        }

        // hp and p are written whatever the seat, so p names the seat this message was about, and
        // the check below uses it to decide whether to repaint.
        _tmpBattleStatus.hp = ansHPChange.shipHP[0];

        _tmpBattleStatus.p = ansHPChange.seatID;

        if (NFLSceneManager.observer != null && _tmpBattleStatus.p == NFLSceneManager.observer.seatID)
        {
            _checkArmor();
        }
    }
    #endregion

    #region * using for checking the armor,on the static instance(    ArmorSystem._ins    )

    /// <summary>
    /// Repaint hook for other systems. It does nothing while no instance is alive, because _ins is
    /// cleared in OnDestroy.
    /// </summary>
    public static void UpdateArmorSystem()
    {
        if (_ins == null) return;

        _ins._checkArmor();
    }

    private void _checkArmor()
    {
        if (NFLSceneManager.observer != null)
        {
            m_hp = NFLSceneManager.observer.hp;

            // Both operands are cast to float to avoid integer division. For example, an hp of
            // 3200 with a MaxHP of 8000 gives 0.4.
            Player_HPUI.fillAmount = (float)m_hp / (float)NFLSceneManager.observer.MaxHP;

            // Any positive value below 1% is raised to 0.01, so a ship that is barely alive still
            // shows a sliver and "1%". For example, 30/8000 = 0.00375 becomes 0.01, and negative
            // values become 0.
            if (Player_HPUI.fillAmount <= 0.01f && Player_HPUI.fillAmount > 0.0f)
            {
                Player_HPUI.fillAmount = 0.01f;
            }
            else if (Player_HPUI.fillAmount <= 0.0f)
            {
                Player_HPUI.fillAmount = 0.0f;
            }

            // "F0" prints the percent with no decimals, so a fill of 0.4 shows "40%".
            HPtext.text = (Player_HPUI.fillAmount * 100.0f).ToString("F0") + "%";

            // The alarm fires only on the repaint that crosses the line. If the last value was 31
            // and the new one is 28, it plays; on the next repaint the last value is 28, so it
            // does not repeat.
            if (_PlayerLastHPPercent >= Mathf.Abs(29.9999f) && (Player_HPUI.fillAmount * 100.0f) < Mathf.Abs(29.9999f))
            {
                SourceManager._instance.Play2DSound("Sound_of_battleships_severely_damaged");
            }
            _PlayerLastHPPercent = Player_HPUI.fillAmount * 100.0f;      
        }
        // Without an observed ship there are no sections to paint.
        if (NFLSceneManager.observer == null) return;

        // A plate count of 0 is replaced by 1 so the ratios below never divide by zero; such a
        // section is then measured against a single plate's HP.
        float tarDecSizeD = NFLSceneManager.observer.temdeckArmor[0] == 0 ? 1 : NFLSceneManager.observer.temdeckArmor[0];
        float tarDecSizeM = NFLSceneManager.observer.temdeckArmor[1] == 0 ? 1 : NFLSceneManager.observer.temdeckArmor[1];
        float tarDecSizeR = NFLSceneManager.observer.temdeckArmor[2] == 0 ? 1 : NFLSceneManager.observer.temdeckArmor[2];

        float tarBeltLefSizeD = NFLSceneManager.observer.tembeltArmor[0] == 0 ? 1 : NFLSceneManager.observer.tembeltArmor[0];
        float tarBeltLefSizeM = NFLSceneManager.observer.tembeltArmor[1] == 0 ? 1 : NFLSceneManager.observer.tembeltArmor[1];
        float tarBeltLefSizeR = NFLSceneManager.observer.tembeltArmor[2] == 0 ? 1 : NFLSceneManager.observer.tembeltArmor[2];

        // The right belt reuses the left belt's plate counts, because both are read from
        // tembeltArmor.
        float tarBeltRigSizeD = tarBeltLefSizeD;
        float tarBeltRigSizeM = tarBeltLefSizeM;
        float tarBeltRigSizeR = tarBeltLefSizeR;


        // Ratio = section HP / (plates × BaseHpPerArmor). For example, deck[0] = 150 with 4 plates
        // of 50 HP gives 150/200 = 0.75.
        float decf = NFLSceneManager.observer.deck[0]/(tarDecSizeD * BaseHpPerArmor);
		float decm = NFLSceneManager.observer.deck[1]/(tarDecSizeM * BaseHpPerArmor);
		float decr = NFLSceneManager.observer.deck[2]/(tarDecSizeR * BaseHpPerArmor);

        float lbdf = NFLSceneManager.observer.beltLeft[0]/(tarBeltLefSizeD * BaseHpPerArmor);
        float lbdm = NFLSceneManager.observer.beltLeft[1]/(tarBeltLefSizeM * BaseHpPerArmor);
        float lbdr = NFLSceneManager.observer.beltLeft[2]/(tarBeltLefSizeR * BaseHpPerArmor);

        float rbdf = NFLSceneManager.observer.beltRight[0]/(tarBeltRigSizeD * BaseHpPerArmor);
        float rbdm = NFLSceneManager.observer.beltRight[1]/(tarBeltRigSizeM * BaseHpPerArmor);
        float rbdr = NFLSceneManager.observer.beltRight[2]/(tarBeltRigSizeR * BaseHpPerArmor);

        #region * 甲板血量

        // Four bands. Above 0.5, red stays at 1 and green and blue equal 2r−1, fading from white
        // at 1.0 toward red, so 0.75 gives (1, 0.5, 0.5). Exactly 0.5 gives Red. Between 0 and
        // 0.5, red alone equals 2r, darkening toward black, so 0.25 gives (0.5, 0, 0). Zero or
        // less gives Black.
        if (decf > 0.5f)//每个白色一半
        {
            Deck[0].color = new Color(1, (1 - (1 - decf) / 0.5f), (1 - (1 - decf) / 0.5f));

        }
        else if (decf == 0.5f)//单价弱点百分比
        {
            Deck[0].color = Red;
        }
        else if (decf > 0)//单价弱点百分比の
        {
            Deck[0].color = new Color((decf / 0.5f), 0, 0);
        }
        else if (decf <= 0)//零
        {
            Deck[0].color = Black;
        }

        if (decm > 0.5f)
        {
            Deck[1].color = new Color(1, (1 - (1 - decm) / 0.5f), (1 - (1 - decm) / 0.5f));
        }
        else if (decm == 0.5f)
        {
            Deck[1].color = Red;
        }
        else if (decm > 0)
        {
            Deck[1].color = new Color((decm / 0.5f), 0, 0);
        }
        else if (decm <= 0)
        {
            Deck[1].color = Black;
        }

        if (decr > 0.5f)
        {
            Deck[2].color = new Color(1, (1 - (1 - decr) / 0.5f), (1 - (1 - decr) / 0.5f));
        }
        else if (decr == 0.5f)
        {
            Deck[2].color = Red;
        }
        else if (decr > 0)
        {
            Deck[2].color = new Color((decr / 0.5f), 0, 0);
        }
        else if (decr <= 0)
        {
            Deck[2].color = Black;
        }
        #endregion

        #region * 装甲左侧血量
        // The left belt sections use the same four-band mapping as the deck.
        if (lbdf > 0.5f)
        {
            BeltLeft[0].color = new Color(1, (1 - (1 - lbdf) / 0.5f), (1 - (1 - lbdf) / 0.5f));
        }
        else if (lbdf == 0.5f)
        {
            BeltLeft[0].color = Red;
        }
        else if (lbdf > 0)
        {
            BeltLeft[0].color = new Color((lbdf / 0.5f), 0, 0);
        }
        else if (lbdf <= 0)
        {
            BeltLeft[0].color = Black;
        }

        if (lbdm > 0.5f)
        {
            BeltLeft[1].color = new Color(1, (1 - (1 - lbdm) / 0.5f), (1 - (1 - lbdm) / 0.5f));
        }
        else if (lbdm == 0.5f)
        {
            BeltLeft[1].color = Red;
        }
        else if (lbdm > 0)
        {
            BeltLeft[1].color = new Color((lbdm / 0.5f), 0, 0);
        }
        else if (lbdm <= 0)
        {
            BeltLeft[1].color = Black;
        }

        if (lbdr > 0.5f)
        {
            BeltLeft[2].color = new Color(1, (1 - (1 - lbdr) / 0.5f), (1 - (1 - lbdr) / 0.5f));
        }
        else if (lbdr == 0.5f)
        {
            BeltLeft[2].color = Red;
        }
        else if (lbdr > 0)
        {
            BeltLeft[2].color = new Color((lbdr / 0.5f), 0, 0);
        }
        else if (lbdr <= 0)
        {
            BeltLeft[2].color = Black;
        }
        #endregion

        #region * 装甲右侧血量
        // The right belt sections use the same mapping as well, applied to ratios built on the
        // left belt's plate counts.
        if (rbdf > 0.5f)
        {
            BeltRight[0].color = new Color(1, (1 - (1 - rbdf) / 0.5f), (1 - (1 - rbdf) / 0.5f));
        }
        else if (rbdf == 0.5f)
        {
            BeltRight[0].color = Red;
        }
        else if (rbdf > 0)
        {
            BeltRight[0].color = new Color((rbdf / 0.5f), 0, 0);
        }
        else if (rbdf <= 0)
        {
            BeltRight[0].color = Black;
        }

        if (rbdm > 0.5f)
        {
            BeltRight[1].color = new Color(1, (1 - (1 - rbdm) / 0.5f), (1 - (1 - rbdm) / 0.5f));
        }
        else if (rbdm == 0.5f)
        {
            BeltRight[1].color = Red;
        }
        else if (rbdm > 0)
        {
            BeltRight[1].color = new Color((rbdm / 0.5f), 0, 0);
        }
        else if (rbdm <= 0)
        {
            BeltRight[1].color = Black;
        }

        if (rbdr > 0.5f)
        {
            BeltRight[2].color = new Color(1, (1 - (1 - rbdr) / 0.5f), (1 - (1 - rbdr) / 0.5f));
        }
        else if (rbdr == 0.5f)
        {
            BeltRight[2].color = Red;
        }
        else if (rbdr > 0)
        {
            BeltRight[2].color = new Color((rbdr / 0.5f), 0, 0);
        }
        else if (rbdr <= 0)
        {
            BeltRight[2].color = Black;
        }
        #endregion
    }
    #endregion

    /// <summary>
    /// Set in Awake and cleared in OnDestroy; if more than one instance wakes, the last one to do
    /// so is stored.
    /// </summary>
    private static ArmorSystem _ins = null;

    /// <summary>
    /// Cache of the local player's part HP, hp and seats; _receiveHit reads it to detect breaches
    /// before writing the new values.
    /// </summary>
    private Wars_SceneManage.BattleStatus _tmpBattleStatus = new Wars_SceneManage.BattleStatus();

    // ========  newer function

    private void _receivePlayerBattleInfo(SessionData sd)
    {
        MsgClass.Ans_PlayerBattleInfo ansPInfo = sd.getData<MsgClass.Ans_PlayerBattleInfo>();
        // The player name is compared case-insensitively, and the id must match as well.
        if (ansPInfo.playerID == Wars_Values.p_data.id &&
            ansPInfo.playerName.ToLower() == Wars_Values.p_data.playerName.ToLower())
        {
            _playerShip = Wars_Values.ShipInfo(ansPInfo.shipInfo.shipClass);
        }
    }

    /// <summary>
    /// Invoked by name from _receiveHit, so renaming this method would silently stop the voice
    /// line.
    /// </summary>
    private void _struckOfficerSound()//如果被炸甲了要有军官语音
    {
        SourceManager._instance.Play2DSound("Sound_of_Deck_is_punctured");
    }

    /// <summary>
    /// Every registration here has a matching removal in OnDestroy that uses the same delegate, and
    /// the two lists must be changed together.
    /// </summary>
    private void Awake()
    {
        _ins = this;
        NetManager.AddListener(SToCEventCode.Answer_ConfirmHit, _receiveHit);
        NetManager.AddListener(SToCEventCode.Answer_PlayerBattleInfo, _receivePlayerBattleInfo);


        NetManager.AddListener(SToCEventCode.Answer_ShipHPChange, _receiveHPChange);
		NetManager.AddListener(SToCEventCode.Answer_PlayerShipDebuff, _receivePlayerShipDebuff);
		MesgerEvent.AddEvent(MesgerEvent.EventEnum.Disablebuff, _Disablebuff);
        MesgerEvent.AddEvent(MesgerEvent.EventEnum.ChangeSunkHp, CallbackChangeSunkHp);
    }

    private void Start()
    {
        // Both debuff panels stay hidden until a debuff message activates them.
        Fire_breaking_out.gameObject.SetActive(false);
        Flooding_Water.gameObject.SetActive(false);
    }

    private void Update()
    {
        if (_soundCD > 0.0001f)
        {
            _soundCD -= Time.deltaTime;
        }

        // Fire_first becomes true on the clock's first tick. From then on, Update drains the fill
        // smoothly between the per-second ticks as remaining / total; for example, 15/20 gives
        // 0.75 five seconds into a 20-second fire.
        if (Fire_first)
        {
            if (Fire_img == null)
                Fire_img = Fire_breaking_out.transform.FindChild("fire").GetComponent<Image>();

            Fire_sinceTime -= Time.deltaTime;
            Fire_img.fillAmount = Fire_sinceTime / Fire_AllTime;
        }


        if (Water_first)
        {
            if (Water_Imag == null)
                Water_Imag = Flooding_Water.transform.FindChild("water").GetComponent<Image>();

            Water_sinceTime -= Time.deltaTime;
            Water_Imag.fillAmount = Water_sinceTime / Water_AllTime;
        }
    }

    /// <summary>
    /// Removing the alarm clocks here keeps tick and time-up callbacks from reaching this component
    /// after it is destroyed.
    /// </summary>
    private void OnDestroy()
    {
        _ins = null;
        NetManager.RemoveListener(SToCEventCode.Answer_ConfirmHit, _receiveHit);
        NetManager.RemoveListener(SToCEventCode.Answer_PlayerBattleInfo, _receivePlayerBattleInfo);

        NetManager.RemoveListener(SToCEventCode.Answer_ShipHPChange, _receiveHPChange);
		NetManager.RemoveListener(SToCEventCode.Answer_PlayerShipDebuff, _receivePlayerShipDebuff);
		MesgerEvent.RemoveEvent(MesgerEvent.EventEnum.Disablebuff, _Disablebuff);
        MesgerEvent.RemoveEvent(MesgerEvent.EventEnum.ChangeSunkHp, CallbackChangeSunkHp);
        ClearClock_Fireid();
        ClearClock_FloodWaterid();
    }

    // ================ function to the win-lose page Use
    private void _Disablebuff()
    {
        // Removes both clocks and hides both panels. The hide methods ignore their arguments, so 0
        // and null are passed.
        ClearClock_Fireid();
        ClearClock_FloodWaterid();
        HideFloodWater(0, null);
        HideFireOut(0, null);
    }

    #region FireOut and FloodWater

	private void _receivePlayerShipDebuff(SessionData sd)
	{
		MsgClass.Ans_Debuff aholp = sd.getData <MsgClass.Ans_Debuff> ();
		// A debuff is ignored unless its target and shooter seats are both in playerObj, the
		// target is the local player, and a TimeSystem instance exists.
		if (!Wars_SceneManage._ins.playerObj.ContainsKey(aholp.debuffInfo.targetSeatID))
		{
			return;
		}

		if (!Wars_SceneManage._ins.playerObj.ContainsKey(aholp.debuffInfo.shooterSeatID))
		{
			return;
		}

        if (NFLSceneManager.player == null || aholp.debuffInfo.targetSeatID != NFLSceneManager.player.seatID)
		{
			return;
		}

        if(MonoSingleton<TimeSystem>.Instance == null)
        {
            return;
        }

		if (aholp.debuffInfo.debuffType == 1)//起火
		{
			// Any running fire clock is removed first, so a new fire restarts the countdown.
			// Fire_first is reset so that the new clock's first tick records the new total time.
			ClearClock_Fireid();
			Fire_first = false;

			Fire_breaking_out.gameObject.SetActive(true);
            _clock = new TimeSystem.AlarmClock();
            _clock.TickType = TimeSystem.AlarmClock.AlarmTickType.BySec;
            // The message's end time becomes the alarm time, and the clock ticks once per second.
            _clock.AlarmTime = aholp.debuffInfo.endTime;
            _clock.TickCallback = TickCallBackFire;
            _clock.TimeUpCallback = HideFireOut;
            _clock.RemoveAlarmCallback = RemoveClock;
            // The returned id is kept so that ClearClock_Fireid can remove this clock later.
            m_ClockidFire = MonoSingleton<TimeSystem>.Instance.AddAlarmClock(ref _clock);
		}
		else if (aholp.debuffInfo.debuffType == 2)//进水
		{
			// Flooding follows the same steps as fire, using its own clock id and the water
			// callbacks.
			ClearClock_FloodWaterid();
			Water_first = false;
			Flooding_Water.gameObject.SetActive(true);
            _clock = new TimeSystem.AlarmClock();
            _clock.TickType = TimeSystem.AlarmClock.AlarmTickType.BySec;
            _clock.AlarmTime = aholp.debuffInfo.endTime;
            _clock.TickCallback = TickCallBackWater;
            _clock.TimeUpCallback = HideFloodWater;
            _clock.RemoveAlarmCallback = RemoveClock;
            m_ClockidFloodWater = MonoSingleton<TimeSystem>.Instance.AddAlarmClock(ref _clock);
		}
	}

	/// <summary>
	/// Time-up callback. It hides the panel and resets the total and the flag, so Update stops
	/// draining the fill.
	/// </summary>
	private void HideFireOut(double timeleft, System.Object extraArg)
	{
		Fire_breaking_out.gameObject.SetActive(false);
		Fire_AllTime = 0;
		Fire_first = false;
	}

	private void HideFloodWater(double timeleft, System.Object extraArg)
	{
		Flooding_Water.gameObject.SetActive(false);
		Water_AllTime = 0;
		Water_first = false;
	}

    /// <summary>
    /// Passed as the clock's remove callback; it does nothing.
    /// </summary>
    private void RemoveClock(int id)
    { }

	/// <summary>
	/// A value of -1 means no fire clock is registered.
	/// </summary>
	private int m_ClockidFire = -1;
	/// <summary>
	/// The clock is removed only while TimeSystem still exists, but the id and Fire_first are reset
	/// either way.
	/// </summary>
	private void ClearClock_Fireid()
	{
		if (m_ClockidFire != -1)
		{
            if (MonoSingleton<TimeSystem>.Instance != null)
            {
                MonoSingleton<TimeSystem>.Instance.RemoveAlarmClock(m_ClockidFire);
			}
			m_ClockidFire = -1;
		}

		Fire_first = false;
	}

	private int m_ClockidFloodWater = -1;
	private void ClearClock_FloodWaterid()
	{
		if (m_ClockidFloodWater != -1)
		{
            if (MonoSingleton<TimeSystem>.Instance != null)
            {
                MonoSingleton<TimeSystem>.Instance.RemoveAlarmClock(m_ClockidFloodWater);
			}
			m_ClockidFloodWater = -1;
		}

		Water_first = false;
	}

    #endregion

    #region  * tick call back

    /// <summary>
    /// One field holds the most recently built clock of either type; each type's own id is kept
    /// separately for removal.
    /// </summary>
    private TimeSystem.AlarmClock _clock = null;

    public float Fire_AllTime = 0.0f;
    public float Water_AllTime = 0.0f;

    public float Fire_sinceTime = 0.0f;
    public float Water_sinceTime = 0.0f;

    public bool Fire_first = false;
    public bool Water_first = false;

    /// <summary>
    /// The first tick records timeleft both as the total and as the running value that Update
    /// counts down. Every tick rewrites the label with the rounded seconds, so 12.6 shows "13s".
    /// </summary>
    private void TickCallBackFire(double timeleft,System.Object extraArg)
    {
        if (Fire_first == false)
        {
            Fire_AllTime = (float)timeleft;
            Fire_sinceTime = (float)timeleft;
            Fire_first = true;
        }
        Left_time_fire.text = String.Format("{0}{1}", (int)Math.Round(timeleft,0), "s");
    }

    /// <summary>
    /// Same pattern as the fire tick, feeding the water fill and label.
    /// </summary>
    private void TickCallBackWater(double timeleft,System.Object extraArg)
    {
        if(Water_first == false)
        {
            Water_AllTime = (float)timeleft;
            Water_sinceTime = (float)timeleft;
            Water_first = true;
        }
        Left_time_Water.text = String.Format("{0}{1}", (int)Math.Round(timeleft,0), "s");
    }

    #endregion

    /// <summary>
    /// Sets the HP bar to empty and the text to "0%" directly, without reading the observer's hp.
    /// </summary>
    private void CallbackChangeSunkHp()
    {
        HPtext.text = "0%";
        Player_HPUI.fillAmount = 0;
    }
}
