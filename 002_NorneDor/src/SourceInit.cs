/// <summary>
/// Initialises the SourceManager object pool with an empty string once, at Start.
/// </summary>
public class SourceInit : UnityEngine.MonoBehaviour {
    private void Start() {
        SourceManager._instance.InitSourceObjPool(string.Empty);
    }
    private void Update() {
    }
}
