/// <summary>
/// The steps LoadPanel.BeginLoad runs in turn: the game version check, the announcement, then the
/// bundles; End stops the loop.
/// </summary>
public enum LoadState
{
    CheckGameVersion,   //检查游戏版本
    GetNoticeContent,   //获取公告内容
    LoadBundles,        //加载Bundle
    End,                //结束
}
