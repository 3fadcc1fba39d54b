/*
 * Shows the balance of currency id 1 as formatted text. The text is set on enable and again
 * whenever the extra-currency signal reports id 1.
 */
using Assets.External_Assets.Utils;
using Assets.Main.src.app.model;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Main.src.app.screens.components
{
    public class ExtraCurrencyPanel : MonoBehaviour
    {
        public Text _VirtualCurrencyText;

        private void OnEnable()
        {
            _VirtualCurrencyText.text = StringHelper.FormatCurrency(ProfileHelper.GetCurrencyById(1));

            // A listener is added on every OnEnable.
            ProfileHelper.SIGNAL_EXTRA_CURRENCY_CHANGE.AddListener(HandlerSignalSoftCurrencyBallanceChanged);
        }

        //--------------------------------------------------------------------------
        private void HandlerSignalSoftCurrencyBallanceChanged(int id, double change, double value)
        {
            // Other currency ids are ignored. The text is reread from the stored balance rather
            // than taken from the signal's value.
            if(id == 1)
            {
                _VirtualCurrencyText.text = StringHelper.FormatCurrency(ProfileHelper.GetCurrencyById(1));
            }
        }
    }
}
