using System.Collections.Generic;

/// <summary>
/// One paragraph of a lobby guide: its steps, played in order by the GuidePlayManager.
/// </summary>
[System.Serializable]
public class GuideParagraph
{
    public List<GuideBase> PlayList = new List<GuideBase>();
}
