using Assets.External_Assets.Utils;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Main.src.app.screens.roullete
{
    /// <summary>
    /// One of the numbers that would have paid the most on the last bets, with that payout.
    /// </summary>
    public class BestNumberTemplate : MonoBehaviour
    {
        public Text numberText;
        public Text winText;

        public void Init(int number, long totalWin, LastNumbers lastNumbers)
        {
            numberText.text = number.ToString();
            numberText.color = lastNumbers.GetNumberColor(number);
            winText.text = totalWin.FormatCurrency();
        }
    }
}
