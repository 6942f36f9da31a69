// Stand-in for UnityEngine.Light: a light component (nothing is lit).
namespace UnityEngine
{
    public class Light : Behaviour
    {
    }
}
