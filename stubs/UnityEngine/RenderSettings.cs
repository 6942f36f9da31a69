// Stand-ins for UnityEngine.RenderSettings and DynamicGI: the scene's fog, ambient light and sky
// settings, held as state (nothing is rendered).
using UnityEngine.Rendering;

namespace UnityEngine
{
    public static class RenderSettings
    {
        public static Color fogColor { get; set; }

        public static float fogStartDistance { get; set; }

        public static float fogEndDistance { get; set; } = 300f;

        public static AmbientMode ambientMode { get; set; }

        public static Color ambientSkyColor { get; set; }

        public static Color ambientEquatorColor { get; set; }

        public static Color ambientGroundColor { get; set; }

        public static Material skybox { get; set; }

        public static DefaultReflectionMode defaultReflectionMode { get; set; }

        public static Cubemap customReflection { get; set; }
    }

    public static class DynamicGI
    {
        public static void UpdateEnvironment() { }
    }
}
