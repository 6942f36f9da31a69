// Stand-in for UnityEngine.GUIText, the legacy on-screen text component (nothing is drawn).
namespace UnityEngine
{
    public class GUIText : Behaviour
    {
    }
}
