/*
 * Each frame fills the left or right turn image in proportion to the player's true turn angle
 * divided by a per-hull-class maximum. It also rotates the indicator by trueTurn times 37 degrees,
 * but only when trueTurn has moved more than 0.01 since the last update. Reset zeros the player's
 * turn values and the indicator, and it requires a non-null player.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class TurningIndicator : MonoBehaviour
{
    /// <summary>
    /// Degrees of indicator rotation per unit of trueTurn. For example, trueTurn 1 gives -37
    /// degrees.
    /// </summary>
    private const float _angleScaleValue = 37;

    public float Destroyer = 0.400f;
    public float BattleShip = 0.12f;
    public float Cruiser = 0.22f;
    /// <summary>
    /// A full turn fills only 1 - 0.42 = 0.58 of each image.
    /// </summary>
    public float TurnOffset = 0.42f;

	public GameObject Indicator;
	public Image LeftTurn;
	public Image RightTurn;
    public Wars_SceneManage _battleScene;

    private float previousValue;


	public void Reset()
	{
		previousValue = 0;

		NFLSceneManager.player.trueTurn = 0;
		NFLSceneManager.player.turnAngle = 0;
		Indicator.transform.eulerAngles = Vector3.zero;
	}

    private bool _isTurning = false;

    void _processTurningSound()
    {
    }

    private void Start()
    {
        // Falls back to finding the scene manager by tag when none is assigned.
        if(_battleScene == null && GameObject.FindWithTag("SceneStatus") != null)
        {
            _battleScene = GameObject.FindWithTag("SceneStatus").GetComponent<Wars_SceneManage>();
        }
    }

    void Update()
    {
		if (NFLSceneManager.player != null && Indicator != null)
		{
            float maxTurnAngle = 1;
            // DD uses Destroyer, BC and BB use BattleShip, and CL and CA use Cruiser. Other types
            // log an error and use Destroyer.
            switch (NFLSceneManager.player.shipData.type)
            {
                case HULLClASSIFICATION.DD:
                    maxTurnAngle = Destroyer;
                    break;
                case HULLClASSIFICATION.BC:
                case HULLClASSIFICATION.BB:
                    maxTurnAngle = BattleShip;
                    break;
                case HULLClASSIFICATION.CL:
                case HULLClASSIFICATION.CA:
                    maxTurnAngle = Cruiser;
                    break;
                default:
                    maxTurnAngle = Destroyer;
                    DebugHandler.LogError("can't find the ship type for ture turn angle");
                    break;
            }
			float trueTurnAngle = NFLSceneManager.player.trueTurnAngle;
            // For a destroyer with a true turn angle of 0.2, the scale is 0.5, so the right fill
            // is 0.58 * 0.5 = 0.29.
            float turnImageScale = trueTurnAngle / maxTurnAngle;
			if (turnImageScale >= 0f)
			{
				LeftTurn.fillAmount = 0;
                RightTurn.fillAmount = (1 - TurnOffset) * Math.Abs(turnImageScale);
			}
			// At exactly zero both branches run, leaving both fills at 0.
			if (turnImageScale <= 0f)
			{
                LeftTurn.fillAmount = (1 - TurnOffset) * Math.Abs(turnImageScale);
                RightTurn.fillAmount = 0;
			}

            // The flag is set once, the first time either fill reaches 0.33.
            if (!_isTurning && (LeftTurn.fillAmount >= 0.33f || RightTurn.fillAmount >= 0.33f))
            {
                _isTurning = true;
                _processTurningSound();
            }

			// The 0.01 threshold skips tiny changes. previousValue tracks the last applied
			// trueTurn.
			if (Math.Abs(previousValue - NFLSceneManager.player.trueTurn) > 0.01f)
			{
				previousValue = NFLSceneManager.player.trueTurn;
				Indicator.transform.eulerAngles = new Vector3 (0, 0, NFLSceneManager.player.trueTurn * _angleScaleValue * (-1));
			}
		}
    }
}
