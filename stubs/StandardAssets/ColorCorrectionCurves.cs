// Stand-in for Unity Standard Assets' UnityStandardAssets.ImageEffects.ColorCorrectionCurves (a
// camera image effect): state only, the saturation it is set to.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class ColorCorrectionCurves : MonoBehaviour
    {
        public float saturation = 1.0f;
    }
}
