using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays a lobby guide: the paragraphs of the LvGuideList entry for the player's level, each
/// paragraph's steps (GuideBase) one after another. A step calls GoNextGuide when it is done; past
/// a paragraph's last step the next paragraph starts, and past the last paragraph the guide ends.
/// BackgroundObj and PressFinger are the mask and the finger the steps light their targets with.
/// </summary>
[System.Serializable]
public class GuidePlayManager : MonoBehaviour
{
    public GameObject BackgroundObj;
    public RectTransform PressFinger;
    public List<LvGuide> LvGuideList = new List<LvGuide>();

    private List<GuideParagraph> _nowParagraphList = new List<GuideParagraph>();
    private int _nowGuide = -1;
    private int _nowParagraph = -1;

    /// <summary>
    /// Hands the mask and the finger to the highlight the steps use, as long as this manager lives.
    /// </summary>
    void Awake()
    {
        if (BackgroundObj != null)
        {
            Singleton<HighLightEffectWidget>.Instance.Background = BackgroundObj;
        }
        if (PressFinger != null)
        {
            Singleton<HighLightEffectWidget>.Instance.PressFinger = PressFinger;
        }
    }

    void OnDestroy()
    {
        Singleton<HighLightEffectWidget>.Instance.Background = null;
        Singleton<HighLightEffectWidget>.Instance.PressFinger = null;
    }

    /// <summary>
    /// Starts the guide of level lv; a level with no guide starts nothing.
    /// </summary>
    public virtual void StartGuide(int lv)
    {
        LvGuide lvGuide = LvGuideList.Find(t => t.Lv == lv);
        if (lvGuide == null)
        {
            return;
        }

        _nowParagraphList = lvGuide.ParagraphList;
        _nowParagraph = 0;
        _nowGuide = 0;
        _startPlay();
    }

    public virtual bool IsInGuide()
    {
        return !(_nowGuide == -1 && _nowParagraph == -1);
    }

    public virtual void GoNextGuide()
    {
        _nowGuide++;
        if (_nowGuide >= _nowParagraphList[_nowParagraph].PlayList.Count)
        {
            GoNextParagraph();
        }
        else
        {
            _startPlay();
        }
    }

    public virtual void GoNextParagraph()
    {
        _nowParagraph++;
        _nowGuide = 0;
        if (_nowParagraph >= _nowParagraphList.Count)
        {
            _endPlay();
        }
        else
        {
            _startPlay();
        }
    }

    /// <summary>
    /// Jumps to step index of the current paragraph; an index outside the paragraph ends it.
    /// </summary>
    public virtual void GoSpecificGuide(int index)
    {
        if (index < 0 || index >= _nowParagraphList[_nowParagraph].PlayList.Count)
        {
            GoNextParagraph();
            return;
        }
        _nowGuide = index;
        _startPlay();
    }

    /// <summary>
    /// A step handing control back ends its paragraph; the guide goes on with the next one.
    /// </summary>
    public virtual void SpecialPlay()
    {
        GoNextParagraph();
    }

    /// <summary>
    /// Closes the pop-up notice so that it cannot cover a lit target.
    /// </summary>
    protected void _closePopNoticeUI()
    {
        if (UIManager.ins != null)
        {
            UIManager.ins.SetUIVisible<PopNoticePanel>("PopNoticePanel", false);
        }
    }

    private void _startPlay()
    {
        if (_nowParagraph >= _nowParagraphList.Count)
        {
            return;
        }
        _closePopNoticeUI();
        _nowParagraphList[_nowParagraph].PlayList[_nowGuide].StartGuide(this);
    }

    private void _endPlay()
    {
        _nowGuide = -1;
        _nowParagraph = -1;
    }
}
