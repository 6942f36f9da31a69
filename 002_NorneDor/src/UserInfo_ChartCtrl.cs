/*
 * Shows the win ratio as two percentage labels and two fill images. The Type1 labels are used when
 * the system language is Chinese, and Type2 otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class UserInfo_ChartCtrl : MonoBehaviour
{
	public GameObject Type1;
	public Text Type1_VT;
	public Text Type1_DT;

	public GameObject Type2;
	public Text Type2_VT;
	public Text Type2_DT;
	public Image VP;
	public Image DP;
	
	public void SetUserInfoChart(int victory, int total)
	{
		float victoryPercent = (float)victory/(float)total;
		float defeatPercent = 1 - victoryPercent;

		
		// A total of zero shows 100% victory and 0% defeat. Otherwise, 3 wins out of 4 gives 0.75
		// and 0.25, which the "P" format prints as percentages using the current culture.
		if(total == 0)
        {
            victoryPercent = 1;
            defeatPercent = 0;
        }
		else
        {
            victoryPercent = (float)victory/(float)total;
            defeatPercent = 1 - victoryPercent;
        }

		if(Application.systemLanguage == SystemLanguage.Chinese)
		{
			Type2.SetActive(false);
			Type1.SetActive(true);
			Type1_VT.text = victoryPercent.ToString("P");
			Type1_DT.text = defeatPercent.ToString("P");
		}

		else 
		{
			Type1.SetActive(false);
			Type2.SetActive(true);
			Type2_VT.text = victoryPercent.ToString("P");
			Type2_DT.text = defeatPercent.ToString("P");
		}


       

		VP.fillAmount = victoryPercent;
		DP.fillAmount = defeatPercent;
	}
}
