/*
 * Holds the sprites and font styles set in the inspector for city status visuals, and maps a
 * status number to an index into them. Every lookup clamps its index into the array, so
 * out-of-range statuses reuse the first or last entry. Each array must be non-empty, because an
 * empty one clamps to -1 and the access throws.
 */
using Assets.Main.src.app.definitions;
using System;
using UnityEngine;

namespace Assets.Main.src.app.screens.cityBuilder.view.components
{
    public class CityStatusProgressDefinition : MonoBehaviour
    {
        [Serializable]
        public struct SWheelStatus
        {
            public Sprite spriteBg;
            public Sprite spriteFrame;
            public Sprite spriteSpin;
            public Sprite spriteAll;
        }
        [Serializable]
        public struct SCityLevelFont
        {
            public Material fontMaterial;
            public Color fontColor;
            public Material indexFontMaterial;
            public Color indexFontColor;
        }

        [SerializeField]
        SWheelStatus[] WheelStatusSprites;

        [SerializeField]
        SCityLevelFont WheelStatusDefaultMaterial;
        [SerializeField]
        SCityLevelFont[] WheelStatusMaterials;

        [SerializeField]
        Sprite[] LayoutGraphics;

        [SerializeField]
        Sprite[] BadgeGraphics;

        public SWheelStatus GetWheel(int wheelStatus)
        {
            // Example: with 4 entries, wheelStatus 7 gives index 3 and -2 gives index 0.
            int index = Mathf.Clamp(wheelStatus, 0, WheelStatusSprites.Length - 1);
            return WheelStatusSprites[index];
        }
        public SCityLevelFont GetFontMaterial(int wheelStatus)
        {
            int index = Mathf.Clamp(wheelStatus, 0, WheelStatusMaterials.Length - 1);
            return WheelStatusMaterials[index];
        }
        public SCityLevelFont GetDefaultFontMaterial()
        {
            return this.WheelStatusDefaultMaterial;
        }

        public int GetLayoutIndex(int cityStatus)
        {
            // IntervalHelper derives the index from the economy's city status layout table;
            // CityStatusProgress also uses it to choose the soundtrack.
            return IntervalHelper.GetBaseValue(cityStatus, AllDefinitions.Economy.GetCityStatusLayoutIndex());
        }
        
        public Sprite GetLayout(int cityStatus)
        {
            int index = Mathf.Clamp(GetLayoutIndex(cityStatus), 0, LayoutGraphics.Length - 1);
            return LayoutGraphics[index];
        }

        public Sprite GetBadge(int cityStatus)
        {
            double cityIndexBase = IntervalHelper.GetBaseInterval(cityStatus, AllDefinitions.Economy.GetCityStatusLayoutIndex());
            // The badge index is the status minus the base value IntervalHelper returns for it,
            // e.g. a base of 5 and status 7 give index 2, which is then clamped.
            int cityBadgeIndex = cityStatus - (int) cityIndexBase;
            
            
            int index = Mathf.Clamp(cityBadgeIndex, 0, BadgeGraphics.Length - 1);
            var sprite = BadgeGraphics[index];
            return sprite;
        }
    }
}
