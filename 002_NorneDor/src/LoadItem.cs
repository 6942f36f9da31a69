/// <summary>
/// The five load items whose weighted progress LoadPanel shows on its bar.
/// </summary>
public enum LoadItem
{
    CheckNewVersion,    //the version check
    GetNotice,          //the announcement
    WebBuildInfo,       //the web BuildInfo list
    Bundle,             //the bundles
    ImportantAssets,    //config and data read after the bundles
}
