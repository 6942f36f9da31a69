using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One line of the kill feed (KillMessage): a kill text in the colour of the side, or a hit, fire
/// or flooding notice with its icon and hit count. Shown and hidden by activating its object.
/// </summary>
public class KillMessageSlot : MonoBehaviour
{
    public enum HitType
    {
        Normal,         //命中
        OnFire,         //起火
        Flooding,       //进水
    }

    public Text Message;
    public Image Icon;
    public Sprite[] HitTypeIcons;       //按HitType

    public void SetVisible(bool isVisible)
    {
        gameObject.SetActive(isVisible);
    }

    /// <summary>
    /// KillMessage passes the seconds left to show, so the line fades out over its last second.
    /// </summary>
    public void SetAlpha(float alpha)
    {
        alpha = Mathf.Clamp01(alpha);
        Color c = Message.color;
        Message.color = new Color(c.r, c.g, c.b, alpha);
        if (Icon != null)
        {
            c = Icon.color;
            Icon.color = new Color(c.r, c.g, c.b, alpha);
        }
    }

    public void SetKillMessage(string msg, Color color)
    {
        Message.text = msg;
        Message.color = color;
    }

    /// <summary>
    /// Shows the icon of type and the hit count; a count of 0 shows no number.
    /// </summary>
    public void SetIconAndCount(int count, HitType type)
    {
        if (Icon != null && HitTypeIcons != null && (int)type < HitTypeIcons.Length)
        {
            Icon.sprite = HitTypeIcons[(int)type];
        }
        Message.text = count > 0 ? count.ToString() : string.Empty;
        SetAlpha(1f);
    }
}
