/// <summary>
/// Store groups (WarsStoreCfg.GroupType, the GameStorePanel tab index) the code names: GooglePlay
/// is the real-money group, bought through the app store and shown only with the SDK open.
/// </summary>
public enum EnumProductGroup
{
    GooglePlay = 5,
}
