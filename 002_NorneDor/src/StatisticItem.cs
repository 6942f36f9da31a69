/*
 * One statistics row that writes five integers, in order, into five Text fields; UserInfoPanel
 * fills it with total games, wins, losses, shipSunk and beSunked.
 */
using UnityEngine;
using UnityEngine.UI;

public class StatisticItem : MonoBehaviour
{
    public Text text1;
    public Text text2;
    public Text text3;
    public Text text4;
    public Text text5;

    public void SetStatisticItem(int value1, int value2, int value3, int value4, int value5)
    {
        text1.text = value1.ToString();
        text2.text = value2.ToString();
        text3.text = value3.ToString();
        text4.text = value4.ToString();
        text5.text = value5.ToString();
    }
}
