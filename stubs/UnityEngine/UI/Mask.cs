// Stand-in for the Unity engine (UnityEngine.UI.RectMask2D): only what the game calls; nothing is clipped.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class RectMask2D : UIBehaviour
    {
    }
}
