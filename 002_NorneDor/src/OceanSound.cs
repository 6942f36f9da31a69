using UnityEngine;

public class OceanSound : MonoBehaviour
{
    void _playOceanSound()
    {
        SourceManager._instance.PlayEnvironmentSound("Water_and_wind");
    }

    // Use this for initialization
    void Start()
    {
        _playOceanSound();
        // The ready sound plays only for battle types numbered above ShipDual; the ocean sound
        // always plays.
        if (Wars_Values.CombatData.battleType > (int)BattleType.ShipDual)
        {
            SourceManager._instance.Play2DSound("Sound_of_Ready");
        }
	}
	
	// Update is called once per frame
	void Update()
    {
	
	}
}
