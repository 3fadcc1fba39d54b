/*
 * Shows one card on a UI Image and can make it blink. SetItemType stores a card code and swaps the
 * Image sprite to the matching sprite field, and SetAlpha fades the Image. While _isBlinking is
 * true, Update flips the GrayScale material between grey 0 and 0.1 every 0.2 seconds, until
 * ClearBlinking stops it and restores grey 0.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using Assets.Main.src.app.model;

namespace Assets.Main.src.app.screens.doubleWinCardsPopup {
    public class CardItemScript : MonoBehaviour
    {
        public Sprite CardBackSprite;
        public Sprite CardBlack1Sprite;
        public Sprite CardBlack2Sprite;
        public Sprite CardRed1Sprite;
        public Sprite CardRed2Sprite;

        public const int BACK = 0;
        public const int RED1 = 1;
        public const int RED2 = 2;
        public const int BLACK1 = 3;
        public const int BLACK2 = 4;

        public int _cardType;

        public bool _isBlinking;
        bool blinkState = false;
        float blinkTimer = 0f;

        public DynamicMaterial GrayScale;

        /// <summary>
        /// A code outside BACK..BLACK2 is still stored in _cardType but matches no case, so the
        /// sprite stays as it was.
        /// </summary>
        public void SetItemType(int itemType)
        {
            _cardType = itemType;
            switch (itemType)
            {
                case RED1:
                    {
                        this.GetComponent<Image>().sprite = CardRed1Sprite;
                        break;
                    }
                case RED2:
                    {
                        this.GetComponent<Image>().sprite = CardRed2Sprite;
                        break;
                    }
                case BLACK1:
                    {
                        this.GetComponent<Image>().sprite = CardBlack1Sprite;
                        break;
                    }
                case BLACK2:
                    {
                        this.GetComponent<Image>().sprite = CardBlack2Sprite;
                        break;
                    }
                case BACK:
                    {
                        this.GetComponent<Image>().sprite = CardBackSprite;
                        break;
                    }
            }
        }

        /// <summary>
        /// Color is a struct, so the copy is edited and written back; assigning .a directly on the
        /// color property would not compile.
        /// </summary>
        public void SetAlpha(float alpha)
        {
            Color c = this.GetComponent<Image>().color;
            c.a = alpha;
            this.GetComponent<Image>().color = c;
        }

        public void ClearBlinking()
        {
            _isBlinking = false;
            GrayScale.SetGrey(0f);
        }

        /// <summary>
        /// blinkTimer starts at 0, so the first blinking frame toggles at once, and each toggle
        /// reloads 0.2 s. ClearBlinking leaves blinkState and blinkTimer as they are, so a later
        /// blink resumes from that phase.
        /// </summary>
        void Update()
        {
            if (_isBlinking)
            {
                if (blinkTimer > 0f)
                    blinkTimer -= Time.deltaTime;
                else
                {
                    blinkTimer = 0.2f;

                    if (blinkState)
                        GrayScale.SetGrey(0f);
                    else
                        GrayScale.SetGrey(0.1f);
                    blinkState = !blinkState;
                }
            }
        }
    }
}
