
/// <summary>
/// Operation codes of the notices the client sends to the battle (Photon) server; they travel as
/// one byte.
/// </summary>
public enum BToSEventCode : byte
{
    PLAYER_NOT_BATTLE_SCENE_LOADED = 1,
    PLAYER_NOT_MISSION_LOADED = 2,
    PLAYER_NOT_BATTLE_READY = 3,
    PLAYER_NOT_STATUS = 4,
    PLAYER_NOT_STATUS_BACK = 5,
    PLAYER_NOT_FIRE_GUN = 6,
    PLAYER_NOT_CAPTURING = 7,
}
