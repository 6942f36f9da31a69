/// <summary>
/// The five load items whose weighted progress LoadPanel shows on its bar.
/// </summary>
public enum LoadItem
{
    CheckNewVersion,    //检查新版本
    GetNotice,          //获取公告
    WebBuildInfo,       //获取服务器BuildInfo
    Bundle,             //加载Bundle
    ImportantAssets,    //加载重要资源
}
