/*
 * Shows a currency amount with its matching icon and text color, and passes a material color
 * through to DynamicMaterialMulti.
 */
using Assets.External_Assets.Utils;
using Assets.Main.src.app.utils;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Main.src.app.screens.cityBuilder.view
{
    public class CurrencyText : MonoBehaviour
    {
        public Text _Value;
        public Text _Plus;

        public GameObject _CurrencyCoin;
        public GameObject _CurrencySpin;

        public AlignFormater _Formater;
        public DynamicMaterialMulti _DynamicMaterialMulti;

        public void SetCurrency(long value, int currencyId)
        {
            _CurrencySpin.SetActive(false);
            // Id 0 shows the coin icon and id 1 shows the spin icon, each with its own text color.
            // Any other id hides the spin icon and leaves the coin icon and the colors unchanged.
            if (currencyId == 0)
            {
                _CurrencyCoin.SetActive(true);
                _CurrencySpin.SetActive(false);
               
                Color color = ColorHelper.UIntToColor(0xFBFF79FF);
                
                _Value.color = color;
                _Plus.color = color;
            }

            if (currencyId == 1)
            {
                _CurrencyCoin.SetActive(false);
                _CurrencySpin.SetActive(true);
                
                Color color = ColorHelper.UIntToColor(0xFFFFFFFF);
                
                _Value.color= color;
                _Plus.color = color;
            }

            // Formats with thousands grouping and no decimals, e.g. 1234567 becomes 1,234,567
            // under a culture that uses comma separators. The formatter then realigns because the
            // text width has changed.
            _Value.text = string.Format("{0:#,##0}",value);
            _Formater.RefreshPosition();
        }

        /// <summary>
        /// Reads and writes the material color, not the Text colors set in SetCurrency.
        /// </summary>
        public Color color
        {
            get { return _DynamicMaterialMulti._Color; }
            set
            {
                _DynamicMaterialMulti.SetColor(value);
            }
        }
    }
}
