/*
 * Exposes the accept and cancel buttons shown when placing a new building, for other code to wire
 * up.
 */
using Assets.Main.src.app.definitions;
using Firebase.Analytics;
using strange.extensions.signal.impl;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Main.src.app.screens.cityBuilder.view
{
    public class AcceptBuilding : MonoBehaviour
    {
        public Button _AcceptNewBuilding;
        public Button _CancelNewBuilding;
    }
}
