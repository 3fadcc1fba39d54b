/*
 * The income row for a shop building. With a definition, it activates itself and shows the income
 * amount followed by " /", then the income period. It then refreshes its alignment. A null
 * definition hides the whole row. The daily flag is passed straight to CityHelper.GetIncomeInShop.
 */
namespace Assets.Main.src.app.screens.cityBuilder.popUp
{
    using Assets.External_Assets.Utils;
    using Assets.Main.src.app.screens.cityBuilder;
    using Assets.Main.src.app.screens.cityBuilder.def;
    using Assets.Main.src.app.utils;
    using UnityEngine;
    using UnityEngine.UI;

    public class InComeScript : MonoBehaviour
    {
        public Text _InComeRewardText;
        public Text _InComeTimeText;
        public GameObject _InComeCurrencyCoin;
        public AlignFormater _AlignFormater;

        public void SetShopInComeDefinition(InComeBuildingDefinition incomeDefinition, bool daily)
        {
            bool flag = incomeDefinition != null;
            if (flag)
            {
                // The base definition is looked up by the same id because GetIncomeInShop takes a
                // BuildingDefinition.
                BuildingDefinition definition = BuildingFactory.GetDefinition<BuildingDefinition>(incomeDefinition._BuildingDefinitionId);
                base.gameObject.SetActive(true);
                this._InComeRewardText.text = StringHelper.FormatCurrency(CityHelper.GetIncomeInShop(definition, daily), false) + " /";
                this._InComeTimeText.text = DateTimeHelper.FormatSimple(incomeDefinition._Time);
                this._AlignFormater.RefreshPosition();
            }
            else
            {
                base.gameObject.SetActive(false);
            }
        }
    }
}
