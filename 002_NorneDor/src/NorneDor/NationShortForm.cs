namespace NorneDor
{
    /// <summary>
    /// Nation as written in the Nation column of the gun table; the values are the nation ids of
    /// PlayerData.NationType.
    /// </summary>
    public enum NationShortForm
    {
        us = 0,     //美国
        jp = 1,     //日本
        uk = 2,     //英国
        de = 3,     //德国
        su = 4,     //苏联
        it = 5,     //意大利
        fr = 6,     //法国
    }
}
