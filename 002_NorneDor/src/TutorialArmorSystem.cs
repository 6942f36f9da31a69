/// <summary>
/// Holds colors, thresholds and RawImage arrays for the deck and both belts. At Start it casts
/// NFLSceneManager._instance to TutorialManager, which throws if that instance is of another type.
/// </summary>
public class TutorialArmorSystem : UnityEngine.MonoBehaviour {
    public const int BaseHpPerArmor = 60;
    public const float RedArmorPercentage = 0.5f;
    public const float BlackArmorPercentage = 0f;
    public UnityEngine.Color Red = new UnityEngine.Color(1f, 0f, 0f);
    public UnityEngine.Color Black = new UnityEngine.Color(0f, 0f, 0f);
    public UnityEngine.UI.RawImage[] Deck;
    public UnityEngine.UI.RawImage[] BeltLeft;
    public UnityEngine.UI.RawImage[] BeltRight;
    private TutorialManager m_tutorialManager;
    private void Start() {
        this.m_tutorialManager = (TutorialManager)NFLSceneManager._instance;
    }
    private void Update() {
    }
}
