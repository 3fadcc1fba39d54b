// Stand-in for the Unity engine (UnityEngine.EventSystems): only what the game calls.
namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
    }

    public class EventSystem : UIBehaviour
    {
        public static EventSystem current { get; set; }

        private void OnEnable() { current = this; }

        private void OnDisable()
        {
            if (current == this) current = null;
        }

        // The host presses buttons directly, not through the pointer, and its taps on colliders are on no UI object.
        public bool IsPointerOverGameObject() { return false; }
    }
}
