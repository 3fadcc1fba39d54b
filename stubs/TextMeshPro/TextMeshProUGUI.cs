// Stand-in for TextMeshPro (TMPro.TMP_Text, TextMeshProUGUI): only what the game calls; the text is kept, nothing is drawn.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_Text : MaskableGraphic
    {
        private string m_text = string.Empty;

        public virtual string text
        {
            get { return m_text; }
            set { m_text = value ?? string.Empty; }
        }

        public float fontSizeMax { get; set; } = 72f;
        public Material fontSharedMaterial { get; set; }
    }

    public class TextMeshProUGUI : TMP_Text
    {
        // The game's fix for glyphs missing on Android rebuilds the text mesh; with nothing drawn there is no mesh to rebuild.
        public void RefreshTextAndroidFix()
        {
        }
    }
}
