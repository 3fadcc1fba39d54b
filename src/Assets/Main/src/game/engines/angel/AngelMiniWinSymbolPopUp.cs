/*
 * Plays the mini win for one symbol and continues the payout chain. After a 3.5 second wait the
 * symbol grows and flies to the centre, the coin text counts up to the reward, the coins are paid
 * and the symbol's line row is cleared. The symbol then shrinks into its collector slot and
 * CollectMiniJackpot is called with the remaining symbols. For Symbol8 (count time 8) the steps
 * start 0.8, 4.0, 14.0, 14.1, 15.5 and 15.8 seconds after that wait.
 */
using System.Collections.Generic;
using Assets.External_Assets.Utils;
using Assets.External_Assets.Utils.time;
using Assets.Main.src.app.components;
using Assets.Main.src.app.screens.components;
using Assets.Scripts.Core.EditorUtils.EditorAtributes;
using DG.Tweening;
using UnityEngine;

namespace Assets.Main.src.game.engines.angel
{
    public class AngelMiniWinSymbolPopUp : MonoBehaviour, IInspectable
    {
        public GameObject[] Symbols;
        public GameObject SymbolContainer;
        public GameObject MiniWin;
        public TextHelper ConisText;
        public AngelEngine AngelEngine;
        // Use this for initialization
        void Start()
        {
            MiniWin.SetActive(false);
            ConisText.SetPrefix("$");
            ConisText._clearZero = true;
        }

        public void CollectSymbol(int symbol, long reward, Vector3 positionFrom, Vector3 positionTo, List<int> symbolsToCollect)
        {
            // All symbol images are hidden right away; only the current one is shown when the
            // delayed callback runs.
            foreach (var v in Symbols)
            {
                v.SetActive(false);
            }

            CallBackManager.Instance.AddCallBack(3.5f, () =>
            {
                MiniWin.SetActive(true);
                ConisText.SetNumber(0);

                var currentSymbol = Symbols[symbol - 1];
                currentSymbol.SetActive(true);
                SymbolContainer.SetActive(true);
                SymbolContainer.transform.position = positionFrom;

                // The symbol starts at half size at the counter row and grows to full size while
                // moving to its container's local origin.
                SymbolContainer.transform.localScale = new Vector3(0.5f, 0.5f, 1f);

                var sequence = DOTween.Sequence();

                var delay = 0.8f;

                sequence.Insert(delay, SymbolContainer.transform.DOScale(new Vector3(1f, 1f, 1f), 3f));

                // Restarts the symbol's shiny animation once it has arrived.
                sequence.Insert(delay, SymbolContainer.transform.DOLocalMove(new Vector3(0f, 0f, 0f), 3).OnComplete(currentSymbol.GetComponent<DynamicMaterialAnimator>().ResetShinyAnimation));

                delay += 3.2f;

                sequence.InsertCallback(delay, () =>
                {
                    // Count-up time grows with the symbol, from GetSpeed.
                    ConisText.SetNumberWithAnimation(reward, GetSpeed(symbol));
                });

                delay += GetSpeed(symbol) + 2f;

                sequence.InsertCallback(delay, () =>
                {
                     // The text counts back to zero as the coins fly to the top bar, and the
                     // symbol's saved lines and row are cleared.
                     ConisText.SetNumberWithAnimation(0, 0.3f);
                     EffectHelper.Instance.AddSoftCurrencyAnimated(reward, ConisText.transform.position,
                         ListaTopScript.Instace.GetCoinPosition());
                    AngelEngine.AngelLineCounterComponent.ClearAll(symbol);
                });

                delay += 0.1f;

                sequence.Insert(delay, SymbolContainer.transform.DOScale(new Vector3(0.4f, 0.4f, 1f), 0.8f));
                sequence.Insert(delay, SymbolContainer.transform.DOMove(positionTo, 0.8f));

                delay += 1.4f;

                sequence.InsertCallback(delay, () =>
                {
                    SymbolContainer.SetActive(false);
                    MiniWin.SetActive(false);
                    // The symbol is lit in the jackpot collector once the popup is hidden.
                    AngelEngine.AngelJackpotComponent.SymbolsCollector.CollectSymbol(symbol);
                });

                delay += 0.3f;

                sequence.InsertCallback(delay, () =>
                {
                    // Continues the chain; when the list is empty CollectMiniJackpot ends it
                    // through the engine.
                    AngelEngine.AngelJackpotComponent.CollectMiniJackpot(symbolsToCollect);
                });
            });
        }

        /// <summary>
        /// Count-up duration in seconds, from 2 for Symbol1 up to 8 for Symbol8; any other id gets
        /// 1.
        /// </summary>
        private float GetSpeed(int symbol)
        {
            if (symbol == AngelSymbols.Symbol1)
                return 2f;
            if (symbol == AngelSymbols.Symbol2)
                return 2.5f;
            if (symbol == AngelSymbols.Symbol3)
                return 3f;
            if (symbol == AngelSymbols.Symbol4)
                return 3.5f;
            if (symbol == AngelSymbols.Symbol5)
                return 4f;
            if (symbol == AngelSymbols.Symbol6)
                return 5f;
            if (symbol == AngelSymbols.Symbol7)
                return 6f;
            if (symbol == AngelSymbols.Symbol8)
                return 8f;
            return 1f;
        }

        // Update is called once per frame
        void Update()
        {
        }
    }
}
