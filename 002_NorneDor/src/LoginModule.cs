/// <summary>
/// The part of the title screen LoginPanel is showing: the account login or the server list.
/// </summary>
public enum LoginModule
{
    Login,
    SelectServer,
}
