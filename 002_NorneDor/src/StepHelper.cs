/// <summary>
/// At Start, starts every clip in StartPlayList, then records a tutorial-entry analytics event when
/// the player's progress is 0.
/// </summary>
public class StepHelper : UnityEngine.MonoBehaviour {
    public System.Collections.Generic.List<CinemaPlayer> StartPlayList;
    private void Start() {
        for (int i = 0; i < StartPlayList.Count; i++) {
            StartPlayList[i].StartCinema();
        }
        if (Wars_Values.p_data.progress == 0) {
            GameAnalysticsHandler._ins.SetEventGameProgress(GameAnalysticsHandler.GameProgressEnum.NewPlayerEnterTutorial);
        }
    }
    private void Update() {
    }
}
