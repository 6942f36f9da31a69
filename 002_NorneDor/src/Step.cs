/// <summary>
/// A step of the tutorial, numbered as the events of TutorialPlayer (TutorialManager.CurrentStep).
/// </summary>
public enum Step
{
    Step10 = 10,
}
