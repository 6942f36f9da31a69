using UnityEngine;

/// <summary>
/// Sits on a gun model and holds the parts of that model (firing points, barrels, recoilers,
/// renderers), which ApplyGunData hands to the Wars_LocalGunData of the mounted gun.
/// </summary>
public class Wars_ApplyData : MonoBehaviour
{
    public Wars_LocalGunData.GunElements data = new Wars_LocalGunData.GunElements();

    /// <summary>
    /// Copies the model parts into the Wars_LocalGunData on t.
    /// </summary>
    public void ApplyGunData(Transform t)
    {
        t.GetComponent<Wars_LocalGunData>().data = data;
    }
}
