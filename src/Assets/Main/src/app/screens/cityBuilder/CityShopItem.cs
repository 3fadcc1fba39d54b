/*
 * A single entry in the city-builder shop list, bound to one building definition. SetDefinition
 * must run first: it stores the definition and fills the icon, the title and the income row.
 * Redraw reads the stored definition, so calling it before SetDefinition would fail. Redraw shows
 * owned/limit counts, switches between the buy button and the need-level button by player level,
 * and hands the price list to CurrencyViewScript.
 */
using Assets.Main.src.app.screens.cityBuilder.popUp;
using Assets.Main.src.app.utils;
using UnityEngine;
using UnityEngine.UI;

using Assets.External_Assets.Utils;
using Assets.Main.src.app.model;
using Assets.Main.src.app.model.user;

using Assets.Main.src.app.screens.cityBuilder.def;

namespace Assets.Main.src.app.screens.cityBuilder
{
    public class CityShopItem : MonoBehaviour
    {
        public SaveMouseDown _BuyButton;
        public SaveMouseDown _NeedLevelButton;
        public Text _TittleText;
        public Text _BuyText;
        public Text _TotalText;
        public Text _NeedLevelText;
        public Image _Icon;
        public Image _Locked;
        public CurrencyViewScript CurrencyViewScript;
        public InComeScript _InComeScript;
        public Image _Background;
        public GameObject _Notification;

        /// <summary>
        /// Set only by SetDefinition and dereferenced on every Redraw.
        /// </summary>
        private BuildingDefinition m_Definition;
        /// <summary>
        /// Copied from the definition; Redraw passes it to CityHelper.GetCount to count how many of
        /// this building the player owns.
        /// </summary>
        public string _BuildingDefinitionId;

        [SerializeField]
        private GameObject tutorialArrow;
        
        public void SetDefinition(BuildingDefinition def)
        {
            this.m_Definition = def;
            _BuildingDefinitionId = def._BuildingDefinitionId;
            // The arrow is hidden on bind; Redraw later sets it from its argument.
            tutorialArrow.SetActive(false);
            // The icon path comes from the definition and is loaded through the shared resource
            // cache.
            Sprite sprite = LoadResourcesCache.Instance.Load<Sprite>(def._SpriteIcon);
            this._Icon.sprite = sprite;
            this._TittleText.text = def._Tittle;
            InComeBuildingDefinition incDef = BuildingFactory.GetDefinition<InComeBuildingDefinition>(def._BuildingDefinitionId);
            this._InComeScript.SetShopInComeDefinition(incDef, false);
        }

        public void Redraw(bool showTutorialArrow)
        {
            // Example: 2 owned, _TimesBuy 3, unlock level 5, player level 4 gives "2/3", a hidden
            // buy button, the need-level button and lock shown, and the income row hidden.
            int count = CityHelper.GetCount(this._BuildingDefinitionId);
            tutorialArrow.SetActive(showTutorialArrow);
            this._TotalText.text = count + "/" + this.m_Definition._TimesBuy;
            // Buy shows only while the count is below the purchase limit and the unlock level has
            // been reached.
            this._BuyButton.gameObject.SetActive(count < this.m_Definition._TimesBuy && !(this.m_Definition._UnlockOnPlayerLevel > ProfileHelper.GetPlayerLevel()));
            this._NeedLevelButton.gameObject.SetActive((this.m_Definition._UnlockOnPlayerLevel > UserModel.Instance.UserProfileVo.PlayerLevel));
            this._NeedLevelText.text = "Need level: " + this.m_Definition._UnlockOnPlayerLevel;
            InComeBuildingDefinition incDef = BuildingFactory.GetDefinition<InComeBuildingDefinition>(this.m_Definition._BuildingDefinitionId);
            this._InComeScript.SetShopInComeDefinition(incDef, false);
            this._InComeScript.gameObject.SetActive((this.m_Definition._UnlockOnPlayerLevel <= UserModel.Instance.UserProfileVo.PlayerLevel));
            this._Locked.gameObject.SetActive(!(this.m_Definition._UnlockOnPlayerLevel <= UserModel.Instance.UserProfileVo.PlayerLevel));
            // Default decorations override the level checks above, so this block must stay after
            // them.
            if (this.m_Definition._Category == BuildingDefinition.Category.DecorationDefault)
            {
                this._Locked.gameObject.SetActive(false);
                this._InComeScript.gameObject.SetActive(false);
            }
            this.CurrencyViewScript.SetDefinition(this.m_Definition.GetBuildingPrice());
            // SetNativeSize resets the background to its sprite's pixel size.
            this._Background.SetNativeSize();
        }
    }
}
