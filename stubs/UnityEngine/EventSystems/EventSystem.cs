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

        // No pointer reaches the stand-in: the host presses buttons directly, so no pointer is over any object.
        public bool IsPointerOverGameObject() { return false; }
    }
}
