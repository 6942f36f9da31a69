/*
 * Base class for tutorial cinema steps. Subclasses call CheckPlay from their update loop; it
 * drives ProcessCinema and, after Duration seconds, either resets or ends the step. EndCinema
 * reports the step to analytics, deactivates the object and hands on according to NextStep: it
 * either starts the listed players or tells the tutorial to go next, jump to GoToStep or end.
 */
using System.Collections.Generic;
using UnityEngine;

public class CinemaPlayer : MonoBehaviour
{
    public enum StepProcessType
    {
        Continue,
        Next,
        Specific,
        End,
    }

    [SerializeField]
    private GameAnalysticsHandler.TutorialEnum ThisStep;

    public float Duration = -1;
    protected float _playTimer;
    public bool useGiveValueAtStart;
    public bool useStartStatus = true;
    public int GoToStep = -1;
    public bool NeedReset;
    public StepProcessType NextStep;
    public List<CinemaPlayer> NextPlayList;
    protected float timeValue;

    protected void CheckPlay()
    {
        // Nothing runs, and the timer does not advance, while no tutorial is set.
        if (TutorialPlayer.Tutorial == null)
            return;

        // A negative Duration runs ProcessCinema every frame with no time limit; timeValue is then
        // never updated.
        if (Duration < 0)
        {
            ProcessCinema();
            return;
        }

        if (_playTimer < Duration)
        {
            // timeValue is the fraction of Duration elapsed: with Duration 2 and 0.5 s played, it
            // is 0.25.
            timeValue = _playTimer / Duration;
            ProcessCinema();
        }
        else
        {
            _playTimer = 0;
            timeValue = 0;
            if (NeedReset)
                ResetCinema();
            else
                EndCinema();
        }
        // Runs after the reset too, so a new cycle starts at one frame's delta rather than at 0.
        _playTimer += Time.deltaTime;
    }

    /// <summary>  触发下一段剧情 </summary>
    protected void TriggerNextPlay()
    {
        switch (NextStep)
        {
            case StepProcessType.Continue:
                for (int i = 0; i < NextPlayList.Count; i++)
                {
                    NextPlayList[i].StartCinema();
                }
                break;
            case StepProcessType.Next:
                if (TutorialPlayer.Tutorial == null)
                    return;
                TutorialPlayer.Tutorial.GoNextStep();
                break;
            case StepProcessType.Specific:
                if (TutorialPlayer.Tutorial == null)
                    return;
                // A negative GoToStep makes Specific do nothing.
                if (GoToStep >= 0)
                {
                    TutorialPlayer.Tutorial.GoSpecificStep(GoToStep);
                }
                break;
            case StepProcessType.End:
                if (TutorialPlayer.Tutorial == null)
                    return;
                TutorialPlayer.Tutorial.EndTutorial();
                break;
        }
    }

    public virtual void StartCinema()
    {
        gameObject.SetActive(true);
    }

    public virtual void EndCinema()
    {
        if (ThisStep != GameAnalysticsHandler.TutorialEnum.Unrecognized)
        {
            GameAnalysticsHandler._ins.SetTutorialStepFinished(ThisStep);
        }
        gameObject.SetActive(false);
        TriggerNextPlay();
    }

    public virtual void ProcessCinema()
    { }
    public virtual void ResetCinema()
    { }
}
