/*
 * Shows short-lived error messages by cycling through a fixed pool of Text slots under GridRoot.
 * Each public overload resolves its text and ends in SetErrorMsg(string). That method writes the
 * next slot in ring order, starts a three-second timer in _timerDic and keeps at most three slots
 * visible. Update counts the timers down each frame, fades each slot and hides it when its time
 * runs out.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class ErrorMessage : MonoSingleton<ErrorMessage>
{
    const int _maxShowCount = 3;
    const float _showTime = 3f;
    public List<Text> MessageList;
    public GameObject GridRoot;

    /// <summary>
    /// _index is the next slot to write and _nowShowCount the number of slots with a running timer;
    /// indices wrap modulo MessageList.Count, so the list must not be empty.
    /// </summary>
    private int _index;
    private int _nowShowCount;
    private Color _tmpColor = new Color();

    /// <summary>
    /// Remaining seconds per slot index; a slot gets an entry only once written, and Update skips
    /// slots without one.
    /// </summary>
    private Dictionary<int, float> _timerDic = new Dictionary<int, float>();

    public void Init()
    {
        for (int i = 0; i < MessageList.Count; i++)
        {
            MessageList[i].text = string.Empty;
        }
    }

    /// <summary>
    /// 設定錯誤訊息by ID
    /// </summary>
    /// <param name="msgID"></param>
    public void SetErrorMsg(int msgID)
    {
        string tmpMsg;
        // A missing ID is logged, but the call still goes on and fills a slot with empty text.
        Wars_Values.stringsDic.TryGetValue(msgID, out tmpMsg);
        if (string.IsNullOrEmpty(tmpMsg) == true)
        {
            Debug.LogError("Can't find error message ID: " + msgID);
        }
        SetErrorMsg(tmpMsg);
    }

    /// <summary>
    /// 設定錯誤代碼by server code
    /// </summary>
    /// <param name="errorCode"></param>
    public void SetErrorMsgByServerCode(int errorCode)
    {
        if (NorneDor.CfgMgr.Instance.GetUniqueDic<NorneDor.CommonErrCodeCfg>(NorneDor.CfgType.CommonErrCode).ContainsKey(errorCode) == true)
        {
            SetErrorMsg(NorneDor.CfgMgr.Instance.GetFromUniqueDic<NorneDor.CommonErrCodeCfg>(NorneDor.CfgType.CommonErrCode, errorCode).Value);
        }
        else
        {
            Debug.LogError("Can't find error code: " + errorCode);
        }
    }

    /// <summary>
    /// 設定錯誤訊息by message
    /// </summary>
    /// <param name="msg"></param>
    public void SetErrorMsg(string msg)
    {
        MessageList[_index].text = msg;
        // Alpha is reset to 1 because the slot may still carry the faded color of its previous
        // message.
        _setTmpColor(MessageList[_index].color, 1f);
        MessageList[_index].color = _tmpColor;
        MessageList[_index].gameObject.SetActive(true);
        _timerDic[_index] = _showTime;
        _nowShowCount++;
        if (_nowShowCount > _maxShowCount)
        {
            // A fourth slot is now counted, and the one written three steps before _index is the
            // oldest. For example, with 5 slots and _index 1, removeIndex is (1 - 3 + 5) % 5 = 3.
            // That slot leaves the grid, is hidden and has its timer zeroed so Update ignores it.
            int removeIndex = (_index - _maxShowCount + MessageList.Count) % MessageList.Count;
            MessageList[removeIndex].gameObject.transform.SetParent(GridRoot.transform.parent);
            MessageList[removeIndex].gameObject.SetActive(false);
            _timerDic[removeIndex] = 0f;
            _nowShowCount--;
        }
        _index = (_index + 1) % (MessageList.Count);

        // Re-parenting moves each visible slot to the grid's last child; walking from the newest
        // (i = 1) back to the oldest leaves the grid ordered newest first.
        for(int i = 1;i <= _nowShowCount;i += 1)
        {
            int tmpIndex = ((i * -1) + _index + MessageList.Count) % MessageList.Count;
            MessageList[tmpIndex].gameObject.transform.SetParent(GridRoot.transform.parent);
            MessageList[tmpIndex].gameObject.transform.SetParent(GridRoot.transform);
        }
    }

    private void _setTmpColor(Color tc, float alpha)
    {
        _tmpColor.r = tc.r;
        _tmpColor.g = tc.g;
        _tmpColor.b = tc.b;
        _tmpColor.a = alpha;
    }

    private void Awake()
    {
        DontDestroyOnLoad(this.gameObject);
    }
    private void Update()
    {
        if(_nowShowCount > 0)
        {
            for(int i = 0;i < MessageList.Count;i++)
            {
                if(false == _timerDic.ContainsKey(i))
                {
                    continue;
                }
                // Alpha is set to the remaining seconds, so it only drops below 1 during the last
                // second; at the threshold the slot is hidden and uncounted instead.
                if(_timerDic[i] > 0.0001f)
                {
                    _timerDic[i] -= Time.deltaTime;                    
                    if(_timerDic[i] <= 0.0001f)
                    {
                        MessageList[i].gameObject.transform.SetParent(GridRoot.transform.parent);
                        MessageList[i].gameObject.SetActive(false);
                        _timerDic[i] = 0f;
                        _nowShowCount--;
                    }
                    else
                    {
                        _setTmpColor(MessageList[i].color, _timerDic[i]);
                        MessageList[i].color = _tmpColor;
                    }
                }
            }
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
    }
}
