// Stand-in for UnityEngine.EventSystems.EventSystem. No pointer device is attached, so no pointer
// is ever over a UI object; events reach the UI through the handler interfaces' methods.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        static readonly List<EventSystem> _systems = new List<EventSystem>();

        // The first enabled EventSystem, as in Unity.
        public static EventSystem current { get { return _systems.Count > 0 ? _systems[0] : null; } }

        public bool IsPointerOverGameObject(int pointerId) { return false; }

        void OnEnable() { _systems.Add(this); }

        void OnDisable() { _systems.Remove(this); }
    }
}
