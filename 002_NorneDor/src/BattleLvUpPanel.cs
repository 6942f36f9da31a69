/*
 * Plays a level-up effect. ShowLvUpPanel activates the panel, starts the logo animation, and shows
 * the level as one or two digit images taken from DightSpriteList, which is indexed by digit
 * value. Every call also schedules DisLvUpPanel to run 3.5 seconds later, which hides the digits
 * and the panel itself.
 */
using System.Collections.Generic;
using UnityEngine;

public class BattleLvUpPanel : MonoBehaviour
{

    public GameObject Logo;
    public GameObject Single_Num;
    public GameObject Mul_Num1;
    public GameObject Mul_Num2;

    public List<Sprite> DightSpriteList = new List<Sprite>();

    public void ShowLvUpPanel(int playerLevel)
    {
        if (!this.gameObject.activeSelf)
        {
            this.gameObject.SetActive(true);
        }
        //show
        Invoke("DisLvUpPanel", 3.5f);
        Logo.GetComponent<Animator>().Play("LvUp_User");
        //Layout
        if (playerLevel > 0)
        {
            // Level 7 gives unit 7 and ten 0, so one digit image is shown. Level 23 gives ten 2
            // and unit 3, so two images are shown. A level of 0 or less leaves the digit images as
            // they were.
            int unitDight = playerLevel % 10;
            int tenDight = (playerLevel / 10) % 10;
            if (tenDight <= 0)
            {
                Mul_Num1.SetActive(false);
                Mul_Num2.SetActive(false);
                Single_Num.SetActive(true);
                Single_Num.GetComponent<Animator>().Play("LvUp_Number");
                Single_Num.GetComponent<UnityEngine.UI.Image>().sprite = DightSpriteList[unitDight];
            }
            else
            {
                Single_Num.SetActive(false);
                Mul_Num1.SetActive(true);
                Mul_Num1.GetComponent<Animator>().Play("LvUp_Number");
                Mul_Num1.GetComponent<UnityEngine.UI.Image>().sprite = DightSpriteList[tenDight];

                Mul_Num2.SetActive(true);
                Mul_Num2.GetComponent<Animator>().Play("LvUp_Number");
                Mul_Num2.GetComponent<UnityEngine.UI.Image>().sprite = DightSpriteList[unitDight];
            }
        }



    }
    /// <summary>
    /// Invoked by name from ShowLvUpPanel.
    /// </summary>
    void DisLvUpPanel()
    {
        Single_Num.SetActive(false);
        Mul_Num1.SetActive(false);
        Mul_Num2.SetActive(false);
        this.gameObject.SetActive(false);
    }
}
