/*
 * Holds one reward entry's name, icon, count and description for display.
 */
using NorneDor;

public class Reward
{
    public string RewardName;
    public string RewardIcon;
    public int RewardNum;
    public string RewardDescr;
}
