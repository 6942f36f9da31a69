// Stand-ins for the UnityEngine.Rendering enums the game sets on RenderSettings.
namespace UnityEngine.Rendering
{
    public enum AmbientMode
    {
        Skybox = 0,
        Trilight = 1
    }

    public enum DefaultReflectionMode
    {
        Skybox = 0,
        Custom = 1
    }
}
