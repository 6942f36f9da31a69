/*
 * On enable, initializes friendly ships and the second enemy group, makes a named ship the player,
 * shows an officer prompt and sets a locked target. Each frame it moves the tutorial to Step10
 * once that enemy appears near the screen center. Disabling resets the camera touch input.
 */
using UnityEngine;

public class Step9Ctrl : MonoBehaviour
{

    private TutorialManager m_tutorialManager;

    private bool isLocked;

    void OnEnable()
    {
        Reset();
    }

    void Update()
    {
        Wars_ShipLocalValue tempObj = m_tutorialManager.GetShip("ChangLiang(JAPAN)(Clone)");
        Vector3 viewportPosition = Camera.main.WorldToScreenPoint(tempObj.transform.position);

        // z > 0 leaves out ships behind the camera. The center box spans 35% to 65% of each axis,
        // so on a 1920x1080 screen x must be 672–1248 and y 378–702.
        if (viewportPosition.z > 0 &&
         viewportPosition.x >= Screen.width * 0.35f && viewportPosition.x <= Screen.width * 0.65f &&
         viewportPosition.y >= Screen.height * 0.35f && viewportPosition.y <= Screen.height * 0.65f)
        {
            isLocked = true;
        }

        if (isLocked)
        {
            // Cleared at once, so every frame the ship stays centered repeats the transition.
            isLocked = false;
            Debug.Log("玩家已经将视角转到敌舰长良号在屏幕中心区域，因此阶段9过渡到阶段10！");

            TutorialDialog dialog = UIManager.ins.GetCompByName<TutorialDialog>("Dialog");

            dialog.SetDialogBack();  // 清空对话框
            TutorialPerspectivePrompt perspectivePrompt = UIManager.ins.GetCompByName<TutorialPerspectivePrompt>("PerspectivePrompt");
            perspectivePrompt.gameObject.SetActive(false);
            m_tutorialManager.CurrentStep = Step.Step10;

        }
    }

    void Reset()
    {
        isLocked = false;
        m_tutorialManager = (TutorialManager)NFLSceneManager._instance;

        m_tutorialManager.InitFriendShips(0.15f);
        m_tutorialManager.InitEnemyShipsSecond(m_tutorialManager.GetShip("WoErKe(USA)(Clone)"), 0.15f);

        NFLSceneManager.player = m_tutorialManager.GetShip("WoErKe(USA)(Clone)");

        Debug.Log("阶段9中设置当前沃尔克号玩家船对象===============" + NFLSceneManager.player);

        UIManager.ins.ShowOfficerPrompt(8, 7);  //目标锁定的军官提示

        m_tutorialManager.SetLockedTarget(m_tutorialManager.GetShip("ChangLiang(JAPAN)(Clone)"));

        Debug.Log("设定玩家锁定的目标敌舰==================" + m_tutorialManager.GetShip("ChangLiang(JAPAN)(Clone)"));
    }

    void OnDisable()
    {
        TutorialCamera._instance.ResetStep2CameraTouchInput();
    }



}
