/*
 * Holds inspector-assigned references to building, income and decoration objects, plus an
 * AlignFormater.
 */
using Assets.Main.src.app.utils;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Main.src.app.screens.cityBuilder.popUp.shop {
	public class TopCityShopListaa : MonoBehaviour {
		
        public GameObject _Building;
        public GameObject _InComeCoin;
        public GameObject _InComeSpin;
        public GameObject _InComeGame;
        public GameObject _Decor;
        public GameObject _DecorTree;
        public AlignFormater _Formater;

        public void SetPlayerLevel(int level) {
        }
	}
}
