/*
 * Controls the bet-plus area, which has a normal bonus-bet button and a special over-bet button
 * with glow, light, moving-texture and particle effects. Clicks on either button are raised
 * through the single SIGNAL_CLICK. SetBetButtonStyle picks which button is shown from the type
 * constants, SetInteractable switches both buttons and their effects together, and the unlock
 * notice is passed on to InfoBoxBetPlusScript.
 */
using UnityEngine;
using strange.extensions.signal.impl;

namespace Assets.Main.src.game.components
{
    public class BetPlusButtonScript : MonoBehaviour
    {
        public UnityEngine.UI.Button BlusBetBonusButton;
        /// <summary>
        /// The style values SetBetButtonStyle accepts: 0 normal, 1 over-bet available, 2 over-bet
        /// active.
        /// </summary>
        public static int TYPE_OVER_BET_ACTIVE = 2;
        public static int TYPE_OVER_BET_ENABLE = 1;
        public static int TYPE_NORMAL_BET = 0;
        public UnityEngine.UI.Button BlusSpecialBetButton;
        public GameObject SpecialBetGlow;
        public DynamicMaterialAnimator SpecialBetLight;
        public GameObject SpecialBetMovingTexture;
        public GameObject SpecialBetActive;
        public GameObject SpecialBetParticle;
        public InfoBoxBetPlusScript InfoBoxBet;
		/// <summary>
		/// -1 matches no style, so the first SetBetButtonStyle call always applies.
		/// </summary>
		private int m_typeOverbet = -1;
        public Signal SIGNAL_CLICK = new Signal();

        public void Awake()
        {
           
            // Both buttons dispatch the same signal, so listeners can't tell which one was
            // clicked.
            BlusBetBonusButton.onClick.AddListener(SIGNAL_CLICK.Dispatch);
            BlusSpecialBetButton.onClick.AddListener(SIGNAL_CLICK.Dispatch);
        }

        public void ShowNewBetUnlocked()
        {
            InfoBoxBet.ShowNewBetUnlocked();
        }

        public void HideNewBetUnlocked()
        {
            InfoBoxBet.HideNewBetUnlocked();
        }

        public void SetActive(bool active)
        {
            gameObject.SetActive(active);
        }

        public void SetInteractable(bool interactable)
        {
            BlusBetBonusButton.interactable = interactable;
            BlusSpecialBetButton.interactable = interactable;
            SpecialBetGlow.SetActive(interactable);
            // This disables the light animator component rather than its object. SpecialBetActive
            // is not changed here.
            SpecialBetLight.enabled = interactable;
            SpecialBetMovingTexture.SetActive(interactable);
            SpecialBetParticle.SetActive(interactable);
        }

        public void SetBetButtonStyle(int type)
        {
            // Repeating the current type is skipped. An unrecognized type changes nothing on
            // screen but is still stored below.
            if (m_typeOverbet != type)
            {
                if (type == TYPE_NORMAL_BET)
                {
                    BlusBetBonusButton.gameObject.SetActive(true);
                    BlusSpecialBetButton.gameObject.SetActive(false);
                }
                else if (type == TYPE_OVER_BET_ACTIVE)
                {
                    BlusBetBonusButton.gameObject.SetActive(false);
                    BlusSpecialBetButton.gameObject.SetActive(true);
                    // The active and available over-bet styles differ only in whether
                    // SpecialBetActive is shown.
                    SpecialBetActive.gameObject.SetActive(true);
                }
                else if (type == TYPE_OVER_BET_ENABLE)
                {
                    BlusBetBonusButton.gameObject.SetActive(false);
                    BlusSpecialBetButton.gameObject.SetActive(true);
                    SpecialBetActive.gameObject.SetActive(false);
                }
            }

            m_typeOverbet = type;
        }
    }
}
