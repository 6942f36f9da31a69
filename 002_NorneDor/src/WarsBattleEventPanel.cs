/// <summary>
/// The battle event panel opened from the right bar; showing and hiding go through SetVisible.
/// </summary>
public class WarsBattleEventPanel : BaseUIClass
{
    /// <summary>
    /// Whether the player has seen the current battle event.
    /// </summary>
    public enum BattleEventStatus
    {
        None = 0,
        UnRead,
        Readed,
    }
}
