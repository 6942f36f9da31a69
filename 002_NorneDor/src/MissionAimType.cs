/// <summary>
/// Kinds of win condition (WarsWinConditionCfg.ConditionType). defeatNShip (3) is also the score
/// goal of the respawn PVP mode, which PvpScorePanel reads from Param0.
/// </summary>
public enum MissionAimType
{
    cont_and_hand = 0,  //终止任务进度需要的条件
    defeatNBigShip = 1, //打败n艘大船
    defeatNTower = 2,   //打败n个炮台
    defeatNShip = 3,    //打败n艘船
    stayNSec = 4,       //任务进行n秒
    typeAP_NShip = 5,   //击沉敌军k类船n艘
    typeAP_NTower = 6,  //击沉敌军n个炮台
}
