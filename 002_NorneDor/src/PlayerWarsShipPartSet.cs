/// <summary>
/// The part slots of one part type; MAX is the number of slots per type, the width of each bit
/// group in the player's part flags.
/// </summary>
public enum PlayerWarsShipPartSet
{
    Set0 = 0,
    Set1,
    Set2,
    Set3,
    MAX,
}
