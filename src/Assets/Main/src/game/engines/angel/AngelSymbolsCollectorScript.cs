/*
 * Shows which jackpot symbols have been collected, one transform per symbol at index symbol - 1.
 */
using System.Collections.Generic;
using Assets.Scripts.Core.EditorUtils.EditorAtributes;
using UnityEngine;

namespace Assets.Main.src.game.engines.angel
{
    public class AngelSymbolsCollectorScript : MonoBehaviour, IInspectable
    {
        public List<Transform> SymbolList;

        void Start()
        {
        }

        public void Init()
        {
        }

        /// <summary>
        /// Shows the slot and restarts its brightness and shiny animations; collecting a shown
        /// symbol again just restarts them.
        /// </summary>
        public void CollectSymbol(int symbol)
        {
            SymbolList[symbol - 1].gameObject.SetActive(true);
            SymbolList[symbol - 1].gameObject.GetComponent<DynamicMaterialAnimator>().ResetBrightnessAnimation();
            SymbolList[symbol - 1].gameObject.GetComponent<DynamicMaterialAnimator>().ResetShinyAnimation();
        }

        /// <summary>
        /// Hides every slot; used before rebuilding from the profile and after the jackpot is paid.
        /// </summary>
        public void ClearAll()
        {
            foreach (var symbolTransform in SymbolList)
            {
                symbolTransform.gameObject.SetActive(false);
            }
        }

        // Update is called once per frame
        void Update()
        {

        }
    }
}
