using UnityEngine;

namespace Assets.NordeDor.Unity.Framework.UI.Tricks
{
    /// <summary>
    /// The star effect of a popup, placed on the popup's prefab; the popup only holds a reference
    /// to it and calls nothing on it.
    /// </summary>
    public class StarAnimationImage : MonoBehaviour
    {
    }
}
