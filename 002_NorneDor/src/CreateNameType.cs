/// <summary>
/// What the random-name button of a MessageBox makes up: a player name (first name plus second
/// names) or a ship name.
/// </summary>
public enum CreateNameType
{
    Player = 0,
    Ship,
}
