/*
 * Each frame, while a player exists, tilts Belt about Z by the negated pitch (X) of the player and
 * Front by the negated roll (Z); an unassigned object is skipped.
 */
using UnityEngine;
using NorneDor;
public class FloatingSystem : MonoBehaviour {

	public GameObject Belt;
	public GameObject Front;
    private Vector3 axisZ = new Vector3(0f, 0f, 1f);
	
	private void Start ()
	{
		
	}
	
	private void Update ()
	{
        if (NFLSceneManager.player != null)
        {
            if (Belt != null)
            {
                Belt.transform.eulerAngles = new Vector3(0f, 0f,  NFLSceneManager.player.gameObject.transform.eulerAngles.x * -1);
   
            }
            if (Front != null)
             {
                Front.transform.eulerAngles = new Vector3(0f, 0f,  NFLSceneManager.player.gameObject.transform.eulerAngles.z* -1);
              }
                
        }
    }
}
