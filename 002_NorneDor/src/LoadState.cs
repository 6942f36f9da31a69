/// <summary>
/// The steps LoadPanel.BeginLoad runs in turn: the game version check, the announcement, then the
/// bundles; End stops the loop.
/// </summary>
public enum LoadState
{
    CheckGameVersion,
    GetNoticeContent,
    LoadBundles,
    End,
}
