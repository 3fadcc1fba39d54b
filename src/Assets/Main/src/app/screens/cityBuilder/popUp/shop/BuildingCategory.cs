/*
 * Holds a category's icon objects; SetPlayerLevel only refreshes the attached AlignFormater's
 * layout.
 */
namespace Assets.Main.src.app.screens.cityBuilder.popUp.shop
{
    using Assets.Main.src.app.utils;
    using UnityEngine;

    public class BuildingCategory : MonoBehaviour
    {
        public GameObject _Building;
        public GameObject _InComeCoin;
        public GameObject _InComeSpin;
        public GameObject _InComeGame;
        public GameObject _Decor;
        public GameObject _DecorTree;
        public AlignFormater _Formater;

        public void SetPlayerLevel(int level)
        {
            this._Formater.RefreshPosition();
        }
    }
}
