/*
 * Shows one pay-table win, computed as the bet times a multiplier.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Main.src.app.screens.paytablePopup
{
    public class PayTableWinText : MonoBehaviour
    {
        public Text CoinsText;

        public void SetValues(long bet, float multiplier)
        {
            // The float goes through decimal first, so 0.1f becomes exactly 0.1. Casting to long
            // truncates toward zero: 333 × 0.5 gives 166.
            var win = (long)(bet * (double)(decimal)multiplier);
            CoinsText.text = $"${win:#,##0}";
        }
    }
}
