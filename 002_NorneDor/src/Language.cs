/// <summary>
/// UI language; the number indexes the per-language text arrays of GameSetting.
/// </summary>
public enum Language
{
    CH = 0,
    EN = 1,
    JP = 2,
}
