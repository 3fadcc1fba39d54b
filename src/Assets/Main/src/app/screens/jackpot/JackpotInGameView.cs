/*
 * Holds inspector references to the counter and container components for the minor, major and
 * grand jackpots. Its own Awake and Update do nothing.
 */
using Assets.External_Assets.Utils.time;
using Assets.Main.src.app.model;
using Assets.Main.src.app.model.user;
using Assets.Main.src.app.screens.levelScreen;
using Assets.Scripts.Core.EditorUtils.EditorAtributes;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Main.src.app.screens.jackpot
{
    public class JackpotInGameView : MonoBehaviour, IInspectable
    {
        /// <summary>
        /// One counter per jackpot tier, assigned in the inspector.
        /// </summary>
        public JackpotCounterComponent _JackpotMinorCounter;
        public JackpotCounterComponent _JackpotMajorCounter;
        public JackpotCounterComponent _JackpotGrandCounter;

        public JackpotContainer _JackpotMinorContainer;
        public JackpotContainer _JackpotMajorContainer;
        public JackpotContainer _JackpotGrandContainer;

        private void Awake()
        {
        }

        void Update()
        {
        
        }
    }
}
