/*
 * Collects statistics over one books feature round and sends them to analytics. The constructor
 * subscribes to ScreenHolder's popup signal to count big, mega and huge win popups. UpdateSpins
 * accumulates free spins during the round. Finish unsubscribes, derives the multiplier and sends
 * one parameter set; until Finish runs, the signal keeps this tracker registered and counting.
 */
using System.Collections.Generic;
using Assets.Main.src.app.components;
using Assets.Main.src.app.screens;
using Assets.Main.src.app.screens.winPopup;

namespace Assets.Main.src.app.model
{
    public class BooksFgTrackerVo
    {
        private long credit_won;
        private long bet;
        private float multiplier_won;
        private int free_spins;
        private string symbol;
        private int big_wins;
        private int mega_wins;
        private int huge_wins;

        public BooksFgTrackerVo(long currentBet, string bookSymbol)
        {
            symbol = bookSymbol;
            bet = currentBet;
            ScreenHolder.Instance.SIGNAL_POP_UP_CHANGED.AddListener(OnScreenChange);
        }

        private void OnScreenChange(ScreenItem obj)
        {
            if (obj.IsScreen<BigWinPopupView>())
            {
                big_wins++;
            }
            else if (obj.IsScreen<MegaWinPopupView>())
            {
                mega_wins++;
            }
            else if (obj.IsScreen<HugeWinPopupView>())
            {
                huge_wins++;
            }
        }

        public void UpdateSpins(int freeSpins)
        {
            // Adds rather than replaces, so awards of 10 and then 5 spins report 15.
            free_spins += freeSpins;
        }
        
        public void Finish(long creditWon)
        {
            ScreenHolder.Instance.SIGNAL_POP_UP_CHANGED.RemoveListener(OnScreenChange);
            credit_won = creditWon;
            // The float cast makes this float division: a 2500 win on a bet of 100 gives 25.0. A
            // bet of zero yields Infinity, or NaN when the win is also zero, instead of throwing.
            multiplier_won = (float) credit_won / bet;
            
            var analyticsParameters = new Dictionary<string, object>()
            {
                { "feature_multiplier_won", multiplier_won },
                { "feature_credit_won", credit_won },
                { "feature_bet", bet },
                { "feature_free_spins", free_spins },
                { "feature_symbol", symbol },
                { "feature_big_wins", big_wins },
                { "feature_mega_wins", mega_wins },
                { "feature_huge_wins", huge_wins }
            };
            AnalyticsWrapper.TrackFeatureBooks(analyticsParameters);
        }
    }
}
