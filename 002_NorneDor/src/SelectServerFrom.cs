/// <summary>
/// Where the server list was opened from. Only the quick registration is named; the unset value
/// (0) means any other way in, so a field never assigned does not claim a quick registration.
/// </summary>
public enum SelectServerFrom
{
    FastRegister = 1,
}
