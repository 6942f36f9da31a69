/// <summary>
/// The asset bundles AssetBundleHandler loads from; the member name lowercased is the bundle name
/// (an asset whose own name is a bundle name loads from that bundle instead).
/// </summary>
public enum LoadAssetType
{
    icons,          //图标
    objects,        //模型，加载后实例化
    effects,        //特效、材质
    logic,          //DataPath、MissionData
    data,           //船只、武器数据
    skybox,         //天空盒
    conditions,     //场景环境
    included,       //常驻资源
    sound,          //音效
    cfg,            //配置表
}
