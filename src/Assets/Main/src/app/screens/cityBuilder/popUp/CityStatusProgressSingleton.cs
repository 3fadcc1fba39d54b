/*
 * Registers a scene-wide instance that exposes the city status progress bar and its graphics
 * definition. On Awake it also links the end of the bar's level-up to the hourly bonus and the
 * tutorial.
 */
using Assets.Main.src.app.components;
using Assets.Main.src.app.screens.cityBuilder.view.components;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Main.src.app.screens.cityBuilder.popUp
{
    public class CityStatusProgressSingleton : MonoBehaviour
    {
        public static CityStatusProgressSingleton Instance;

        public CityStatusProgress _CityStatusProgress;
        
        [SerializeField]
        CityStatusProgressDefinition CityStatusGraphics;

        private void Awake()
        {
            // Each Awake overwrites the static field, so the last object to awaken is the one
            // kept.
            Instance = this;

            _CityStatusProgress.LEVEL_UP_END.AddListener(() =>
            {
                LuckyWheelButtonScript.Instance.SetReadyHourlyBonus();
                TutorialManager.Instance.RecallCurrentScreen();
            });
        }

        public CityStatusProgressDefinition Graphics()
        {
            return CityStatusGraphics;
        }
    }
}
