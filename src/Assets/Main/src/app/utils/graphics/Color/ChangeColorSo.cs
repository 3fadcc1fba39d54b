using UnityEngine;

namespace Assets.Main.src.app.utils.graphics.Color
{
    /// <summary>
    /// Stores ChangeColor settings in an asset that ChangeColor.SetConfig accepts.
    /// </summary>
    [CreateAssetMenu(menuName = "AnimPresets/Color Preset")]
    public class ChangeColorSo : ScriptableData
    {
        public ChangeColor.Settings Settings;
    }
}
