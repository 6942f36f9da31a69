// Stand-ins for the UnityEngine.Rendering enums the game sets on RenderSettings.
namespace UnityEngine.Rendering
{
    public enum AmbientMode
    {
        Trilight = 1
    }

    public enum DefaultReflectionMode
    {
        Custom = 1
    }
}
