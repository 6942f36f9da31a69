using System.Collections.Generic;

/// <summary>
/// The lobby guide of one player level (an entry of GuidePlayManager.LvGuideList): its paragraphs,
/// played in order.
/// </summary>
[System.Serializable]
public class LvGuide
{
    public int Lv;
    public List<GuideParagraph> ParagraphList = new List<GuideParagraph>();
}
