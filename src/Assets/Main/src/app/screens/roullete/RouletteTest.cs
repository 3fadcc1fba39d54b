/*
 * Places test bets on the shared roulette bet places, runs the normal pre-spin session and
 * win-prototype steps, asks the roulette AI for the final number, and totals what the bets pay.
 * TestOneNumber drives the flow, and TestBetNumbers and TestBetColor write stakes into
 * RouletteEngine.Roulette.betOperations.betPlaces, which the payout loop then reads and clears.
 * The result comes back as a TestData holding the win, the experience and the stake actually
 * placed. Because the bet places are shared state, every place is cleared and the operation total
 * reset before returning.
 */
namespace Assets.Main.src.app.screens.roullete
{
    using Assets.Main.src.app.components;
    using Assets.Main.src.game;
    using Assets.Main.src.app.model;
    using Assets.Main.src.app.components.ride;
    using Assets.Main.src.app.screens.components;
    using Assets.Main.src.app.screens.kolesoStastia;

    public static class RouletteTest
    {
        /// <summary>
        /// Split bets halve the stake with integer division, so under twoNumbers a bet of 101
        /// places 50 on each of two numbers and the returned totalBet is 100, not 101.
        /// </summary>
        public static TestData TestOneNumber(TestData.Type testType, long bet, string levelPrefabId, long creditBeforeSpin, int playerLevel, PlayerRideVO rideVo)
        {
            var totalBet = 0L;

            if (testType.Equals(TestData.Type.oneNumber))
            {
                totalBet = TestBetNumbers(bet, 1);
            }

            if (testType.Equals(TestData.Type.twoNumbers))
            {
                totalBet = TestBetNumbers(bet / 2, 2);
            }

            if (testType.Equals(TestData.Type.color))
            {
                totalBet = TestBetColor(bet, 1);
            }

            if (testType.Equals(TestData.Type.oneNumberAndColor))
            {
                totalBet = TestBetNumbers(bet / 2, 1);
                totalBet += TestBetColor(bet / 2, 1);
            }

            RideHelper.RecountGameSessionBeforeSpin();
            BrainScript.Instance.GetWinPrototypeBeforeSpin(bet, "Levels/Roulette", creditBeforeSpin, playerLevel, rideVo);

            var finalNumber = RouletteEngine.Roulette.rouletteAI.GetFinalRouletteNumber(BrainScript.Instance.GetRideControler().GetBrain());
            var win = 0L;
            // Experience is read while the test bets are still on the table, before the payout
            // loop clears them.
            var experience = RouletteEngine.Roulette.betOperations.GetRegulatedBetForExp();

            foreach (var betPlace in RouletteEngine.Roulette.betOperations.betPlaces)
            {
                if (betPlace.IsWin(finalNumber))
                {
                    // A winning place pays its winnings plus its own stake back; if GetWin returns
                    // 350 on a stake of 10, win grows by 360.
                    win += betPlace.GetWin(finalNumber);
                    win += betPlace.totalBet;
                }

                betPlace.ClearBets();
            }

            RouletteEngine.Roulette.betOperations.totalBet = 0;

            return new TestData(win, experience, totalBet);
        }

        /// <summary>
        /// Stakes bet on the first count places, in list order, that have exactly one connection,
        /// and skips all others. If fewer such places exist, fewer bets are placed, and the return
        /// is bet times the number actually placed.
        /// </summary>
        private static long TestBetNumbers(long bet, uint count)
        {
            var totalBet = 0L;
            var tempCount = 0u;

            foreach (var betPlace in RouletteEngine.Roulette.betOperations.betPlaces)
            {
                if (betPlace.connections.Count == 1)
                {
                    if (tempCount >= count)
                    {
                        break;
                    }

                    totalBet += bet;
                    betPlace.AddBet(bet);
                    tempCount++;
                }
            }

            return totalBet;
        }

        private static long TestBetColor(long bet, uint count)
        {
            var totalBet = 0L;
            var tempCount = 0u;

            foreach (var betPlace in RouletteEngine.Roulette.betOperations.betPlaces)
            {
                // Only places whose connections equal RouletteDefinitions.black qualify, so the
                // color test always bets on black.
                if (betPlace.connections.Equals(RouletteDefinitions.black))
                {
                    if (tempCount >= count)
                    {
                        break;
                    }

                    totalBet += bet;
                    betPlace.AddBet(bet);
                    tempCount++;
                }
            }

            return totalBet;
        }

        /// <summary>
        /// Carries one test's outcome; the constructor takes totalWin, experience, totalBet in that
        /// order, which differs from the field order.
        /// </summary>
        public struct TestData
        {
            public enum Type
            {
                oneNumber,
                twoNumbers,
                color,
                oneNumberAndColor
            }

            public long totalWin;
            public long totalBet;
            public long experience;

            public TestData(long totalWin, long experience, long totalBet)
            {
                this.totalWin = totalWin;
                this.experience = experience;
                this.totalBet = totalBet;
            }
        }
    }
}
