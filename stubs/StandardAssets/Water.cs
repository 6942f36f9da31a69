// Stand-in for Unity Standard Assets' UnityStandardAssets.Water.Water (the water renderer): state
// only, the rendering mode it is set to.
using UnityEngine;

namespace UnityStandardAssets.Water
{
    public class Water : MonoBehaviour
    {
        public enum WaterMode
        {
            Simple = 0,
            Refractive = 2
        }

        public WaterMode waterMode = WaterMode.Refractive;
    }
}
