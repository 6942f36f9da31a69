// Stand-in for UnityEngine.Animator: remembers the state it was told to play (nothing is animated).
namespace UnityEngine
{
    public class Animator : Behaviour
    {
        string _stateName;
        int _stateNameHash;

        public void Play(string stateName)
        {
            _stateName = stateName;
            _stateNameHash = 0;
        }

        public void Play(int stateNameHash)
        {
            _stateName = null;
            _stateNameHash = stateNameHash;
        }
    }
}
