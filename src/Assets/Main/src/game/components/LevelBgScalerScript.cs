/*
 * Once in Start, stretches and moves this object to fill the vertical gap between the top of
 * Fg1Sprite and the top edge of the default canvas height. Width and height come from the atlas
 * rectangle of the sprite (its z and w) or from the whole texture.
 */
using UnityEngine;
using Assets.External_Assets.DORDELIX.core;

namespace Assets.Main.src.game.components
{
    public class LevelBgScalerScript : MonoBehaviour
    {
        public SpriteRenderer Fg1Sprite;
        private void Start()
        {
            RefreshScaleAndPosition();
        }

        private void RefreshScaleAndPosition()
        {
            Vector4 uvRectangle;
            if (TextureHelper.IsSubTexture(Fg1Sprite))
            {
                uvRectangle = TextureHelper.GetUvInAtlasVector4(Fg1Sprite);
            }
            else
            {
                uvRectangle = new Vector4(0, 0, Fg1Sprite.sprite.texture.width, Fg1Sprite.sprite.texture.height);
            }
            
            // The gap runs from the sprite's top edge to half the default height. For example,
            // with half height 540, sprite y 100 and height 200, the gap is 540 − 100 − 100 = 340.
            // The centre is then 100 + 100 + 170 = 370, midway between 200 and 540.
            float preferedHeight = CanvasScalerCustom.DEFAULT_HEIGHT / 2f - Fg1Sprite.gameObject.transform.localPosition.y - uvRectangle.w / 2f;
            float newYLocalPos = Fg1Sprite.gameObject.transform.localPosition.y + uvRectangle.w / 2f + preferedHeight / 2f;
            gameObject.transform.localScale = new Vector3(uvRectangle.z, preferedHeight, 1f);
            gameObject.transform.localPosition = new Vector3(0, newYLocalPos, 0);
            // The object is hidden when the gap is 50 or less.
            gameObject.SetActive(gameObject.transform.localScale.y > 50f);
        }

        void Update()
        {
        }
    }


}
