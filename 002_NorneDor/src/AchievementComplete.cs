/*
 * Tutorial-ending cinema step: when started, it shows the battle result tips and asks the server
 * event manager to record the tutorial achievement as completed. For a player whose progress is
 * still 0, it also reports the new-player tutorial finish to analytics.
 */
using UnityEngine;

public class AchievementComplete : CinemaPlayer
{
    public BattleResultTips ResultAnime;
    public void Awake()
    {
    }

    private void OnDestroy()
    {
    }

    void OnEnable()
    {
        ResetCinema();
    }

    public override void ResetCinema()
    {
    }

    void Update()
    {
        CheckPlay();
    }

    void OnDisable()
    {
    }

    public override void EndCinema()
    {
        base.EndCinema();
    }
    public override void StartCinema()
    {
        base.StartCinema();
        if (ResultAnime != null)
        {
            ResultAnime.Show(true);
        }
        var eventMange = Singleton<ServerEventMgr>.Instance;
        eventMange.RequestAchieveCompleted(TaskType.Tutorial);

        // The analytics event is sent only while the saved progress value is exactly 0.
        if (Wars_Values.p_data.progress == 0)
        {
            GameAnalysticsHandler._ins.SetEventGameProgress(GameAnalysticsHandler.GameProgressEnum.NewPlayerFinishTutorial);
        }
    }

    public override void ProcessCinema()
    {

    }


}
