// Stand-in for I2 Localization (I2.Loc.Localize): the game only names the component type.
using UnityEngine;

namespace I2.Loc
{
    public class Localize : MonoBehaviour
    {
    }
}
