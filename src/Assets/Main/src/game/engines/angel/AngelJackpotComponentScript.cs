/*
 * Keeps the persistent angel jackpot and its set of collected symbols in the user profile in step
 * with the on-screen symbol collector. ReportSpin adds a bet-derived amount to the jackpot on each
 * reported spin. CollectniPlneLajny turns every symbol whose line counter holds five lines into a
 * collected symbol and queues it for a mini payout. CollectMiniJackpot pays the first queued
 * symbol through the mini-win popup, and the popup calls it again with the shortened list until
 * the list is empty, when control returns to the engine. CollectJackpot pays the jackpot rounded
 * to the minimum bet and resets the saved jackpot state.
 */
using System.Collections.Generic;
using System.Linq;
using Assets.Main.src.app.components;
using Assets.Main.src.app.definitions;
using Assets.Main.src.app.model;
using Assets.Main.src.app.model.user;
using Assets.Main.src.app.screens;
using Assets.Main.src.app.screens.components;
using Assets.Main.src.app.screens.levleUpPopup;
using Assets.Scripts.Core.EditorUtils.EditorAtributes;
using UnityEngine;

namespace Assets.Main.src.game.engines.angel
{
    public class AngelJackpotComponentScript : MonoBehaviour, IInspectable
    {
        public AngelSymbolsCollectorScript SymbolsCollector;

        public AngelEngine AngelEngine;

        public AngelMiniWinSymbolPopUp MiniWinSymbolPopUp;

        void Start()
        {

        }

        /// <summary>
        /// Rebuilds the collector from the saved profile, so collected symbols survive a restart;
        /// the collector is cleared first so a repeated Init does not leave stale symbols lit.
        /// </summary>
        public void Init()
        {
            RefreshText(UserModel.Instance.UserProfileVo.AngelJackpot, 2f);

            // init collector
            SymbolsCollector.Init();

            SymbolsCollector.ClearAll();

            foreach (var lockedSymbol in UserModel.Instance.UserProfileVo.AngelJackpotCollectedSymbols)
            {
                SymbolsCollector.CollectSymbol(lockedSymbol);
            }
        }

        /// <summary>
        /// Scans the saved line counters in profile order, converts each full one (exactly five
        /// lines) into a jackpot symbol, then starts the mini-payout chain with those symbols. It
        /// is called with an empty list when nothing qualifies, which ends at once in the engine's
        /// completion call.
        /// </summary>
        [ShowAsButton]
        public void CollectniPlneLajny()
        {
            var line = new List<int>();
            foreach (var angelLineVo in UserModel.Instance.UserProfileVo.AngelCollectedLines)
            {
                if (angelLineVo.CollectedLines.Count == 5)
                {
                    // The Contains check keeps the symbol set free of duplicates, which
                    // CanCollectJackpot relies on when it compares the count against the maximum.
                    if (!UserModel.Instance.UserProfileVo.AngelJackpotCollectedSymbols.Contains(angelLineVo.SymbolType))
                        UserModel.Instance.UserProfileVo.AngelJackpotCollectedSymbols.Add(angelLineVo.SymbolType);

                    // The counter is reset and saved before the payout animation runs, so an
                    // interruption cannot pay the same full line set twice.
                    angelLineVo.CollectedLines = new List<int>();
                    UserModel.Instance.UserProfileVo.Save();

                    var user = UserModel.Instance.UserProfileVo;
                    // Analytics receives the symbol name, how many symbols are held, and one flag
                    // for each of symbols 1 to 8 telling whether it is in the set.
                    AnalyticsWrapper.TrackAngelSymbol("symbol_" + angelLineVo.SymbolType, user.AngelJackpotCollectedSymbols.Count,
                        user.AngelJackpotCollectedSymbols.Any(x => x == 1),
                        user.AngelJackpotCollectedSymbols.Any(x => x == 2),
                        user.AngelJackpotCollectedSymbols.Any(x => x == 3),
                        user.AngelJackpotCollectedSymbols.Any(x => x == 4),
                        user.AngelJackpotCollectedSymbols.Any(x => x == 5),
                        user.AngelJackpotCollectedSymbols.Any(x => x == 6),
                        user.AngelJackpotCollectedSymbols.Any(x => x == 7),
                        user.AngelJackpotCollectedSymbols.Any(x => x == 8)
                    );

                    line.Add(angelLineVo.SymbolType);
                }
            }

            CollectMiniJackpot(line);
        }

        public bool CanCollectJackpot()
        {
            // The symbol set holds no duplicates from this component, so the count is the number
            // of different symbols collected.
            return UserModel.Instance.UserProfileVo.AngelJackpotCollectedSymbols.Count >= AllDefinitions.AngelSlot.ANGEL_SYMBOLS_MAX;
        }

        public void CollectJackpot()
        {
            // The jackpot is rounded to the nearest multiple of the minimum bet: a jackpot of 1234
            // with a minimum bet of 100 gives 12.34, rounded to 12, paid as 1200.
            var reward = UserModel.Instance.UserProfileVo.AngelJackpot;
            var minBet = ProfileHelper.BetInfo.MinBet;
            var round = Mathf.Round(reward / (float)minBet);
            reward = (long)round * minBet;
            
            AnalyticsWrapper.TrackAngelJackpot(reward);
            // The rounded reward is a local value passed to the screen, so resetting the profile
            // right after does not change the amount shown.
            ScreenHolder.Instance.ShowScreen<AngelMysticBoxView>(p => p.SetParams(reward, true));
            UserModel.Instance.UserProfileVo.AngelJackpot = 0;
            UserModel.Instance.UserProfileVo.AngelJackpotCollectedSymbols = new List<int>();
            UserModel.Instance.UserProfileVo.Save();

            SymbolsCollector.ClearAll();

            RefreshText(UserModel.Instance.UserProfileVo.AngelJackpot, 0.1f);
        }

        /// <summary>
        /// Pays the first symbol in the list and passes the same list, with that symbol removed, to
        /// the popup, which calls back here when its animation ends; the recursion stops on an
        /// empty list.
        /// </summary>
        public void CollectMiniJackpot(List<int> symbolsToCollect)
        {

            if (symbolsToCollect.Count > 0)
            {
                int symbol = symbolsToCollect[0];

                long reward = 0;

                // The reward is the engine's bet times a per-symbol multiplier times 5: with a bet
                // of 1000, Symbol6 pays 1000 * 8 * 5 = 40000. An id outside 1 to 8 leaves the
                // reward at 0.
                switch (symbol)
                {
                    case AngelSymbols.Symbol1:
                        reward = AngelEngine.Bet * 5;
                        break;
                    case AngelSymbols.Symbol2:
                        reward = AngelEngine.Bet * 2 * 5;
                        break;
                    case AngelSymbols.Symbol3:
                        reward = AngelEngine.Bet * 3 * 5;
                        break;
                    case AngelSymbols.Symbol4:
                        reward = AngelEngine.Bet * 4 * 5;
                        break;
                    case AngelSymbols.Symbol5:
                        reward = AngelEngine.Bet * 5 * 5;
                        break;
                    case AngelSymbols.Symbol6:
                        reward = AngelEngine.Bet * 8 * 5;
                        break;
                    case AngelSymbols.Symbol7:
                        reward = AngelEngine.Bet * 12 * 5;
                        break;
                    case AngelSymbols.Symbol8:
                        reward = AngelEngine.Bet * 25 * 5;
                        break;
                    default:
                        break;
                }

                // Removing the first element before handing the list on is what shortens the chain
                // on each pass.
                symbolsToCollect.Remove(symbolsToCollect[0]);

                AngelEngine.AngelLineCounterComponent.ShowCollectAnimation(symbol);

                // The symbol flies from its counter row image to its slot in the collector, both
                // looked up at index symbol - 1.
                MiniWinSymbolPopUp.CollectSymbol(symbol, reward,
                    AngelEngine.AngelLineCounterComponent.ItemList[symbol - 1].ItemImage.position,
                    SymbolsCollector.SymbolList[symbol - 1].position,
                    symbolsToCollect);
            }
            else
            {
                // Reached once every queued symbol has been paid, or at once when none qualified.
                AngelEngine.CollectniPlneLajnyComplete();
            }
        }

        /// <summary>
        /// The jackpot grows and is saved on every reported spin, so it persists even if the
        /// session ends.
        /// </summary>
        public void ReportSpin(long bet)
        {
            UserModel.Instance.UserProfileVo.AngelJackpot += GetCoinsToJackpotFromBet(bet);
            UserModel.Instance.UserProfileVo.Save();
            RefreshText(UserModel.Instance.UserProfileVo.AngelJackpot, 20f);
        }

        public long GetCoinsToJackpotFromBet(long bet)
        {
            // The bet share is rounded to whole coins: a bet of 1000 with a factor of 0.05 would
            // add 50.
            var resultCoins = (long)Mathf.Round(bet * AllDefinitions.AngelSlot.ANGEL_SLOT_KOEF_Z_BETU_DO_JACKPOTU);
            return resultCoins;
        }

        private void RefreshText(long value, float duration)
        {
        }

        // Update is called once per frame
        void Update()
        {

        }
    }
}
