/*
 * Shows the battle outcome. Defeat activates the failure object and plays its sound at once.
 * Victory plays a sound first and shows the success object only after that sound's length has
 * passed.
 */
using UnityEngine;

public class BattleResultTips : MonoBehaviour {

    public GameObject m_FailObj;
    public GameObject m_SuccessObj;
	
    //立即显示胜利或失败
    public void Show(bool isSuccess)
    {
        if (isSuccess)
        {
            SourceManager._instance.Play2DSound("Sound_of_Victory");
            Invoke("_successEffect", SourceManager._instance.GetSoundLength("Sound_of_Victory"));
        }
        else
        {
            m_FailObj.SetActive(true);
            SourceManager._instance.Play2DSound("Defeated");
        }
    }

    void _successEffect()
    {
        m_SuccessObj.SetActive(true);
        SourceManager._instance.Play2DSound("Victory");
    }

}
