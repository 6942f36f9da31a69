/*
 * Fills an item detail popup from values the caller passes in, and forwards its Use and Drop
 * button clicks to delegates the caller registers. Awake loads the fixed labels from
 * Wars_Values.stringsDic and hooks both buttons through UGUIListener; OnDestroy drops the
 * delegates and unhooks the buttons. SetDescription writes the icon, name, count, texts and
 * remaining-time lines, stores whether Use is shown and moves the Drop button to match. SetVisible
 * applies that Use state again whenever the popup is shown. The object that opened the popup can
 * be recorded with SetDescriptionOwner, and it is forgotten whenever the popup is hidden.
 */
using UnityEngine;
using UnityEngine.UI;
using System;


public class ItemDescription : BaseUIClass 
{
    public delegate void UseItemDelegate();
    public delegate void DropItemDelegate();

	/// <summary>
	/// Keys into Wars_Values.stringsDic for the labels and time phrases this popup shows; each
	/// lookup uses TryGetValue, so a key that is not there leaves the out string null.
	/// </summary>
	public const int UseMsg = 2017;
	public const int DropMsg = 2018;
	public const int DetailMsg = 2217;
	public const int LeftMsg = 2114;
	public const int DayMsg = 2115;
	public const int HourMsg = 2218;
	public const int ExpireMsg = 2219;
	public const int LessThanMsg = 2220;
    public const int ExpiredMsg = 2230;

	public Text TitleText;
    public Text Description;
    public Text StoryDesc;
    public Text UseText;
    public Text DropText;
    public Text ItemName;
    public Text ItemCount;
	public Text TimeLeft;
	public Text TimeExpired;
    public RawImage Icon;
	public GameObject TimeLeftObj;

    public GameObject UseButton;
    public GameObject DropButton;

    /// <summary>
    /// Set by SetDescriptionOwner and reset to null by SetVisible(false), so GetOwnerIcon returns
    /// null once the popup has been hidden.
    /// </summary>
    private GameObject OwnerIcon;
    private UseItemDelegate _useItemHandler;
    private DropItemDelegate _dropItemHandler;

    /// <summary>
    /// Holds the last showUse passed to SetDescription; SetVisible(true) reads it so the Use button
    /// matches the current item even after the popup was hidden.
    /// </summary>
    private bool _showUse = true;
    /// <summary>
    /// X position for the Drop button when Use is also shown; with Use hidden, Drop goes to x 0.
    /// _tmpVec2 carries the new position while keeping the current y.
    /// </summary>
    private float _twoButtonPosX = -162;
    private Vector2 _tmpVec2 = new Vector2(0, 0);

    public void SetUseDel(UseItemDelegate func)
    {
        _useItemHandler = func;
    }
    public void SetDropDel(DropItemDelegate func) 
    {
        _dropItemHandler = func;
    }
    public override void SetVisible(bool visible)
    {
        this.gameObject.SetActive(visible);
        if (visible)
        {
            UseButton.SetActive(_showUse);
        }
        else 
        {
            OwnerIcon = null;
        }
    }

	public void SetDescription(string iconID, string itemName, int itemCount, string des, string story, bool showUse, double expireTime)
    {
		// When no icon is found, the image object is hidden rather than keeping the previous
		// item's texture.
		object _icon = GamePlayUtility.LoadIcon (GamePlayUtility.LoadIconType.Item, iconID);
		if (_icon != null) 
		{
            this.Icon.texture = _icon as Texture;
            this.Icon.gameObject.SetActive(true);
		} 
        else
        {
			this.Icon.gameObject.SetActive(false);
		}

        ItemName.text = itemName;
		if (expireTime > 0) 
		{
			string Msg;
			double nowTime = MonoSingleton<TimeSystem> .Instance.GetServerTime();
			double leftTime = expireTime - nowTime;
            TimeLeftObj.SetActive(true);
            RectTransform tmpRectTransform = TimeExpired.gameObject.transform as RectTransform;
			if (leftTime <= 0) 
			{
				Wars_Values.stringsDic.TryGetValue(ExpiredMsg, out Msg);
				// A rich-text color tag makes the expired label red.
				TimeLeft.text = "<color=#ff0000ff>" + Msg + "</color>";
			}
			else 
			{
				// Whole days and whole hours are both truncated from the same total, and days win
				// when there is at least one. For example, 90000 gives 1 day; 7200 gives 0 days
				// and 2 hours; 1800 gives 0 and 0 and falls through to the less-than-1-hour text.
				int tmpDay = (int)(leftTime / 86400);
				int tmpHour = (int)(leftTime / 3600);
				if (tmpDay > 0) {
					Wars_Values.stringsDic.TryGetValue (LeftMsg, out Msg);
					TimeLeft.text = Msg;
					TimeLeft.text += tmpDay.ToString ();
					Wars_Values.stringsDic.TryGetValue (DayMsg, out Msg);
					TimeLeft.text += Msg;
				} 
				else if (tmpHour > 0) {
					Wars_Values.stringsDic.TryGetValue (LeftMsg, out Msg);
					TimeLeft.text = Msg;
					TimeLeft.text += tmpHour.ToString ();
					Wars_Values.stringsDic.TryGetValue (HourMsg, out Msg);
					TimeLeft.text += Msg;
				} 
				else if (leftTime > 0) {
					Wars_Values.stringsDic.TryGetValue (LessThanMsg, out Msg);
					TimeLeft.text = Msg;
					TimeLeft.text += "1";
					Wars_Values.stringsDic.TryGetValue (HourMsg, out Msg);
					TimeLeft.text += Msg;
				}
			}
			// The absolute expiry is shown for both expired and pending items, as the local
			// date-time from GamePlayUtility followed by the ExpireMsg text.
			Wars_Values.stringsDic.TryGetValue (ExpireMsg, out Msg);
			DateTime expireDateTime = GamePlayUtility.UnixTimeStampToLocalDateTimeWithOffset (expireTime);
			TimeExpired.text = expireDateTime.ToString ("yyyy-MM-dd HH:mm:ss") + Msg;
		} 
		else 
		{
			// Items that do not expire (expireTime 0 or less) hide the time block and blank both
			// texts, so no values from a previous item remain.
			TimeLeftObj.SetActive(false);
			TimeLeft.text = string.Empty;
			TimeExpired.text = string.Empty;
		}

        // Zero or negative counts show no number; here a count of 1 still shows "1".
        if (itemCount <= 0)
        {
            ItemCount.text = String.Empty;
        }
        else
        {
            ItemCount.text = itemCount.ToString();
        }

        Description.text = des;
        StoryDesc.text = story;
        _showUse = showUse;

        RectTransform rectTransform;
        rectTransform = (RectTransform)(this.DropButton.gameObject.transform);
        if (_showUse)
        {
            _tmpVec2.x = _twoButtonPosX;
            _tmpVec2.y = rectTransform.anchoredPosition.y;
            rectTransform.anchoredPosition = _tmpVec2;
        }
        else
        {
            _tmpVec2.x = 0;
            _tmpVec2.y = rectTransform.anchoredPosition.y;
            rectTransform.anchoredPosition = _tmpVec2;
        }
        UseButton.SetActive(_showUse);
    }
    public void UpdateCount(int itemCount)
    {
        // Unlike SetDescription, a count of 1 is also blanked here.
        if (itemCount <= 1)
        {
            ItemCount.text = String.Empty;
        }
        else
        {
            ItemCount.text = itemCount.ToString();
        }
    }

    public void SetDescriptionOwner(GameObject obj) 
    {
        OwnerIcon = obj;
    }

    public GameObject GetOwnerIcon()
    {
        return OwnerIcon;
    }

    #region Inner Event
    void _addEvent() 
    {
        UGUIListener.Get(UseButton).onClick = _useButtonClick;
        UGUIListener.Get(DropButton).onClick = _dropButtonClick;
    }

    void _removeEvent()
    {
        UGUIListener.Get(UseButton).onClick = null;
        UGUIListener.Get(DropButton).onClick = null;
    }

    /// <summary>
    /// A click with no registered handler does nothing.
    /// </summary>
    private void _useButtonClick(GameObject obj) 
    {
        if (_useItemHandler != null)
        {
            _useItemHandler();
        }
    }

    private void _dropButtonClick(GameObject obj)
    {
        if (_dropItemHandler != null)
        {
            _dropItemHandler();
        }
    }
    #endregion

    void Awake()
    {
        string strMsg;
        Wars_Values.stringsDic.TryGetValue(DetailMsg, out strMsg);
        TitleText.text = strMsg;

        Wars_Values.stringsDic.TryGetValue(UseMsg, out strMsg);
        UseText.text = strMsg;

        Wars_Values.stringsDic.TryGetValue(DropMsg, out strMsg);
        DropText.text = strMsg;

        _addEvent();
    }

    void OnDestroy() 
    {
        _useItemHandler = null;
        _dropItemHandler = null;

        _removeEvent();
    }
}
