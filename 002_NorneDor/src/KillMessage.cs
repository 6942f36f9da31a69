/*
 * Drives an on-screen kill feed and several timed combat notices. Kill messages rotate through the
 * MessageList slots as a ring: each new one fills the slot at _index, is moved under GridRoot and
 * gets _showTime seconds, and once more than three are visible the oldest is hidden and moved back
 * out. Update counts down each slot timer, fading the slot and hiding it when the timer runs out,
 * and does the same for the hit, on-fire and flooding notices. Kill prompts are queued by count
 * and shown one at a time for KillPromptLength seconds. Awake publishes the component through the
 * static Instance, which OnDestroy clears.
 */
using NorneDor;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class KillMessage : MonoBehaviour
{
    public enum CampType
    {
        Enemy = 0,
        Friend = 1,
    }
    public const int YouKillMsg = 2223;
    /// <summary>
    /// When MessageList holds more than three slots, the slot being written is never one of the
    /// three still on screen.
    /// </summary>
    private const int _maxShowCount = 3;
    private const float _showTime = 3f;

    public List<KillMessageSlot> MessageList;
    public GameObject GridRoot;
    public Color Enemy;
    public Color Friend;
    public KillMessageSlot HitMessage;
    public KillMessageSlot OnFireMessage;
    public KillMessageSlot FloodingMessage;
    public GameObject KillPromptObj;
    public float KillPromptLength;

    /// <summary>
    /// Next MessageList slot to write; it wraps modulo the list count.
    /// </summary>
    private int _index;
    /// <summary>
    /// Number of kill slots currently visible; while it is zero, Update skips the slot loop
    /// entirely.
    /// </summary>
    private int _nowShowCount = 0 ;
    /// <summary>
    /// Remaining seconds per slot index. A slot with no entry, or with a value at or below 0.0001,
    /// is idle.
    /// </summary>
    private Dictionary<int, float> _timerDic = new Dictionary<int, float>();
    private float _hitMessageTimer;
    private float _onFireMessageTimer;
    private float _floodingMessageTimer;
    /// <summary>
    /// Hits accumulated while the hit notice stays up; it returns to zero when the notice times
    /// out.
    /// </summary>
    private int _hitCount;
    /// <summary>
    /// Kill prompts requested but not yet shown; Update drains them one at a time.
    /// </summary>
    private int _killPromptCount;
    private float _killPromptTimer;
    private Color _tmpColor = new Color();

    public static KillMessage Instance = null;

    /// <summary>
    /// Blanks and hides every kill slot. Timers, _index and _nowShowCount keep their values.
    /// </summary>
    public void Init()
    {
        for (int i = 0; i < MessageList.Count;i++)
        {
            MessageList[i].Message.text = string.Empty;
            MessageList[i].SetVisible(false);
        }
    }

    public void SetKillMsg(string charName, int msgID, CampType type)
    {
        // Builds the text from msgID and charName. An empty result is logged but still posted.
        string msg = GamePlayUtility.StringReplaceString(msgID, charName);
        if (string.IsNullOrEmpty(msg))
		{
            Debug.LogError("Can't find kill message ID: "+msgID);
		}
        SetKillMsg(msg, type);
    }

    public void SetKillMsg(string msg, CampType type)
    {
        // Only the two CampType values are displayed; any other cast value returns before the slot
        // or the counters change.
        switch (type)
        {
            case CampType.Enemy:
                MessageList[_index].SetKillMessage(msg, Enemy);
                break;
            case CampType.Friend:
                MessageList[_index].SetKillMessage(msg, Friend);
                break;
            default:
                return;
        }
        _setTmpColor(MessageList[_index].Message.color, 1.0f);
        MessageList[_index].SetVisible(true);
        _timerDic[_index] = _showTime;
        _nowShowCount++;
        if (_nowShowCount > _maxShowCount)
        {
            // Example with five slots and _index 1: the fourth visible message hides slot (1 - 3 +
            // 5) % 5 = 3, the one written three posts earlier. Adding the list count keeps the
            // left operand non-negative.
            int showindex = (_index - _maxShowCount + MessageList.Count) % MessageList.Count;
            MessageList[showindex].gameObject.transform.SetParent(GridRoot.transform.parent);
            MessageList[showindex].SetVisible(false);
            _timerDic[showindex] = 0f;
            _nowShowCount--;
        }
        // SetParent makes the slot the last child of GridRoot, so newer messages follow older ones
        // under it.
        MessageList[_index].gameObject.transform.SetParent(GridRoot.transform);
        _index = (_index + 1) % MessageList.Count;
    }

    public void SetKillPrompt()
    {
        _killPromptCount++;
    }

    /// <summary>
    /// Looks up msgID in Wars_Values.stringsDic. The string overload then shows the incremented hit
    /// count and type icon, not the text.
    /// </summary>
    public void SetHitMsg(int msgID, KillMessageSlot.HitType type)
    {
        string msg;
        Wars_Values.stringsDic.TryGetValue(msgID, out msg);
        if (string.IsNullOrEmpty(msg))
		{
            Debug.LogError("Can't find kill message ID: " + msgID);
		}
        SetHitMsg(msg, type);
    }

    public void SetHitMsg(string msg, KillMessageSlot.HitType type)
    {
        // Each call while the notice is up adds one hit and restarts the three-second countdown.
        _hitCount++;
        HitMessage.SetIconAndCount(_hitCount, type);
        HitMessage.SetVisible(true);
        _hitMessageTimer = _showTime;
    }

    /// <summary>
    /// Shows the notice with a zero count and restarts its timer, so repeated calls only extend the
    /// display.
    /// </summary>
    public void SetOnFireMsg(KillMessageSlot.HitType type)
    {
        OnFireMessage.SetIconAndCount(0, type);
        OnFireMessage.SetVisible(true);
        _onFireMessageTimer = _showTime;
    }

    public void SetFloodingMsg(KillMessageSlot.HitType type)
    {
        FloodingMessage.SetIconAndCount(0, type);
        FloodingMessage.SetVisible(true);
        _floodingMessageTimer = _showTime;
    }

    private void _setTmpColor(Color tc, float alpha)
    {
        _tmpColor.r = tc.r;
        _tmpColor.g = tc.g;
        _tmpColor.b = tc.b;
        _tmpColor.a = alpha;
    }

    void Awake()
    {
        Instance = this;
    }

    void Update()
    {
        if (_nowShowCount > 0)
        {
            for (int i = 0; i < MessageList.Count; i++)
            {
                if (_timerDic.ContainsKey(i) == false)
                    continue;
                // 0.0001 serves as zero here so float rounding in the subtraction cannot leave a
                // slot stuck visible.
                if (_timerDic[i] > 0.0001f)
                {
                    _timerDic[i] -= Time.deltaTime;
                    if (_timerDic[i] <= 0.0001f)
                    {
                        MessageList[i].gameObject.transform.SetParent(GridRoot.transform.parent);
                        MessageList[i].SetVisible(false);
                        _timerDic[i] = 0f;
                        _nowShowCount--;
                    }
                    else
                    {
                        // The remaining seconds are passed as the alpha, so the value falls from 3
                        // toward 0 over the display time.
                        MessageList[i].SetAlpha(_timerDic[i]);
                    }
                }
            }
        }

        if (_killPromptTimer > 0.0001f)
        {
            _killPromptTimer -= Time.deltaTime;
            if (_killPromptTimer <= 0.0001f)
            {
                _killPromptTimer = 0f;
                KillPromptObj.SetActive(false);
            }
        }
        // A prompt that expired above has already made KillPromptObj inactive, so the next queued
        // prompt starts in this same Update.
        if (_killPromptCount > 0 && KillPromptObj != null && KillPromptObj.activeSelf == false)
        {
            _killPromptCount--;
            _killPromptTimer = KillPromptLength;
            KillPromptObj.SetActive(true);
        }

        // The countdown runs only while the notice object is active, so hiding it elsewhere stops
        // its timer.
        if (HitMessage.gameObject.activeSelf == true)
        {
            _hitMessageTimer -= Time.deltaTime;
            if (_hitMessageTimer <= 0.0001f)
            {
                _hitMessageTimer = 0f;
                _hitCount = 0;
                HitMessage.SetVisible(false);
            }
            else
            {
                HitMessage.SetAlpha(_hitMessageTimer);
            }
        }
        if (OnFireMessage.gameObject.activeSelf == true)
        {
            _onFireMessageTimer -= Time.deltaTime;
            if (_onFireMessageTimer <= 0.0001f)
            {
                _onFireMessageTimer = 0f;
                OnFireMessage.SetVisible(false);
            }
            else
            {
                OnFireMessage.SetAlpha(_onFireMessageTimer);
            }
        }
        if (FloodingMessage.gameObject.activeSelf == true)
        {
            _floodingMessageTimer -= Time.deltaTime;
            if (_floodingMessageTimer <= 0.0001f)
            {
                _floodingMessageTimer = 0f;
                FloodingMessage.SetVisible(false);
            }
            else
            {
                FloodingMessage.SetAlpha(_floodingMessageTimer);
            }
        }
    }

    void OnDestroy()
    {
        Instance = null;
    }
}
