/*
 * Plays the battle tutorial from the first entry of LvGuideList, stepping through its paragraphs
 * and the guides inside each. Both indices at -1 means no tutorial is running. StartGuide sets
 * both to 0 and starts the first guide. GoNextGuide advances within a paragraph and passes to
 * GoNextParagraph at its end, which finishes play after the last paragraph. Awake hands
 * BackgroundObj and PressFinger to HighLightEffectWidget, and OnDestroy clears them.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class WarGuidePlayManager : GuidePlayManager
{
    private List<GuideParagraph> _warNowParagraphList = new List<GuideParagraph>();
    private int _warNowGuide = -1;
    private int _warNowParagraph = -1;
    /// <summary>
    /// StartGuide does nothing for levels at or above this: level 3 plays, level 4 does not.
    /// </summary>
    private int _forceWarLvMax = 4;

    public override void StartGuide(int lv)
    {
        if (lv >= _forceWarLvMax)
        {
            return;
        }

        _initialize();
        _warNowParagraphList = LvGuideList[0].ParagraphList;
        _startPlay();
    }

    public override bool IsInGuide()
    {
        if (_warNowGuide == -1 && _warNowParagraph == -1)
        {
            return false;
        }
        return true;
    }

    public override void GoNextGuide()
    {
        _warNowGuide++;
        // With 2 guides in a paragraph the index goes 0, then 1, and reaching 2 moves on to the
        // next paragraph.
        if (_warNowGuide >= _warNowParagraphList[_warNowParagraph].PlayList.Count)
        {
            _warNowGuide = -1;
            GoNextParagraph(); ;
        }
        else
        {
            _startPlay();
        }
    }

    public override void GoNextParagraph()
    {
        _warNowParagraph++;
        _warNowGuide = 0;
        if (_warNowParagraph >= _warNowParagraphList.Count)
        {
            _endPlay();
        }
        else
        {
            _startPlay();
        }
    }

    #region PRIVATE_FUNCTION
    private void _initialize()
    {
        _warNowGuide = 0;
        _warNowParagraph = 0;
    }

    private void _startPlay()
    {
        if (_warNowParagraph >= _warNowParagraphList.Count)
            return;

        _closePopNoticeUI();
        _warNowParagraphList[_warNowParagraph].PlayList[_warNowGuide].StartGuide(this);
    }

    private void _endPlay()
    {
        _warNowGuide = -1;
        _warNowParagraph = -1;
    }
    #endregion

    #region UNITY_FUNTION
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

    void Start()
    {
    }

    void OnDestroy()
    {
        Singleton<HighLightEffectWidget>.Instance.Background = null;
        Singleton<HighLightEffectWidget>.Instance.PressFinger = null;
    }
    
    void Update()
    {
    }

    void LateUpdate()
    {
    }
    #endregion
}
