/*
 * Describes one chip denomination: its value, its sprite, and a short display string built from
 * the value.
 */
using Assets.External_Assets.Utils;
using UnityEngine;

namespace Assets.Main.src.app.screens.roullete
{
    public struct ChipData
    {
        public string displayValue;
        public Sprite sprite;
        public long value;

        public ChipData(long value, Sprite sprite)
        {
            this.displayValue = value.FormatNumberToShortString();
            this.value = value;
            this.sprite = sprite;
        }
    }
}
