/// <summary>
/// Hull class of a ship (Wars_ObjectData.type). Player ships count from 1, as the ship type icon
/// lists expect; CG is a fixed coastal gun (a tower), which never moves.
/// </summary>
public enum HULLClASSIFICATION
{
    CG = 0,     //岸防炮台
    DD = 1,     //驱逐舰
    CL = 2,     //轻巡洋舰
    CA = 3,     //重巡洋舰
    BC = 4,     //战列巡洋舰
    BB = 5,     //战列舰
    SS = 6,     //潜艇
}
