/*
 * Registers the popup under the path "RepairBuildingCityPopup" and reuses CollectFreeCoinsCityView
 * unchanged.
 */
using Assets.External_Assets.Utils.EditorAtributes;
using Assets.Main.src.app.components;
using Assets.Main.src.app.model;
using Assets.Main.src.app.model.user;

namespace Assets.Main.src.app.screens.levleUpPopup
{
    [ScreenViewPath("RepairBuildingCityPopup")]
    public class RepairBuildingCityPopup : CollectFreeCoinsCityView
    {
    }
}
